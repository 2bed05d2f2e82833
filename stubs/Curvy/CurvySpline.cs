// Stand-in for Curvy (FluffyUnderware.Curvy): a spline is the polyline through its child control points.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public enum OrientationAxisEnum { Forward, Backward }

    public class CurvySpline : MonoBehaviour
    {
        internal List<Transform> ControlPoints
        {
            get
            {
                var list = new List<Transform>();
                foreach (Transform child in transform)
                    if (child.GetComponent<CurvySplineSegment>() != null) list.Add(child);
                return list;
            }
        }

        /// <summary>
        /// Sums the straight distances between control points, unlike Curvy, which measures the
        /// interpolated curve.
        /// </summary>
        public float Length
        {
            get
            {
                var cp = ControlPoints;
                float length = 0;
                for (int i = 1; i < cp.Count; i++) length += Vector3.Distance(cp[i - 1].position, cp[i].position);
                return length;
            }
        }

        /// <summary>
        /// TF here is the fraction of polyline length, so it is proportional to distance; in Curvy,
        /// TF is not proportional to distance.
        /// </summary>
        public float GetNearestPointTF(Vector3 localPosition)
        {
            var cp = ControlPoints;
            Vector3 p = transform.TransformPoint(localPosition);
            float best = float.MaxValue, bestAlong = 0, along = 0;
            for (int i = 1; i < cp.Count; i++)
            {
                Vector3 a = cp[i - 1].position, ab = cp[i].position - a;
                float len = ab.magnitude;
                float t = len > 0 ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / (len * len)) : 0;
                float d = (a + ab * t - p).sqrMagnitude;
                if (d < best) { best = d; bestAlong = along + t * len; }
                along += len;
            }
            return along > 0 ? bestAlong / along : 0;
        }

        internal Vector3 PointAt(float tf, out Vector3 direction)
        {
            var cp = ControlPoints;
            direction = Vector3.forward;
            if (cp.Count == 0) return transform.position;
            float target = Mathf.Clamp01(tf) * Length;
            for (int i = 1; i < cp.Count; i++)
            {
                Vector3 a = cp[i - 1].position, ab = cp[i].position - a;
                float len = ab.magnitude;
                if (len > 0) direction = ab / len;
                if (target <= len || i == cp.Count - 1) return len > 0 ? a + ab * Mathf.Clamp01(target / len) : a;
                target -= len;
            }
            return cp[0].position;
        }
    }
}
