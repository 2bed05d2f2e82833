// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are the host's registered builders.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = EngineHost.sceneName }; }
    }
}
