// Stand-in for Unity's API, written for this project's scripts (not the engine):
// input, time, screen, saved settings, levels and chance, set or read by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds the input, time, screen, prefs, level and chance state as static fields that the host
    /// sets and the scripts read. Button and mouse "down" flags stay set until EndFrame clears
    /// them.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();

        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static bool mouseHeld;

        internal static bool mouseDown;

        public static Vector3 mousePosition;

        // Host side: a button goes down or up; it is "down" for the one frame that follows.
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed && held.Add(buttonName))
            {
                down.Add(buttonName);
            }
            if (!pressed)
            {
                held.Remove(buttonName);
            }
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetMouseButton(bool pressed)
        {
            mouseDown |= pressed && !mouseHeld;
            mouseHeld = pressed;
        }

        public static bool GetButton(string buttonName) => held.Contains(buttonName) || GetAxis(buttonName) != 0;

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        internal static void EndFrame()
        {
            down.Clear();
            mouseDown = false;
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            axes.Clear();
            mouseDown = mouseHeld = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Time
    {
        public static float time;

        public static float deltaTime = 0.02f;
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;

        public static bool showCursor = true, lockCursor;
    }

    // Kept for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => prefs.TryGetValue(key, out object value) && value is int i ? i : 0;

        public static void SetInt(string key, int value) => prefs[key] = value;

        public static float GetFloat(string key) => prefs.TryGetValue(key, out object value) && value is float f ? f : 0;

        public static void SetFloat(string key, float value) => prefs[key] = value;

        public static void DeleteAll() => prefs.Clear();
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        // At the end of the frame, as Unity does.
        public static void LoadLevel(string name) => Engine.levelToLoad = name;

        public static void Quit() => Engine.quit = true;
    }

    public static class Random
    {
        static System.Random chance = new System.Random();

        public static int seed { set => chance = new System.Random(value); }

        public static float value => (float)chance.NextDouble();
    }
}
