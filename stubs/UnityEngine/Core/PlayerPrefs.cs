// Stand-in for UnityEngine (the Unity engine, a host program): PlayerPrefs kept in a JSON file
// (PlayerPrefs.json in the working directory, or the file named by env var PLAYERPREFS_FILE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true };
        static Store store;
        static string path;

        static Store Data
        {
            get
            {
                if (store != null) return store;
                path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (string.IsNullOrEmpty(path)) path = "PlayerPrefs.json";
                try { store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : null; }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message); }
                return store ??= new Store();
            }
        }

        internal static void Reload() => store = null;
        static void Save() { var d = Data; File.WriteAllText(path, JsonSerializer.Serialize(d, options)); }

        static void Set<T>(Dictionary<string, T> dict, string key, T value)
        {
            var d = Data;
            d.Int.Remove(key); d.String.Remove(key);
            dict[key] = value;
            // Each set rewrites the whole JSON file straight away; Unity keeps changes in memory
            // until PlayerPrefs.Save is called or the application quits.
            Save();
        }
        static T Get<T>(Dictionary<string, T> dict, string key, T defaultValue) => dict.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Set(Data.Int, key, value);
        public static void SetString(string key, string value) => Set(Data.String, key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(Data.Int, key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(Data.String, key, defaultValue);
    }
}
