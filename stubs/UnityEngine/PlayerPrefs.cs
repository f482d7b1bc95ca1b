// Stand-in for UnityEngine.PlayerPrefs: integers by key, kept as a JSON object in the file named by
// the environment variable PLAYERPREFS_FILE (default: playerprefs.json beside the program). Loaded
// on first use (and again after Engine.Reset); Save writes the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "playerprefs.json") : path;
            }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        // 0 when the key is missing.
        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out var value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            var path = Path.GetFullPath(FilePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(new SortedDictionary<string, int>(Values)));
        }

        internal static void Reload()
        {
            values = null;
        }

        static void Load()
        {
            values = new Dictionary<string, int>();
            var path = FilePath;
            if (!File.Exists(path)) return;
            try
            {
                values = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(path)) ?? values;
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
        }
    }
}
