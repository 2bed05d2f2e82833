// Stand-in for Curvy (FluffyUnderware.Curvy.Controllers): places its transform on a spline at InitialPosition.
using UnityEngine;

namespace FluffyUnderware.Curvy.Controllers
{
    public class SplineController : MonoBehaviour
    {
        CurvySpline spline;
        float initialPosition;
        public OrientationAxisEnum OrientationAxis;

        public CurvySpline Spline { get { return spline; } set { spline = value; Place(); } }
        public float InitialPosition { get { return initialPosition; } set { initialPosition = value; Place(); } }

        /// <summary>
        /// Keeps the object pinned at InitialPosition each frame; unlike Curvy's controller, it
        /// never travels along the spline from there.
        /// </summary>
        void Update() { Place(); }

        void Place()
        {
            if (spline == null) return;
            Vector3 direction;
            transform.position = spline.PointAt(initialPosition, out direction);
            transform.LookAt(transform.position + (OrientationAxis == OrientationAxisEnum.Backward ? -direction : direction));
        }
    }
}
