/*
 * Renders the attached camera by hand every 0.1 s while the component is enabled, so the camera
 * does not render every frame.
 */
using UnityEngine;
using System.Collections;

public partial class MirrorCamera : MonoBehaviour
{
    Camera cam;
    WaitForSeconds shortWait = new WaitForSeconds(0.1f);

    void OnEnable()
    {
        cam = GetComponent<Camera>();
        // Stopping first keeps repeated enables from running more than one render loop.
        StopAllCoroutines();
        StartCoroutine(DelayedRendering());
    }

    public IEnumerator DelayedRendering()
    {

        while (true)
        {
            cam.Render();
            yield return shortWait;
        }

    }

    void OnDisable()
    {

        StopAllCoroutines();

    }

}
