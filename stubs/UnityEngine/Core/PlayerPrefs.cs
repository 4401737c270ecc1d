// Stand-in for UnityEngine.PlayerPrefs (Unity engine); written for this project, no Unity code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // Kept in persistentDataPath/PlayerPrefs.txt, one "kind<TAB>key<TAB>value" line per key (key and value escaped).
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, KeyValuePair<char, string>> s_Values = new Dictionary<string, KeyValuePair<char, string>>();

        static string FilePath { get { return Application.persistentDataPath.Length > 0 ? Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt") : null; } }

        internal static void Reload()
        {
            s_Values.Clear();
            string path = FilePath;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3 || parts[0].Length != 1) continue;
                s_Values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
            }
        }
        public static void Save()
        {
            string path = FilePath;
            if (path == null) return;
            var sb = new StringBuilder();
            foreach (var kv in s_Values) sb.Append(kv.Value.Key).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs could not be saved: " + e.Message); }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Each Set call rewrites the whole file at once here, and so do DeleteKey and DeleteAll.
        /// Unity keeps changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, char kind, string value) { s_Values[key] = new KeyValuePair<char, string>(kind, value); Save(); }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            KeyValuePair<char, string> v; int r;
            if (s_Values.TryGetValue(key, out v) && v.Key == 'i' && int.TryParse(v.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out r)) return r;
            return defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            KeyValuePair<char, string> v; float r;
            if (s_Values.TryGetValue(key, out v) && v.Key == 'f' && float.TryParse(v.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out r)) return r;
            return defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            KeyValuePair<char, string> v;
            if (s_Values.TryGetValue(key, out v) && v.Key == 's') return v.Value;
            return defaultValue;
        }
        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (s_Values.Remove(key)) Save(); }
        public static void DeleteAll() { s_Values.Clear(); Save(); }
    }
}
