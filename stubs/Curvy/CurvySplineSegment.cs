// Stand-in for Curvy (FluffyUnderware.Curvy): a control point of a CurvySpline.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySplineSegment : MonoBehaviour
    {
        /// <summary>
        /// The setDirty argument is ignored in this stub.
        /// </summary>
        public void BakeOrientation(bool setDirty)
        {
            var cp = transform.parent.GetComponent<CurvySpline>().ControlPoints;
            int i = cp.IndexOf(transform);
            if (i < cp.Count - 1) transform.LookAt(cp[i + 1].position);
            else if (i > 0) transform.LookAt(2 * transform.position - cp[i - 1].position);
        }
    }
}
