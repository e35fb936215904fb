// Stand-in for the game engine's Time, Input, Application and Debug: not the real engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { F1, F2, F12 }

    /// <summary>Axes, buttons, keys and mouse buttons are held at the values the host sets.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> held = new Dictionary<string, float>();
        static readonly HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        /// <summary>A value going from 0 to held counts as pressed on the next frame.</summary>
        internal static void Set(string name, float value)
        {
            if (value != 0 && GetAxisRaw(name) == 0) pressed.Add(name);
            held[name] = value;
        }

        internal static void Clear() { held.Clear(); pressed.Clear(); down.Clear(); }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        /// <summary>
        /// GetAxis returns the held value unsmoothed, unlike Unity, which eases it over frames; a
        /// name never set reads 0 or false here, where Unity throws for names missing from its
        /// input settings.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        public static float GetAxisRaw(string axisName) => held.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown("key " + key);
        public static bool GetMouseButton(int button) => GetAxisRaw("mouse " + button) != 0;
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath => Directory.GetCurrentDirectory();
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }
}
