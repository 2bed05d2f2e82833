// Stand-in for UnityEngine platform services (Screen, Application, SystemInfo, AssetBundle): an Android device with this machine's CPU and memory.
namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1, SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        static Screen() { EngineHost.OnReset += () => { SetResolution(1920, 1080, true); sleepTimeout = SleepTimeout.SystemSetting; }; }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, whatever machine runs it, unlike Unity, which reports the
        /// platform it is actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = -1;
    }

    public static class SystemInfo
    {
        public static int processorCount { get { return System.Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Empty body here, so nothing is unloaded; Unity unloads every loaded bundle.
        /// </summary>
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }
    }
}
