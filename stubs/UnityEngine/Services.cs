// Stand-in for Unity's plain services: Time, Input, Application, Screen, AudioListener, PlayerPrefs
// (kept in a plain file in the working folder) and Debug (written to the console).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    /// <summary>
    /// Input for the current frame, set by the program that plays the player's part.
    /// </summary>
    public static class Input
    {
        static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();
        static readonly HashSet<string> sButtonsDown = new HashSet<string>();
        static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();

        public static int touchCount { get; set; }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set gives 0 here. Unity throws an ArgumentException for an
            // axis that is not set up in its input settings.
            return sAxes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return sButtonsDown.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return sKeysDown.Contains(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            sAxes[axisName] = value;
        }

        /// <summary>
        /// The button or key is down in the next frame only.
        /// </summary>
        public static void PressButton(string buttonName)
        {
            sButtonsDown.Add(buttonName);
        }

        public static void PressKey(KeyCode key)
        {
            sKeysDown.Add(key);
        }

        internal static void EndFrame()
        {
            sButtonsDown.Clear();
            sKeysDown.Clear();
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void Quit()
        {
            PlayerPrefs.Save();
            PlayerLoop.HasQuit = true;
        }
    }

    public static class Screen
    {
        public static bool fullScreen;
        public static int width = 800;
        public static int height = 480;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> sPrefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (sPrefs == null)
                {
                    sPrefs = File.Exists(FileName)
                        ? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return sPrefs;
            }
        }

        public static void SetFloat(string key, float value) { Prefs[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static float GetFloat(string key, float defaultValue)
        {
            string value;
            return Prefs.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Prefs.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
        }

        public static void Save()
        {
            File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "\t" + p.Value));
        }

        /// <summary>
        /// Forgets what was read, so the next use reads the file again, as a new launch does.
        /// </summary>
        public static void Reload()
        {
            sPrefs = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
