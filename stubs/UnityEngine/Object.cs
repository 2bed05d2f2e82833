// Stand-in for UnityEngine.Object (Unity engine): null semantics, Instantiate, Destroy, FindObject(s)OfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object other) { return this == other as Object; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)KernelClone.Clone(original, parent, null, default); }
        public static Object Instantiate(Object original, Transform parent) { return KernelClone.Clone(original, parent, null, default); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return KernelClone.Clone(original, parent, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj != null) EngineHost.doomed.Add((obj, Time.now + t)); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its whole root as kept here; Unity accepts only root objects
            // and warns for a child.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { var all = FindObjectsOfType<T>(); return all.Length > 0 ? all[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are gathered, so ScriptableObject types give an empty array; Unity
            // also returns loaded ones.
            var found = new List<Component>();
            foreach (var go in EngineHost.objects)
                if (go.activeInHierarchy) foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
            var result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }
}
