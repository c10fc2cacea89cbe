// Stand-in for UnityEngine (the Unity engine, a host program): Time on the simulated frame clock, Input and Screen
// as set by the host, Application, Debug (to stdout).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 60f;
        internal static double timeD, unscaledTimeD;
        internal static float dt = Step;
        public static float deltaTime => dt;
        public static float unscaledDeltaTime => Step;
        public static float time => (float)timeD;
        /// <summary>
        /// Counts simulated frames at 1/60 s each, so unlike Unity's wall-clock value it does not
        /// move within a frame and ignores how long a frame really took.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledTimeD;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset() { timeD = unscaledTimeD = 0; dt = Step; timeScale = 1f; frameCount = 0; }
        internal static void Advance() { frameCount++; dt = Step * timeScale; timeD += dt; unscaledTimeD += Step; }
    }

    public enum KeyCode
    {
        None = 0, Escape = 27,
    }

    public static class Input
    {
        static Vector3 pointer = Vector3.zero;
        static bool hostDown, held;
        static HashSet<KeyCode> queued = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => pointer;
        public static bool GetMouseButton(int button) => button == 0 && held;
        /// <summary>
        /// A held pointer counts as one touch here; in Unity the mouse does not add to touchCount.
        /// </summary>
        public static int touchCount => held ? 1 : 0;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        internal static void SetPointer(Vector3 position, bool down) { pointer = position; hostDown = down; }
        internal static void PressKey(KeyCode key) => queued.Add(key);
        internal static void NewFrame()
        {
            held = hostDown;
            (keys, queued) = (queued, keys); queued.Clear();
        }
        internal static void Reset() { pointer = Vector3.zero; hostDown = held = false; queued.Clear(); keys.Clear(); }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public static class Application
    {
        public static bool isEditor { get; set; }
        public static bool isPlaying => true;
        /// <summary>
        /// Only prints the link, where Unity opens it; Quit likewise only prints, and the program
        /// keeps running.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[URL] " + url);
        public static void Quit() => Console.WriteLine("[Application] Quit");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogException(Exception exception) => Console.WriteLine("[Exception] " + exception);
    }
}
