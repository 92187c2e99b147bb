/*
 * Scrolls a vertical path built from a start patch and a ring of reused patches, each filled with
 * props through PropsController. StartGame places the start patch at zero and stacks the patches
 * one patch height apart, upward or, in inverse mode, downward. Each Move call then translates the
 * patches, fires events at set heights of the start patch, and sends any patch that has left the
 * screen to the far end with fresh props. BottomReached stops this recycling; once the lowest
 * patch arrives, it is parked at zero and the rest are stacked beyond it.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityModule;

public class PathController : GamePlayStateBaseController
{
    private float AspectRatio;
    private float patchYPosition;
    private float patchXPosition;
    private float patchHeight;
    /// <summary>
    /// While true, the start patch moves with the others and is checked in place of the recycled
    /// patches.
    /// </summary>
    public bool moveInitialPatch = true;
    private float patchSpeed;
    
    /// <summary>
    /// Inverse mode flips the sign of the patch spacing and of the speed, so the path scrolls
    /// upward instead of downward.
    /// </summary>
    private bool isPatchInverse;
    private PropsController propsController;
    private PathRefs pathRefs;

    public bool isBottomReached;
    public bool isMoving;
    public bool isPaused;

    /// <summary>
    /// Fractions of a patch height at which the start patch counts as on screen and as inside the
    /// rope area; StartGame turns them into onScreenArea and ropeVisibilityArea.
    /// </summary>
    private float screenHeightOffset = 0.4f;
    private float ropeOffset = 0.62f;

    /// <summary>
    /// Index of the patch most recently recycled by ReArrangePatch.
    /// </summary>
    private int lastPooledPatch;
    /// <summary>
    /// Index of the lowest patch when BottomReached ran; only that patch is watched until the
    /// bottom is settled.
    /// </summary>
    private int lastAssignedPatch;
    private float gameDistance;

    private float onScreenArea;
    private float ropeVisibilityArea;
    

    private RegionsModel currentRegionModel;

    public PathController()
    {
        Initialize();
    }

    private void Initialize()
    {
        pathRefs = Singleton<GameRefs>.Instance.pathRefs;
        propsController = new PropsController(pathRefs);
        AspectRatio = Utility.DeviceAspectRatio();
        
        PopulateData();
    }

    private void PopulateData()
    {
        // One patch is 640 units times the device aspect ratio, so a ratio of 2 gives 1280.
        patchHeight = AspectRatio *640 ;
        patchXPosition = pathRefs.patches[0].localPosition.x;
    }

    public void StartGame()
    {
        isMoving = true;
        isBottomReached = false;
        // With a patch height of 1280 these are 512 and 793.6; each becomes -1 once its event
        // fires, so setting them here rearms both events for a new run.
        onScreenArea = patchHeight * screenHeightOffset;
        ropeVisibilityArea = patchHeight * ropeOffset;
        gameDistance = 0;
        currentRegionModel = Singleton<GamePlayController>.Instance.GetCurrentRegionModel();
        SetMovementParameters();
        AssignInitialPosition();
        moveInitialPatch = true;
    }
    
    public void PauseGame()
    {
        isPaused = true;
    }

    public void ResumeGame()
    {
        isPaused = false;
    }

    public void GameOver()
    {
        propsController.UnAssignAll();
    }

    public void RegionChanged(RegionsModel currentRegionModel)
    {
        this.currentRegionModel = currentRegionModel;
        
        ChangePatchesColor();
        propsController.RegionChanged(this.currentRegionModel.bgColor);
    }

    public void SetMovementParameters()
    {
        isPatchInverse = GameConstants.isPathInverse;
        patchYPosition = isPatchInverse ? patchHeight * -1 : patchHeight;
    }

    private void AssignInitialPosition()
    {
        pathRefs.startPatch.localPosition = new Vector3(patchXPosition, 0, 0);
        
        for (int i = 0, patchListLength = pathRefs.patches.Length; i < patchListLength; i++)
        {
            GemModel currentGemModel = Singleton<GamePlayController>.Instance.GetCurrentGemModel(isPatchInverse);
            GemModel nextGemModel = Singleton<GamePlayController>.Instance.GetNextGemModel(isPatchInverse);

            // Patch i sits (i + 1) patch heights from zero: with a height of 1280, patch 0 is at
            // 1280 and patch 1 at 2560, both negated in inverse mode.
            pathRefs.patches[i].localPosition = new Vector3(patchXPosition, patchYPosition * (i + 1), 0);
            // GetPatchId casts the index, so patch i uses PatchID value i for its props.
            propsController.AssignProps(GetPatchId(i), pathRefs.patchPropsContainer[i], currentGemModel, nextGemModel, currentRegionModel.bgColor, isPatchInverse);
        }
    }


    public void Move(float moveSpeed, float distance)
    {
        // Patches move first, and the boundaries are then checked against their new positions.
        gameDistance = distance;
        SetMovementSpeed(moveSpeed);
        MovePath();
        CheckBoundaryLimits();
    }

    private void SetMovementSpeed(float moveSpeed)
    {
        patchSpeed = isPatchInverse ? moveSpeed * -1 : moveSpeed;
    }

    private void MovePath()
    {
        for (int i = 0, patchListLength = pathRefs.patches.Length; i < patchListLength; i++)
        {
            // Translate moves along the local down axis by speed times frame time, so the distance
            // covered per second does not depend on frame rate; a negative speed moves the patch
            // up.
            pathRefs.patches[i].Translate(Vector3.down * Time.deltaTime * patchSpeed);
        }

        if (moveInitialPatch)
        {
            pathRefs.startPatch.Translate(Vector3.down * Time.deltaTime * patchSpeed);
        }
    }

    private void CheckBoundaryLimits()
    {
        // Until the start patch is released, only it is checked and no patch is recycled.
        if (moveInitialPatch)
        {
            if (isPatchInverse)
            {
                // In inverse mode the start patch is released once it has risen a full patch
                // height.
                if (pathRefs.startPatch.transform.localPosition.y >= -patchYPosition)
                {
                    moveInitialPatch = false;
                }
            }
            else
            {
                if (pathRefs.startPatch.transform.localPosition.y <= 0)
                {
                    // The start patch is snapped to zero, and the event fires again on each frame
                    // it reaches zero while moveInitialPatch stays true.
                    pathRefs.startPatch.transform.localPosition = Vector3.zero;
                    EventManager.DoFireInitialPatchAssignedEvent();
                }
                else if (pathRefs.startPatch.transform.localPosition.y < onScreenArea)
                {
                    // Although this check comes first, its threshold is lower. With a height of
                    // 1280, the rope event fires as the start patch drops below 793.6 and this one
                    // below 512. Each fires once, because its threshold then becomes -1.
                    onScreenArea = -1;
                    EventManager.DoFireInitialPatchOnScreenEvent();
                }
                else if (pathRefs.startPatch.transform.localPosition.y < ropeVisibilityArea)
                {
                    ropeVisibilityArea = -1;
                    EventManager.DoFireRopeAreaReachedEvent();
                }
            }
        }
        else
        {
            for (int i = 0, patchListLength = pathRefs.patches.Length; i < patchListLength; i++)
            {
                // After BottomReached only the lowest patch is watched; isMoving is false, so no
                // patch is recycled in the meantime.
                if (isBottomReached)
                {
                    if (i == lastAssignedPatch)
                    {
                        if (pathRefs.patches[i].transform.localPosition.y >= -patchYPosition)
                        {
                            EventManager.DoFireBottomReachedEvent();
                            // That patch is parked at zero and every other patch is stacked beyond
                            // it in index order, at one, two and more patch heights away.
                            pathRefs.patches[i].transform.localPosition = Vector3.zero;

                            int index = 1;

                            for (int j = 0, patchListLength2 = pathRefs.patches.Length; j < patchListLength2; j++)
                            {
                                if (j != lastAssignedPatch)
                                {
                                    pathRefs.patches[j].transform.SetAsFirstSibling();
                                    pathRefs.patches[j].localPosition = new Vector3(patchXPosition,
                                        pathRefs.patches[lastAssignedPatch].localPosition.y + patchYPosition * index, 0);
                                    index++;
                                }
                            }

                            // Clearing the flag sends the loop back to the normal branch, which
                            // recycles again only once isMoving is set.
                            isBottomReached = false;
                        }
                    }
                }
                else if (isMoving)
                {
                    // A patch is recycled once it is a full patch height past zero: above zero in
                    // inverse mode, below it otherwise.
                    if (isPatchInverse)
                    {
                        if (pathRefs.patches[i].transform.localPosition.y >=  -patchYPosition)
                        {
                            ReArrangePatch(i);
                        }
                    }
                    else
                    {
                        if (pathRefs.patches[i].transform.localPosition.y <= -patchYPosition)
                        {
                            ReArrangePatch(i);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Recycles one patch: it moves the patch to the far end, clears its props and assigns new ones
    /// for the current gems and region colour, then records the patch as the last pooled one.
    /// </summary>
    private void ReArrangePatch(int index)
    {
        GemModel currentGemModel = Singleton<GamePlayController>.Instance.GetCurrentGemModel(isPatchInverse);
        GemModel nextGemModel = Singleton<GamePlayController>.Instance.GetNextGemModel(isPatchInverse);

        // SetAsFirstSibling puts the patch first in its parent's child order, which for UI draws
        // it beneath its siblings.
        pathRefs.patches[index].transform.SetAsFirstSibling();
        AssignNewPosition(index);
        propsController.UnAssignProps(GetPatchId(index), 0f);
        propsController.AssignProps(GetPatchId(index), pathRefs.patchPropsContainer[index], currentGemModel, nextGemModel,
            currentRegionModel.bgColor, isPatchInverse);
        lastPooledPatch = index;
    }

    private void AssignNewPosition(int laneIndex)
    {
        int nextIndex = GetNextIndex(laneIndex);

        // The patch is placed one patch height beyond the patch at the neighbouring index that
        // GetNextIndex gives.
        pathRefs.patches[laneIndex].localPosition = new Vector3(patchXPosition, pathRefs.patches[nextIndex].localPosition.y + patchYPosition, 0);
    }

    private void AssignTopPositionToStartPatch()
    {
        // Puts the start patch one patch height beyond the last recycled patch, ready to scroll in
        // again.
        pathRefs.startPatch.localPosition = new Vector3(patchXPosition, pathRefs.patches[lastPooledPatch].localPosition.y + patchYPosition, 0);
    }
    
    /// <summary>
    /// Steps to the neighbouring index with wrap-around: with three patches, 2 goes to 0 in normal
    /// mode and 0 goes to 2 in inverse mode.
    /// </summary>
    private int GetNextIndex(int laneIndex)
    {
        int index;
        
        if (isPatchInverse)
        {
            index = (laneIndex == 0) ? pathRefs.patches.Length - 1 : laneIndex - 1;
        }
        else
        {
            index = (laneIndex == pathRefs.patches.Length - 1) ? 0 : laneIndex + 1;
        }

        return index;
    }
    
    private PatchID GetPatchId(int index)
    {
        return (PatchID)index;
    }

    private void ChangePatchesColor()
    {
        // After onboarding the colour fades over 2 s and before it over 0.3 s; each image's
        // running tween is killed first so an unfinished fade cannot fight the new one.
        float animationDuration = GameData.IsOnBoardingComplete ? 2f : 0.3f;

        for (int i = 0; i < pathRefs.PatchImages.Length; i++)
        {
            pathRefs.PatchImages[i].DOKill();
            pathRefs.PatchImages[i].DOColor(currentRegionModel.bgColor, animationDuration);
        }
        
        pathRefs.staticPatch.DOKill();
        pathRefs.staticPatch.DOColor(currentRegionModel.bgColor, animationDuration);
    }

    private void SetPropsPositionToDefault(bool isInverseMode = false)
    {
        propsController.SetPropInitialYPosition(isInverseMode);
    }

    public void ShiftModeToNormal()
    {
        SetMovementParameters();
        SetPropsPositionToDefault();
        ResumeGame();
    }

    public void AssignInitialPatch()
    {
        AssignTopPositionToStartPatch();
        // Clears the props of the last recycled patch and lets the start patch move again.
        propsController.UnAssignProps((PatchID)lastPooledPatch, 0.4f);
        moveInitialPatch = true;
    }

    public Transform GetLastPooledPatch()
    {
        return pathRefs.patches[lastPooledPatch];
    }

    public Transform GetPatchToAssignOnBoardingGem()
    {
        // The patch after the last recycled one, wrapping to 0, is moved last in its parent's
        // order and returned.
        int index = (lastPooledPatch == pathRefs.patches.Length - 1) ? 0 : lastPooledPatch + 1;
        
        pathRefs.patches[index].SetAsLastSibling();
        
        return pathRefs.patches[index];
    }

    /// <summary>
    /// Returns the index of the patch with the lowest world y; on a tie the later index wins,
    /// because of the &lt;=.
    /// </summary>
    private int GetLastAssignedPatch()
    {
        int index = 0;
        
        for (int i = 0, patchListLength = pathRefs.patches.Length; i < patchListLength; i++)
        {
            if (pathRefs.patches[i].position.y <= pathRefs.patches[index].position.y)
            {
                index = i;
            }
        }

        return index;
    }

    public void BottomReached()
    {
        // Stops recycling and records the lowest patch for CheckBoundaryLimits to settle.
        isMoving = false;
        lastAssignedPatch = GetLastAssignedPatch();
        isBottomReached = true;
    }
}
