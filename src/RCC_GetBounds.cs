/*
 * Gives the world-space center of the combined bounds of every renderer under a transform,
 * skipping trail and particle renderers.
 */
using UnityEngine;

/// <summary>
/// Just returns a centered location of the object.
/// </summary>
public class RCC_GetBounds : MonoBehaviour {

    void Start() {



    }

    public static Vector3 GetBoundsCenter(Transform obj) {

        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();

        // With no renderers left after skipping, this default Bounds is returned, so the result is
        // Vector3.zero.
        Bounds mainBounds = new Bounds();

        bool boundsInitiated = false;

        foreach (Renderer ren in renderers) {

            if (ren is TrailRenderer || ren is ParticleRenderer || ren is ParticleSystemRenderer)
                continue;

            if (!boundsInitiated) {

                boundsInitiated = true;

                mainBounds = ren.bounds;

            } else {

                mainBounds.Encapsulate(ren.bounds);

            }
        }

        return mainBounds.center;

    }

}
