// Stand-in for the Unity engine: PlayerPrefs, kept in prefs.json under Application.persistentDataPath (no engine runs here).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Saved settings. Strings and ints are kept apart (reading a key as another kind gives
    /// the default). The file is read on first use (again when persistentDataPath changes) and
    /// written on every change, so a restart reads what was saved.
    /// </summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetString(string key, string value)
        {
            Remove(key);
            strings[key] = value ?? "";
            // In this stub every SetString, SetInt and DeleteKey rewrites the whole file at once.
            // Unity keeps changes in memory and writes them to disk on Save or when the
            // application quits normally.
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            Load();
            return strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            ints[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            Load();
            return ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Load();
            return strings.ContainsKey(key) || ints.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        public static void Save()
        {
            Load();
            string json = JsonSerializer.Serialize(new { strings, ints }, new JsonSerializerOptions { WriteIndented = true });
            File.WriteAllText(FilePath(), json);
        }

        static void Remove(string key)
        {
            Load();
            strings.Remove(key);
            ints.Remove(key);
        }

        static string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, "prefs.json");
        }

        static void Load()
        {
            string file = FilePath();
            if (file == loadedFrom)
                return;
            loadedFrom = file;
            strings.Clear();
            ints.Clear();
            if (!File.Exists(file))
                return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    JsonElement root = doc.RootElement;
                    if (root.TryGetProperty("strings", out JsonElement s))
                        foreach (JsonProperty p in s.EnumerateObject()) strings[p.Name] = p.Value.GetString();
                    if (root.TryGetProperty("ints", out JsonElement i))
                        foreach (JsonProperty p in i.EnumerateObject()) ints[p.Name] = p.Value.GetInt32();
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("PlayerPrefs: " + file + " is not valid JSON, starting empty (" + e.Message + ")");
            }
        }
    }
}
