// Stand-in for the Unity engine's services: Time, Input (set by the host each frame), PlayerPrefs
// kept in a file, Debug, Application, SystemInfo and QualitySettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        static Touch[] fingers = new Touch[0];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        public static Touch[] touches { get { return (Touch[])fingers.Clone(); } }
        public static int touchCount { get { return fingers.Length; } }
        public static Touch GetTouch(int index) { return fingers[index]; }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldBefore.Contains(key); }

        /// <summary>Host: the fingers on the screen in the next frame.</summary>
        public static void SetTouches(params Touch[] touches) { fingers = touches; }

        /// <summary>Host: what GetAxis gives until it is set again.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>Host: whether the key is held from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                // Let go, so that a press right after it counts as a new one.
                held.Remove(key);
                heldBefore.Remove(key);
            }
        }

        internal static void EndFrame()
        {
            heldBefore = new HashSet<KeyCode>(held);
            fingers = new Touch[0];
        }

        internal static void Reset()
        {
            fingers = new Touch[0];
            axes.Clear();
            held.Clear();
            heldBefore.Clear();
        }
    }

    /// <summary>Values kept on the device: in the file the host opens, written on every change.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Host: reads the prefs kept in path (none when null) and keeps them there.</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                values[parts[0]] = parts[1] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)int.Parse(parts[2], CultureInfo.InvariantCulture);
            }
        }

        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0; }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
            Save();
        }

        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + (p.Value is float ? "float" : "int") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

        public static void Quit()
        {
            Console.WriteLine("Quit");
            Engine.quitting = true;
        }

        /// <summary>Rebuilds scene index with the builder the host registered.</summary>
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
    }

    public static class SystemInfo
    {
        /// <summary>Set by the host as the device's, in megabytes.</summary>
        public static int graphicsMemorySize = 2048;
    }

    public static class QualitySettings
    {
        static int level;
        public static int masterTextureLimit;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }
}
