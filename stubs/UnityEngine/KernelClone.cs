// Stand-in for Unity's Instantiate (Unity engine): deep copy of a hierarchy, references inside it remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class KernelClone
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)New(original.GetType());
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, pair.Value, map, 0);
            root.transform.SetParent(parent, false);
            if (position != null) { root.transform.position = position.Value; root.transform.rotation = rotation; }
            EngineHost.RefreshTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = go;
            foreach (var c in source.components)
            {
                var copy = c is Transform && !(c is RectTransform) ? go.transform : go.AddRaw(c.GetType());
                if (c is Transform t) { copy.transform.localPosition = t.localPosition; copy.transform.localRotation = t.localRotation; copy.transform.localScale = t.localScale; }
                if (c is Behaviour b) ((Behaviour)copy).on = b.on;
                map[c] = copy;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static object New(Type type)
        {
            return type.GetConstructor(Fields, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (var t = source.GetType(); t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool native = t.Assembly == typeof(Object).Assembly;
                // For types outside the engine assembly, only public fields that are neither
                // readonly nor NonSerialized are copied, so a private field marked SerializeField
                // is not copied into the clone, whereas Unity's Instantiate copies it.
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsNotSerialized && (native || f.IsPublic && !f.IsInitOnly) && Copy(f.GetValue(source), map, depth, native, out var value))
                        f.SetValue(target, value);
            }
        }

        static bool Copy(object v, Dictionary<object, object> map, int depth, bool native, out object r)
        {
            r = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) r = m; return true; }
            if (v is Delegate d) { r = Rebind(d, map); return native; }
            if (depth > 10) return false;
            var type = v.GetType();
            if (v is Array a)
            {
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (Copy(a.GetValue(i), map, depth + 1, native, out var e)) copy.SetValue(e, i);
                r = copy;
                return true;
            }
            if (v is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var x in list) copy.Add(Copy(x, map, depth + 1, native, out var e) ? e : null);
                r = copy;
                return true;
            }
            if (native && v is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry x in dict) copy[x.Key] = Copy(x.Value, map, depth + 1, native, out var e) ? e : null;
                r = copy;
                return true;
            }
            if (type.Assembly == typeof(object).Assembly || !native && !type.IsSerializable) return native;
            r = New(type);
            CopyFields(v, r, map, depth + 1);
            return true;
        }

        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var call in d.GetInvocationList())
                result = Delegate.Combine(result, call.Target != null && map.TryGetValue(call.Target, out var t) ? Delegate.CreateDelegate(call.GetType(), t, call.Method) : call);
            return result;
        }
    }
}
