// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): hierarchy and local/world TRS.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self exists here; Unity also offers World.
    /// </summary>
    public enum Space { Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform p;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return p == null ? localPosition : p.TransformPoint(localPosition); }
            set { localPosition = p == null ? value : p.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return p == null ? localRotation : p.rotation * localRotation; }
            set { localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        /// <summary>
        /// Multiplies scales component by component and ignores parent rotation, so under a
        /// rotated, non-uniformly scaled parent it differs from Unity's lossyScale.
        /// </summary>
        Vector3 Lossy { get { return p == null ? localScale : Vector3.Scale(p.Lossy, localScale); } }

        public Transform parent { get { return p; } set { SetParent(value); } }
        public Transform root { get { return p == null ? this : p.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = Lossy;
            Quaternion rot = rotation;
            p?.children.Remove(this);
            p = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                localScale = p == null ? scale : Vector3.Scale(scale, Inverse(p.Lossy));
            }
            if (wasActive != gameObject.activeInHierarchy) EngineHost.RefreshTree(gameObject);
        }

        internal void Replace(Transform t)
        {
            t.localPosition = localPosition; t.localRotation = localRotation; t.localScale = localScale;
            t.p = p;
            if (p != null) p.children[p.children.IndexOf(this)] = t;
            t.children.AddRange(children);
            foreach (var c in children) c.p = t;
            destroyed = true;
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        static Vector3 Inverse(Vector3 s) { return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z); }
        public Vector3 TransformPoint(Vector3 v)
        {
            var w = localPosition + localRotation * Vector3.Scale(localScale, v);
            return p == null ? w : p.TransformPoint(w);
        }
        public Vector3 InverseTransformPoint(Vector3 v)
        {
            if (p != null) v = p.InverseTransformPoint(v);
            return Vector3.Scale(Inverse(localScale), Quaternion.Inverse(localRotation) * (v - localPosition));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
    }

    public sealed class RectTransform : Transform
    {
        RectTransform() { }

        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        /// <summary>
        /// Always centred on the local origin, as if the pivot were (0.5, 0.5), and anchors are
        /// ignored; Unity offsets the rect by the real pivot.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
