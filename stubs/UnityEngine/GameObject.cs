// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, keep;

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddRaw(typeof(Transform));
            EngineHost.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            EngineHost.RefreshTree(this);
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform t && transform != null) { transform.Replace(t); components[0] = t; transform = t; return t; }
            components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
            return c;
        }

        public Component AddComponent(Type type)
        {
            var c = AddRaw(type);
            if (c is MonoBehaviour mb) EngineHost.Refresh(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default(T);
        }
        public T[] GetComponents<T>() { var found = new List<T>(); foreach (var c in components) if (c is T t) found.Add(t); return found.ToArray(); }
        public T GetComponentInChildren<T>() { var all = GetComponentsInChildren<T>(false); return all.Length > 0 ? all[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (var c in t.gameObject.components) if (c is T x) found.Add(x);
            foreach (var child in t.children) Collect(child, includeInactive, found);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // Trimming slashes lets "/Hand" match an active Hand at any depth, while Unity's Find
            // with a leading slash takes only a root object.
            var path = name.Trim('/');
            int slash = path.IndexOf('/');
            foreach (var go in EngineHost.objects)
            {
                if (!go.activeInHierarchy) continue;
                if (slash < 0) { if (go.name == path) return go; continue; }
                if (go.transform.parent != null || go.name != path.Substring(0, slash)) continue;
                var t = go.transform.Find(path.Substring(slash + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // Any tag string is accepted, so an undefined tag just gives null, unlike Unity, which
            // throws for a tag not defined in its tag manager.
            foreach (var go in EngineHost.objects) if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }
}
