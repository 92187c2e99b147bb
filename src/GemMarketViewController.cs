/*
 * Drives the gem market screen: one row per gem model showing value, depth and title, plus an
 * undiscovered cover that is lifted for ids up to PlayerData.CurrentGemId. Rows are built either
 * all at once when the OnCacheGemView event fires, or, if Open comes first, one per frame by a
 * coroutine; refs being null is what tells Open that neither has happened. Open slides the panel
 * in and activates it, while Close slides it out and deactivates it only when the slide finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Gem market controller 
/// </summary>
public class GemMarketViewController : BaseController
{
    // Reference to gem market view
    private GemMarketRefs refs;

    /// <summary>
    /// One built row per gem, keyed by gemId; Add throws if two models share an id.
    /// </summary>
    private Dictionary<int, GemMarketItemRefs> gemMarketItemRefsDict;
    /// <summary>
    /// Models are read by keys 1 to Count, so the table's keys must run from 1 without gaps.
    /// </summary>
    private Dictionary<int, GemModel> gemModelsDict;

    private List<int> discoveredGemsList;

    /// <summary>
    /// Added to each model's minDepth for display, so a minDepth of 40 shows as 50.
    /// </summary>
    private int initialDepthOffset = 10;

    public GemMarketViewController()
    {
        // Until this event fires, refs stays null and Open builds the rows itself.
        EventManager.OnCacheGemView += CacheGemView;
    }

    /// <summary>
    /// Builds the rows once the tables are loaded, so the first open shows them all at once.
    /// </summary>
    private void CacheGemView()
    {
        refs = Singleton<GameRefs>.Instance.viewRefs.gemMarket.GetComponent<GemMarketRefs>();
        InitializeGemModelDict();
        InitializeGemMarketModels();
        SetTexts();
    }


    /// <summary>
    /// Initializes view once opened 
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="viewModel"></param>
    public void Open(GameObject obj = null, object viewModel = null)
    {
        if (gemModelsDict == null)
        {
            InitializeGemModelDict();
        }
        // A null refs means the cache event has not run, so obj must carry GemMarketRefs and the
        // rows are built here over several frames; otherwise the rows already exist and only their
        // covers are refreshed.
        if (refs == null)
        {
            refs = obj.GetComponent<GemMarketRefs>();
            Singleton<GameController>.Instance.StartCoroutine(IntantiateGemsMarketItemCoroutine());
            SetTexts();
        }
        else
        {
            UnCoverDiscoveredGems();
        }
        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuOpen, 1f);
        AnimationHandler.SlideInFromRight(refs.transform, 0.15f);
        SetState(true);
    }


    /// <summary>
    /// 
    /// Closes gemMarket view
    /// </summary>
    public void Close()
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuClose, 1f);
        // The panel stays active while sliding out and is deactivated in SlideComplete.
        AnimationHandler.SlideOutToRight(refs.transform,SlideComplete, 0.15f);
    }

    //IEnumerator to instantiate items in Game Market View 
    private IEnumerator IntantiateGemsMarketItemCoroutine()
    {
        gemMarketItemRefsDict = new Dictionary<int, GemMarketItemRefs>();
        discoveredGemsList = Singleton<GameController>.Instance.GetDiscoveredGemList();
        // Yields after each row, so rows appear one per frame and the dictionary stays partly
        // filled until the loop ends.
        for (int i = 1; i <= gemModelsDict.Count; i++)
        {
            var _gemMarketModel = UnityEngine.Object.Instantiate(refs.gemMarketModel, refs.gemModelContainer);
            _gemMarketModel.valueText.text = "$" + Utility.ConvertToCurrencyNotation(gemModelsDict[i].value);
            _gemMarketModel.depthText.text = TextConstants.Depth.ToUpper() + (gemModelsDict[i].minDepth + initialDepthOffset).ToString().ToUpper() + TextConstants.Meter;
            _gemMarketModel.titleText.text = gemModelsDict[i].title.ToUpper();
            _gemMarketModel.rewardText.text = TextConstants.Reward.ToUpper();
            // gemId - 1 indexes the icon array, so ids start at 1; gem id 3 uses icon 2.
            _gemMarketModel.icon.sprite = UIIconsData.Instance.GemsIcons[gemModelsDict[i].gemId - 1];
            _gemMarketModel.unDiscoveredIcon.sprite = UIIconsData.Instance.GemsIcons[gemModelsDict[i].gemId - 1];
            _gemMarketModel.unDiscoveredTitle.text = TextConstants.UnDiscovered.ToUpper();
            gemMarketItemRefsDict.Add(gemModelsDict[i].gemId, _gemMarketModel);
            yield return null;
        }
        UnCoverDiscoveredGems();
        // The template is hidden only after cloning, because clones copy its active state and
        // would otherwise start inactive.
        refs.gemMarketModel.gameObject.SetActive(false);
    }

    private void InitializeGemMarketModels()
    {
        gemMarketItemRefsDict = new Dictionary<int, GemMarketItemRefs>();
        // Same row setup as the coroutine but without yields, so every row exists before this
        // returns.
        for (int i = 1; i <= gemModelsDict.Count; i++)
        {
            var _gemMarketModel = UnityEngine.Object.Instantiate(refs.gemMarketModel, refs.gemModelContainer);
            _gemMarketModel.valueText.text = "$" + Utility.ConvertToCurrencyNotation(gemModelsDict[i].value);
            _gemMarketModel.depthText.text = TextConstants.Depth.ToUpper() + (gemModelsDict[i].minDepth + initialDepthOffset).ToString().ToUpper() + TextConstants.Meter;
            _gemMarketModel.titleText.text = gemModelsDict[i].title.ToUpper();
            _gemMarketModel.rewardText.text = TextConstants.Reward.ToUpper();
            _gemMarketModel.icon.sprite = UIIconsData.Instance.GemsIcons[gemModelsDict[i].gemId - 1];
            _gemMarketModel.unDiscoveredIcon.sprite = UIIconsData.Instance.GemsIcons[gemModelsDict[i].gemId - 1];
            _gemMarketModel.unDiscoveredTitle.text = TextConstants.UnDiscovered.ToUpper();
            gemMarketItemRefsDict.Add(gemModelsDict[i].gemId, _gemMarketModel);
        }
        UnCoverDiscoveredGems();
        // Hidden after the loop for the same reason as in the coroutine: clones copy the
        // template's active state.
        refs.gemMarketModel.gameObject.SetActive(false);
    }

    private void InitializeGemModelDict()
    {
        gemModelsDict = Singleton<GameController>.Instance.GetGemModelDict();
    }

/// <summary>
/// Text for gem market
/// </summary>
    private void SetTexts()
    {
        refs.headerText.text = TextConstants.GemMarketHeader.ToUpper();
    }

    private void SetState(bool state)
    {
        refs.gameObject.SetActive(state);
    }

    private void SlideComplete()
    {
        SetState(false);
    }

    private void UnCoverDiscoveredGemsOld()
    {
        discoveredGemsList = Singleton<GameController>.Instance.GetDiscoveredGemList();
        for (int i = 0; i < discoveredGemsList.Count; i++)
        {
            gemMarketItemRefsDict[discoveredGemsList[i]].unDiscoveredLayer.SetActive(false);
        }
        discoveredGemsList.Clear();
    }

    private void UnCoverDiscoveredGems()
    {
        // Uncovers ids 1 to CurrentGemId in order; 0 uncovers none. Rows still being built are
        // uncovered when the build ends.
        for (int i = 1; i <= PlayerData.CurrentGemId && i <= gemMarketItemRefsDict.Count; i++)
        {
            gemMarketItemRefsDict[i].unDiscoveredLayer.SetActive(false);
        }
    }
}
