// Stand-in for UnityEngine.PlayerPrefs: key/value storage persisted as JSON in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class PlayerPrefsException : System.Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        private class Entry
        {
            public string Type;
            public string Value;
        }

        private static Dictionary<string, Entry> s_Data;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, Entry> Data
        {
            get
            {
                if (s_Data == null)
                {
                    var path = FilePath;
                    s_Data = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(path)) ?? new Dictionary<string, Entry>()
                        : new Dictionary<string, Entry>();
                }
                return s_Data;
            }
        }

        private static void Set(string key, string type, string value)
        {
            Data[key] = new Entry { Type = type, Value = value };
            // Every set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until Save or quit.
            Save();
        }

        private static Entry Get(string key, string type)
        {
            Entry e;
            return Data.TryGetValue(key, out e) && e.Type == type ? e : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }

        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }

        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            var e = Get(key, "int");
            return e == null ? defaultValue : int.Parse(e.Value, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            var e = Get(key, "float");
            return e == null ? defaultValue : float.Parse(e.Value, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            var e = Get(key, "string");
            return e == null ? defaultValue : e.Value;
        }

        public static bool HasKey(string key) { return Data.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Data.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        public static void Save()
        {
            if (s_Data == null) return;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_Data, Formatting.Indented));
        }

        internal static void ResetCache() { s_Data = null; }
    }
}
