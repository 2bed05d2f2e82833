// Stand-in for UnityEngine rendering (Camera, renderers, materials, shaders, textures, lights, settings): state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LightShadows { None, Hard }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, farClipPlane = 1000f;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public Matrix4x4 projectionMatrix = Matrix4x4.identity;
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }
        /// <summary>
        /// Draws nothing, unlike Unity: it only sends OnPreRender and then OnPostRender to the
        /// enabled behaviours on this camera's own object.
        /// </summary>
        public void Render()
        {
            foreach (string msg in new[] { "OnPreRender", "OnPostRender" })
                foreach (Component c in gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabled) EngineHost.Invoke(mb, msg);
        }
        /// <summary>
        /// Returns true for any non-null cubemap and fills no faces, unlike Unity, which renders
        /// the scene into them.
        /// </summary>
        public bool RenderToCubemap(Cubemap cubemap) { return cubemap != null; }
        /// <summary>
        /// Empty body here; in Unity later renders of this camera use the given shader.
        /// </summary>
        public void SetReplacementShader(Shader shader, string tag) { }
        public void ResetProjectionMatrix() { projectionMatrix = Matrix4x4.identity; }
        public void ResetWorldToCameraMatrix() { }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        [System.NonSerialized] Material[] owned = new Material[0];
        /// <summary>
        /// A zero-size box at the pivot, whereas Unity's bounds enclose the drawn geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { Material[] m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; }
        }
        public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
        public Material material { get { return mats.Length > 0 && mats[0] != null ? Own(0) : null; } }
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < mats.Length; i++) if (mats[i] != null) Own(i);
                return (Material[])mats.Clone();
            }
        }
        Material Own(int i)
        {
            if (System.Array.IndexOf(owned, mats[i]) < 0)
            {
                Material[] m = (Material[])mats.Clone();
                m[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
                owned = [.. owned, m[i]];
                mats = m;
            }
            return mats[i];
        }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly HashSet<string> keywords = new HashSet<string>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; colors["_Color"] = Color.white; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            keywords = new HashSet<string>(source.keywords);
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { colors.TryGetValue(name, out Color c); return c; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.names[nameID], value); }
        public float GetFloat(string name) { floats.TryGetValue(name, out float f); return f; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { textures.TryGetValue(name, out Texture t); return t; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        internal static readonly List<string> names = new List<string>();
        /// <summary>
        /// Any name yields a shader, made and cached on first request, unlike Unity, which returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
            return s;
        }
        public static int PropertyToID(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// depth is ignored in this stub; Unity allocates a depth buffer with that many bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Cubemap : Texture { }
    public class Sprite : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices, normals;
        public Vector4[] tangents;
        public int[] triangles;
        public Color[] colors;
        public Vector2[] uv;
        public Mesh() { Clear(); }
        public void Clear()
        {
            vertices = normals = new Vector3[0];
            tangents = new Vector4[0];
            triangles = new int[0];
            colors = new Color[0];
            uv = new Vector2[0];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public LightShadows shadows;
    }

    public class Projector : Behaviour
    {
        public float farClipPlane = 100f, fieldOfView = 60f;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogEndDistance, reflectionIntensity;
        public static Color ambientSkyColor;
        static RenderSettings() { Reset(); EngineHost.OnReset += Reset; }
        static void Reset()
        {
            fog = false;
            fogEndDistance = 300f;
            reflectionIntensity = 1f;
            ambientSkyColor = new Color(0.212f, 0.227f, 0.259f);
        }
        public static Color ambientLight { get { return ambientSkyColor; } set { ambientSkyColor = value; } }
    }

    public static class QualitySettings
    {
        static int level;
        public static int antiAliasing;
        static QualitySettings() { EngineHost.OnReset += () => level = antiAliasing = 0; }
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class GL
    {
        public static bool invertCulling;
    }
}
