// Plain stand-in for Code Stage's Anti-Cheat Toolkit ObscuredPrefs (namespace CodeStage.AntiCheat.ObscuredTypes):
// saved values kept, unobscured, in the text file savedata.txt in the working folder, one "key=type:value" a line
// (b, i, f or s; floats in the invariant culture; backslashes, newlines and returns in strings escaped).
// The file is read when first used and written again on every Set, so progress lasts between starts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

// An empty namespace leaves nothing in the assembly, and a using of it from the game then fails: this public
// placeholder type (used by nothing) makes the namespace exist.
namespace CodeStage.AntiCheat.Storage
{
    public static class NamespacePlaceholder { }
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private static Dictionary<string, object> values;
        private static string path;

        public static bool GetBool(string key, bool defaultValue) => Get(key, defaultValue);

        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);

        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);

        public static string GetString(string key) => Get(key, "");

        public static void SetBool(string key, bool value) => Set(key, value);

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteAll()
        {
            Load();
            values.Clear();
            Save();
        }

        // A key saved with another type reads as missing, as in PlayerPrefs.
        private static T Get<T>(string key, T defaultValue)
        {
            Load();
            return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        private static void Set(string key, object value)
        {
            Load();
            values[key] = value;
            Save();
        }

        private static void Load()
        {
            if (values != null)
                return;
            values = new Dictionary<string, object>();
            path = Path.Combine(Environment.CurrentDirectory, "savedata.txt");
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0 || line.Length < eq + 3 || line[eq + 2] != ':')
                    continue;
                string key = line.Substring(0, eq);
                string text = line.Substring(eq + 3);
                switch (line[eq + 1])
                {
                    case 'b':
                        values[key] = text == "1";
                        break;
                    case 'i':
                        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                            values[key] = i;
                        break;
                    case 'f':
                        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                            values[key] = f;
                        break;
                    case 's':
                        values[key] = Unescape(text);
                        break;
                }
            }
        }

        private static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                sb.Append(kv.Key).Append('=');
                switch (kv.Value)
                {
                    case bool b:
                        sb.Append("b:").Append(b ? "1" : "0");
                        break;
                    case int i:
                        sb.Append("i:").Append(i.ToString(CultureInfo.InvariantCulture));
                        break;
                    case float f:
                        sb.Append("f:").Append(f.ToString("R", CultureInfo.InvariantCulture));
                        break;
                    default:
                        sb.Append("s:").Append(Escape((string)kv.Value));
                        break;
                }
                sb.Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length)
                {
                    sb.Append(s[i]);
                    continue;
                }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
