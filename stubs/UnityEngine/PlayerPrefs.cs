// Stand-in for UnityEngine.PlayerPrefs (Unity engine): a dictionary kept in a file the host names.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>
        /// Unity's PlayerPrefs has no such method; here it picks the backing file and replaces all
        /// values.
        /// </summary>
        public static void Load(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var e in JsonSerializer.Deserialize<string[][]>(File.ReadAllText(path)))
                values[e[0]] = e[1] == "i" ? int.Parse(e[2], CultureInfo.InvariantCulture) : e[1] == "f" ? float.Parse(e[2], CultureInfo.InvariantCulture) : (object)e[2];
        }

        public static void Save()
        {
            // Without a prior Load there is no file, so Save writes nothing, unlike Unity, which
            // always persists to its store.
            if (file == null) return;
            File.WriteAllText(file, JsonSerializer.Serialize(values.Select(kv => new[] { kv.Key, kv.Value is int ? "i" : kv.Value is float ? "f" : "s",
                kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture) })));
        }

        internal static void Forget() { values.Clear(); file = null; }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
    }
}
