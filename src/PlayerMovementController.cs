/*
 * Drives the player's claw on its rope from touch input and game events. Each frame,
 * MovePlayerHorizontly either drags the character sideways within screen-pixel bounds and tilts
 * the inner claw, or, with no touch, eases the rope's rotation back to zero. MovePlayerDown
 * lengthens or shortens the rope's RectTransform height between minRopeSize and maxRopeSize.
 * Collected gems appear in a fixed set of claw slots filled in order, and a hurdle hit removes a
 * share of the caller's gem list and animates up to five falling gems. The constructor reads
 * references from GameRefs, so that singleton must exist before construction.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PlayerMovementController
{
    /// <summary>
    /// Cached from the GameRefs singleton in Initialize; every other member reaches scene objects
    /// through it.
    /// </summary>
    PlayerMovementRefs playerMovementRefs;

    /// <summary>
    /// Slerp rate for horizontal drags, set to 180 divided by the device aspect ratio.
    /// </summary>
    float movementFactor;
    /// <summary>
    /// Latest touch delta along x in screen pixels; cleared when the touch ends and when the rope
    /// resets.
    /// </summary>
    float deltaPostionX = 10;

    float ropeAngle;
    float ropeRotationZ;

    float maxRopeSize;
    float minRopeSize;

    float rotationFactor = 3;
    float resetRotationFactor = 30;
    float initialRopeSizeFactor = 5.15f;
    float ropeExtensionFactor = 13f;
    float ropeExtensionMultiplier;

    float rotationAngle;
    float rotationMultiplier;

    /// <summary>
    /// Horizontal limits for the character in screen pixels; Initialize sets both from a 200 px
    /// margin on each side.
    /// </summary>
    float leftXBound = 220;
    float rightXBound = 860;

    int playerRotationAnimationFactor = 20;

    /// <summary>
    /// Next claw slot to fill; reset to 0 whenever slots are cleared.
    /// </summary>
    int collectedGemIndex;

    float clawInitialYPosition;
    float clawUpFactor;
    float movementOffset = 10f;

    Color gemGlowColor;

    float screenSize;
    WaitForSeconds clawPickUpDelay;

    PlayerRotationAnimation playerRotationAnimation;
    /// <summary>
    /// Reused buffer of distinct gems that the drop animation draws its visuals from.
    /// </summary>
    List<CollectedGemModel> dropGemsList;

    /// <summary>
    /// Upper limit on how many falling gems a single hurdle hit animates.
    /// </summary>
    int maxGemsToDrop = 5;


    public PlayerMovementController ()
    {
        Initialize ();
    }

    private void Initialize ()
    {
        dropGemsList = new List<CollectedGemModel>();

        // Must come first, because every later step reads scene objects through these refs.
        playerMovementRefs = GameRefs.Instance.playerMovementRefs;
        leftXBound = 200;
        // Example: on a 1080 px wide screen the character is kept between x 200 and 880.
        rightXBound = Screen.width - leftXBound;
        float aspectRatio = Utility.DeviceAspectRatio();
        // Aspect ratio times 640; dropped gems tween down to minus this value less 100.
        screenSize = aspectRatio * 640f;
        movementFactor = 180 / aspectRatio;
        // Captured once so MoveClawDown always returns the claw to this starting height.
        clawInitialYPosition = playerMovementRefs.clawObj.position.y;
        // Target height for MoveClawUp, 40% of the screen height, e.g. 768 on a 1920 px tall
        // screen.
        clawUpFactor = Screen.height * 0.4f;
        // Cached so the pick-up coroutine does not allocate a new wait object on each call.
        clawPickUpDelay = new WaitForSeconds (0.06f);
        playerRotationAnimation = PlayerRotationAnimation.None;

        // Sizes and angles the rope toward the hook now that the refs are in place.
        SetRopeSize ();



    }

    public void MovePlayerHorizontly ()
    {
        // Only the first touch steers; any other fingers are ignored.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch (0);
            deltaPostionX = touch.deltaPosition.x;

            // A move is applied only when the predicted next position stays inside the bounds; a
            // drag that would cross a bound is dropped for that frame.
            if (touch.phase == TouchPhase.Moved && !IsPlayerOutOfBound ())
            {
                // Dragging right gives -1 and dragging left gives +1, so the claw tilts against
                // the drag, e.g. a rightward drag tilts it to -20 degrees.
                rotationMultiplier = deltaPostionX >= 0 ? -1 : 1;

                // Deltas beyond 10 px pick a tilt state; the state check stops the same tween from
                // restarting every frame while the drag continues.
                if (deltaPostionX > movementOffset && playerRotationAnimation != PlayerRotationAnimation.left)
                {
                    playerRotationAnimation = PlayerRotationAnimation.left;

                    AnimationHandler.PlayRotationAnim (playerMovementRefs.clawInnerObj.transform , new Vector3 (0 , 0 , playerRotationAnimationFactor * rotationMultiplier) , 0.1f);

                }
                else if (deltaPostionX < -movementOffset && playerRotationAnimation != PlayerRotationAnimation.right)
                {

                    playerRotationAnimation = PlayerRotationAnimation.right;
                    AnimationHandler.PlayRotationAnim (playerMovementRefs.clawInnerObj.transform , new Vector3 (0 , 0 , playerRotationAnimationFactor * rotationMultiplier) , 0.1f);
                }
                else if ((deltaPostionX <= movementOffset && deltaPostionX >= -movementOffset) && playerRotationAnimation != PlayerRotationAnimation.center)
                {

                    // Small drags within ±10 px bring the claw to a 2-degree lean with an
                    // overshooting tween.
                    playerRotationAnimation = PlayerRotationAnimation.center;
                    AnimationHandler.PlayRotationOutBackAnim (playerMovementRefs.clawInnerObj.transform , new Vector3 (0 , 0 , 2 * rotationMultiplier) , 0.1f);
                }


                // Slerp uses t = deltaTime × movementFactor, and Vector3.Slerp clamps t to 1, so
                // e.g. 0.016 s × 120 = 1.92 applies the whole delta in one frame.
                playerMovementRefs.character.position = Vector3.Slerp (playerMovementRefs.character.position , new Vector3 (playerMovementRefs.character.position.x + deltaPostionX , playerMovementRefs.character.position.y , playerMovementRefs.character.position.z) , Time.deltaTime * movementFactor);

            }
            else if (touch.phase == TouchPhase.Ended)
            {
                // Lifting the finger levels the claw and clears the delta.
                AnimationHandler.PlayRotationAnim (playerMovementRefs.clawInnerObj.transform , Vector3.zero , 0.1f);
                deltaPostionX = 0;
            }
        }
        else
        {


            // With no touch, the rope swings back toward vertical a little each frame.
            ResetRope ();
        }
    }

    bool IsRealMovement ()
    {
        // True when the delta lies strictly within ±10 px.
        return ((deltaPostionX > -movementOffset) && (deltaPostionX < movementOffset));
    }

    bool IsPlayerOutOfBound ()
    {
        // Predicts x after this frame from the current delta; e.g. x 870, delta 20, deltaTime
        // 0.016 and factor 120 give 908.4, past an 880 bound.
        Vector3 nextMovementPosition = playerMovementRefs.character.position + (Vector3.right * Time.deltaTime * deltaPostionX * movementFactor);

        return (nextMovementPosition.x <= leftXBound || nextMovementPosition.x >= rightXBound);
    }

    public void ResetToDefaultPosition ()
    {
        // Tweens back to the screen centre over one second while the rope straightens; the inner
        // claw's tilt is reset at once.
        playerMovementRefs.character.DOMoveX (Screen.width * 0.5f , 1).SetEase (Ease.OutBack).Play ();
        playerMovementRefs.ropeTransform.DORotate (Vector3.zero , 1 , RotateMode.Fast).SetEase (Ease.OutBack).Play ();
        playerMovementRefs.clawInnerObj.localRotation = Quaternion.Euler (Vector3.zero);
    }

    public void MovePlayerDown (float gameSpeed , bool isGoingDown = true)
    {
        if (isGoingDown)
        {
            // Grows by gameSpeed × ropeExtensionMultiplier per call; an overshoot past maxRopeSize
            // is clamped on the next call, and a height exactly at the limit is left as it is.
            if (playerMovementRefs.ropeRectTransform.sizeDelta.y < maxRopeSize)
            {
                playerMovementRefs.ropeRectTransform.sizeDelta = new Vector2 (playerMovementRefs.ropeRectTransform.sizeDelta.x , playerMovementRefs.ropeRectTransform.sizeDelta.y + gameSpeed * ropeExtensionMultiplier);
            }
            else if (playerMovementRefs.ropeRectTransform.sizeDelta.y > maxRopeSize)
            {
                playerMovementRefs.ropeRectTransform.sizeDelta = new Vector2 (playerMovementRefs.ropeRectTransform.sizeDelta.x , maxRopeSize);
            }
        }
        else
        {
            // Shrinking mirrors growth and clamps to minRopeSize once that limit has been passed.
            if (playerMovementRefs.ropeRectTransform.sizeDelta.y > minRopeSize)
            {
                playerMovementRefs.ropeRectTransform.sizeDelta = new Vector2 (playerMovementRefs.ropeRectTransform.sizeDelta.x , playerMovementRefs.ropeRectTransform.sizeDelta.y - gameSpeed * ropeExtensionMultiplier);
            }
            else if (playerMovementRefs.ropeRectTransform.sizeDelta.y < minRopeSize)
            {
                playerMovementRefs.ropeRectTransform.sizeDelta = new Vector2 (playerMovementRefs.ropeRectTransform.sizeDelta.x , minRopeSize);
            }
        }
    }

    void ResetRope ()
    {
        deltaPostionX = 0;

        // eulerAngles.z runs from 0 to 360, so angles above 90 become negative: 350 turns into
        // -10, which makes the lerp take the short way back to 0.
        ropeAngle = playerMovementRefs.ropeTransform.rotation.eulerAngles.z;

        if (ropeAngle > 90)
        {
            ropeAngle = ropeAngle - 360;
        }

        // Covers a fraction deltaTime × 30 of the remaining angle each frame; at 0.016 s, t is
        // 0.48, so -10 becomes -5.2.
        ropeRotationZ = Mathf.Lerp (ropeAngle , 0 , Time.deltaTime * resetRotationFactor);
        playerMovementRefs.ropeTransform.rotation = Quaternion.Euler (new Vector3 (0 , 0 , ropeRotationZ));




    }

    public void SetRopeSize ()
    {
        float width = playerMovementRefs.ropeRectTransform.sizeDelta.x;

        float hookDistance = Vector2.Distance (playerMovementRefs.hook.position , playerMovementRefs.ropeTransform.position);

        // Converts the hook distance to a 640-wide reference scale: 540 px on a 1080 px screen
        // gives 320.
        minRopeSize = hookDistance / Screen.width * 640f;

        playerMovementRefs.ropeRectTransform.sizeDelta = new Vector2 (width , minRopeSize);

        Vector3 direction = playerMovementRefs.hook.position - playerMovementRefs.character.position;
        // Vector3.Angle is unsigned (0 to 180), so subtracting 90 yields -90 to 90; a hook
        // straight below the character gives 0.
        rotationAngle = Vector3.Angle (direction , playerMovementRefs.character.right) - 90;
        playerMovementRefs.ropeTransform.rotation = Quaternion.Euler (new Vector3 (0 , 0 , rotationAngle));
    }

    public void SetPlayerCollider (bool state)
    {
        playerMovementRefs.characterCollider.enabled = state;
    }

    public void GemCollected (int gemId , bool isSpecialGem = false)
    {
        int clawGemIndex;

        // Slots fill in order until each one is used; after that a random slot is overwritten,
        // e.g. with four slots the fifth gem lands in one of slots 0 to 3.
        if (collectedGemIndex < playerMovementRefs.collectedGems.Length)
        {
            clawGemIndex = collectedGemIndex;
            collectedGemIndex++;
        }
        else
        {
            clawGemIndex = Random.Range (0 , playerMovementRefs.collectedGems.Length);
        }

        // Stops any glow spin left from the gem this slot showed before, so the slot can be
        // reused.
        playerMovementRefs.collectedGemsSpecialGlow[clawGemIndex].transform.DOKill ();
        playerMovementRefs.collectedGems[clawGemIndex].SetActive (true);
        // Gem ids are 1-based, so id 1 uses icon and glow-colour index 0.
        playerMovementRefs.collectedGemsImages[clawGemIndex].sprite = isSpecialGem ? UIIconsData.Instance.specialGem : UIIconsData.Instance.GemsIcons[gemId - 1];
        playerMovementRefs.collectedGemsImages[clawGemIndex].SetNativeSize ();
        playerMovementRefs.gemGlowImage[clawGemIndex].color = isSpecialGem ? UIIconsData.Instance.specialGemGlowColor : UIIconsData.Instance.GemIconGlowColor[gemId - 1];
        playerMovementRefs.collectedGemsSpecialGlow[clawGemIndex].SetActive (isSpecialGem);
        if (isSpecialGem)
        {
            // Spins the special glow 270 degrees every 2 s, incrementally and without end, until
            // DOKill stops it.
            playerMovementRefs.collectedGemsSpecialGlow[clawGemIndex].transform.DORotate (Vector3.forward * 270 , 2 , RotateMode.Fast).SetLoops (-1 , LoopType.Incremental).SetEase (Ease.Linear).Play ();


        }




    }

    void RemoveGemsFromClaw (int startIndex)
    {
        // The parameter acts as a count: slots 0 to startIndex-1 are hidden, and filling restarts
        // from slot 0.
        collectedGemIndex = 0;
        for (int i = 0 ; i < startIndex ; i++)
        {
            playerMovementRefs.collectedGems[i].SetActive (false);
            playerMovementRefs.collectedGemsSpecialGlow[i].transform.DOKill ();
        }
    }

    void PlayGemDropAnim (List<CollectedGemModel> collectedGemsList)
    {
        // Builds a list of distinct gems, using List.Contains equality, for the falling visuals to
        // draw from.
        dropGemsList.Clear ();

        for (int i = 0 ; i < collectedGemsList.Count ; i++)
        {
            if (!dropGemsList.Contains (collectedGemsList[i]))
            {
                dropGemsList.Add (collectedGemsList[i]);
            }

        }

        // Ceiling of count × GameConstants.gemDropPercentage; e.g. 7 gems at 0.5 give 4, which are
        // removed from the front of the caller's list in place.
        int dropTotalGemCount = Mathf.CeilToInt (collectedGemsList.Count * GameConstants.gemDropPercentage);

        collectedGemsList.RemoveRange (0 , dropTotalGemCount);
        playerMovementRefs.dropGemsContainer.position = playerMovementRefs.character.position;
        // At most five falling gems are drawn, using drop slots 0 to 4.
        int dropGemCount = dropGemsList.Count > maxGemsToDrop ? maxGemsToDrop : dropGemsList.Count;


        Sequence dropSequence = DOTween.Sequence();
        for (int i = 0 ; i < dropGemCount ; i++)
        {
            // Each visual picks a random distinct gem, so the same gem can be drawn more than
            // once.
            int index = Random.Range (0 , dropGemsList.Count);
            bool isSpecial = dropGemsList[index].gemValueMultiplier == GameConstants.SpecialGemValueMultiplier;
            playerMovementRefs.dropGemSpecialGlow[i].transform.DOKill ();
            playerMovementRefs.dropGemSpecialGlow[i].SetActive (isSpecial);
            playerMovementRefs.dropGemImage[i].sprite = isSpecial ? UIIconsData.Instance.specialGem : UIIconsData.Instance.GemsIcons[dropGemsList[index].gemId - 1];
            playerMovementRefs.dropGemGlowImage[i].color = isSpecial ? UIIconsData.Instance.specialGemGlowColor : UIIconsData.Instance.GemIconGlowColor[dropGemsList[index].gemId - 1];
            playerMovementRefs.dropGemImage[i].SetNativeSize ();
            Transform dropGem = playerMovementRefs.dropGemObj[i];
            // Hidden while it is moved to the claw, so it does not show at its old spot.
            dropGem.gameObject.SetActive (false);
            float x = playerMovementRefs.clawInnerObj.localPosition.x;
            float y = playerMovementRefs.clawInnerObj.localPosition.y;
            dropGem.localPosition = new Vector3 (x , y , 0);
            dropGem.localRotation = Quaternion.identity;
            if (isSpecial)
            {
                playerMovementRefs.dropGemSpecialGlow[i].transform.DORotate (Vector3.forward * 270 , 2 , RotateMode.Fast).SetLoops (-1 , LoopType.Incremental).SetEase (Ease.Linear).Play ();

            }

            // Appends a 0.25 s damped shake (15, -7, 4, -2 and 0 degrees) for each dropped gem, so
            // the shake repeats once per gem.
            dropSequence.Append (playerMovementRefs.clawInnerObj.DORotate (Vector3.forward * 15 , 0.05f , RotateMode.Fast)).SetEase (Ease.Linear).Append (playerMovementRefs.clawInnerObj.DORotate (Vector3.forward * -7 , 0.05f , RotateMode.Fast)).SetEase (Ease.Linear).Append (playerMovementRefs.clawInnerObj.DORotate (Vector3.forward * 4 , 0.05f , RotateMode.Fast)).SetEase (Ease.Linear).Append (playerMovementRefs.clawInnerObj.DORotate (Vector3.forward * -2 , 0.05f , RotateMode.Fast)).SetEase (Ease.Linear).Append (playerMovementRefs.clawInnerObj.DORotate (Vector3.forward * 0 , 0.05f , RotateMode.Fast)).SetEase (Ease.Linear).Play ();

            // Each gem drifts to a random x within ±400 over 0.3 s while falling to -screenSize -
            // 100 over 0.7 s.
            dropGem.DOLocalMoveX (Random.Range (-400 , 400) , 0.3f).SetEase (Ease.Linear);
            dropGem.DOLocalMoveY ((-screenSize) - 100 , 0.7f).SetEase (Ease.Linear);
            dropGem.DORotate (Vector3.forward * 240 , 0.1f , RotateMode.Fast).SetEase (Ease.Linear);
            dropGem.gameObject.SetActive (true);

        }
        // When fewer gems remain than there are slots, slots are cleared from the start; e.g. six
        // slots with two gems left hides slots 0 to 3 and resets filling to slot 0.
        if (collectedGemsList.Count < playerMovementRefs.collectedGems.Length)
        {
            int removeGemCount = playerMovementRefs.collectedGems.Length - collectedGemsList.Count;
            RemoveGemsFromClaw (removeGemCount);
        }


    }

    public void MoveClawUp ()
    {
        // The sprite opens before the claw rises to clawUpFactor over 0.2.
        OpenClaw ();
        AnimationHandler.PlayYMovementAnim (playerMovementRefs.clawObj , clawUpFactor , 0.2f);

    }
    public void MoveClawDown (float speed = 1)
    {
        CloseClaw ();
        // Closes the sprite and animates back to the height captured in Initialize, passing speed
        // in the slot where MoveClawUp passes 0.2.
        AnimationHandler.PlayYMovementAnim (playerMovementRefs.clawObj , clawInitialYPosition , speed);
    }

    public void CloseClaw ()
    {
        playerMovementRefs.clawImage.sprite = UIIconsData.Instance.clawClose;
    }

    public void OpenClaw ()
    {
        playerMovementRefs.clawImage.sprite = UIIconsData.Instance.clawOpen;
    }

    /// <summary>
    /// A coroutine, so a MonoBehaviour has to start it: it closes the claw for 0.06 s, hides the
    /// gem, then reopens the claw.
    /// </summary>
    public IEnumerator PlayPickUpAnimation (GameObject gem)
    {
        CloseClaw ();
        yield return clawPickUpDelay;
        gem.SetActive (false);
        OpenClaw ();
    }

    void PlayCenterClawAnim ()
    {
        AnimationHandler.PlayRotationOutBackAnim (playerMovementRefs.clawInnerObj , new Vector3 (0 , 0 , 2 * rotationMultiplier) , 0.1f);
    }

    public void GameOver ()
    {
        // Passing the full slot count hides every claw gem and restarts filling at slot 0.
        RemoveGemsFromClaw (playerMovementRefs.collectedGems.Length);
    }

    public void HurdleHit (List<CollectedGemModel> collectedGemsList)
    {
        PlayGemDropAnim (collectedGemsList);
    }

    public void StartGame ()
    {
        AnimationHandler.PlayRotationAnim (playerMovementRefs.clawInnerObj.transform , Vector3.zero , 0.1f);
        // Starts with the player collider off; turning it on is left to SetPlayerCollider(true).
        SetPlayerCollider (false);
        CloseClaw ();
    }

    public void DistanceReached ()
    {
        GoalReached ();
    }


    public void GoalReached ()
    {

        // Turns off the collider, then recentres the character and straightens the rope.
        SetPlayerCollider (false);
        ResetToDefaultPosition ();
    }

    public void SetClawActiveState (bool state)
    {
        // Toggles the whole object that the refs component sits on.
        playerMovementRefs.gameObject.SetActive (state);
    }
}
