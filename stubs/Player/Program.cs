// Stands in for the Unity engine's host: builds the placeholder scenes, runs frames, feeds input and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads commands, one a line, from standard input and plays them on the game.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataPath = "save";
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--data")
            {
                dataPath = args[i + 1];
            }
        }
        EngineHost.DataPath = Path.GetFullPath(dataPath);

        SceneBuilder.RegisterScenes();
        EngineHost.LoadScene(0);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }

            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }

            RunCommand(line);

            if (EngineHost.QuitRequested)
            {
                EngineHost.Broadcast("OnApplicationQuit");
                Console.WriteLine("application quit");
                return 0;
            }
        }

        EngineHost.Broadcast("OnApplicationQuit");
        return 0;
    }

    /// <summary>
    /// Runs one command line; the tests drive the game through this too.
    /// </summary>
    public static void RunCommand(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(words[1]);
                break;
            case "drag":
                Drag(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                EngineHost.Step();
                break;
            case "pause":
                EngineHost.Broadcast("OnApplicationPause", true);
                EngineHost.Step();
                break;
            case "resume":
                EngineHost.Broadcast("OnApplicationPause", false);
                EngineHost.Step();
                break;
            case "screen":
                ScreenLines().ForEach(Console.WriteLine);
                Console.WriteLine("--");
                break;
            default:
                Console.WriteLine("error: unknown command " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Calls Type.Method on the first active object's component of that type, as its button would.
    /// Buttons call only the button handlers, the *EventHandler classes.
    /// </summary>
    private static void Click(string target)
    {
        string[] parts = target.Split('.');
        if (!parts[0].EndsWith("EventHandler"))
        {
            Console.WriteLine("error: only *EventHandler methods can be clicked");
            return;
        }
        foreach (GameObject go in new List<GameObject>(EngineHost.AllObjects))
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            foreach (Component component in go.GetComponents<Component>())
            {
                if (component.GetType().Name != parts[0])
                {
                    continue;
                }
                MethodInfo method = component.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(component, null);
                    EngineHost.Step();
                    return;
                }
            }
        }
        Console.WriteLine("error: no active " + target);
        EngineHost.Step();
    }

    private static void Drag(float deltaX, float seconds)
    {
        int frames = (int)Math.Round(seconds / EngineHost.FrameTime);
        for (int i = 0; i < frames; i++)
        {
            Input.SetTouch(new Vector2(deltaX, 0), TouchPhase.Moved);
            EngineHost.Step();
        }
        Input.SetTouch(new Vector2(0, 0), TouchPhase.Ended);
        EngineHost.Step();
        Input.ClearTouch();
    }

    /// <summary>
    /// Prints each visible text that shows something and each visible slider, with its object path.
    /// Objects that are inactive or scaled to zero (themselves or a parent) are not seen, nor texts
    /// faded out.
    /// </summary>
    public static List<string> ScreenLines()
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (!go.activeInHierarchy || IsScaledAway(go.transform))
            {
                continue;
            }
            Text text = go.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text) && text.color.a > 0)
            {
                // Rich-text tags are drawn, not shown, as on a rich-text label.
                lines.Add(PathOf(go.transform) + ": " + Regex.Replace(text.text, "<[^>]*>", ""));
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                lines.Add(PathOf(go.transform) + ": " + slider.value + " [" + slider.minValue + ".." + slider.maxValue + "]");
            }
        }
        return lines;
    }

    private static bool IsScaledAway(Transform transform)
    {
        for (; transform != null; transform = transform.parent)
        {
            if (transform.localScale.x == 0 || transform.localScale.y == 0)
            {
                return true;
            }
        }
        return false;
    }

    private static string PathOf(Transform transform)
    {
        string path = transform.gameObject.name;
        for (Transform parent = transform.parent; parent != null; parent = parent.parent)
        {
            path = parent.gameObject.name + "/" + path;
        }
        return path;
    }
}
