// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Saved settings, kept in PlayerPrefs.json in EngineHost.DataPath; read on first use, written by Save.
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        // any float is kept, as Unity keeps it (infinity and NaN as named values)
        private static readonly JsonSerializerOptions FORMAT = new JsonSerializerOptions
        {
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        private static string FilePath
        {
            get { return EngineHost.DataPath == null ? null : Path.Combine(EngineHost.DataPath, "PlayerPrefs.json"); }
        }

        private static Store Prefs
        {
            get
            {
                if (store == null)
                {
                    string file = FilePath;
                    store = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file), FORMAT) : new Store();
                }
                return store;
            }
        }

        // A key holds one value of one kind; setting it replaces whatever it held.
        private static void Remove(string key)
        {
            Prefs.ints.Remove(key);
            Prefs.floats.Remove(key);
            Prefs.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Prefs.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Prefs.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Prefs.strings[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Prefs.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return Prefs.floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key)
        {
            string value;
            return Prefs.strings.TryGetValue(key, out value) ? value : "";
        }

        public static bool HasKey(string key)
        {
            return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key);
        }

        public static void Save()
        {
            string file = FilePath;
            // With EngineHost.DataPath null, Save writes nothing and the values live only in
            // memory. Unity writes them to its platform store, and also on quit without a Save
            // call, which nothing here does.
            if (file != null)
            {
                Directory.CreateDirectory(EngineHost.DataPath);
                File.WriteAllText(file, JsonSerializer.Serialize(Prefs, FORMAT));
            }
        }

        internal static void ClearCache()
        {
            store = null;
        }
    }
}
