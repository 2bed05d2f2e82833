/*
 * Follows the car found at Start with a camera that is rendered manually every 0.1 s. The camera
 * can use a replacement shader keyed on "RenderType".
 */
using UnityEngine;
using System.Collections;

public partial class NavigationCamera : MonoBehaviour
{
    public Shader navShader;
    public Transform target;
    public float height, distance;
    Camera cam;
    float currentRotationAngle;
    WaitForSeconds shortWait = new WaitForSeconds(0.1f);

    void Start()
    {
        if (navShader != null)
        {
            GetComponent<Camera>().SetReplacementShader(navShader, "RenderType");
        }
        cam = GetComponent<Camera>();
        target = Object.FindObjectOfType<RCC_CarControllerV3>().transform;
        StartCoroutine(DelayedRendering());
    }

    public IEnumerator DelayedRendering()
    {
        while (true)
        {
            // Time.deltaTime is the frame time, not the 0.1 s wait. At 60 fps each step moves
            // about 25% of the way toward the car's heading.
            currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, Time.deltaTime * 15f);
            transform.position = new Vector3(target.position.x, target.position.y + height, target.position.z);
            // The camera sits height above the car and distance back along the smoothed heading,
            // then looks at the car.
            transform.position -= Quaternion.Euler(0, currentRotationAngle, 0) * Vector3.forward * distance;
            transform.LookAt(target);
            cam.Render();
            yield return shortWait;
        }
    }
}
