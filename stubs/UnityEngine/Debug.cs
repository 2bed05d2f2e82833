// Stand-in for UnityEngine.Debug (Unity engine): log lines go to stderr.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }
}
