// Stand-in for the Unity engine: time, screen, input and the debug log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's clock, screen, input and log, with test hooks that set one touch or queue
    /// key presses for the next frame.
    /// </summary>
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;

        public static float deltaTime
        {
            get { return EngineHost.FrameTime * timeScale; }
        }

        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
        }

        internal static void ResetClock()
        {
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, unlike Unity, where Screen.width and Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>
    /// Only two phases, numbered from zero, unlike Unity, which also has Began, Stationary and
    /// Canceled.
    /// </summary>
    public enum TouchPhase
    {
        Moved,
        Ended
    }

    public struct Touch
    {
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        private static bool touching;
        private static Touch touch;
        private static HashSet<KeyCode> pressedNextFrame = new HashSet<KeyCode>();
        private static HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode>();

        public static int touchCount
        {
            get { return touching ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            if (!touching || index != 0)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return touch;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressedThisFrame.Contains(key);
        }

        #region Test_Hooks

        /// <summary>One touch with this movement and phase until ClearTouch.</summary>
        public static void SetTouch(Vector2 deltaPosition, TouchPhase phase)
        {
            touch = new Touch { deltaPosition = deltaPosition, phase = phase };
            touching = true;
        }

        public static void ClearTouch()
        {
            touching = false;
            touch = default;
        }

        /// <summary>GetKeyDown(key) is true during the next Step only.</summary>
        public static void PressKey(KeyCode key)
        {
            pressedNextFrame.Add(key);
        }

        #endregion

        internal static void BeginFrame()
        {
            pressedThisFrame = pressedNextFrame;
            pressedNextFrame = new HashSet<KeyCode>();
        }

        internal static void EndFrame()
        {
            pressedThisFrame = new HashSet<KeyCode>();
        }

        internal static void ResetState()
        {
            ClearTouch();
            pressedNextFrame = new HashSet<KeyCode>();
            pressedThisFrame = new HashSet<KeyCode>();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }
}
