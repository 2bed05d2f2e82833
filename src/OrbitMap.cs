/*
 * Pans and zooms a camera over a map from pointer input: mouse drag and scroll wheel in the
 * editor, one-finger drag and two-finger pinch on devices. Pointer down and up on this UI element
 * set the clicked flag, which gates dragging but not editor scrolling. Each frame Update adjusts
 * the shared orbit and distance fields, then SetOrbit clamps them and applies them to NavCam's
 * position and a child camera's field of view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class OrbitMap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float m_orbitX, m_orbitY, distance;
    public float horizontalSpeed, verticalSpeed, distanceSpeed;
    public float MinD, MaxD, MinX, MaxX, MinY, MaxY;
    public Transform NavCam;
    bool clicked;
    float zoomFactor;

    private void Awake() {
        // Starting values still pass through SetOrbit's clamps, so inspector bounds can override
        // them.
        m_orbitX = 1039f;
        m_orbitY = -1065f;
        distance = 70f;

        SetOrbit();
    }
    
    private void Update()
    {
        if (Application.isEditor == true)
        {
            if (Input.GetMouseButton(0) && clicked == true)
            {
                // Subtracting the mouse delta moves the camera opposite to the drag.
                m_orbitX -= Input.GetAxis("Mouse X") * horizontalSpeed;
                m_orbitY -= Input.GetAxis("Mouse Y") * verticalSpeed;
            }

            // Scrolling up gives a positive axis value, which lowers distance.
            zoomFactor = Input.GetAxis("Mouse ScrollWheel") * 10;
            distance -= zoomFactor * distanceSpeed;
        } else {
            if (clicked == true) {
                Touch touch = new Touch();
                bool canMoveCamera = false;

                if (Input.touchCount == 1) { // One finger touch, orbit
                    touch = Input.GetTouch(0);

                    if (touch.phase == TouchPhase.Moved) {
                        canMoveCamera = true;
                    }
                } else if (Input.touchCount == 2) { // Two finger touch, zoom
                    touch = Input.GetTouch(0);
                    bool firstTouchMoved = false;
                    bool secondTouchMoved = false;

                    if (touch.phase == TouchPhase.Moved) {
                        canMoveCamera = true;
                        firstTouchMoved = true;
                    }

                    Touch touch2 = Input.GetTouch(1);

                    if (touch2.phase == TouchPhase.Moved) {
                        if (firstTouchMoved == false) {
                            // If only the second finger moved, its delta drives the pan instead.
                            touch = touch2;
                            canMoveCamera = true;
                        }

                        secondTouchMoved = true;
                    }

                    if (firstTouchMoved == true) {
                        if (secondTouchMoved == true) {
                            // Both fingers moved, so this frame is a pinch and does no panning.
                            canMoveCamera = false;
                            // Find the position in the previous frame of each touch.
                            Vector2 touchZeroPrevPos = touch.position - touch.deltaPosition;
                            Vector2 touchOnePrevPos = touch2.position - touch2.deltaPosition;

                            // Find the magnitude of the vector (the distance) between the touches in each frame.
                            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                            float touchDeltaMag = (touch.position - touch2.position).magnitude;

                            // Find the difference in the distances between each frame.
                            zoomFactor = prevTouchDeltaMag - touchDeltaMag;
                            // The double negation adds zoomFactor times 0.6; spreading fingers
                            // from 100 to 120 pixels apart gives -20, lowering distance by 12.
                            distance -= -(zoomFactor * 0.6f);
                        }
                    }
                }

                if (canMoveCamera == true) {
                    // Touch deltas are in pixels, so the speeds are scaled down to a tenth.
                    m_orbitX -= touch.deltaPosition.x * (horizontalSpeed * 0.1f);
                    m_orbitY -= touch.deltaPosition.y * (verticalSpeed * 0.1f);
                }
            }
        }

        SetOrbit();
    }

    private void SetOrbit() {
        distance = Mathf.Clamp(distance, MinD, MaxD);

        // Progress is 0 at MaxD and 100 at MinD; with MinD 20, MaxD 70 and distance 45 it is 50,
        // lowering MinX by 350, MinY by 100 and raising MaxY by 400.
        float progress = ((MaxD - distance) / (MaxD - MinD) * 100);
        m_orbitX = Mathf.Clamp(m_orbitX, MinX - (progress * 7), MaxX);
        m_orbitY = Mathf.Clamp(m_orbitY, MinY - (progress * 2), MaxY + (progress * 8));

        NavCam.localPosition = new Vector3(m_orbitX, m_orbitY, NavCam.localPosition.z);
        // Distance is used directly as the field of view of the child camera named MenuNavCam.
        NavCam.Find("MenuNavCam").GetComponent<Camera>().fieldOfView = distance;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        clicked = true;
    }
 
    public void OnPointerUp(PointerEventData eventData)
    {
        clicked = false;
    }
}
