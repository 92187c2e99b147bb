/*
 * Runs the reward dialog around a shared RewardModel. Open subscribes to the video-closed and
 * double-reward events and opens the view. It then fills in the value, header and description,
 * shows the double or the single claim button depending on whether a rewarded video is loaded, and
 * draws the stars. While the dialog is open, DoubleReward can raise the amount and HandleStars can
 * replace the heading. Close unsubscribes and sends the final amount as coins through the
 * reward-animation and cash-update events. It then notifies the tutorial, closes the view, has the
 * game controller manage the session and switches the music.
 */
using System.Collections.Generic;
using UnityEngine;
public class RewardController : BaseController {
    private RewardViewController rewardViewController;
    private RewardModel rewardModel;
    public RewardController() {
        rewardViewController = new RewardViewController();
    }
    public void Open(GameObject obj, object viewModel = null) {
        InitializeEvents();
        // viewModel must be a non-null RewardModel, because every later step reads it.
        rewardModel = (RewardModel)viewModel;
        rewardViewController.Open(obj, rewardModel);
        SetRewardValue();
        SetRewardHeader();
        SetRewardDesc();
        CheckForDoubleReward();
        // Stars are handled last because HandleStars can replace the heading set just before and
        // shows it again.
        HandleStars();
    }
    public void Close() {
        // Unsubscribing first stops a later video-closed or double-reward event from changing this
        // closed dialog's model.
        UnInitializeEvents();
        // The amount is sent only on close, so an amount doubled while the dialog was open is the
        // one the events carry.
        AddReward();
        Singleton<TutorialController>.Instance.RewardedAdded();
        rewardViewController.Close();
        Singleton<GameController>.Instance.ManageCurrentSession();
        Singleton<SoundController>.Instance.PlayMusic(Music.Up);
    }
    void InitializeEvents()
    {
        ThirdPartyEventManager.OnRewardBaseVideoClosed += OnRewardBaseVideoClosed;
        EventManager.OnDoubleReward += DoubleReward;
    }
    void UnInitializeEvents()
    {
        ThirdPartyEventManager.OnRewardBaseVideoClosed -= OnRewardBaseVideoClosed;
        EventManager.OnDoubleReward -= DoubleReward;
    }
    private void SetRewardValue() {
        string reward = Utility.ConvertToCurrencyNotation(rewardModel.rewardAmount);
        rewardViewController.SetRewardValueText(reward);
    }
    private void SetRewardHeader() {
        rewardViewController.SetRewardHeaderText(rewardModel.rewardHeading);
    }
    private void SetRewardDesc() {
        rewardViewController.SetRewardDescText(rewardModel.rewardDesc);
    }
    private void AddReward() {
        EventManager.DoFireRewardAnimationEvent(rewardModel.rewardAmount, CurrencyType.Coin);
        EventManager.DoFireUpdateCashEvent();
    }
    /// <summary>
    /// When giveReward is true, a flag is set on the gameplay controller. When it is false, the
    /// double button is swapped for the single claim button.
    /// </summary>
    void OnRewardBaseVideoClosed(bool giveReward) {
        if (giveReward) {
            Singleton<GamePlayController>.Instance.GiveReward = giveReward;
        } else {
            ShowClaimButton(false);
        }
    }
    /// <summary>
    /// An in-game reward of 150 becomes 600, and any other reward of 150 becomes 300. The value
    /// text is then refreshed, which replays its punch animation and sound.
    /// </summary>
    void DoubleReward() {
        if (rewardModel.type == RewardType.InGameReward) {
            rewardModel.rewardAmount *= 4;
            SendAdImpressionAnalytics("Collect 4X");
        } else {
            rewardModel.rewardAmount *= 2;
            SendAdImpressionAnalytics("Welcome Back");
        }
        SetRewardValue();
    }
    void SendAdImpressionAnalytics(string adType) {
        Dictionary<string, object> values = new Dictionary<string, object>();
        values.Add("Ad Type", adType);
        Singleton<ThirdPartyController>.Instance.analyticsController.SendUnityAnalyticsToServer("AdImpression", values);
    }
    void CheckForDoubleReward() {
        bool isVideoLoaded = Singleton<ThirdPartyController>.Instance.admobController.IsRewardedVideoLoaded();
        ShowClaimButton(isVideoLoaded);
    }
    /// <summary>
    /// Exactly one of the two containers is active at a time.
    /// </summary>
    void ShowClaimButton(bool isVideoAvailable) {
        rewardViewController.SetDoubleRewardContainer(isVideoAvailable);
        rewardViewController.SetSingleRewardContainer(!isVideoAvailable);
    }
    /// <summary>
    /// Every 33 percent fills one star. For example, 75 gives two full stars and a remainder of 9,
    /// which fills a third to 9/33 ≈ 0.27.
    /// </summary>
    void HandleStars() {
        // Only in-game rewards show stars. For other rewards the star group is hidden and the
        // heading is left as it was set.
        bool starReward = rewardModel.type == RewardType.InGameReward;
        rewardViewController.SetStarObj(starReward);
        if (starReward) {
            // All stars are cleared first so that fills from an earlier opening don't remain.
            int totalStars = rewardViewController.GetTotalStars();
            for (int i = 0; i < totalStars; i++) {
                rewardViewController.SetStarFillAmount(i, 0);
            }
            int starsPercentage = rewardModel.starsPercentage;
            // This is integer division, so 50 percent gives one full star with a remainder of 17.
            int fullStarCount = Mathf.FloorToInt(starsPercentage / 33);
            int additionalFillPercent = starsPercentage % 33;
            // Below 33 percent only the first star is partly filled; for example, 20 fills it to
            // 20/33 ≈ 0.61.
            if (fullStarCount == 0) {
                rewardViewController.SetStarFillAmount(fullStarCount, additionalFillPercent / 33f);
                rewardModel.rewardHeading = TextConstants.ZeroStarsHeading;
            } else {
                // 99 percent or more gives 3 full stars. With three star images no partial star
                // follows.
                if (fullStarCount == 3) {
                    rewardModel.rewardHeading = TextConstants.ThreeStarsHeading[Random.Range(0, TextConstants.ThreeStarsHeading.Length)];
                } else if (fullStarCount == 2) {
                    rewardModel.rewardHeading = TextConstants.TwoStarsHeading;
                } else {
                    rewardModel.rewardHeading = TextConstants.OneStarsHeading;
                }
                for (int i = 0; i < fullStarCount; i++) {
                    rewardViewController.SetStarFillAmount(i, 1f);
                }
                // Fills the star after the full ones; for example, 50 fills star 1 to 17/33 ≈
                // 0.52. The check keeps the index inside the star array.
                if (fullStarCount < totalStars) {
                    float value = additionalFillPercent / 33f;
                    // A fraction above GameConstants.threeStarsCap is shown as a full star and
                    // switches the heading to a three-star one.
                    if (value > GameConstants.threeStarsCap) {
                        value = 1;
                        rewardModel.rewardHeading = TextConstants.ThreeStarsHeading[Random.Range(0, TextConstants.ThreeStarsHeading.Length)];
                    }
                    rewardViewController.SetStarFillAmount(fullStarCount, value);
                }
            }
            // The heading was changed above, so it is pushed to the view again.
            SetRewardHeader();
        }
    }
}
