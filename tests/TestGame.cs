using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does (scene 0, then the main scene) on a new data folder, and
/// drives it with the player's own commands.
/// </summary>
public static class TestGame
{
    /// <summary>
    /// A new game; onBoarded skips the first-run onboarding, cash is saved before the start.
    /// Runs until loading is over. Returns the data folder.
    /// </summary>
    public static string Start(bool onBoarded = true, double cash = 0, string dataPath = null)
    {
        dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Reset(dataPath);
        if (onBoarded)
        {
            GameData.IsOnBoardingComplete = true;
        }
        if (cash > 0)
        {
            PlayerData.AddCash(cash);
        }
        Restart();
        return dataPath;
    }

    /// <summary>
    /// The state a new process would have: events, service settings and saved state from the
    /// data folder.
    /// </summary>
    public static void Reset(string dataPath)
    {
        EventManager.UnAssignAllEvents();
        ThirdPartyEventManager.UnAssignAllEvents();
        AdmobController.SkipVideo = false;
        AdmobController.InterstitialsShown = 0;
        IAppController.AnswerPaid = false;
        Vibration.VibrationCount = 0;
        GameConstants.isPathInverse = true;
        LocalNotificationController.ScheduledNotifications.Clear();
        EngineHost.Reset();
        EngineHost.DataPath = dataPath;
        GameData.LoadState();
        PlayerData.LoadState();
        UnityEngine.Random.InitState(7);
    }

    /// <summary>
    /// Loads scene 0 and runs until the game has loaded.
    /// </summary>
    public static void Restart()
    {
        SceneBuilder.RegisterScenes();
        EngineHost.LoadScene(0);
        EngineHost.Run(3f);
    }

    public static void Run(string command)
    {
        Program.RunCommand(command);
    }

    /// <summary>
    /// Runs frames until the condition holds, at most the given seconds; false if it never did.
    /// </summary>
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += EngineHost.FrameTime)
        {
            if (condition())
            {
                return true;
            }
            EngineHost.Step();
        }
        return condition();
    }

    /// <summary>
    /// The shown text whose object is named so, or null when none is shown.
    /// </summary>
    public static string Text(string name)
    {
        string line = Program.ScreenLines().FirstOrDefault(l => l.Contains("/" + name + ": ") || l.StartsWith(name + ": "));
        return line == null ? null : line.Substring(line.IndexOf(": ") + 2);
    }

    public static List<string> Screen()
    {
        return Program.ScreenLines();
    }

    public static bool IsShown(string name)
    {
        return EngineHost.AllObjects.Any(o => o.name == name && o.activeInHierarchy);
    }

    public static Views TopView()
    {
        return GameController.Instance.GetTopViewType();
    }
}
