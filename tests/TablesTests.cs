/*
 * Checks that MetaLoader fills GameController and GamePlayController from the bundled
 * metaData.csv, how loading behaves when the bundled or downloaded file is broken, and what each
 * upgrade costs from one tier to the next. Tests that break the file temporarily rewrite it on
 * disk and always restore it in a finally block, because every later test reads the same bundled
 * file.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The tables and the upgrade rules the main menu rests on, after MetaLoader has loaded the
/// bundled tables into GameController as the game does at its start.
/// </summary>
public class TablesTests
{
    /// <summary>
    /// Resolved from the test output folder, so edits here change the copy the game loads during
    /// tests.
    /// </summary>
    private static readonly string Bundled = Path.Combine(AppContext.BaseDirectory, "Resources", "Files", "metaData.csv");

    /// <summary>
    /// Runs the action with the bundled file cut to its first table, and puts it back after.
    /// </summary>
    private static void WithIncompleteBundledFile(Action action)
    {
        string original = File.ReadAllText(Bundled);
        try
        {
            // Keeps everything up to and including the first "[END]" marker (five characters
            // long), so every table after the first is missing.
            File.WriteAllText(Bundled, original.Substring(0, original.IndexOf("[END]") + 5));
            action();
        }
        finally
        {
            // Restored in finally, so a failed assertion inside the action cannot leave later
            // tests with a cut file.
            File.WriteAllText(Bundled, original);
        }
    }

    [Fact]
    public void LoadData_FillsAllFiveTablesIntoTheControllers()
    {
        TestGame.Start();
        GameController game = GameController.Instance;

        Assert.Equal(10, game.GetGemModelDict().Count);
        Assert.Equal("Diamond", game.GetGemModelDict()[10].title);
        Assert.Equal(80, game.GetGemBucketUpgradeCost());
        Assert.Equal(100, game.GetCurrentDepthUpgradeModel().distance);
        Assert.Equal(1, game.GetCurrentOfflineEarningModel().offlineEarning);
        Assert.Equal(new Color(0x2E / 255f, 0x9B / 255f, 0xD6 / 255f, 1f), GamePlayController.Instance.GetCurrentRegionModel().bgColor);
    }

    [Fact]
    public void IncompleteOrInvalidBundledFile_Throws()
    {
        TestGame.Start();

        // xUnit's Assert.Throws matches the exact type, so the loader must throw a plain Exception
        // here and not a subclass.
        WithIncompleteBundledFile(() => Assert.Throws<Exception>(() => MetaLoader.LoadData()));

        string original = File.ReadAllText(Bundled);
        try
        {
            // Removing one field from a single row makes that row too short, and the parser
            // indexes past the end of its fields.
            File.WriteAllText(Bundled, original.Replace("80,12", "80"));
            Assert.Throws<IndexOutOfRangeException>(() => MetaLoader.LoadData());
        }
        finally
        {
            File.WriteAllText(Bundled, original);
        }
    }

    /// <summary>
    /// The downloaded file cannot be decoded, so the bundled tables load in its place and the file
    /// is kept; it is deleted only when the tables then fail to load, and nothing is thrown.
    /// </summary>
    [Fact]
    public void UndecodableDownloadedFile_FallsBackToBundled_AndIsDeletedOnlyWhenLoadFails()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        TestGame.Reset(dataPath);
        GameData.IsOnBoardingComplete = true;
        string download = MetaLoader.GetPathForDownloadMeta();
        // Plain text placed where the downloaded tables are expected, so decoding them fails at
        // startup.
        File.WriteAllText(download, "not encrypted tables");
        TestGame.Restart();

        Assert.Equal(Views.MainMenu, TestGame.TopView());
        Assert.Equal(10, GameController.Instance.GetGemModelDict().Count);
        // The bundled tables loaded in its place, yet the undecodable download is still on disk.
        Assert.True(File.Exists(download));

        // With the undecodable download still present and the bundled file cut, LoadData returns
        // false instead of throwing, and it removes the download.
        WithIncompleteBundledFile(() => Assert.False(MetaLoader.LoadData()));
        Assert.False(File.Exists(download));
    }

    [Fact]
    public void LoadDataInUnitTestMode_ParsesWithoutAddingOrThrowing()
    {
        TestGame.Start();

        // Passing true parses the tables again but adds nothing, so the gem dictionary stays at 10
        // rather than doubling.
        Assert.True(MetaLoader.LoadData(true));
        Assert.Equal(10, GameController.Instance.GetGemModelDict().Count);

        WithIncompleteBundledFile(() => Assert.False(MetaLoader.LoadData(true)));
    }

    [Fact]
    public void Upgrades_WithJustEnoughCash_PayAndMoveToTheNextTier_ShortOfCash_AreRefused()
    {
        // 240 = 100 + 80 + 60, the first-tier costs of depth, the gem bucket and offline earnings,
        // so all three succeed and cash ends at exactly 0.
        TestGame.Start(cash: 240);
        GameController game = GameController.Instance;

        Assert.True(game.UpgradeDepth());
        Assert.True(game.UpgradGemBucket());
        Assert.True(game.UpgradeOfflineEarning());

        Assert.Equal(0, PlayerData.Cash);
        Assert.Equal(200, PlayerData.CurrentDistance);
        Assert.Equal(12, PlayerData.GemCount);
        Assert.Equal(2, PlayerData.OfflineEarning);
        Assert.Equal(400, game.GetDepthUpgradeCost());
        Assert.Equal(250, game.GetGemBucketUpgradeCost());
        Assert.Equal(200, game.GetOfflineEarningUpgradeCost());

        // Each refused upgrade must leave cash, stats and the next costs exactly as they were.
        Assert.False(game.UpgradeDepth());
        Assert.False(game.UpgradGemBucket());
        Assert.False(game.UpgradeOfflineEarning());

        Assert.Equal(0, PlayerData.Cash);
        Assert.Equal(200, PlayerData.CurrentDistance);
        Assert.Equal(12, PlayerData.GemCount);
        Assert.Equal(2, PlayerData.OfflineEarning);
        Assert.Equal(400, game.GetDepthUpgradeCost());
    }

    [Fact]
    public void TopTier_IsRefusedAndCostsNothing_AndComesBackOnLoad()
    {
        string dataPath = TestGame.Start(cash: 1000000);
        int bought = 0;
        // Buys depth tiers until UpgradeDepth refuses; 9 purchases take the depth from 100 to
        // 1000, which is the top tier.
        while (GameController.Instance.UpgradeDepth())
        {
            bought++;
        }
        // Cash is recorded at the top tier so the test can confirm that a refused upgrade after
        // the relaunch charges nothing.
        double cash = PlayerData.Cash;

        Assert.Equal(9, bought);
        Assert.True(GameController.Instance.IsDepthAtMax());
        Assert.Equal(0, GameController.Instance.GetDepthUpgradeCost());

        TestGame.Reset(dataPath);
        TestGame.Restart();

        Assert.True(GameController.Instance.IsDepthAtMax());
        Assert.Equal(1000, GameController.Instance.GetCurrentDepthUpgradeModel().distance);
        Assert.False(GameController.Instance.UpgradeDepth());
        Assert.Equal(cash, PlayerData.Cash);
    }
}
