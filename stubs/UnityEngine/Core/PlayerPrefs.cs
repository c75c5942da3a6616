// Stand-in for UnityEngine.PlayerPrefs (Unity engine): typed int/float/string values kept in one JSON
// file whose path is GAME_PREFS (default: a file in the user's home). Reading a key as another type
// gives the default, as the engine does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static string loadedPath;
        private static Store store;

        public static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("GAME_PREFS")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game_prefs.json");
            }
        }

        private static Store Data
        {
            get
            {
                string path = FilePath;
                if (store == null || path != loadedPath)
                {
                    loadedPath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        private static void Write()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(loadedPath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(loadedPath, JsonSerializer.Serialize(store));
        }

        private static void Remove(Store s, string key) { s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key); }

        /// <summary>
        /// Unity writes PlayerPrefs to disk on Save or on quit. Here every Set, DeleteKey and
        /// DeleteAll rewrites the JSON file at once.
        /// </summary>
        public static void SetInt(string key, int value) { var s = Data; Remove(s, key); s.ints[key] = value; Write(); }
        public static void SetFloat(string key, float value) { var s = Data; Remove(s, key); s.floats[key] = value; Write(); }
        public static void SetString(string key, string value) { var s = Data; Remove(s, key); s.strings[key] = value; Write(); }

        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Data.floats.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out var v) ? v : defaultValue; }

        public static bool HasKey(string key) { var s = Data; return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(Data, key); Write(); }
        public static void DeleteAll() { var s = Data; s.ints.Clear(); s.floats.Clear(); s.strings.Clear(); Write(); }
        public static void Save() { Data.GetHashCode(); Write(); }
    }
}
