/*
 * Tracks the offline-earning upgrade level as an index into a table of tiers filled through
 * AddOfflineEarningUpgradeData. LoadData reads the saved index and needs at least one tier in the
 * table. UpgradeOfflineEarning buys the next tier when cash covers it: it deducts the price,
 * passes the tier's earning to PlayerData and saves the new index. Pause stores the current time;
 * resume multiplies the whole minutes away by the current tier's earning to give
 * TotalOfflineEarning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OfflineEarningController
{
    private List<OfflineEarningUpgradeModel> offlineEarningUpgradeList;
    private OfflineEarningUpgradeModel currentOfflineEarningModel;
    /// <summary>
    /// Index 0 is the starting tier; the price to pay is that of the tier after this index.
    /// </summary>
    private int currentofflineEarningUpgradeIndex;
    private double totalOfflineEarning;

    private double upgradeCost;

    public OfflineEarningController()
    {
        Initialize();
    }

    public double UpgradeCost { get { return upgradeCost; } }

    public double TotalOfflineEarning { get { return totalOfflineEarning; } }

    private void Initialize()
    {
        InitializeLists();
    }

    private void InitializeLists()
    {
        offlineEarningUpgradeList = new List<OfflineEarningUpgradeModel>();
    }

    public bool UpgradeOfflineEarning()
    {
        // Checks the next tier's price, so at index 2 it needs cash of at least tier 3's cost; the
        // max check runs first and keeps index + 1 inside the list.
        if (!isOfflineEarningMaxUpgraded() &&
            PlayerData.Cash >= offlineEarningUpgradeList[currentofflineEarningUpgradeIndex + 1].upgradeCost)
        {
            // The index moves before the model is read, so it is the new tier's price that is
            // deducted and the new tier's earning that is applied.
            currentofflineEarningUpgradeIndex++;
            currentOfflineEarningModel = offlineEarningUpgradeList[currentofflineEarningUpgradeIndex];

            PlayerData.DeductCash(currentOfflineEarningModel.upgradeCost);
            PlayerData.UpdateOfflineEarning(currentOfflineEarningModel.offlineEarning);
           
            SetUpgradeCost();
            SaveState();
            return true;
        }

        return false;
    }

    public OfflineEarningUpgradeModel GetCurrentUpgradeModel()
    {
        return currentOfflineEarningModel;
    }

    public bool isOfflineEarningMaxUpgraded()
    {
        // With five tiers this is true from index 4; an empty table also counts as maxed, since
        // Count - 1 is then -1.
        return currentofflineEarningUpgradeIndex >= offlineEarningUpgradeList.Count - 1;
    }
    
    public void LoadData()
    {
        // A saved index past a shorter table is clamped to its last level.
        currentofflineEarningUpgradeIndex = Mathf.Min(DatabaseManager.GetInt("currentOfflineEarningUpgradeIndex", 0), offlineEarningUpgradeList.Count - 1);
        currentOfflineEarningModel = offlineEarningUpgradeList[currentofflineEarningUpgradeIndex];
        SetUpgradeCost();
    }

    public void SaveState()
    {
        DatabaseManager.SetInt("currentOfflineEarningUpgradeIndex", currentofflineEarningUpgradeIndex);
    }

    private void SetUpgradeCost()
    {
        if (isOfflineEarningMaxUpgraded())
        {
            upgradeCost = 0;
            return;
        }

        upgradeCost = offlineEarningUpgradeList[currentofflineEarningUpgradeIndex + 1].upgradeCost;
    }

    public void AddOfflineEarningUpgradeData(OfflineEarningUpgradeModel offlineEarningUpgradeModel)
    {
        offlineEarningUpgradeList.Add(offlineEarningUpgradeModel);
    }

    public void ApplicationPause()
    {
        DatabaseManager.SetTime("ApplicationPauseTime", DateTime.Now);
    }

    public void ApplicationResume()
    {
        // While the reward view is on top the earlier total is kept, but the pause time is still
        // reset, so that stretch of time is not counted on a later resume.
        if (Singleton<GameController>.Instance.GetTopViewType() != Views.Reward)
        {
            long awayTime = GetUserAwayTime();
            // A tier earning 5 and 30 minutes away give 150; the new total replaces any earlier
            // one instead of adding to it.
            totalOfflineEarning = currentOfflineEarningModel.offlineEarning * awayTime;
        }
        DatabaseManager.SetTime("ApplicationPauseTime", DateTime.Now);
    }

    private long GetUserAwayTime()
    {
        // With no saved time the default is now, giving 0 minutes. The saved local time is compared
        // in UTC, so a daylight-saving change in between adds or takes no hour.
        DateTime appPauseTime = DatabaseManager.GetTime("ApplicationPauseTime", DateTime.Now);
        TimeSpan timeDifference = DateTime.UtcNow.Subtract(appPauseTime.ToUniversalTime());
        // Returns whole minutes, truncated: 2 min 59 s gives 2.
        return (long)timeDifference.TotalMinutes;
    }
}
