// Stand-in for Unity Standard Assets (UnityStandardAssets.Utility.FollowTarget): follows its target at an offset each LateUpdate.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset;

        void LateUpdate()
        {
            if (target != null) transform.position = target.position + offset;
        }
    }
}
