// Stand-in for the Traffic System (TS*): the traffic car AI raises its inputs each fixed step; the scene/host sets them.
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
    public delegate void OnUpdateAIDelegate(float steering, float brake, float throttle, bool isUpSideDown);
    public delegate void UpdateCarSpeedDelegate(out float carSpeed);
    public delegate void OnTurnDelegate(bool isTurning);

    public event OnUpdateAIDelegate OnUpdateAI;
    public event UpdateCarSpeedDelegate UpdateCarSpeed;
    public event OnTurnDelegate OnTurnLeft;
    public event OnTurnDelegate OnTurnRight;

    public float throttle, steering, brake, currentSpeed;
    public bool IsTruck, staticPlayerSensorLenght, crashed, reservedForEventTrigger, hasTrailer;
    public Transform trailer;

    void FixedUpdate()
    {
        if (UpdateCarSpeed != null) UpdateCarSpeed(out currentSpeed);
        if (OnUpdateAI != null) OnUpdateAI(steering, brake, throttle, transform.up.y < 0);
    }

    public void SignalTurn(bool left, bool on)
    {
        OnTurnDelegate e = left ? OnTurnLeft : OnTurnRight;
        if (e != null) e(on);
    }

    public void SetCarSizeAndReferencePoints(bool hasTrailer, Transform trailer)
    {
        this.hasTrailer = hasTrailer;
        this.trailer = trailer;
    }

    public void InitializeMe()
    {
        crashed = false;
        reservedForEventTrigger = false;
    }
}
