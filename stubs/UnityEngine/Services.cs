// Stand-in for the Unity engine's static services: Time, Input, Screen, Application and Debug.
// Input state, Screen size, persistentDataPath and the focus and quit messages are set by the host (EngineHost).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeValue;
        internal static double fixedTimeValue;
        internal static double realtimeValue;

        /// <summary>The scaled time of this frame, or fixedDeltaTime inside FixedUpdate.</summary>
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup => (float)realtimeValue;

        internal static void Reset()
        {
            timeValue = fixedTimeValue = realtimeValue = 0d;
            deltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    /// <summary>
    /// Mouse buttons as the host holds them; each frame takes the held state once and finds its edges.
    /// </summary>
    public static class Input
    {
        internal static readonly bool[] held = new bool[3];
        private static readonly bool[] current = new bool[3];
        private static readonly bool[] down = new bool[3];
        private static readonly bool[] up = new bool[3];

        public static bool GetMouseButton(int button) => current[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];

        internal static void BeginFrame()
        {
            for (var i = 0; i < held.Length; i++)
            {
                down[i] = held[i] && !current[i];
                up[i] = !held[i] && current[i];
                current[i] = held[i];
            }
        }

        internal static void Reset()
        {
            Array.Clear(held);
            Array.Clear(current);
            Array.Clear(down);
            Array.Clear(up);
        }
    }

    /// <summary>The screen size in pixels, set by the host.</summary>
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public static class Application
    {
        internal static readonly string defaultDataPath = Path.Combine(Path.GetTempPath(), "DuneRacer");

        /// <summary>Where saves are kept; the host may point it elsewhere.</summary>
        public static string persistentDataPath { get; internal set; } = defaultDataPath;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }
}
