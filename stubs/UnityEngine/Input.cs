// Stand-in for UnityEngine input (Input, Touch, TouchPhase, KeyCode): a simulated state that the host sets with Input.Simulate...
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary }
    public enum KeyCode { UpArrow = 273, DownArrow = 274 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>();
        public static Vector3 acceleration { get; set; }
        static Input() { EngineHost.OnReset += ResetSimulation; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// An undefined axis name gives 0 here; Unity throws an ArgumentException.
        /// </summary>
        public static float GetAxis(string axisName) { axes.TryGetValue(axisName, out float v); return v; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Always false, as nothing fills the button set; Unity reports held mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }

        public static void SimulateTouch(params Touch[] current) { touches = (Touch[])current.Clone(); }
        public static void ClearTouches() { touches = new Touch[0]; }
        public static void SimulateKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
        static void ResetSimulation()
        {
            ClearTouches();
            axes.Clear();
            keys.Clear();
            buttons.Clear();
            acceleration = Vector3.zero;
        }
    }
}
