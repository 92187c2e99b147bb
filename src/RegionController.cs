/*
 * Tracks which depth region the player is in during a run. Regions are appended in order with
 * AddRegionData, and StartGame resets to the first one. CheckRegion then moves at most one region
 * down or up per call as the scaled distance crosses a boundary, firing a region-changed event on
 * each move.
 */
using System.Collections.Generic;
using UnityEngine;
public class RegionController {
    private List<RegionsModel> depthRegionList;
    private int currentRegionIndex;
    private RegionsModel currentRegionData;
    public RegionController() {
        InitializeLists();
    }
    private void InitializeLists() {
        depthRegionList = new List<RegionsModel>();
    }
    /// <summary>
    /// At least one region must be added first, or indexing the empty list throws.
    /// </summary>
    public void StartGame() {
        currentRegionIndex = 0;
        currentRegionData = depthRegionList[currentRegionIndex];
    }
    /// <summary>
    /// The boundary used is onBoardingDepth until onboarding is complete, and depth after that.
    /// Take depths 100 and 250 at index 0: a scaled distance of 120 moving down goes to index 1 and
    /// fires the event, and moving up at 90, below the first region's 100, goes back to 0.
    /// </summary>
    public void CheckRegion(float gameDistance, Direction direction) {
        gameDistance = (gameDistance / 0.0714f);
        float checkRegionValue = GameData.IsOnBoardingComplete ? currentRegionData.depth : currentRegionData.onBoardingDepth;
        if (direction == Direction.Down) {
            if (gameDistance > checkRegionValue) {
                currentRegionIndex++;
                if (currentRegionIndex >= depthRegionList.Count) {
                    currentRegionIndex = depthRegionList.Count - 1;
                }
                currentRegionData = depthRegionList[currentRegionIndex];
                EventManager.DoFireRegionChangedEvent(currentRegionData);
            }
        } else if (direction == Direction.Up && currentRegionIndex > 0) {
            // Going up, the region is left above the depth where the one before it ends.
            RegionsModel previousRegionData = depthRegionList[currentRegionIndex - 1];
            if (gameDistance < (GameData.IsOnBoardingComplete ? previousRegionData.depth : previousRegionData.onBoardingDepth)) {
                currentRegionIndex--;
                if (currentRegionIndex < 0) {
                    currentRegionIndex = 0;
                }
                currentRegionData = depthRegionList[currentRegionIndex];
                EventManager.DoFireRegionChangedEvent(currentRegionData);
            }
        }
    }
    public void AddRegionData(RegionsModel regionModel) {
        depthRegionList.Add(regionModel);
    }
    public RegionsModel GetCurrentRegionModel() {
        return depthRegionList[currentRegionIndex];
    }
}
