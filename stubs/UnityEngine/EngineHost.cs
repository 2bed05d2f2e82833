// Stand-in for Unity's player loop (Unity engine): object registry, lifecycle messages, frames, scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static string sceneName, pendingScene;
        internal static long tick;
        static int deferring;
        internal static event Action OnReset;

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed && !o.transform.root.gameObject.asset); } }

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); routines.Clear(); doomed.Clear(); resources.Clear(); scenes.Clear(); Errors.Clear();
            sceneName = pendingScene = null;
            deferring = 0;
            Time.Reset();
            PlayerPrefs.Forget();
            OnReset?.Invoke();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        public static T MakeAsset<T>(T obj) where T : Object
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) { go.transform.SetParent(null, false); go.asset = true; RefreshTree(go); }
            return obj;
        }

        public static void LoadScene(string name)
        {
            // An unregistered name throws here, whereas Unity logs an error and loads nothing.
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = null;
            foreach (var go in objects.ToArray()) if (!go.destroyed && !go.asset && !go.keep && go.transform.parent == null) Kill(go);
            Compact();
            sceneName = name;
            deferring++;
            try { build(); } finally { deferring--; }
            foreach (var go in objects.ToArray()) foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
        }

        public static void Frame()
        {
            Time.Advance();
            RunStarts();
            while (Time.fixedAcc >= Time.fixedDeltaTime)
            {
                Time.fixedAcc -= Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                    Resume(true);
                }
                finally { Time.inFixed = false; }
            }
            RunStarts();
            Broadcast("Update");
            Resume(false);
            Broadcast("LateUpdate");
            foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled) c.Render();
            // Deaths land after the cameras render, whereas Unity destroys objects after the
            // Update loop but before rendering.
            for (int i = 0; i < doomed.Count; i++) if (doomed[i].at <= Time.now) { var obj = doomed[i].obj; doomed.RemoveAt(i--); Kill(obj); }
            Compact();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void Wait(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

        public static void SendPause(bool paused) { SendMessageToAll("OnApplicationPause", paused); PlayerPrefs.Save(); }
        public static void SendQuit() { SendMessageToAll("OnApplicationQuit"); PlayerPrefs.Save(); }

        public static void SendMessageToAll(string method, params object[] args)
        {
            foreach (var mb in behaviours.ToArray()) if (mb.awoken && mb.gameObject.activeInHierarchy) Invoke(mb, method, args);
        }

        public static void Invoke(Component c, string method, params object[] args)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return;
            var m = Method(c.GetType(), method, args.Length);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (m.GetParameters().Length == argc || m.GetParameters().Length == 0 && found == null)) found = m;
            return methods[(type, name, argc)] = found;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (deferring > 0 || mb.destroyed) return;
            if (!mb.awoken && mb.gameObject.activeInHierarchy) { mb.awoken = true; Invoke(mb, "Awake"); }
            bool on = mb.awoken && mb.on && mb.gameObject.activeInHierarchy && !mb.destroyed;
            if (on && !mb.live) { mb.live = true; Invoke(mb, "OnEnable"); }
            else if (!on && mb.live) { mb.live = false; Invoke(mb, "OnDisable"); }
            if (!mb.gameObject.activeInHierarchy) Coroutine.Stop(mb, c => true);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
            foreach (var child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                var mb = behaviours[i];
                if (mb.live && !mb.started && !Dying(mb)) { mb.started = true; Invoke(mb, "Start"); }
            }
        }

        // Unity never starts a behaviour destroyed before its first frame: one due to die at this frame's end gets no Start.
        static bool Dying(MonoBehaviour mb)
        {
            foreach (var (obj, at) in doomed)
            {
                if (at > Time.now) continue;
                if (obj == mb) return true;
                for (var t = mb.transform; t != null; t = t.parent) if (obj == t.gameObject) return true;
            }
            return false;
        }

        static void Broadcast(string method)
        {
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                var mb = behaviours[i];
                if (mb.live && mb.started) Invoke(mb, method);
            }
        }

        static void Resume(bool fixedPhase)
        {
            tick++;
            for (int i = 0, n = routines.Count; i < n; i++) if (routines[i].Ready(fixedPhase)) routines[i].Step();
            routines.RemoveAll(c => c.done);
        }

        internal static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform falls to the last branch and is only flagged destroyed with its object
            // kept, while Unity refuses to destroy a Transform and logs an error.
            if (obj is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                KillTree(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                KillComponent(c);
            }
            else obj.destroyed = true;
        }

        static void KillTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) KillComponent(c);
            foreach (var child in go.transform.children.ToArray()) KillTree(child.gameObject);
            go.destroyed = true;
        }

        static void KillComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                // Only OnDisable is sent, never OnDestroy, unlike Unity, which calls OnDestroy on
                // a destroyed behaviour that had been active.
                if (mb.live) { mb.live = false; Invoke(mb, "OnDisable"); }
                Coroutine.Stop(mb, r => true);
            }
            c.destroyed = true;
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            routines.RemoveAll(r => r.done);
            doomed.RemoveAll(d => d.obj.destroyed);
        }
    }
}
