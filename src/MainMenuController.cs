/*
 * Runs the main menu: its constructor subscribes once to menu, upgrade, tutorial and purchase
 * events, and the handlers work through the GameController and TutorialController singletons,
 * PlayerData and a MainMenuViewController that owns the widgets. Open plays the menu music, shows
 * the view and refreshes the no-ads button, the three upgrade panels, cash and the gem progress
 * bar. The three upgrade handlers share one flow: stop at max level, try the upgrade, then on
 * success refresh the affected texts and cash and show a confirmation, or on failure report not
 * enough cash. UpdateCash recomputes the upgrade buttons' disabled states and each panel refresh
 * rechecks the tutorial prompts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;


public class MainMenuController : BaseController
{
    private MainMenuViewController mainMenuViewController;

    private Dictionary<int, GemModel> gemModelsDict;

    /// <summary>
    /// Subscriptions are made here rather than in Open, so the handlers keep running while the menu
    /// is closed; a second instance would add a second set and each event would run twice.
    /// </summary>
    public MainMenuController()
    {
        mainMenuViewController = new MainMenuViewController();
        InitializeEvents();
    }

    #region APIs

    /// <summary>
    /// The view is opened before the refresh calls write into it, and SetGemProgressBar sets the
    /// bar's range before UpdateGemProgressBar places the current depth in it.
    /// </summary>
    public void Open(GameObject obj, object viewModel = null)
    {
        Singleton<SoundController>.Instance.PlayMusic(Music.Up); 
        mainMenuViewController.Open(obj, null);
        SetNoAdsButton();
        UpdateGemBucket();
        UpdateDepth();
        UpdateOfflineEarnings();
        UpdateCash();
        SetGemProgressBar();
        UpdateGemProgressBar();
    }

    public void Close()
    {
        mainMenuViewController.Close();
    }
    #endregion

    #region EventRegistration

    //Initialize Events for main Menu
    private void InitializeEvents()
    {
        //Main Menu Related Events
        EventManager.OnRewardAnimation += PlayRewardAnimation;
        EventManager.OnUpdateCash += UpdateCash;
        EventManager.OnUpgradeDepth += OnUpgradeDepth;
        EventManager.OnUpgradeGemBucket += OnUpgradeGemBucket;
        EventManager.OnUpgradeOfflineEarnings += OnUpgradeOfflineEarnings;
        EventManager.OnShowDepthTutorial += ShowDepthTutorial;
        EventManager.OnShowGemBucketTutorial += ShowGemBucketTutorial;
        EventManager.OnStartGame += StartGame;
        EventManager.onGemProgressAnimationCompleted += GemProgressAnimationCompleted;
        EventManager.onGemAnimationClicked += GemAnimationClicked;
        EventManager.OnShowWarning += ShowWarning;
        ThirdPartyEventManager.OnPurchaseSuccessfull += OnPurchaseSuccessfull;
        ThirdPartyEventManager.OnPurchaseFail += OnPurchaseFail;
    }

    //Unregister all events related to main Menu
    private void UnInitializeEvents()
    {
        // Each += in InitializeEvents needs a matching -= here with the same method, otherwise the
        // static events keep this instance subscribed.
        EventManager.OnRewardAnimation -= PlayRewardAnimation;
        EventManager.OnUpdateCash -= UpdateCash;
        EventManager.OnUpgradeDepth -= OnUpgradeDepth;
        EventManager.OnUpgradeGemBucket -= OnUpgradeGemBucket;
        EventManager.OnUpgradeOfflineEarnings -= OnUpgradeOfflineEarnings;
        EventManager.OnShowDepthTutorial -= ShowDepthTutorial;
        EventManager.OnShowGemBucketTutorial -= ShowGemBucketTutorial;
        EventManager.OnStartGame -= StartGame;
        EventManager.onGemAnimationClicked -= GemAnimationClicked;
        EventManager.onGemProgressAnimationCompleted -= GemProgressAnimationCompleted;
        EventManager.OnShowWarning -= ShowWarning;
        ThirdPartyEventManager.OnPurchaseSuccessfull -= OnPurchaseSuccessfull;
        ThirdPartyEventManager.OnPurchaseFail -= OnPurchaseFail;
    }

    #endregion

    #region EventHandlers
    /// <summary>
    /// Hides both tutorial prompts when a run starts.
    /// </summary>
    private void StartGame()
    {
        HideDepthTutorial();
        HideGemBucketTutorial();
    }

    private void OnUpgradeDepth()
    {
        // The max check runs first so a maxed upgrade shows MaxUpgraded, since a false result from
        // UpgradeDepth is always reported as NotEnoughCash.
        if (Singleton<GameController>.Instance.IsDepthAtMax())
        {
            Singleton<SoundController>.Instance.PlaySfx(Sfx.NegativeClick, 1.0f);
            ShowWarning(WarningType.MaxUpgraded);
            return;
        }
        // returns true if successful
         bool successfullyUpgrade = Singleton<GameController>.Instance.UpgradeDepth();
        if (successfullyUpgrade) // If it successfully Upgraded
        {
            // TutorialController is told first and the depth prompt hidden; the depth and cash
            // texts are then refreshed, and UpdateCash also re-evaluates every upgrade button
            // against the reduced cash.
            Singleton<TutorialController>.Instance.DepthUpgraded();
            HideDepthTutorial();
            Singleton<SoundController>.Instance.PlaySfx(Sfx.Upgrade, 1.0f);
            mainMenuViewController.PlaySelectionAnim(UpgradeType.Depth);
            UpdateDepth();
            UpdateCash();
            // The bar moves to the new distance before CheckNextGem may advance the current gem;
            // the bar's range switches to the new gem only later, in
            // GemProgressAnimationCompleted.
            UpdateGemProgressBar();
            CheckNextGem();
            ShowWarning(WarningType.DepthUpgraded);
            SendDepthUpgradeAnalytics();

        }
        else // Not enough Cash
        {
            Singleton<SoundController>.Instance.PlaySfx(Sfx.NegativeClick, 1.0f);
            ShowWarning(WarningType.NotEnoughCash);
        }
    }


    /// <summary>
    /// Reads PlayerData.CurrentDistance after the upgrade call, so the event carries the value as
    /// it stands after the upgrade.
    /// </summary>
    private void SendDepthUpgradeAnalytics()
    {
        var eventData = new Dictionary<string, object>();
        eventData.Add("Depth", PlayerData.CurrentDistance);
        Singleton<ThirdPartyController>.Instance.analyticsController.SendUnityAnalyticsToServer("Depth Progression", eventData);
    }

    /// <summary>
    /// Same flow as OnUpgradeDepth, but a bucket upgrade does not touch the gem progress bar or the
    /// next-gem check.
    /// </summary>
    private void OnUpgradeGemBucket()
    {
        if (Singleton<GameController>.Instance.IsGemBucketAtMax())
        {
            Singleton<SoundController>.Instance.PlaySfx(Sfx.NegativeClick, 1.0f);
            ShowWarning(WarningType.MaxUpgraded);
            return;
        }
        bool successfullyUpgrade = Singleton<GameController>.Instance.UpgradGemBucket();
        if (successfullyUpgrade)
        {
            Singleton<TutorialController>.Instance.GemBucketUpgraded();
            HideGemBucketTutorial();
            Singleton<SoundController>.Instance.PlaySfx(Sfx.Upgrade, 1.0f);
            mainMenuViewController.PlaySelectionAnim(UpgradeType.GemBucket);
            UpdateGemBucket();
            UpdateCash();
            ShowWarning(WarningType.GemUpgraded);
            SendSackCapacityUpgradeAnalytics();
        }
        else
        {
            Singleton<SoundController>.Instance.PlaySfx(Sfx.NegativeClick, 1.0f);
            ShowWarning(WarningType.NotEnoughCash);
        }
    }

    private void SendSackCapacityUpgradeAnalytics()
    {
        var eventData = new Dictionary<string, object>();
        eventData.Add("SackCapacity", PlayerData.GemCount);
        Singleton<ThirdPartyController>.Instance.analyticsController.SendUnityAnalyticsToServer("Sack Progression", eventData);
    }

    private void OnUpgradeOfflineEarnings()
    {
        // Unlike the other two upgrades, this one neither informs TutorialController nor sends
        // analytics.
        if(Singleton<GameController>.Instance.IsOfflineEarningAtMax())
        {
            Singleton<SoundController>.Instance.PlaySfx(Sfx.NegativeClick, 1.0f);
            ShowWarning(WarningType.MaxUpgraded);
            return;
        }

        bool successfullyUpgrade = Singleton<GameController>.Instance.UpgradeOfflineEarning();
        if(successfullyUpgrade)
        {
            Singleton<SoundController>.Instance.PlaySfx(Sfx.Upgrade, 1.0f);
            mainMenuViewController.PlaySelectionAnim(UpgradeType.OfflineEarning);
            UpdateOfflineEarnings();
            UpdateCash();
            ShowWarning(WarningType.OfflineEarningUpgraded);
        }
        else
        {
            Singleton<SoundController>.Instance.PlaySfx(Sfx.NegativeClick, 1.0f);
            ShowWarning(WarningType.NotEnoughCash);
        }
    }

    //Fired when Paying is Fail
    private void OnPurchaseFail(string id,PurchaseFailureReason failureReason)
    {
        // Shown for any product id and any failure reason.
        ShowWarning(WarningType.InAppPurchaseFailed); // Purchase Failed Ui Popup
    }


    //Fired when buying is success
    private void OnPurchaseSuccessfull(string id)
    {
        // Only the product at index 0 of NonConsumableIApps, the one BuyNoAds requests, is acted
        // on: the no-ads flag is stored and the button state refreshed. Other ids are ignored
        // here.
        if (string.Compare(id, ThirdPartyConstants.NonConsumableIApps[0]) == 0)
        {
            GameData.NoAdsPurchased();
            SetNoAdsButton();
        }
    }

    private void UpdateGemBucket()
    {
        string cost;
        // At max level the cost label shows TextConstants.MaxLevel instead of a price; otherwise
        // the price comes from GameController in currency notation. UpdateDepth and
        // UpdateOfflineEarnings follow the same pattern.
        if (Singleton<GameController>.Instance.IsGemBucketAtMax())
        {
            cost = TextConstants.MaxLevel;
        }
        else
        {
            cost = Utility.ConvertToCurrencyNotation(Singleton<GameController>.Instance.GetGemBucketUpgradeCost());
        }
        string value = PlayerData.GemCount.ToString();
        mainMenuViewController.SetGemBucketValueText(value);
        mainMenuViewController.SetGemBucketCostText(cost);
        ManageTutorialDialogStatus();
    }
    private void UpdateDepth()
    {
        string cost;
        if (Singleton<GameController>.Instance.IsDepthAtMax())
        {
            cost = TextConstants.MaxLevel;
        }
        else
        {
            cost = Utility.ConvertToCurrencyNotation(Singleton<GameController>.Instance.GetDepthUpgradeCost());
        }
        string value = PlayerData.CurrentDistance.ToString();
        mainMenuViewController.SetDepthValueText(value);
        mainMenuViewController.SetDepthCostText(cost);
        ManageTutorialDialogStatus();
    }
    private void UpdateOfflineEarnings()
    {
        string cost;
        if (Singleton<GameController>.Instance.IsOfflineEarningAtMax())
        {
            cost = TextConstants.MaxLevel;
        }
        else
        {
            cost = Utility.ConvertToCurrencyNotation(Singleton<GameController>.Instance.GetOfflineEarningUpgradeCost());
        }
        string value = PlayerData.OfflineEarning.ToString();
        mainMenuViewController.SetOfflineEarningsValueText(value);
        mainMenuViewController.SetOfflineEarningsCostText(cost);
        ManageTutorialDialogStatus();
    }
    /// <summary>
    /// The upgrade buttons' disabled states are recomputed only here, so any cash change must reach
    /// UpdateCash, for example through the OnUpdateCash event, for them to stay correct.
    /// </summary>
    private void UpdateCash()
    {
        mainMenuViewController.SetCashText(Utility.ConvertToCurrencyNotation(PlayerData.Cash));
        ManageOfflineEarningsUpgradeButtonState();
        ManageDepthUpgradeButtonState();
        ManageGemUpgradeButtonState();
    }
    /// <summary>
    /// The bar spans the current gem's minDepth to maxDepth, looked up by PlayerData.CurrentGemId.
    /// </summary>
    private void SetGemProgressBar()
    {
        GemModel gemModel = Utility.GetValue(Singleton<GameController>.Instance.GetGemModelDict(),
            PlayerData.CurrentGemId);
        mainMenuViewController.SetGemProgressBar(gemModel.minDepth,
            gemModel.maxDepth);
    }
    private void UpdateGemProgressBar()
    {
        // The bar's value is the distance of the current depth upgrade tier.
        mainMenuViewController.UpdateGemProgressBar(Singleton<GameController>.Instance.GetCurrentDepthUpgradeModel().distance);
    }
    private void CheckNextGem()
    {
        // Advances one gem when the current gem's maxDepth has been reached and a higher id
        // exists, with ids running 1..Count. Example: with 40 gems, current gem 3 with maxDepth 45
        // and a new depth of 45 move to gem 4 and start the discover animation. Only one step is
        // taken per call, even if the depth has passed several ranges.
        if (Utility.GetValue(Singleton<GameController>.Instance.GetGemModelDict(),
            PlayerData.CurrentGemId).maxDepth <=
            Singleton<GameController>.Instance.GetCurrentDepthUpgradeModel().distance
            &&
            Singleton<GameController>.Instance.GetGemModelDict().Count > PlayerData.CurrentGemId)
        {
            PlayerData.CurrentGemId++;
            mainMenuViewController.GemDiscoverStartAnimation();
        }
    }
    private void GemAnimationClicked()
    {
        mainMenuViewController.GemDiscoveredEndAnimation();
    }
    private void GemProgressAnimationCompleted()
    {
        // Switching the bar's range waits for the progress animation to finish, so the old gem's
        // range stays shown during it.
        SetGemProgressBar();
    }
    private void SetNoAdsButton()
    {
        // The flag is inverted, so the view is passed true until no-ads has been bought.
        mainMenuViewController.SetNoAdsButton(!GameData.IsNoAdsPurchased);
    }

    private void ManageGemUpgradeButtonState()
    {
        double upgradeCost = Singleton<GameController>.Instance.GetGemBucketUpgradeCost();
        // Strictly greater, so cash equal to the price leaves shouldBeDisabled false.
        bool shouldBeDisabled = upgradeCost > PlayerData.Cash;
        mainMenuViewController.SetGemButtonState(shouldBeDisabled);
    }
    private void ManageDepthUpgradeButtonState()
    {
        double upgradeCost = Singleton<GameController>.Instance.GetDepthUpgradeCost();
        bool shouldBeDisabled = upgradeCost > PlayerData.Cash;
        mainMenuViewController.SetDepthButtonState(shouldBeDisabled);
    }
    private void ManageOfflineEarningsUpgradeButtonState()
    {
        double upgradeCost = Singleton<GameController>.Instance.GetOfflineEarningUpgradeCost();
        bool shouldBeDisabled = upgradeCost > PlayerData.Cash;
        mainMenuViewController.SetOfflineEarningsButtonState(shouldBeDisabled);
    }
    private void PlayRewardAnimation(double rewardQuantity, CurrencyType rewardType)
    {
        mainMenuViewController.PlayRewardAnimation(rewardQuantity, rewardType);
    }
    
    private void ShowDepthTutorial()
    {
        mainMenuViewController.ShowDepthTutorial();
    }
    private void ShowGemBucketTutorial()
    {
        mainMenuViewController.ShowGemBucketTutorial();
    }
    private void HideDepthTutorial()
    {
        mainMenuViewController.HideDepthTutorial();
    }
    private void HideGemBucketTutorial()
    {
        mainMenuViewController.HideGemBucketTutorial();
    }
    private void ManageTutorialDialogStatus()
    {
        // Only hides prompts, and only in tutorial mode, when their upgrade is unaffordable;
        // prompts are shown only through the ShowDepthTutorial and ShowGemBucketTutorial events.
        // Offline earnings have no prompt.
        if (Singleton<TutorialController>.Instance.IsTutorialMode())
        {
            if (Singleton<GameController>.Instance.GetDepthUpgradeCost() > PlayerData.Cash)
            {
                HideDepthTutorial();
            }
            if (Singleton<GameController>.Instance.GetGemBucketUpgradeCost() > PlayerData.Cash)
            {
                HideGemBucketTutorial();
            }
        }
    }
    private void ShowWarning(WarningType type)
    {
        mainMenuViewController.ShowWarning(type);
    }
    #endregion
}
