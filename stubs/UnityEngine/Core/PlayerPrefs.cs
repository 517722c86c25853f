// Stand-in for the Unity engine: PlayerPrefs, kept in a plain text file (PlayerPrefs.txt) under
// Application.persistentDataPath, one "type key = value" line each, readable and editable by hand.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Load()
        {
            _values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int space = line.IndexOf(' '), eq = line.IndexOf(" = ", StringComparison.Ordinal);
                if (space < 0 || eq < space) continue;
                string type = line.Substring(0, space), key = line.Substring(space + 1, eq - space - 1), text = line.Substring(eq + 3);
                if (type == "int" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) _values[key] = i;
                else if (type == "float" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) _values[key] = f;
                else if (type == "string") _values[key] = text;
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, _values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p =>
                (p.Value is int ? "int " : p.Value is float ? "float " : "string ") + p.Key + " = " +
                (p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// Every Set writes the whole file at once. Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        private static void Set(string key, object value) { _values[key] = value; Save(); }
        private static T Get<T>(string key, T defaultValue) { return _values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        /// <summary>
        /// Newlines become spaces here so that each entry stays on one line. Unity stores the
        /// string unchanged.
        /// </summary>
        public static void SetString(string key, string value) { Set(key, value.Replace('\n', ' ')); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return _values.ContainsKey(key); }
    }
}
