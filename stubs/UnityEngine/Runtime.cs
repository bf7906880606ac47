// Stand-in for the Unity engine, which is not rebuilt here: input, time, screen, log, player prefs
// and the application, as the game's scripts use them.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }

    /// <summary>The input of one frame, set by the host.</summary>
    public static class Input
    {
        internal static string key;
        internal static bool down, up, held;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(string name) => key == name;
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
        public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && down;
        public static bool GetButtonUp(string buttonName) => buttonName == "Fire1" && up;
    }

    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>A fixed frame step times timeScale.</summary>
        public static float deltaTime => Engine.step * timeScale;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 686;
        public static int height { get; internal set; } = 429;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.output.WriteLine(message);
    }

    /// <summary>Kept in a plain text file, one key and value a line, written on every change.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>The host names the file; what it holds is read at once.</summary>
        public static void Open(string path)
        {
            file = path;
            values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        static void Set(string key, string value)
        {
            values[key] = value;
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static int GetInt(string key) => values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;
        public static bool HasKey(string key) => values.ContainsKey(key);
    }

    public static class Application
    {
        /// <summary>The genuine-copy check is available, and this copy is not genuine.</summary>
        public static bool genuineCheckAvailable => true;
        public static bool genuine => false;

        /// <summary>The host loads the scene at the start of the next frame.</summary>
        public static void LoadLevel(string name) => Engine.Load(name);

        /// <summary>As in Unity, the host stops at the end of this frame.</summary>
        public static void Quit()
        {
            if (!Engine.quit) Engine.output.WriteLine("quit");
            Engine.quit = true;
        }

        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Engine.output.WriteLine("open " + url);
    }
}
