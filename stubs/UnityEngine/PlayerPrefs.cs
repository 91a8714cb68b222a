// Stand-in for part of the Unity engine, written for this project: saved settings in a text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Key/value settings kept in the file named by PLAYERPREFS_PATH (default playerprefs.txt),
    /// one key=value line each, written on every change so they last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt"; } }
        static Dictionary<string, string> Values { get { if (values == null) Load(); return values; } }

        internal static void Load()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(Path)) return;
            foreach (string line in File.ReadAllLines(Path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
            }
        }

        public static void Save()
        {
            File.WriteAllLines(Path, Values.Select(kv => Escape(kv.Key) + "=" + Escape(kv.Value)));
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else sb.Append(s[i]);
            return sb.ToString();
        }

        /// <summary>
        /// Every change is written to the file straight away, while Unity writes its preferences on
        /// Save or when the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            // Values are kept as untyped text, so a string saved as "5" reads back here as the int
            // 5, while Unity keeps ints, floats and strings apart and returns the default value.
            return Values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string s) ? s : defaultValue;
        }
    }
}
