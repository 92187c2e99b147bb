/*
 * Drives the game with TestGame text commands such as click, wait, pause, resume and back. It then
 * reads shown texts, the top view and files in the test's data folder to check away earnings,
 * pausing, cloud save and the daily reminder. SetAwayTime backdates the stored pause time, so the
 * next resume sees that much time away. StartLogged restarts on an existing data folder while
 * capturing the error stream, so Count can tally log messages. Tests that restart keep the folder
 * returned by TestGame.Start and reuse it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Away earnings, pause, cloud save and the daily reminder, and the rules they rest on.
/// </summary>
public class LifecycleTests
{
    private static void SetAwayTime(TimeSpan away)
    {
        // The resume measures away time from this stored moment, so backdating it by 90 minutes
        // makes the next resume pay 90 minutes of earnings.
        DatabaseManager.SetTime("ApplicationPauseTime", DateTime.Now - away);
    }

    /// <summary>
    /// Starts the game on the data folder as a new process would and returns what the engine
    /// logged meanwhile.
    /// </summary>
    private static string StartLogged(string dataPath)
    {
        // The current writer is kept and restored in finally, so a failing start cannot leave
        // later tests writing into this log.
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            TestGame.Reset(dataPath);
            TestGame.Restart();
            TestGame.Run("wait 5");
        }
        finally
        {
            Console.SetError(error);
        }
        return log.ToString();
    }

    private static int Count(string log, string text)
    {
        // Escaping makes the text match literally, so dots or brackets in a message are not read
        // as a pattern; the result is the number of non-overlapping occurrences.
        return Regex.Matches(log, Regex.Escape(text)).Count;
    }

    [Fact]
    public void AwayEarnings_NextStartAndResume_ClaimAndDouble()
    {
        string dataPath = TestGame.Start();
        double rate = GameController.Instance.GetCurrentOfflineEarningModel().offlineEarning;
        EngineHost.Broadcast("OnApplicationQuit");
        string prefs = Path.Combine(dataPath, "PlayerPrefs.txt");
        string earlier = (DateTime.Now - TimeSpan.FromMinutes(90)).ToString("yyyy-MM-dd HH:mm:ss");
        // The pattern stops at the end of the line, so only the pause time entry is rewritten, set
        // to 90 minutes before now in the file's own format; the restart then reads it as a new
        // process would.
        File.WriteAllText(prefs, Regex.Replace(File.ReadAllText(prefs), "ApplicationPauseTime=.*", "ApplicationPauseTime=" + earlier));

        TestGame.Reset(dataPath);
        TestGame.Restart();
        Assert.Equal("WELCOME BACK", TestGame.Text("rewardHeaderText"));
        Assert.Equal("$" + 90 * rate, TestGame.Text("rewardValueText"));
        TestGame.Run("click RewardEventHandler.Claim");
        TestGame.Run("wait 3");
        // The claim counts up during the three-second wait, after which cash is exactly the amount
        // shown, 90 times the rate.
        Assert.Equal(90 * rate, PlayerData.Cash);

        SetAwayTime(TimeSpan.FromMinutes(90));
        TestGame.Run("resume");
        Assert.Equal("$" + 90 * rate, TestGame.Text("rewardValueText"));
        TestGame.Run("click RewardEventHandler.DoubleReward");
        TestGame.Run("wait 1");
        Assert.Equal("$" + 180 * rate, TestGame.Text("rewardValueText"));
        TestGame.Run("click RewardEventHandler.Claim");
        TestGame.Run("wait 3");
        // The first claim's 90 times the rate plus the doubled 180 times the rate makes 270.
        Assert.Equal(270 * rate, PlayerData.Cash);
    }

    [Fact]
    public void AwayEarnings_WholeMinutesOnly_NoneForZeroOrOverAReward()
    {
        TestGame.Start();
        // 2 minutes 59 seconds counts as 2 whole minutes, which at the new game's rate shows $2.
        SetAwayTime(new TimeSpan(0, 2, 59));
        TestGame.Run("resume");
        Assert.Equal("$2", TestGame.Text("rewardValueText"));

        // A resume with the reward dialog on top keeps that dialog and its amount.
        SetAwayTime(TimeSpan.FromMinutes(30));
        TestGame.Run("resume");
        Assert.Equal("$2", TestGame.Text("rewardValueText"));
        TestGame.Run("click RewardEventHandler.Claim");
        TestGame.Run("wait 3");
        Assert.Equal(2, PlayerData.Cash);

        // 59 seconds rounds down to zero minutes, so no reward opens and the main menu stays on
        // top.
        SetAwayTime(TimeSpan.FromSeconds(59));
        TestGame.Run("resume");
        TestGame.Run("wait 1");
        Assert.Equal(Views.MainMenu, TestGame.TopView());
    }

    [Fact]
    public void Pause_BackStopsTheRound_ResumeGoesOn_HomeEndsIt_NoneInOnboarding()
    {
        TestGame.Start();
        TestGame.Run("click MainMenuEventHandler.Play");
        TestGame.Run("wait 0.5");
        TestGame.Run("back");
        Assert.Equal(Views.Pause, TestGame.TopView());
        // The depth is sampled as the pause opens; three seconds later it must be unchanged, and
        // 0.3 seconds after Resume it must have moved.
        string depth = TestGame.Text("depthMeters");
        TestGame.Run("wait 3");
        Assert.Equal(depth, TestGame.Text("depthMeters"));
        TestGame.Run("click GamePauseEventHandler.ResumeGame");
        TestGame.Run("wait 0.3");
        Assert.NotEqual(depth, TestGame.Text("depthMeters"));

        // During the climb nothing moves or is collected under the dialog, however long it stays.
        Assert.True(TestGame.RunUntil(() => TestGame.IsShown("tutorial"), 10));
        TestGame.Run("click GamePlayEventHandler.TutorialComplete");
        TestGame.Run("wait 1.5");
        string collected = TestGame.Text("gemCollectedText");
        Assert.NotEqual("0/10", collected);
        Assert.NotEqual("10/10", collected);
        TestGame.Run("back");
        // Joins the positions of every active gem into one string, so a single comparison covers
        // the whole layout.
        Func<string> gemPlaces = () => string.Join(" ", EngineHost.AllObjects
            .Where(o => o.activeInHierarchy && o.GetComponent<GemRefs>() != null).Select(o => o.transform.position));
        string places = gemPlaces();
        TestGame.Run("wait 30");
        Assert.Equal(collected, TestGame.Text("gemCollectedText"));
        Assert.Equal(places, gemPlaces());
        TestGame.Run("click GamePauseEventHandler.ResumeGame");
        TestGame.Run("wait 0.1");
        Assert.NotEqual(places, gemPlaces());

        // Home during the climb, with gems in the sack: the round ends unseen and leaves nothing.
        TestGame.Run("back");
        TestGame.Run("click GamePauseEventHandler.BackToHome");
        Assert.Equal(Views.MainMenu, TestGame.TopView());
        // The sack is already empty on return to the menu, and 30 more seconds bring neither a
        // reward dialog nor cash.
        Assert.Empty(GameController.Instance.GetGemCollectionList());
        TestGame.Run("wait 30");
        Assert.Equal(Views.MainMenu, TestGame.TopView());
        Assert.Equal(0, PlayerData.Cash);

        // Back during the short stay at the bottom (the claw opens there): no climb until Resume.
        TestGame.Run("click MainMenuEventHandler.Play");
        Image claw = GameRefs.Instance.playerMovementRefs.clawImage;
        // The claw switching to its open sprite marks the stay at the bottom; the wait gives up
        // after 15 seconds.
        Assert.True(TestGame.RunUntil(() => claw.sprite == UIIconsData.Instance.clawOpen, 15));
        TestGame.Run("back");
        TestGame.Run("wait 3");
        Assert.Equal("0/10", TestGame.Text("gemCollectedText"));
        TestGame.Run("click GamePauseEventHandler.ResumeGame");
        TestGame.Run("wait 3");
        Assert.NotEqual("0/10", TestGame.Text("gemCollectedText"));

        // During the first-run onboarding the back key opens nothing.
        TestGame.Start(onBoarded: false);
        TestGame.Run("back");
        TestGame.Run("wait 1");
        Assert.Equal(Views.None, TestGame.TopView());
        Assert.False(TestGame.IsShown("Pause"));
    }

    [Fact]
    public void CloudSave_PushedOnSave_HigherHighScoreReplacesAndReloadsOnce()
    {
        string dataPath = TestGame.Start(cash: 50);
        TestGame.Run("pause");
        string cloud = Path.Combine(dataPath, "cloud", "UserState.txt");
        // Pausing pushes the saved state to the cloud file as semicolon-separated key=value pairs:
        // the 50 cash, the 10-gem count and a zero high score.
        Assert.Equal("playerCash=50;playerGemCount=10;HighScore=0", File.ReadAllText(cloud));

        // A cloud high score of 500 beats the local 0, so the next start takes the whole cloud
        // state, cash and gems included.
        File.WriteAllText(cloud, "playerCash=7;playerGemCount=12;HighScore=500");
        string log = StartLogged(dataPath);
        Assert.Equal(500, Score.HighScore);
        Assert.Contains("HighScore=500", File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.txt")));
        // Loaded twice (the reload), signed in twice, and each sign-in read the cloud once.
        Assert.Equal(2, Count(log, "Loading data from resources meta file"));
        Assert.Equal(2, Count(log, "PlayServices: loaded cloud data"));
        Assert.Equal(Views.MainMenu, TestGame.TopView());
        Assert.Equal(7, PlayerData.Cash);
        Assert.Equal(12, PlayerData.GemCount);
    }

    [Fact]
    public void CloudSave_LowerMissingOrMalformedHighScore_ChangesNothing()
    {
        string dataPath = TestGame.Start(cash: 50);
        Score.HighScore = 100;
        string cloud = Path.Combine(dataPath, "cloud", "UserState.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(cloud));
        // Three cloud files that must all be ignored: a lower high score, no high score, and one
        // that is not a number.
        foreach (string data in new[] { "HighScore=50;playerCash=9", "playerCash=9", "HighScore=lots" })
        {
            File.WriteAllText(cloud, data);
            string log = StartLogged(dataPath);
            Assert.Equal(1, Count(log, "Loading data from resources meta file"));
            // Only the malformed value leaves a FormatException in the log, and the start still
            // finishes.
            Assert.Equal(data == "HighScore=lots", log.Contains("FormatException"));
            Assert.Equal(100, Score.HighScore);
            Assert.Equal(50, PlayerData.Cash);
        }
    }

    [Fact]
    public void Reminder_RescheduledADayLaterOnStartAndResume_NoneWhileOff()
    {
        TestGame.Start();
        // 86400 seconds is one day, and Single also requires that exactly one reminder is
        // scheduled.
        Assert.Equal(86400, LocalNotificationController.ScheduledNotifications.Single().fireSeconds);
        TestGame.Run("pause");
        TestGame.Run("resume");
        Assert.Equal(86400, LocalNotificationController.ScheduledNotifications.Single().fireSeconds);

        GameData.IsNotificationsOn = false;
        TestGame.Run("resume");
        // With notifications off, the resume leaves nothing scheduled, not even the earlier
        // reminder.
        Assert.Empty(LocalNotificationController.ScheduledNotifications);
    }
}
