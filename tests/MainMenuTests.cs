/*
 * Tests the main menu by clicking its handlers through TestGame and reading the texts, shown
 * objects and saved values that follow. StartWith gives a new onboarded game whose stored values a
 * preset sets before the game loads. Warning clicks and returns the warning text shown 0.3 seconds
 * later. ComeBackAfterMinutes pauses, backdates the stored pause time and resumes, which opens the
 * away-earnings reward. The amounts checked agree with first upgrade costs of 100 for depth, 80
 * for the gem bucket and 60 for away earnings, and with an away rate of 1 a minute.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's upgrades, gem market, settings, no ads and quit confirmation, and the rules
/// they rest on.
/// </summary>
public class MainMenuTests
{
    /// <summary>
    /// A new onboarded game whose saved state the preset changes before the start.
    /// </summary>
    private static string StartWith(Action preset)
    {
        // A folder named by a fresh GUID keeps this game's saved state apart from every other test
        // and run.
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        // Reset comes before the preset so its writes land in the new folder, and Restart comes
        // after it so the game loads them; marking onboarding complete makes the game start at the
        // main menu.
        TestGame.Reset(dataPath);
        GameData.IsOnBoardingComplete = true;
        preset();
        TestGame.Restart();
        return dataPath;
    }

    private static string Warning(string command)
    {
        TestGame.Run(command);
        TestGame.Run("wait 0.3");
        return TestGame.Text("warningText");
    }

    /// <summary>
    /// Brings the game back after minutes away, which opens the away-earnings reward.
    /// </summary>
    private static void ComeBackAfterMinutes(int minutes)
    {
        // Pausing first makes the resume a return to the game, measured from the backdated pause
        // time.
        TestGame.Run("pause");
        DatabaseManager.SetTime("ApplicationPauseTime", DateTime.Now.AddMinutes(-minutes));
        TestGame.Run("resume");
    }

    [Fact]
    public void Upgrades_PayAndWarnTheNewValue_NeedMoreCash_MaxLevel_UpgradeDepthToDiscover()
    {
        // 600 cash pays all three first upgrades: 600 − 100 − 80 − 60 leaves the 360 checked
        // below.
        TestGame.Start(cash: 600);

        // Each warning names the new value, and the row then shows that value and the next level's
        // cost.
        string warning = Warning("click MainMenuEventHandler.UpgradeDepth");
        Assert.StartsWith("DEPTH", warning);
        Assert.Contains("200M", warning);
        Assert.Equal("200M", TestGame.Text("depthValue"));
        Assert.Equal("$400", TestGame.Text("depthUpgradeCost"));
        Assert.Contains("12 GEMS", Warning("click MainMenuEventHandler.UpgradeGemBucket"));
        Assert.Equal("12 GEMS", TestGame.Text("gemBucketValue"));
        Assert.Equal("$250", TestGame.Text("gemBucketUpgradeCost"));
        Assert.Contains("2/MIN", Warning("click MainMenuEventHandler.UpgradeOfflineEarnings"));
        Assert.Equal("+$2/MIN", TestGame.Text("offlineEarningsValue"));
        Assert.Equal("$200", TestGame.Text("offlineEarningsUpgradeCost"));
        Assert.Equal("360", TestGame.Text("cash"));

        // The next depth level costs $400, more than the 360 left, so nothing is paid and the
        // depth stays 200M.
        Assert.Equal("NEED MORE CASH", Warning("click MainMenuEventHandler.UpgradeDepth"));
        Assert.Equal("200M", TestGame.Text("depthValue"));
        Assert.Equal("360", TestGame.Text("cash"));
        Assert.Equal("UPGRADE DEPTH TO DISCOVER", Warning("click MainMenuEventHandler.ShowDepthUpgradeWarning"));

        // Index 9 on every upgrade is taken here as the last level, and a million in cash makes
        // sure the refusal is MAX LEVEL and not NEED MORE CASH.
        StartWith(() =>
        {
            PlayerData.AddCash(1000000);
            DatabaseManager.SetInt("currentDepthUpgradeIndex", 9);
            DatabaseManager.SetInt("currentGemCountIndex", 9);
            DatabaseManager.SetInt("currentOfflineEarningUpgradeIndex", 9);
        });
        foreach (string upgrade in new[] { "UpgradeDepth", "UpgradeGemBucket", "UpgradeOfflineEarnings" })
        {
            Assert.Equal("MAX LEVEL", Warning("click MainMenuEventHandler." + upgrade));
        }
        Assert.Equal(1000000, PlayerData.Cash);
    }

    [Fact]
    public void GemDiscovery_AtTheGemsDeepestDepth_AnimatesThenMovesTheBar_NeverPastTheLastGem()
    {
        // 100 cash pays exactly the first depth upgrade, to 200M, which is deep enough to discover
        // gem 2.
        TestGame.Start(cash: 100);
        TestGame.Run("click MainMenuEventHandler.UpgradeDepth");

        Assert.Equal(2, PlayerData.CurrentGemId);
        Assert.True(TestGame.IsShown("gemAnimationObject"));
        Assert.True(TestGame.RunUntil(() => TestGame.Text("discoveredGemName") == "Amethyst", 3f));
        // While the animation runs, the bar still shows 200 within the old range 0 to 200; only
        // after the animation hides does the range become 150 to 300.
        Assert.Equal("200 [0..200]", TestGame.Text("gemProgressBar"));
        Assert.True(TestGame.RunUntil(() => !TestGame.IsShown("gemAnimationObject"), 8f));
        Assert.Equal("200 [150..300]", TestGame.Text("gemProgressBar"));

        StartWith(() =>
        {
            DatabaseManager.SetInt("currentDepthUpgradeIndex", 9);
            PlayerData.CurrentGemId = 10;
        });
        // The game sits on gem 10, and a free 1200M level is appended after the preset ninth one
        // so that a depth upgrade can still be bought.
        GameController.Instance.AddDepthUpgradeData(new DepthUpgradeModel { upgradeCost = 0, distance = 1200 });
        TestGame.Run("click MainMenuEventHandler.UpgradeDepth");

        Assert.Equal("1200M", TestGame.Text("depthValue"));
        // No gem lies past the tenth, so the deeper level keeps the gem id and plays no animation.
        Assert.Equal(10, PlayerData.CurrentGemId);
        Assert.False(TestGame.IsShown("gemAnimationObject"));
    }

    [Fact]
    public void UpgradeButtons_LookDisabledOnlyWhenTheCostIsAboveTheCash()
    {
        TestGame.Start(cash: 140);
        Assert.False(TestGame.IsShown("depthUpgradeDisabledObj"));

        TestGame.Run("click MainMenuEventHandler.UpgradeOfflineEarnings");

        // 140 − 60 = 80 left: the gem bucket's 80 equals the cash rather than exceeding it, so it
        // stays enabled, while depth at 100 and the next away upgrade at 200 look disabled.
        Assert.Equal("80", TestGame.Text("cash"));
        Assert.False(TestGame.IsShown("gemUpgradeDisabledObj"));
        Assert.True(TestGame.IsShown("depthUpgradeDisabledObj"));
        Assert.True(TestGame.IsShown("offlineUpgradeDisabledObj"));
    }

    [Fact]
    public void TutorialPointers_ShowAfterAReward_HideOnceUsedOrUnaffordable()
    {
        // 330 plus 10 minutes of away earnings at 1 a minute makes 340 once the reward is claimed.
        StartWith(() => PlayerData.AddCash(330));
        ComeBackAfterMinutes(10);
        Assert.False(TestGame.IsShown("depthTutorialObject"));

        TestGame.Run("click RewardEventHandler.Claim");
        TestGame.Run("wait 3");
        Assert.True(TestGame.IsShown("depthTutorialObject"));
        Assert.True(TestGame.IsShown("gemBucketTutorialObject"));

        // The gem bucket upgrade (340 − 80 = 260) hides only its own pointer.
        TestGame.Run("click MainMenuEventHandler.UpgradeGemBucket");
        Assert.False(TestGame.IsShown("gemBucketTutorialObject"));
        Assert.True(TestGame.IsShown("depthTutorialObject"));

        // 60 and then 200 for away earnings leave 0, below the depth cost, so the depth pointer
        // hides although depth was never upgraded.
        TestGame.Run("click MainMenuEventHandler.UpgradeOfflineEarnings");
        TestGame.Run("click MainMenuEventHandler.UpgradeOfflineEarnings");
        Assert.True(PlayerData.Cash < GameController.Instance.GetDepthUpgradeCost());
        Assert.False(TestGame.IsShown("depthTutorialObject"));
    }

    [Fact]
    public void GemMarket_ListsEveryGem_UncoversUpToTheCurrentOne_Closes()
    {
        StartWith(() =>
        {
            PlayerData.AddCash(400);
            // Depth index 1 with gem 2 current means only the first two gems are found.
            DatabaseManager.SetInt("currentDepthUpgradeIndex", 1);
            PlayerData.CurrentGemId = 2;
        });
        // The rows were built at loading, so the first open shows them all at once.
        TestGame.Run("click MainMenuEventHandler.ShowGemMarket");

        // Rows are found by component among all objects, only active ones count, and their order
        // is taken as the market's order from Quartz to Diamond.
        GemMarketItemRefs[] rows = EngineHost.AllObjects.Select(o => o.GetComponent<GemMarketItemRefs>())
            .Where(r => r != null && r.gameObject.activeInHierarchy).ToArray();
        Assert.Equal(10, rows.Length);
        Assert.Equal("QUARTZ", rows[0].titleText.text);
        Assert.Equal("$10", rows[0].valueText.text);
        Assert.Equal("DEPTH: 160M", rows[1].depthText.text);
        Assert.Equal("DIAMOND", rows[9].titleText.text);
        Assert.Equal("$14000", rows[9].valueText.text);
        // Of the first three rows only the third is covered, and every row from the third on reads
        // UNDISCOVERED.
        Assert.Equal(new[] { false, false, true }, rows.Take(3).Select(r => r.unDiscoveredLayer.activeSelf));
        Assert.All(rows.Skip(2), r => Assert.Equal("UNDISCOVERED", r.unDiscoveredTitle.text));
        Assert.All(rows.Skip(2), r => Assert.True(r.unDiscoveredLayer.activeSelf));

        TestGame.Run("click GemMarketEventHandler.CloseMarket");
        TestGame.Run("wait 0.5");
        Assert.False(TestGame.IsShown("GemMarket"));
        Assert.Equal(Views.MainMenu, TestGame.TopView());

        // The 400 cash buys the next depth level, which uncovers the third gem and leaves the
        // fourth covered.
        TestGame.Run("click MainMenuEventHandler.UpgradeDepth");
        TestGame.Run("click MainMenuEventHandler.ShowGemMarket");
        Assert.False(rows[2].unDiscoveredLayer.activeSelf);
        Assert.True(rows[3].unDiscoveredLayer.activeSelf);
    }

    [Fact]
    public void Settings_ShowTexts_TogglesSwitchAndAreKept_RateSupportRestore_Close()
    {
        string dataPath = TestGame.Start();
        TestGame.Run("click MainMenuEventHandler.ShowSettings");
        Assert.Equal(Views.Settings, TestGame.TopView());
        Assert.Equal("SETTINGS", TestGame.Text("headerText"));
        Assert.Equal("NOTIFICATIONS", TestGame.Text("notificationsText"));
        Assert.Equal("RESTORE", TestGame.Text("restoreText"));
        Assert.Equal("ON", TestGame.Text("soundOnText"));
        Assert.Null(TestGame.Text("soundOffText"));

        string[] toggles = { "Sound", "Music", "Notifications", "Vibration" };
        foreach (string toggle in toggles)
        {
            TestGame.Run("click SettingsEventHandler.Toggle" + toggle);
            // Each toggle's lower-case name prefixes its text objects, so Sound is checked through
            // soundOffText and soundOnText.
            Assert.Equal("OFF", TestGame.Text(toggle.ToLower() + "OffText"));
            Assert.Null(TestGame.Text(toggle.ToLower() + "OnText"));
        }

        StringWriter log = new StringWriter();
        TextWriter stderr = Console.Error;
        // The error stream is captured because opening a link is logged there as OpenURL followed
        // by the address.
        Console.SetError(log);
        TestGame.Run("click SettingsEventHandler.RateUs");
        TestGame.Run("click SettingsEventHandler.Support");
        TestGame.Run("click SettingsEventHandler.RestorePurchases");
        Console.SetError(stderr);
        Assert.Contains("OpenURL: " + SupportController.StorePageUrl, log.ToString());
        Assert.Contains("OpenURL: " + SupportController.SupportMailUrl, log.ToString());
        Assert.False(GameData.IsNoAdsPurchased);

        TestGame.Run("click SettingsEventHandler.CloseSettings");
        TestGame.Run("wait 0.5");
        Assert.False(TestGame.IsShown("Settings"));
        Assert.Equal(Views.MainMenu, TestGame.TopView());

        // Quitting saves the settings and the restart on the same folder loads them, so all four
        // toggles must still read OFF.
        EngineHost.Broadcast("OnApplicationQuit");
        TestGame.Reset(dataPath);
        TestGame.Restart();
        TestGame.Run("click MainMenuEventHandler.ShowSettings");
        foreach (string toggle in toggles)
        {
            Assert.Equal("OFF", TestGame.Text(toggle.ToLower() + "OffText"));
        }
        // The rating given from the settings is kept, so the rate dialog never asks.
        Assert.True(GameData.IsRateUsClicked);
    }

    [Fact]
    public void SettingsOff_NoSoundMusicReminderOrVibration_OnAgainTakesEffect()
    {
        string dataPath = TestGame.Start();
        SoundRefs sound = GameRefs.Instance.soundRefs;
        TestGame.Run("click MainMenuEventHandler.ShowSettings");
        TestGame.Run("click SettingsEventHandler.ToggleSound");
        TestGame.Run("click SettingsEventHandler.ToggleMusic");
        TestGame.Run("click SettingsEventHandler.ToggleNotifications");
        TestGame.Run("click SettingsEventHandler.ToggleVibration");
        Assert.False(sound.musicSource.isPlaying);
        Assert.Empty(LocalNotificationController.ScheduledNotifications);

        EngineHost.Broadcast("OnApplicationQuit");
        TestGame.Reset(dataPath);
        TestGame.Restart();
        // The sound references are read again after the restart, so the checks look at the current
        // game's sources.
        sound = GameRefs.Instance.soundRefs;
        TestGame.Run("click MainMenuEventHandler.UpgradeDepth");
        Assert.Empty(sound.musicSource.played);
        Assert.Empty(sound.sfxSource.played);
        Assert.Empty(LocalNotificationController.ScheduledNotifications);

        TestGame.Run("click MainMenuEventHandler.ShowSettings");
        TestGame.Run("click SettingsEventHandler.ToggleSound");
        TestGame.Run("click SettingsEventHandler.ToggleMusic");
        TestGame.Run("click SettingsEventHandler.ToggleNotifications");
        TestGame.Run("click SettingsEventHandler.CloseSettings");
        // Sound, music and notifications are back on, so the music plays, effects are recorded and
        // one reminder is scheduled, while vibration stays off.
        Assert.True(sound.musicSource.isPlaying);
        Assert.NotEmpty(sound.sfxSource.played);
        Assert.Single(LocalNotificationController.ScheduledNotifications);

        TestGame.Run("click MainMenuEventHandler.Play");
        Assert.True(TestGame.RunUntil(() => TestGame.IsShown("tutorial"), 15f));
        TestGame.Run("click GamePlayEventHandler.TutorialComplete");
        Assert.True(TestGame.RunUntil(() => GameController.Instance.GetGemCollectionList().Count > 0, 10f));
        // A round that collects gems vibrates not once while vibration is off.
        Assert.Equal(0, Vibration.VibrationCount);
    }

    [Fact]
    public void NoAds_UnpaidWarnsAndKeepsAds_PaidHidesTheButtonAndStopsInterstitials()
    {
        TestGame.Start();
        Assert.Equal("SORRY! TRY AGAIN LATER", Warning("click MainMenuEventHandler.BuyNoAds"));
        Assert.True(TestGame.IsShown("noAdsObj"));
        ComeBackAfterMinutes(5);
        // Sixty seconds of session make closing the reward eligible for an interstitial, so one
        // shows.
        GamePlayController.Instance.SessionTime = 60;
        TestGame.Run("click RewardEventHandler.Claim");
        Assert.Equal(1, AdmobController.InterstitialsShown);

        // With the purchase answered as paid, the button hides and the same claim shows no further
        // interstitial, so the count stays 1.
        IAppController.AnswerPaid = true;
        TestGame.Run("click MainMenuEventHandler.BuyNoAds");
        Assert.False(TestGame.IsShown("noAdsObj"));
        ComeBackAfterMinutes(5);
        GamePlayController.Instance.SessionTime = 60;
        TestGame.Run("click RewardEventHandler.Claim");
        Assert.Equal(1, AdmobController.InterstitialsShown);
    }

    [Fact]
    public void BackOnTheMainMenu_AsksToQuit_NoCloses_YesQuits()
    {
        TestGame.Start();
        TestGame.Run("back");
        Assert.Equal(Views.ConfirmationDialog, TestGame.TopView());
        Assert.Equal("LEAVING SO SOON!", TestGame.Text("headerText"));
        Assert.Equal("NO", TestGame.Text("button1Text"));
        Assert.Equal("YES", TestGame.Text("button2Text"));

        TestGame.Run("click ConfirmationDialogEventHandler.NoPressed");
        TestGame.Run("wait 0.5");
        Assert.False(TestGame.IsShown("ConfirmationDialog"));
        Assert.Equal(Views.MainMenu, TestGame.TopView());
        Assert.False(EngineHost.QuitRequested);

        TestGame.Run("back");
        // After No closed the dialog without quitting, back opens it again and Yes requests the
        // quit.
        TestGame.Run("click ConfirmationDialogEventHandler.YesPressed");
        Assert.True(EngineHost.QuitRequested);
    }
}
