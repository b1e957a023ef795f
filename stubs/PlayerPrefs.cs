// Stand-in for the Unity engine's PlayerPrefs: saved values kept in the file that PLAYERPREFS_FILE
// names (default playerprefs.txt in the working folder), rewritten on every change so that they
// outlive the program. One value a line: type, key and value, separated by tabs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        public static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string f && f != string.Empty
            ? f : "playerprefs.txt";

        static Dictionary<string, object> Values => values ??= Load();

        /// <summary>Reads the file again, as a new start would.</summary>
        public static void Reload() => values = null;

        static Dictionary<string, object> Load()
        {
            var loaded = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return loaded;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                loaded[key] = parts[0] switch
                {
                    "int" => int.Parse(value, CultureInfo.InvariantCulture),
                    "float" => float.Parse(value, CultureInfo.InvariantCulture),
                    _ => (object)value,
                };
            }
            return loaded;
        }

        static void Save()
        {
            var lines = Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p =>
                (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Escape(p.Key) + "\t" +
                Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(FilePath, lines);
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        /// <summary>
        /// All, Reload and FilePath have no match in Unity's PlayerPrefs. Unity's Save is public,
        /// while this stub keeps it private and runs it from DeleteKey and from every setter.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, object>> All() => Values.OrderBy(p => p.Key, StringComparer.Ordinal);

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }
}
