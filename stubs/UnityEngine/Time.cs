// Stand-in for UnityEngine.Time (Unity engine): simulated clock stepped by EngineHost.Frame.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, real, fixedAcc;
        internal static bool inFixed;
        static float scaledDelta, fixedDelta = 0.02f;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get { return inFixed ? fixedDelta : scaledDelta; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get { return fixedDelta; } set { fixedDelta = Math.Max(value, 0.0001f); } }
        public static float time { get { return (float)now; } }
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            // Each frame lasts the host's fixed FrameTime rather than measured wall-clock time as
            // in Unity.
            unscaledDeltaTime = EngineHost.FrameTime;
            real += unscaledDeltaTime;
            scaledDelta = unscaledDeltaTime * timeScale;
            now += scaledDelta;
            fixedAcc += scaledDelta;
        }

        internal static void Reset()
        {
            now = real = fixedAcc = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDelta = 0.02f;
            scaledDelta = unscaledDeltaTime = 0;
            inFixed = false;
        }
    }
}
