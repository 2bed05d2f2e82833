// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs): stores plainly through PlayerPrefs.
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Each value sits under its own plain key, so ordinary PlayerPrefs calls read it back (longs
    /// and vectors as text); Anti-Cheat Toolkit encrypts both keys and values.
    /// </summary>
    public static class ObscuredPrefs
    {
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }

        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }

        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }

        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }

        public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString(inv)); }
        public static long GetLong(string key, long defaultValue = 0)
        {
            string s = PlayerPrefs.GetString(key, "");
            return s == "" ? defaultValue : long.Parse(s, inv);
        }

        public static void SetVector3(string key, Vector3 value) { SetFloats(key, value.x, value.y, value.z); }
        public static Vector3 GetVector3(string key)
        {
            var f = GetFloats(key);
            return f == null ? Vector3.zero : new Vector3(f[0], f[1], f[2]);
        }

        public static void SetQuaternion(string key, Quaternion value) { SetFloats(key, value.x, value.y, value.z, value.w); }
        public static Quaternion GetQuaternion(string key)
        {
            var f = GetFloats(key);
            return f == null ? Quaternion.identity : new Quaternion(f[0], f[1], f[2], f[3]);
        }

        static void SetFloats(string key, params float[] values)
        {
            PlayerPrefs.SetString(key, string.Join("|", System.Array.ConvertAll(values, v => v.ToString("R", inv))));
        }

        static float[] GetFloats(string key)
        {
            string s = PlayerPrefs.GetString(key, "");
            return s == "" ? null : System.Array.ConvertAll(s.Split('|'), p => float.Parse(p, inv));
        }
    }
}
