/*
 * Drives the game through its real start in the test harness and checks what the player sees: the
 * loading bar, onboarding or the main menu, the menu's values and costs, and saved progress after
 * a quit. Each test either creates its own temp data folder with TestGame.Reset or gets one from
 * TestGame.Start. It then uses TestGame.Reset on that same path followed by TestGame.Restart to
 * simulate a relaunch that reads back whatever was saved there. GameConstants.isPathInverse is
 * static and shared across tests, so tests that depend on the dive direction set it first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the first-run onboarding, the main menu and progress kept over a quit, on the
/// placeholder scene as the player runs it.
/// </summary>
public class StartTests
{
    [Fact]
    public void Start_SwitchesScene_FillsTheLoadingBar_ThenOnboardingOrMainMenu()
    {
        // A fresh GUID folder under the temp path gives this test an empty save, so first-run
        // onboarding appears.
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        TestGame.Reset(dataPath);
        // A new process dives first; an earlier test's climb leaves this static false.
        GameConstants.isPathInverse = true;
        SceneBuilder.RegisterScenes();
        EngineHost.LoadScene(0);
        List<int> percents = new List<int>();
        // Samples the percent text on every step until scene 1 is active, at least one percent has
        // been read, and the text has disappeared (the loading bar is gone), giving up after 5.
        bool loaded = TestGame.RunUntil(() =>
        {
            string text = TestGame.Text("progressText");
            if (text != null)
            {
                percents.Add(int.Parse(text.TrimEnd('%')));
            }
            return EngineHost.ActiveSceneIndex == 1 && percents.Count > 0 && text == null;
        }, 5f);

        Assert.True(loaded);
        // The bar must start near zero, end at exactly 100 and never move backwards.
        Assert.True(percents[0] <= 1);
        Assert.Equal(100, percents[percents.Count - 1]);
        for (int i = 1; i < percents.Count; i++)
        {
            Assert.True(percents[i] >= percents[i - 1]);
        }
        Assert.Equal(10, GameController.Instance.GetGemModelDict().Count);
        Assert.True(TestGame.IsShown("onBoardingContainer"));
        Assert.Equal(Views.None, TestGame.TopView());

        // Marking onboarding complete and relaunching on the same data path checks that the flag
        // alone sends a restart straight to the main menu.
        GameData.IsOnBoardingComplete = true;
        TestGame.Reset(dataPath);
        TestGame.Restart();

        Assert.False(TestGame.IsShown("onBoardingContainer"));
        Assert.Equal(Views.MainMenu, TestGame.TopView());
    }

    [Fact]
    public void Onboarding_DivesTo140_ThenTapToContinueEndsItOnTheMainMenu()
    {
        GameConstants.isPathInverse = true;
        string dataPath = TestGame.Start(onBoarded: false);

        Assert.Equal("140M", TestGame.Text("depthMeters"));
        Assert.True(TestGame.IsShown("onBoardingContainer"));
        // The continue button is hidden at first and appears only after the short wait below.
        Assert.False(TestGame.IsShown("onBoardingButtonObj"));

        TestGame.Run("wait 1.2");
        Assert.True(TestGame.IsShown("onBoardingButtonObj"));
        Assert.True(TestGame.IsShown("tapToContinueText"));

        TestGame.Run("click GamePlayEventHandler.CompleteOnBoarding");
        // Ending onboarding animates back to the main menu, so the test polls for up to 20 rather
        // than checking right away.
        Assert.True(TestGame.RunUntil(() => TestGame.TopView() == Views.MainMenu, 20f));
        Assert.False(TestGame.IsShown("onBoardingContainer"));
        Assert.True(GameData.IsOnBoardingComplete);

        // Reloading from the same path shows the completion flag was written to storage and not
        // only held in memory.
        TestGame.Reset(dataPath);
        Assert.True(GameData.IsOnBoardingComplete);
    }

    [Fact]
    public void MainMenu_ShowsValuesCostsAndUpgradeStates()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        TestGame.Reset(dataPath);
        GameData.IsOnBoardingComplete = true;
        PlayerData.AddCash(90);
        // The offline-earnings level is written to storage before the restart so that the menu
        // loads it as saved progress.
        DatabaseManager.SetInt("currentOfflineEarningUpgradeIndex", 9);
        TestGame.Restart();
        TestGame.Run("wait 1");

        Assert.Equal("90", TestGame.Text("cash"));
        Assert.Equal("10 GEMS", TestGame.Text("gemBucketValue"));
        Assert.Equal("$80", TestGame.Text("gemBucketUpgradeCost"));
        Assert.Equal("100M", TestGame.Text("depthValue"));
        Assert.Equal("$100", TestGame.Text("depthUpgradeCost"));
        Assert.Equal("+$1/MIN", TestGame.Text("offlineEarningsValue"));
        Assert.Contains("MAX LEVEL", TestGame.Text("offlineEarningsUpgradeCost").ToUpper());
        Assert.Equal("100 [0..200]", TestGame.Text("gemProgressBar"));
        Assert.Equal("TAP TO MINE", TestGame.Text("playText"));

        // With 90 cash, the $100 depth upgrade shows its disabled overlay, while the $80
        // gem-bucket upgrade stays enabled.
        Assert.True(TestGame.IsShown("depthUpgradeDisabledObj"));
        Assert.False(TestGame.IsShown("gemUpgradeDisabledObj"));
        Assert.False(TestGame.IsShown("offlineUpgradeDisabledObj"));
        Assert.True(TestGame.IsShown("noAdsObj"));
    }

    [Fact]
    public void Progress_SurvivesQuitAndNewStart()
    {
        // Cash 1000 covers all three first upgrades: 100 for depth, 80 for the gem bucket and 60
        // for offline earnings, which leaves the 760 checked after the relaunch.
        string dataPath = TestGame.Start(cash: 1000);
        TestGame.Run("click MainMenuEventHandler.UpgradeDepth");
        TestGame.Run("click MainMenuEventHandler.UpgradeGemBucket");
        TestGame.Run("click MainMenuEventHandler.UpgradeOfflineEarnings");
        TestGame.Run("wait 6");
        GameController.Instance.GemCollected(new CollectedGemModel { gemId = 1 });
        TestGame.Run("click MainMenuEventHandler.ShowSettings");
        TestGame.Run("click SettingsEventHandler.ToggleSound");
        TestGame.Run("click SettingsEventHandler.ToggleVibration");
        TestGame.Run("click SettingsEventHandler.CloseSettings");
        GameData.GameSessions = 3;
        // Quitting is simulated by broadcasting OnApplicationQuit to the engine objects before the
        // data path is reloaded.
        EngineHost.Broadcast("OnApplicationQuit");

        TestGame.Reset(dataPath);
        TestGame.Restart();
        TestGame.Run("wait 1");

        Assert.Equal(Views.MainMenu, TestGame.TopView());
        // 1000 − (100 + 80 + 60) = 760, and each upgrade moved up one tier: 100M to 200M, 10 to 12
        // gems, +$1 to +$2 per minute.
        Assert.Equal("760", TestGame.Text("cash"));
        Assert.Equal("200M", TestGame.Text("depthValue"));
        Assert.Equal("$400", TestGame.Text("depthUpgradeCost"));
        Assert.Equal("12 GEMS", TestGame.Text("gemBucketValue"));
        Assert.Equal("+$2/MIN", TestGame.Text("offlineEarningsValue"));
        Assert.Equal(2, PlayerData.CurrentGemId);
        Assert.Equal("200 [150..300]", TestGame.Text("gemProgressBar"));
        Assert.Equal(new List<int> { 1 }, GameController.Instance.GetDiscoveredGemList());
        Assert.False(SoundController.Instance.IsSoundOn);
        Assert.False(GameData.IsVibrationOn);
        Assert.Equal(3, GameData.GameSessions);

        // Levels saved past a shorter table load as its top levels.
        foreach (string key in new[] { "currentDepthUpgradeIndex", "currentGemCountIndex", "currentOfflineEarningUpgradeIndex" })
        {
            // Index 12 is beyond every table; the depth table, for example, has ten tiers (nine
            // upgrades from 100M to 1000M), so the loader clamps these saves to the top tier and
            // the menu shows MAX LEVEL.
            DatabaseManager.SetInt(key, 12);
        }
        TestGame.Reset(dataPath);
        TestGame.Restart();
        Assert.Equal(Views.MainMenu, TestGame.TopView());
        Assert.Equal("MAX LEVEL", TestGame.Text("depthUpgradeCost"));
        Assert.Equal("MAX LEVEL", TestGame.Text("gemBucketUpgradeCost"));
        Assert.Equal("MAX LEVEL", TestGame.Text("offlineEarningsUpgradeCost"));
    }
}
