using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// GamePlayViewController    
/// </summary>
public class GamePlayViewController : BaseController
{

    // Reference to game play view
    private GamePlayRefs refs;

    // Delay in seconds before the reward animation completes
    private float RewardAnimationCompletionDelay = 0.4f;

    // Cache rewarded gems 
    private List<CollectedGemModel> rewardedAnimationGemsList;
    // counts of different type of gems
    private int differentGemsCount;

    /// <summary>
    /// These cursors walk the pool in order, and each run resets them. disableGemIndex and
    /// gemValueIndex step once per collected gem, so slot i and cached entry i stay paired.
    /// </summary>
    private int gemListIndex;
    private int disableGemIndex;
    private int gemValueIndex;
    private int movingGemIndex;

    // total earnings you collected
    private double totalEarnings;

    // cached list of reward gems
    private List<RewardGemModel> rewardGemsList;

    // cached screen size
    private float screenSize;

    // reward animation delay set at RewardAnimationCompletionDelay in second 
    private WaitForSeconds RewardAnimationCompletionWait;

    // star container default y position
    private float starsParentObjectDefaultYPos;

    private static TweenCallback ev;

    /// <summary>
    /// GamePlay view controller constructor
    /// </summary> 
    public GamePlayViewController()
    {
        // Cached once so each completion coroutine reuses the same wait object.
        RewardAnimationCompletionWait =
            new WaitForSeconds(RewardAnimationCompletionDelay);
        // Must be assigned before CreateRewardGemsPool and InitializeTexts, which both read refs.
        refs = Singleton<GameRefs>.Instance.gamePlayRefs;

        rewardedAnimationGemsList = new List<CollectedGemModel>();
        // Scales 640 by the reported aspect ratio; 70% of it caps how high gems scatter.
        screenSize = Utility.DeviceAspectRatio() * 640f;

        CreateRewardGemsPool();
        InitializeTexts();
    }


    /// <summary>
    /// 
    /// Opens gamePlay view
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="viewModel"></param>

    public void Open(GameObject obj = null, object viewModel = null)
    {
        UpdateGemsCountFiller(0f, "0");
        SetState(true);
        SetGemCountObj(true);
    }

    /// <summary>
    /// 
    /// Closes gamePlay view
    /// </summary>
    public void Close()
    {
        SetState(false);
    }

    /// <summary>
    /// Setting texts 
    /// </summary>
    private void InitializeTexts()
    {
        refs.bucketFullText.text =
            TextConstants.BucketFull.ToUpper();
    }

    /// <summary>
    /// Sets state of game play screen
    /// </summary>
    /// <param name="state"></param>
    private void SetState(bool state)
    {
        refs.uiContainer.SetActive(state);
        // Read on every open and close; StarAnimation restores the stars to this y before each
        // run.
        starsParentObjectDefaultYPos = refs.startParentObject.transform.localPosition.y;
    }

    /// <summary>
    /// Shows the current gem value related to miner  
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetPos"></param>
    /// <param name="textColor"></param>
    public void ShowCurrentGemValueText(string value,
        Transform targetPos, Color textColor)
    {
        refs.currentGemValueText.color = textColor;
        refs.currentGemValueText.text = "+" + value;
        AnimationHandler.PlayCollectionPopAnimation(
            refs.currentGemValueText.transform,
            targetPos,
            0.2f
        );
    }

    /// <summary>
    /// Sets filling ratio of bucket 
    /// </summary>
    /// <param name="amount"></param>
    /// <param name="total"></param>
    public void UpdateGemsCountFiller(float amount, string total)
    {
        // Shows collected over capacity, e.g. "3/10".
        refs.gemCollectedText.text = total + "/" +
                                     PlayerData.GemCount.ToString();
        refs.gemCountFiller.fillAmount = amount;
    }

    /// <summary>
    /// Activates player idle behaviour 
    /// </summary>
    public void EnableIdlePlayer()
    {
        refs.playerExcitementObject.SetActive(false);
        refs.playerIdleObject.SetActive(true);
        refs.playerPullingObject.SetActive(false);
    }

    /// <summary>
    /// Activates player pulling behaviour 
    /// </summary>
    public void EnablePullingPlayer()
    {
        refs.playerExcitementObject.SetActive(false);
        refs.playerIdleObject.SetActive(false);
        refs.playerPullingObject.SetActive(true);
    }

    /// <summary>
    /// Activate player excited behaviour
    /// </summary>
    public void EnableExcitedPlayer()
    {
        refs.playerExcitementObject.SetActive(true);
        refs.playerIdleObject.SetActive(false);
        refs.playerPullingObject.SetActive(false);
    }

    /// <summary>
    /// Play bucket limit reach animation
    /// </summary>
    public void PlayLimitReachAnimation()
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.GoalComplete, 0.6f);
        AnimationHandler.PlayPunchAnimation(
            refs.gemCountObj.transform,
            0.3f,
            1,
            PunchComplete
        );
        refs.bucketFull
            .DOScale(Vector3.one, 0.4f)
            .SetEase(Ease.OutBack);
    }


    /// <summary>
    /// Play Rewarded gems animation
    ///  <param name="collectedGemsList"> List of all the gems</param>
    /// </summary> 
    public void PlayRewardedGemsAnimation(List<CollectedGemModel> collectedGemsList, int starPercentage)
    {
        // Zero duration snaps the earnings text to 184 at once; CompleteRewardAnimationCR later
        // slides it to -10.
        refs.totalEarnings.transform.DOLocalMoveY(184f,
            0f);
        // Hidden at scale zero until PlayLimitReachAnimation scales it back to one.
        refs.bucketFull.localScale = Vector3.zero;
        SetGemCountObj(false);

        // Local variable to manage dynamic gem animation 
        bool gemsPoolOverflow = false;
        differentGemsCount = 0;
        disableGemIndex = 0;
        gemValueIndex = 0;
        gemListIndex = 0;
        movingGemIndex = 0;

        // Clearing gems list & reseting total earnings 
        totalEarnings = 0f;
        rewardedAnimationGemsList.Clear();

        // Arranging gem in cache list as per their values 
        for (int i = 0; i < collectedGemsList.Count; i++)
        {
            int collectedGemId = collectedGemsList[i].gemId;

            // Counts of different types of gems collected
            if (!rewardedAnimationGemsList.Contains(collectedGemsList[i]))
            {
                differentGemsCount++;
            }

            // Checks if rewarded gems is greater than pool size  
            if (gemListIndex < rewardGemsList.Count)
            {
                // After overflow the cached list already holds one entry per pool slot, so entries
                // are replaced by index rather than added.
                if (gemsPoolOverflow)
                {
                    rewardedAnimationGemsList[gemListIndex] =
                        collectedGemsList[i];
                }
                else
                {
                    rewardedAnimationGemsList.
                        Add(collectedGemsList[i]);
                }

                // A multiplier above 1 marks a special gem; 1 or less is a normal gem.
                bool isSpecial = collectedGemsList[i].gemValueMultiplier > 1;

                // Set gem icon and color as per the index in cache list 
                rewardGemsList[gemListIndex].gemIcon.sprite =
                    isSpecial ?
                        UIIconsData.Instance.specialGem :
                        UIIconsData.Instance.GemsIcons[collectedGemId - 1];
                rewardGemsList[gemListIndex].gemGlow.color =
                    isSpecial ?
                        UIIconsData.Instance.specialGemGlowColor :
                        UIIconsData.Instance.GemIconGlowColor[collectedGemId - 1];

                rewardGemsList[gemListIndex].specialGlowContainer.SetActive(isSpecial);
                // Pooled objects keep the scale from the last run, so it is set on every use.
                rewardGemsList[gemListIndex].transform.localScale = isSpecial ? Vector3.one * GameConstants.SpecialGemRewardSizeMultiplier : Vector3.one;

                // Gem sprites differ in size, so the icon is resized to each sprite.
                rewardGemsList[gemListIndex].gemIcon.SetNativeSize();

                if (isSpecial)
                {
                    // Loops forever at 270 degrees per 0.5 s; DisableGem kills it when the gem is
                    // collected.
                    rewardGemsList[gemListIndex].specialGlowContainer.transform.DORotate(Vector3.forward * 270F, 0.5f).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear).Play();
                }
                // Increment the gem index  
                gemListIndex++;
            }
            else
            {
                // Rewarded gems is greater than pool size 
                gemsPoolOverflow = true;

                // Counts of different types of gems collected
                if (differentGemsCount >= rewardGemsList.Count)
                {
                    // Wraps the overwrite slot back to 0 at pool size.
                    differentGemsCount = 0;
                }

                // The entry that hits a full pool is not placed; the next entry overwrites this
                // slot.
                gemListIndex = differentGemsCount;
            }
        }

        Sequence gemSpawnSequence = DOTween.Sequence();

        // Gem to festivity animation 
        for (int i = 0; i < rewardedAnimationGemsList.Count; i++)
        {
            rewardGemsList[i].gameObject.SetActive(true);
            // Joined tweens all start at time 0. The integer overload gives x from -260 to 259.
            gemSpawnSequence.Join(rewardGemsList[i].transform.DOLocalMove(new Vector3(Random.Range(-260, 260),
                    Random.Range(0, screenSize * 0.7f), 0f), 0.4f, false).SetEase(Ease.OutBack)
                .OnComplete(() => { }));
        }

        // Handle gem spawn and collect speed as per total gem count 
        var timeMul = Mathf.Lerp(0.15f, 0.05f,
            (float)rewardedAnimationGemsList.Count / rewardGemsList.Count);
        // The gap between collections shrinks from 0.15 to 0.05 s as the cached count nears pool
        // size. speedMul shrinks further toward 54 gems, e.g. 27 gems gives 0.7. Lerp clamps above
        // 54.
        var speedMul = Mathf.Lerp(1f, 0.4f,
            (float)rewardedAnimationGemsList.Count / 54F);
        timeMul *= speedMul;
        // The stars fill over the whole collection stagger. Both start after 0.5 s, so the stars
        // finish about when the last gem flies in.
        StarAnimation(starPercentage, timeMul * rewardedAnimationGemsList.Count);

        for (int i = 0; i < rewardedAnimationGemsList.Count; i++)
        {
            // e.g. timeMul 0.07 and i = 3 start this gem's collection at 0.71 s.
            var delayBeforeCollection = 0.5f + (timeMul * i);
            // Start times rise with i and all durations are 0.2 s, so completions run in index
            // order. DisableGem and TextAnimation rely on that order.
            gemSpawnSequence.Insert(delayBeforeCollection, rewardGemsList[i].transform.DOMove(refs.gemValue.transform.position, 0.2f, false).SetEase(Ease.InBack).OnComplete(() =>
            {
                DisableGem();
                refs.totalEarnings.gameObject.SetActive(true);
                refs.gemValue.gameObject.SetActive(true);
                TextAnimation();
            })).Play();
        }
        // Hides the per-gem value popup only after every gem has been collected.
        gemSpawnSequence.OnComplete(() => { refs.gemValue.gameObject.SetActive(false); }).Play();
        // Play sound when gem animation is enable in gameplay 
        if (GameData.IsOnBoardingComplete)
        {
            Singleton<SoundController>.Instance.
                PlaySfx(Sfx.RewardCollection, 0.8f);
        }
    }

    /// <summary>
    /// Waited animation finish to check bucket is full or not  
    /// </summary>
    /// <returns>Null</returns>
    private IEnumerator CompleteRewardAnimationCR()
    {
        // StarAnimation restores scale and active state at the next run.
        refs.startParentObject.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            refs.startParentObject.SetActive(false);
        });
        refs.totalEarnings.transform.DOLocalMoveY(-10f,
            0.4f).SetEase(Ease.InBack);

        // Waits 0.4 s, the length of the two tweens above, before GamePlayController is told the
        // animation is done.
        yield return RewardAnimationCompletionWait;
        Singleton<GamePlayController>.Instance.RewardAnimationCompleted();
        refs.totalEarnings.gameObject.SetActive(false);
    }

    /// <summary>
    /// text animation of earning total when gem is spawn
    /// </summary>
    public void TextAnimation()
    {
        // Called once per collected gem, so gemValueIndex points at the entry whose gem just
        // arrived.
        bool isSpecial =
            rewardedAnimationGemsList[gemValueIndex].gemValueMultiplier > 1;

        if (isSpecial)
        {
            Singleton<SoundController>.Instance.
                PlaySfx(Sfx.SpecialGemCollect, 0.5f);
        }
        else
        {
            Singleton<SoundController>.Instance.
                PlaySfx(Sfx.GemPickup, 0.5f);
        }
        Color textColor =
            isSpecial ? GameConstants.yellowColor : Color.white;

        // e.g. value 50 with multiplier 2 adds 100, and the total shows "$100".
        double value = rewardedAnimationGemsList[gemValueIndex].gemValue *
                       rewardedAnimationGemsList[gemValueIndex].gemValueMultiplier;
        totalEarnings += value;
        refs.gemValue.color = textColor;
        refs.gemValue.text = "+" + value.ToString();
        refs.totalEarnings.text = "$" + totalEarnings.ToString();

        // The value text shrinks to zero in 0.05 s and pops back, while the total swells to 1.1.
        DOTween.Sequence()
            .Append(refs.gemValue.transform.DOScale(Vector3.zero, 0.05f))
            .Join(refs.totalEarnings.transform.DOScale(Vector3.one, 0.05f))
            .Append(refs.gemValue.transform.DOScale(Vector3.one, 0.15f)
                .SetEase(Ease.OutBack))
            .Join(refs.totalEarnings.transform.DOScale(Vector3.one * 1.1f, 0.15f)
                .SetEase(Ease.OutBack))
            .Play();

        gemValueIndex++;
    }


    /// <summary>
    /// Reward gem move to text
    /// </summary>
    public void GemMoveAnimation()
    {
        // Uses its own cursor, which each reward run resets.
        rewardGemsList[movingGemIndex].transform.DOMove(refs.gemValue.transform.position, 5f, false).SetEase(Ease.Linear);

        movingGemIndex++;
    }

    /// <summary>
    /// Diable gem to move animation
    /// </summary>
    public void DisableGem()
    {
        rewardGemsList[disableGemIndex].gameObject.SetActive(false);
        // Stops the endless glow rotation a special gem started; normal gems have none.
        rewardGemsList[disableGemIndex].specialGlowContainer.transform.DOKill();
        disableGemIndex++;
    }

    /// <summary>
    /// Set Gem count object
    /// </summary>
    /// <param name="state"></param>
    public void SetGemCountObj(bool state)
    {
        refs.gemCountObj.SetActive(state);
        refs.gemCollectedText.gameObject.SetActive(state);
    }
    /// <summary>
    /// Initializes rewarded gem game object
    /// </summary>
    private void CreateRewardGemsPool()
    {
        // Fixed pool size; it caps how many gems animate in one run.
        var poolSize = GameConstants.RewardPoolSize;
        // Create game object cache 
        rewardGemsList = new List<RewardGemModel>();
        for (int i = 0; i < poolSize; i++)
        {
            var _rewardGem =
                Object.Instantiate(refs.rewardGemPrefab, refs.rewardGemContainer);

            rewardGemsList.Add(_rewardGem);

        }
    }

    void PunchComplete()
    {
        // void callback after complete animation 
    }

    /// <summary>
    /// Set tutorial handler
    /// </summary>
    /// <param name="state"></param>
    public void SetTutorial(bool state)
    {
        refs.tutorial.SetActive(state);
    }
    /// <summary>
    /// Initializes onBoarding container 
    /// </summary>
    /// <param name="State"></param>
    public void SetOnBoardingContainer(bool State)
    {
        refs.onBoardingContainer.SetActive(State);
        if (State)
        {
            // Runs on GameController's coroutine host.
            Singleton<GameController>.Instance.
                StartCoroutine(ShowOnBoardingContinueButton());
        }
    }

    /// <summary>
    /// Initializes ongameplaygem container
    /// </summary>
    /// <param name="State"></param>
    public void SetOnBoardingGemState(bool State)
    {
        refs.onBoardingGemObj.SetActive(State);
    }

    /// <summary>
    /// sets container containing button between between 4.3 to continue
    /// </summary>
    /// <param name="State"></param>
    public void SetOnBoardingButtonObj(bool State)
    {
        refs.onBoardingButtonObj.SetActive(State);
    }

    /// <summary>
    /// Fades sliding panels images in onBoarding between 4.3 to 5.7 
    /// </summary>
    public void FadeOnBoardingImages()
    {
        for (int i = 0; i < refs.onBoardingImagesToFade.Length; i++)
        {
            refs.onBoardingImagesToFade[i].DOFade(0f, 1f).Play();
        }
        refs.tapToContinueText.DOFade(0f, 1f).Play();
    }

    /// <summary>
    /// Sets gem in onBoarding container to its next parent defined btw 5.7 to 6.2  
    /// </summary>
    /// <param name="parent"></param>
    public void ChangeOnBoardingGemParent(Transform parent)
    {
        refs.onBoardingGemObj.transform.SetParent(parent);
    }

    /// <summary>
    /// Apprears to continue tutorial once Wait time is over
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowOnBoardingContinueButton()
    {
        AnimationHandler.PlayScalePunchAnim(refs.tapToContinueText.transform, 0.5f);
        // The tap-to-continue text and button appear only 4 s after the container opens.
        yield return new WaitForSeconds(4f);
        refs.tapToContinueText.gameObject.SetActive(true);
        SetOnBoardingButtonObj(true);
    }

    /// <summary>
    /// Shows Depth meters 
    /// </summary>
    public void ShowDepthMeters()
    {
        // A running hide is killed first, so its fade and deactivation don't undo this show.
        // Zero-duration fades restore full alpha after HideDepthMeters faded these to zero.
        refs.depthMeters.DOKill();
        refs.meterRightLine.DOKill();
        refs.meterLeftLine.DOKill();
        refs.depthMeters.DOFade(1f, 0f);
        refs.meterRightLine.DOFade(1f, 0f);
        refs.meterLeftLine.DOFade(1f, 0f);

        refs.depthMeters.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides depth meters
    /// </summary>
    public void HideDepthMeters()
    {
        refs.meterRightLine.DOFade(0f, 0.5f);
        refs.meterLeftLine.DOFade(0f, 0.5f);
        // Only the depth text's fade deactivates the object, and only after the 0.5 s fade ends.
        refs.depthMeters.DOFade(0f, 0.5f)
            .OnComplete(() => refs.depthMeters.gameObject.SetActive(false));
    }

    /// <summary>
    ///Sets depth meter text
    /// </summary>
    /// <param name="meters"></param>
    public void SetDepthMetersText(int meters)
    {
        refs.depthMeters.text = meters + "M";
    }

    //StarAnimations
    private void StarAnimation(int starsPercentage, float animationTime)
    {
        refs.startParentObject.transform.localScale = Vector3.one;
        refs.startParentObject.SetActive(true);
        refs.startParentObject.transform.localPosition = new Vector3(0f, starsParentObjectDefaultYPos, 0f);
        for (int i = 0; i < refs.starImages.Length; i++)
        {
            refs.starImages[i].fillAmount = 0f;
        }


        // Integer division. For 75, two full stars and remainder 9 fill the third to 9/33, about
        // 0.27. For 99 and 100 there are three full stars.
        int fullStarCount = Mathf.FloorToInt(starsPercentage / 33);

        int additionalFiilPercent = starsPercentage % 33;
        Sequence PlayStars = DOTween.Sequence();
        PlayStars.AppendInterval(0.5f);
        // With no full stars, only the first star fills partly, over the whole time, with no sound
        // or pulse.
        if (fullStarCount == 0)
        {
            PlayStars.Append(refs.starImages[fullStarCount].DOFillAmount(additionalFiilPercent / 33f, animationTime));

        }
        else
        {
            for (int i = 0; i < fullStarCount; i++)
            {
                // Each full star gets an equal share of the time, then the star sound and a 1.6
                // scale pulse of about 0.2 s.
                PlayStars.Append(refs.starImages[i].DOFillAmount(1f, animationTime / (fullStarCount))).AppendCallback(PlayStarSfx).Append(refs.starTransforms[i].DOScale(Vector3.one * 1.6f, 0.1f).SetLoops(2, LoopType.Yoyo));
            }
            // Skips the partial star when every star is already full.
            if (fullStarCount < refs.starImages.Length)
            {
                var lastStarFillAmount = additionalFiilPercent / 33f;
                // A remainder above threeStarsCap rounds up to a full star with sound and pulse.
                if (lastStarFillAmount > GameConstants.threeStarsCap)
                {
                    lastStarFillAmount = 1;
                    PlayStars.Append(refs.starImages[fullStarCount].DOFillAmount(lastStarFillAmount, animationTime / (fullStarCount))).AppendCallback(PlayStarSfx).Append(refs.starTransforms[fullStarCount].DOScale(Vector3.one * 1.6f, 0.1f).SetLoops(2, LoopType.Yoyo));
                }
                else
                {
                    PlayStars.Append(refs.starImages[fullStarCount].DOFillAmount(lastStarFillAmount, animationTime / (fullStarCount)));
                }
            }
        }

        // GamePlayController is notified after the star sequence ends, not after the last gem.
        PlayStars.OnComplete(() => { Singleton<GamePlayController>.Instance.StartCoroutine(CompleteRewardAnimationCR()); });
    }

    private void PlayStarSfx()
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.Star, 0.5f);
    }
}
