// Stand-in for the Unity engine (PlayerPrefs): not the engine. The values live in the text file
// "PlayerPrefs.txt" under Application.persistentDataPath, rewritten on each change and read back on the next run
// (and again whenever persistentDataPath points elsewhere).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedFrom;

        public static bool HasKey(string key) { Load(); return values.ContainsKey(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { Load(); return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { Load(); return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { Load(); return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static void Save()
        {
            Load();
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string kind = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(Path.Combine(loadedFrom, FileName), sb.ToString());
        }

        /// <summary>
        /// Each Set writes the whole file straight away through Save. Unity instead keeps changes
        /// in memory and writes them to disk only when Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Load(); values[key] = value; Save(); }

        // Reads the file of the current persistentDataPath unless it is the one already read.
        internal static void Load() { Load(false); }

        internal static void Load(bool force)
        {
            string dir = Application.persistentDataPath;
            if (!force && dir == loadedFrom) return;
            loadedFrom = dir;
            values.Clear();
            string file = Path.Combine(dir, FileName);
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), text = Unescape(parts[2]);
                if (parts[0] == "int" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
                else if (parts[0] == "float" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
                else if (parts[0] == "string") values[key] = text;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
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
    }
}
