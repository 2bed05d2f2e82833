using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen steering wheel turned by the finger that holds it; it turns back to centre when
/// released. RCC_MobileButtons reads the steering from GetClampedValue.
/// </summary>
public class SteeringWheel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float maximumSteeringAngle = 200f;
    public float wheelReleasedSpeed = 350f;

    float wheelAngle, lockAngle, pointerAngle;
    bool wheelBeingHeld;
    Vector2 centerPoint;

    /// <summary>
    /// steerx/steery hold the wheel's screen position at the native resolution (Init), while
    /// touches come in pixels of the current one. A higher sensitivity needs less turn for full lock.
    /// </summary>
    public void SetChanges()
    {
        if (PlayerPrefs.GetFloat("steerx") == 0)
            centerPoint = transform.position;
        else
            centerPoint = new Vector2(PlayerPrefs.GetFloat("steerx") / Prefs.Resolution, PlayerPrefs.GetFloat("steery") / Prefs.Resolution);

        lockAngle = maximumSteeringAngle / (2f * (Prefs.Sensitivity + .51f));
    }

    public float GetClampedValue()
    {
        return wheelAngle / lockAngle;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        wheelBeingHeld = Input.touchCount > 0;
        if (wheelBeingHeld)
            pointerAngle = PointerAngle();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        wheelBeingHeld = false;
    }

    void Update()
    {
        if (wheelBeingHeld && Input.touchCount > 0)
        {
            float angle = PointerAngle();
            wheelAngle = Mathf.Clamp(wheelAngle + Mathf.DeltaAngle(pointerAngle, angle), -lockAngle, lockAngle);
            pointerAngle = angle;
        }
        else
        {
            // Back toward centre by at most one step a frame.
            float step = wheelReleasedSpeed * Time.deltaTime;
            wheelAngle -= Mathf.Clamp(wheelAngle, -step, step);
        }

        transform.localEulerAngles = new Vector3(0, 0, -wheelAngle);
    }

    /// <summary>
    /// Clockwise angle from straight up of the touch nearest the wheel's centre.
    /// </summary>
    float PointerAngle()
    {
        Vector2 p = Input.GetTouch(0).position;
        for (int i = 1; i < Input.touchCount; i++)
            if ((Input.GetTouch(i).position - centerPoint).magnitude < (p - centerPoint).magnitude)
                p = Input.GetTouch(i).position;

        return System.MathF.Atan2(p.x - centerPoint.x, p.y - centerPoint.y) * Mathf.Rad2Deg;
    }
}
