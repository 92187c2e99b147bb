// Stand-in for the Unity engine: time, screen, input and the debug log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;

        public static float deltaTime
        {
            get { return EngineHost.FrameTime * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return EngineHost.FrameTime; }
        }

        /// <summary>Scaled time at the start of this frame.</summary>
        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
        }

        internal static void ResetClock()
        {
            timeScale = 1f;
            time = 0f;
            unscaledTime = 0f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32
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

        /// <summary>One touch with this movement and phase until ClearTouch; its position follows the movement.</summary>
        public static void SetTouch(Vector2 deltaPosition, TouchPhase phase)
        {
            Vector2 start = touching ? touch.position : new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            touch = new Touch { position = start + deltaPosition, deltaPosition = deltaPosition, phase = phase };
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
