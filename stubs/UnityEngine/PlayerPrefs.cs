// Stand-in for the Unity engine (PlayerPrefs): typed keys kept in memory and written to PlayerPrefs.txt under
// Application.persistentDataPath, one key a line ("i|f|s <tab> key <tab> value", backslash-escaped), so a second
// run starts from the first run's save. The engine calls Reload at reset and Flush at each frame's end and at quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static bool loaded, dirty;

        /// <summary>
        /// Unity keeps these values in a platform store (on Windows, the registry), not in a text
        /// file under persistentDataPath.
        /// </summary>
        public static string FilePath { get { return Path.Combine(Application.persistentDataPath ?? "", "PlayerPrefs.txt"); } }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key) is int v ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key) is float v ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key) is string v ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { Load(); return key != null && values.ContainsKey(key); }
        public static void DeleteKey(string key) { Load(); if (key != null && values.Remove(key)) dirty = true; }
        public static void DeleteAll() { Load(); values.Clear(); dirty = true; }
        public static void Save() { dirty = true; Flush(); }

        static object Get(string key) { Load(); return key != null && values.TryGetValue(key, out var v) ? v : null; }
        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            Load();
            values[key] = value;
            dirty = true;
        }

        static void Load()
        {
            if (loaded) return;
            loaded = true;
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) values[key] = i; break;
                    case "f": if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) values[key] = f; break;
                    case "s": values[key] = text; break;
                }
            }
        }

        internal static void Reload() { loaded = false; dirty = false; Load(); }

        internal static void Flush()
        {
            if (!dirty) return;
            dirty = false;
            var sb = new StringBuilder();
            foreach (var pair in values.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : pair.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)pair.Value;
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            var dir = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
            File.Move(tmp, FilePath, true);
        }

        static string Escape(string s)
        {
            var sb = new StringBuilder(s.Length);
            foreach (char c in s)
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    default: sb.Append(c); break;
                }
            return sb.ToString();
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }
    }
}
