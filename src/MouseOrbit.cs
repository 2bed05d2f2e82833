/*
 * Orbits the camera around target. Yaw x and pitch y accumulate from a left-button mouse drag in
 * the editor, or from a single moving touch on devices. Pitch is clamped to yMinLimit..yMaxLimit,
 * and the camera sits distance units behind and one unit above the target along that rotation.
 * Only the editor path zooms, using the scroll wheel within distanceMin..distanceMax.
 */
using UnityEngine;


[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public partial class MouseOrbit : MonoBehaviour
{
      public Transform target;
      public float distance, xSpeed, ySpeed, yMinLimit, yMaxLimit, distanceMin, distanceMax;
      float x, y;
      bool isEditor;
      Touch touch;

      void Start()
      {
            // The starting angles come from the current rotation, so the first drag continues from
            // the placed view.
            Vector3 angles = transform.eulerAngles;
            x = angles.y;
            y = angles.x;
            if (Application.isEditor)
            {
                  isEditor = true;
            }
      }

      void LateUpdate()
      {
            if (isEditor)
            {
                  if (target && Input.GetMouseButton(0))
                  {
                        // Horizontal speed is multiplied by distance, so the camera sweeps faster
                        // when zoomed out; the touch path has no such factor.
                        x += Input.GetAxis("Mouse X") * xSpeed * distance * 0.02f;
                        y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

                        y = ClampAngle(y, yMinLimit, yMaxLimit);

                        Quaternion rotation = Quaternion.Euler(y, x, 0);
                        distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);

                        Vector3 negDistance = new Vector3(0.0f, 1, -distance);

                        Vector3 position = rotation * negDistance + target.position;

                        transform.rotation = rotation;
                        transform.position = position;
                  }
            }
            else
            {
                  if (target && Input.touchCount == 1)
                  {
                        if (Input.GetTouch(0).phase == TouchPhase.Moved)
                        {
                              touch = Input.GetTouch(0);
                              x += touch.deltaPosition.x * xSpeed * 0.02f;
                              y -= touch.deltaPosition.y * ySpeed * 0.02f;

                              y = ClampAngle(y, yMinLimit, yMaxLimit);

                              Quaternion rotation = Quaternion.Euler(y, x, 0);
                              Vector3 negDistance = new Vector3(0.0f, 1, -distance);

                              Vector3 position = rotation * negDistance + target.position;

                              transform.rotation = rotation;
                              transform.position = position;
                        }
                  }
            }
      }

      /// <summary>
      /// Wraps the angle by at most one turn, then clamps it. With limits -20..80, 370 becomes 10
      /// and 100 becomes 80.
      /// </summary>
      public static float ClampAngle(float angle, float min, float max)
      {
            if (angle < -360)
                  angle += 360;
            if (angle > 360)
                  angle -= 360;
            return Mathf.Clamp(angle, min, max);
      }
}
