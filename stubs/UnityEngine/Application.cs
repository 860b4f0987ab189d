// Stand-in for the Unity engine: the application and PlayerPrefs. Loading a level and quitting
// are requests that the host (example/) carries out after the frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static int levelRequested = -1;
        public static bool quitRequested;

        public static void OpenURL(string url) => Console.WriteLine("open: " + url);
        public static void LoadLevel(int index) => levelRequested = index;
        public static void Quit() => quitRequested = true;
    }

    // Keeps its keys in memory, read from a file in the working folder at first use and written
    // back by Save.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> keys;

        static Dictionary<string, object> Keys => keys ??= Load();

        static Dictionary<string, object> Load()
        {
            var loaded = new Dictionary<string, object>();
            if (!File.Exists(FileName)) return loaded;
            foreach (var line in File.ReadAllLines(FileName))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                if (parts[1] == "int") loaded[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else loaded[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
            }
            return loaded;
        }

        public static bool HasKey(string key) => Keys.ContainsKey(key);
        public static int GetInt(string key) => Keys.TryGetValue(key, out var value) && value is int i ? i : 0;
        public static float GetFloat(string key) => Keys.TryGetValue(key, out var value) && value is float f ? f : 0;
        public static void SetInt(string key, int value) => Keys[key] = value;
        public static void SetFloat(string key, float value) => Keys[key] = value;
        public static void DeleteAll() => keys = new Dictionary<string, object>();

        public static void Save() => File.WriteAllLines(FileName, Keys.Select(k =>
            k.Key + "\t" + (k.Value is int ? "int" : "float") + "\t" + Convert.ToString(k.Value, CultureInfo.InvariantCulture)));
    }
}
