/*
 * Keeps the gem definitions, the tiers of the gem-collection upgrade, the gems picked up in the
 * current run and the ids of every gem found so far. Setup adds gems and tiers through
 * AddGemModelData and AddGemCollectionUpgradeData, then LoadData restores the saved tier index and
 * discovery flags from DatabaseManager. Buying a tier steps the index, charges PlayerData cash,
 * passes on the tier's gem count, caches the next tier's price and saves the index. During a run
 * GemCollected fills the run list and fires the goal event, while the two depth lookups step a
 * remembered index through the gems.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GemController
{

    #region Fields
    private List<GemCollectionUpgradeModel> gemCollectionUpgradeList;
    /// <summary>
    /// Gem definitions keyed by gemId; lookups walk ids 1..Count, so ids are expected to run
    /// contiguously from 1.
    /// </summary>
    private Dictionary<int,GemModel> gemModelsDict;
    /// <summary>
    /// Gems picked up in the current run; its count is compared with PlayerData.GemCount and it is
    /// emptied only by ClearGemCollectionList.
    /// </summary>
    private List<CollectedGemModel> collectedGemsList;
    private List<int> discoveredGemsList;

    private GemCollectionUpgradeModel currentGemCollectionUpgradeModel;
    private int currentGemCollectionUpgradeIndex;
    private double upgradeCost;

    /// <summary>
    /// Positions in gemModelsDict kept between depth lookups, so each lookup resumes from the last
    /// match; SetGemModelToInitialState puts them back to 1 and 2.
    /// </summary>
    private int currentGemModelIndex = 1;
    private int nextGemModelIndex = 2;

    #endregion


    #region Properties

    public double UpgradeCost
    {
        get
        {
            return upgradeCost;
        }
    }

    public Dictionary<int, GemModel> GemModelsDict
    {
        get
        {
            return gemModelsDict;
        }
    }

    public List < CollectedGemModel > CollectedGemsList
    {
        get
        {
            return collectedGemsList;
        }
    }

    public List < int > DiscoveredGemsList
    {
        get
        {
            return discoveredGemsList;
        }
    }

    #endregion

    #region APIs
    public GemController()
    {
        Initialize();
    }
    #endregion

    #region Controller_Logic


    private void Initialize()
    {
        InitializeLists();
    }

    private void InitializeLists()
    {
        gemCollectionUpgradeList = new List<GemCollectionUpgradeModel>();
        gemModelsDict = new Dictionary<int, GemModel>();
        collectedGemsList = new List<CollectedGemModel>();
        discoveredGemsList = new List<int>();
    }

    //Called when Upgrade Button in UI is pressed
    public bool UpgradeGemCollection()
    {
        // The max check comes first so that, at the last tier or with no tiers, the index+1 lookup
        // is never reached. Example: with tier costs 0, 100, 250 and index 1, cash of 250 or more
        // buys tier 2.
        if (!isGemCollecionMaxUpgraded() && PlayerData.Cash >= gemCollectionUpgradeList[currentGemCollectionUpgradeIndex + 1].upgradeCost)
        {
            // The index moves before anything is charged, so the cost deducted and the gemCount
            // passed on belong to the newly bought tier, and SetUpgradeCost then reads the tier
            // after it.
            currentGemCollectionUpgradeIndex++;
            currentGemCollectionUpgradeModel = gemCollectionUpgradeList[currentGemCollectionUpgradeIndex];
            //Deduct Cash and increment gemCount
            PlayerData.DeductCash(currentGemCollectionUpgradeModel.upgradeCost); // based on currentUpgrade Model
            PlayerData.UpdateGemCount(currentGemCollectionUpgradeModel.gemCount); // based on currentUpgrade Model
            SetUpgradeCost();
            SaveState();
            return true;
        }
        return false;
    }


    public GemCollectionUpgradeModel GetCurrentUpgradeModel()
    {
        return currentGemCollectionUpgradeModel;
    }

    //Use this to disble Upgrade Button when false
    public bool isGemCollecionMaxUpgraded()
    {
        if (currentGemCollectionUpgradeIndex >= gemCollectionUpgradeList.Count - 1)
        {
            return true;
        }
        return false;
    }

    public void GemCollected(CollectedGemModel collectedGemModel)
    {
        collectedGemsList.Add(collectedGemModel);

        // Fires on the call that reaches PlayerData.GemCount and again on each later call until
        // the list is cleared.
        if (collectedGemsList.Count >= PlayerData.GemCount)
        {
            EventManager.DoFireGoalReachedEvent();
        }

        // Only the first pickup of a gem id is recorded and saved; repeats only add to the run
        // list.
        if (!discoveredGemsList.Contains(collectedGemModel.gemId))
        {
            discoveredGemsList.Add(collectedGemModel.gemId);
            DatabaseManager.SetBool("DiscoveredGem"+collectedGemModel.gemId,true);
        }
    }

    public int GetTotalGemsCollected()
    {
        return collectedGemsList.Count;
    }

    public void ClearGemCollectionList()
    {
        collectedGemsList.Clear();
    }

    /// <summary>
    /// Saves only the upgrade tier index; discovered gems are saved as they happen in GemCollected,
    /// and the run's collected list is not saved.
    /// </summary>
    public void SaveState()
    {
        DatabaseManager.SetInt("currentGemCountIndex", currentGemCollectionUpgradeIndex);
    }

    public void LoadData()
    {
        // Only ids 1..Count are checked, so gem models must be added before this runs. The upgrade
        // tiers must also be added first; a saved index past a shorter table is clamped to its last
        // tier.
        for (int i = 1; i <= gemModelsDict.Count ; i++)
        {
          if(DatabaseManager.GetBool("DiscoveredGem"+ i,false))
          {
              discoveredGemsList.Add(i);
          }
        }
        currentGemCollectionUpgradeIndex = Mathf.Min(DatabaseManager.GetInt("currentGemCountIndex",0), gemCollectionUpgradeList.Count - 1);
        currentGemCollectionUpgradeModel = gemCollectionUpgradeList[currentGemCollectionUpgradeIndex];
        SetUpgradeCost();
    }

    private void SetUpgradeCost()
    {
        if (isGemCollecionMaxUpgraded())
        {
            upgradeCost = 0;
            return;
        }
        // Example: tier costs 0, 100, 250 give 100 at index 0; at index 2 the max check returns
        // first and the cost is 0.
        upgradeCost = gemCollectionUpgradeList[currentGemCollectionUpgradeIndex+1].upgradeCost;
    }

    #endregion

    #region Scoring_Modal_Logic

    public void AddGemCollectionUpgradeData(GemCollectionUpgradeModel gemCollectionUpgradeModel)
    {
        gemCollectionUpgradeList.Add(gemCollectionUpgradeModel);
    }

    public void AddGemModelData(GemModel model)
    {
        gemModelsDict.Add(model.gemId,model);
    }

    /// <summary>
    /// Call before a new run: GetCurrentGemModel scans onward from the stored index, so an index
    /// left from an earlier run would skip earlier gems.
    /// </summary>
    public void SetGemModelToInitialState()
    {
        currentGemModelIndex = 1;
        nextGemModelIndex = 2;
    }

    public GemModel GetCurrentGemModel(int gameDistance, bool isInverse)
    {


        // Inverse scans upward for the first gem whose maxDepth covers the distance; otherwise it
        // scans downward for the first whose minDepth is at or below it. If nothing matches, the
        // index stays put. Example: maxDepths 15, 30, 45, index 1 and distance 40 stop at gem 3.
        if (isInverse == true)
        {
            for (int i= currentGemModelIndex; i <= gemModelsDict.Count;i++)
            {
                if(gameDistance<= gemModelsDict[i].maxDepth)
                {
                    currentGemModelIndex = i;
                    break;
                }
            }
        }
        else
        {
            for (int i = currentGemModelIndex; i >= 1; i--)
            {
                if (gemModelsDict[i].minDepth <= gameDistance)
                {
                    currentGemModelIndex = i;
                    break;
                }
            }
        }

        return gemModelsDict[currentGemModelIndex];
    }
    public GemModel GetNextGemModel(int gameDistance, bool isInverse)
    {
        
        // Reads currentGemModelIndex, so call GetCurrentGemModel with the same distance first. The
        // neighbour is one step in the travel direction, held at the first or last id.
        nextGemModelIndex = currentGemModelIndex;
        if (nextGemModelIndex != gemModelsDict.Count && isInverse==true)
        {
            nextGemModelIndex++;
        }
        else if(nextGemModelIndex != 1 && isInverse == false)
        {
            nextGemModelIndex--;
        }

        // The neighbour is returned only once the distance has entered its range from the travel
        // side. Example: current gem 3, inverse, neighbour 4 with minDepth 40: distance 40 gives
        // gem 4, 39 gives gem 3.
        if ((gemModelsDict[nextGemModelIndex].minDepth <= gameDistance && isInverse == true) || (gameDistance <= gemModelsDict[nextGemModelIndex].maxDepth && isInverse == false))
        {
            return gemModelsDict[nextGemModelIndex];
        }
        else
        {
            return gemModelsDict[currentGemModelIndex];
        }
    }

    public double GetGemValue(int gemId)
    {
        return gemModelsDict[gemId].value;
    }

    private void PopulateDummyGemModel()
    {
        for (int i=1; i <= 40;i++)
        {
            GemModel gemModel = new GemModel();
            gemModel.gemId = i;
            gemModel.minDepth = i * 10;
            gemModel.maxDepth = i * 15;
            gemModel.value = i * 30;

            gemModelsDict.Add(gemModel.gemId, gemModel);
        }
    }
    #endregion
}

#region GemModelClasses

public class CollectedGemModel
{
    public int gemId;
    public double gemValue;
    public int gemValueMultiplier;
}



public class GemCollectionUpgradeModel
{
    public double upgradeCost; //The amount you have to pay to higher from cashAmount to upgradeAmount
    public int gemCount;
}
public class GemModel
{
    public int gemId;
    public string title;
    public int minDepth;
    public int maxDepth;
    public double value;
}
#endregion
