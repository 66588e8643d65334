// Stand-in for UnityEngine.PlayerPrefs: the player's saved keys, kept in a file (the working
// folder's "game.prefs", or the path in PLAYER_PREFS) so a saved school continues in the next run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;
        static string _path;

        /// <summary>The file the keys are kept in; setting it reloads the keys from there.</summary>
        public static string FilePath
        {
            get { Load(); return _path; }
            set { _path = value; _values = null; Load(); }
        }

        static void Load()
        {
            if (_values != null) { return; }
            if (_path == null)
            {
                _path = Environment.GetEnvironmentVariable("PLAYER_PREFS");
                if (string.IsNullOrEmpty(_path)) { _path = Path.Combine(Directory.GetCurrentDirectory(), "game.prefs"); }
            }
            _values = new Dictionary<string, string>();
            if (!File.Exists(_path)) { return; }
            // Each line holds an escaped key, a tab and an escaped value, and every value is kept
            // as text whatever setter wrote it. Unity keeps prefs in platform stores such as the
            // registry or an XML file instead.
            foreach (string line in File.ReadAllLines(_path, Encoding.UTF8))
            {
                int tab = line.IndexOf('\t');
                if (tab <= 0) { continue; }
                _values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else { sb.Append(s[i]); }
            }
            return sb.ToString();
        }

        public static bool HasKey(string key) { Load(); return _values.ContainsKey(key); }
        public static void DeleteKey(string key) { Load(); _values.Remove(key); }
        public static void DeleteAll() { Load(); _values.Clear(); }

        public static void SetInt(string key, int value) { Load(); _values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Load(); _values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Load(); _values[key] = value ?? string.Empty; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            Load();
            string s;
            int v;
            return _values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            Load();
            string s;
            float v;
            return _values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            Load();
            string s;
            return _values.TryGetValue(key, out s) ? s : defaultValue;
        }

        /// <summary>Writes every key to the file.</summary>
        public static void Save()
        {
            Load();
            var sb = new StringBuilder();
            foreach (var kv in _values) { sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n'); }
            string dir = Path.GetDirectoryName(Path.GetFullPath(_path));
            if (!string.IsNullOrEmpty(dir)) { Directory.CreateDirectory(dir); }
            File.WriteAllText(_path, sb.ToString(), Encoding.UTF8);
        }
    }
}
