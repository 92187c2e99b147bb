/*
 * Tracks the player's level in a depth-upgrade table that MetaLoader fills row by row through
 * GameController.AddDepthUpgradeData. LoadData restores the saved index, and UpgradeDepth moves it
 * forward one row at a time. Row 0 is the starting level, so a purchase pays the next row's cost.
 * upgradeCost caches that next price, or 0 at the last row, and each successful upgrade saves the
 * index at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class DepthController
{
	private List<DepthUpgradeModel> depthUpgradeList;
	private DepthUpgradeModel currentDepthUpgradeModel;
	private int currentDepthUpgradeIndex;
	private double upgradeCost;
	
	public DepthController()
	{
		Initialize();
	}

	public double UpgradeCost { get { return upgradeCost; } }

	private void Initialize()
	{
		InitializeLists();
	}

	private void InitializeLists()
	{
		depthUpgradeList = new List<DepthUpgradeModel>();
	}

	public bool UpgradeDepth()
	{
		// Example with three rows at index 0: row 1's cost is checked and deducted, the index
		// becomes 1, and the cached cost moves to row 2. At index 2 the max check holds and false
		// is returned with nothing changed.
		if (!isDepthMaxUpgraded() && PlayerData.Cash >= depthUpgradeList[currentDepthUpgradeIndex + 1].upgradeCost)
		{
			currentDepthUpgradeIndex++;
			currentDepthUpgradeModel = depthUpgradeList[currentDepthUpgradeIndex];
			PlayerData.DeductCash(currentDepthUpgradeModel.upgradeCost);
			PlayerData.UpdateDistance(currentDepthUpgradeModel.distance);
			SetUpgradeCost();
			SaveState();	
			return true;
		}
		
		return false;
	}

	public DepthUpgradeModel GetCurrentUpgradeModel()
	{
		return currentDepthUpgradeModel;
	}

	public bool isDepthMaxUpgraded()
	{
		return currentDepthUpgradeIndex >= depthUpgradeList.Count - 1;
	}

	public void SaveState()
	{
		DatabaseManager.SetInt("currentDepthUpgradeIndex", currentDepthUpgradeIndex);
	}

	/// <summary>
	/// The table rows must be added first; a saved index past a shorter table is clamped to its last row.
	/// </summary>
	public void LoadData()
	{
		// Needs at least one row in the table; before this runs the index is 0, the current model
		// null and the cost 0.
		currentDepthUpgradeIndex = Mathf.Min(DatabaseManager.GetInt("currentDepthUpgradeIndex", 0), depthUpgradeList.Count - 1);
		currentDepthUpgradeModel = depthUpgradeList[currentDepthUpgradeIndex];
		SetUpgradeCost();
	}

	private void SetUpgradeCost()
	{
		if (isDepthMaxUpgraded())  
		{
			upgradeCost = 0;
			return;
		}
			
		upgradeCost = depthUpgradeList[currentDepthUpgradeIndex + 1].upgradeCost;
	}

	public void AddDepthUpgradeData(DepthUpgradeModel depthUpgradeModel)
	{
		depthUpgradeList.Add(depthUpgradeModel);
	}
}
