// Stand-in for UnityEngine (math and value types): Mathf, Color, Color32, Matrix4x4, Bounds, Rect, Random, LayerMask.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
        public static float Abs(float f) => MathF.Abs(f);
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Floor(float f) => MathF.Floor(f);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static float DeltaAngle(float current, float target)
        {
            float d = target - current;
            d -= MathF.Floor(d / 360f) * 360f;
            return d > 180f ? d - 360f : d;
        }
        public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Clamp01(t);
        public static bool Approximately(float a, float b) => MathF.Abs(b - a) < MathF.Max(1e-6f * MathF.Max(MathF.Abs(a), MathF.Abs(b)), float.Epsilon * 8);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color cyan => new Color(0, 1, 1);
        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator *(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a * f);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Matrix4x4
    {
        float[] m;
        float this[int i] { get => m == null ? 0 : m[i]; set { m ??= new float[16]; m[i] = value; } }
        public float this[int row, int col] { get => this[row + col * 4]; private set => this[row + col * 4] = value; }
        public static Matrix4x4 identity => Scale(Vector3.one);
        public static Matrix4x4 Scale(Vector3 v)
        {
            var r = new Matrix4x4(); r[0, 0] = v.x; r[1, 1] = v.y; r[2, 2] = v.z; r[3, 3] = 1; return r;
        }
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            var r = new Matrix4x4 { m = new float[16] };
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++) r.m[i + j * 4] += a[i, k] * b[k, j];
            return r;
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public bool Intersects(Bounds o) => min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        public void Encapsulate(Bounds o)
        {
            Vector3 lo = min, hi = max, olo = o.min, ohi = o.max;
            lo = new Vector3(MathF.Min(lo.x, olo.x), MathF.Min(lo.y, olo.y), MathF.Min(lo.z, olo.z));
            hi = new Vector3(MathF.Max(hi.x, ohi.x), MathF.Max(hi.y, ohi.y), MathF.Max(hi.z, ohi.z));
            center = (lo + hi) * 0.5f; extents = (hi - lo) * 0.5f;
        }
    }

    public struct Rect
    {
        public float height;
        /// <summary>
        /// Only height is kept: x, y and width are dropped, while Unity's Rect stores all four.
        /// </summary>
        public Rect(float x, float y, float width, float height) { this.height = height; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        /// <summary>
        /// Seeds System.Random, so a given seed yields a different sequence from the one Unity's
        /// own generator gives for that seed.
        /// </summary>
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float value => rng.Next(0x1000001) / (float)0x1000000;
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "PlayerBlock", "World", "Road", "Props", "", "Buildings", "Tree", "FarPlane", "Upgrade" };
        /// <summary>
        /// Names come from the fixed table above, not from project settings as in Unity; an empty
        /// slot or an unknown name gives -1, as Unity gives for an unknown name.
        /// </summary>
        public static int NameToLayer(string name) => Array.IndexOf(names, name) is int i && i >= 0 && name != "" ? i : -1;
    }
}
