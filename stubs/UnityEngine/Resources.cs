// Stand-in for UnityEngine.Resources (Unity engine): what the host registered under a path, or null.
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.resources.TryGetValue(path, out var asset) ? asset : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
