// Stand-in for the Unity engine's static services (UnityEngine): time, input, saves, random numbers,
// the console and the device, with only the members that src/ and the start call. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        // Scaled by timeScale, as Invoke, coroutines and tweens are.
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        Space = 32,
        A = 97,
        C = 99,
        Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<KeyCode, bool>> queued = new List<KeyValuePair<KeyCode, bool>>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // Stand-in: the start presses and releases a key or the mouse button (KeyCode.Mouse0); it
        // counts from the next frame.
        public static void Press(KeyCode key) { queued.Add(new KeyValuePair<KeyCode, bool>(key, true)); }
        public static void Release(KeyCode key) { queued.Add(new KeyValuePair<KeyCode, bool>(key, false)); }

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyValuePair<KeyCode, bool> change in queued)
            {
                if (change.Value && held.Add(change.Key)) down.Add(change.Key);
                if (!change.Value && held.Remove(change.Key)) up.Add(change.Key);
            }
            queued.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            queued.Clear();
            NextFrame();
        }
    }

    // Kept in a file, one "key<TAB>value" a line, written at every change.
    public static class PlayerPrefs
    {
        static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        // Stand-in: the file the saves are kept in; the start and each test may point it elsewhere.
        public static string FilePath
        {
            get { return path; }
            set
            {
                path = value;
                values = null;
            }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.LastIndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out int value) ? value : 0; }
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }
        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(v => v.Key + "\t" + v.Value));
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) { generator = new System.Random(seed); }
        // max is excluded.
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Console stand-in"; } }
    }

    // Device stand-in: says on the console that it vibrated.
    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("[device] vibrates"); }
    }
}
