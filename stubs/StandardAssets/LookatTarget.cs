// Stand-in for Unity Standard Assets (UnityStandardAssets.Cameras.LookatTarget): turns to look at its target each Update.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class LookatTarget : MonoBehaviour
    {
        public Transform target;

        public void SetTarget(Transform newTarget) { target = newTarget; }

        void Update()
        {
            if (target != null) transform.LookAt(target);
        }
    }
}
