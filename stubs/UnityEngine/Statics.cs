// Stand-in for the game engine (UnityEngine): time, screen, application, settings, logging,
// player preferences and the small attribute and yield types.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Equals unscaledTime, so it moves only when Advance is called, while Unity reads the real
        /// clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, starting at 720 by 1280; in Unity both are read-only and come from the
        /// display.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static int sleepTimeout { get; set; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string s_PersistentDataPath;

        public static int targetFrameRate { get; set; } = -1;
        /// <summary>This machine is taken to be online; tests may set it.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The save folder: UNITY_PERSISTENT_DATA_PATH, else a folder in the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    var env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IdleFishing");
                    Directory.CreateDirectory(s_PersistentDataPath);
                }
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
        }

        /// <summary>
        /// Only logs the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the console unless the host or a test points it elsewhere.</summary>
        public static Action<string> Sink = Console.WriteLine;

        public static void Log(object message) { Sink("[I] " + message); }
        public static void LogWarning(object message) { Sink("[W] " + message); }
        public static void LogError(object message) { Sink("[E] " + message); }
        public static void LogException(Exception e) { Sink("[E] " + e); }
    }

    /// <summary>Stored for real, as one file of key/value lines in the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return s_Values;
            }
        }

        internal static void Reload() { s_Values = null; }

        static void Write()
        {
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        /// <summary>
        /// Each setter rewrites the whole file at once, whereas Unity may hold changes until Save
        /// or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Write(); }
        public static void SetString(string key, string value) { Values[key] = value; Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
        public static void Save() { Write(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction { internal Coroutine() { } }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [Serializable]
    public class AnimationCurve
    {
        /// <summary>
        /// Returns the input unchanged, while Unity evaluates the curve's keys.
        /// </summary>
        public float Evaluate(float time) { return time; }
    }
}
