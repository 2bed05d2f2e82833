// Stand-in for the Traffic System (TS*): the traffic car AI raises its inputs each fixed step (the scene sets them) and
// signals a turn while it steers hard to one side.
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
    public bool IsTruck, staticPlayerSensorLenght, crashed, reservedForEventTrigger;
    int turning;

    void FixedUpdate()
    {
        if (UpdateCarSpeed != null) UpdateCarSpeed(out currentSpeed);
        if (OnUpdateAI != null) OnUpdateAI(steering, brake, throttle, transform.up.y < 0);
        int turn = steering < -0.3f ? -1 : steering > 0.3f ? 1 : 0;
        if (turn == turning) return;
        if (turning != 0) (turning < 0 ? OnTurnLeft : OnTurnRight)?.Invoke(false);
        if (turn != 0) (turn < 0 ? OnTurnLeft : OnTurnRight)?.Invoke(true);
        turning = turn;
    }

    public void SetCarSizeAndReferencePoints(bool hasTrailer, Transform trailer) { }

    public void InitializeMe()
    {
        crashed = false;
        reservedForEventTrigger = false;
    }
}
