// Stand-in for the Traffic System (TS*): the traffic car AI. Each fixed step it steers toward a point ahead on its lane
// (the spawner hands over the manager's lanes; at a lane's end it takes a lane starting there), holds a cruise speed with
// its throttle and brakes while its Player Sensor touches the player's truck or trailer (layer 8) or another traffic car;
// it raises the inputs as events and signals a turn while it steers hard to one side. Unless the game makes the sensor
// length static, the sensor grows with speed.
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
    public TSLaneInfo[] lanes;
    public int lane;
    int turning;

    void FixedUpdate()
    {
        if (UpdateCarSpeed != null) UpdateCarSpeed(out currentSpeed);
        Drive();
        if (OnUpdateAI != null) OnUpdateAI(steering, brake, throttle, transform.up.y < 0);
        int turn = steering < -0.3f ? -1 : steering > 0.3f ? 1 : 0;
        if (turn == turning) return;
        if (turning != 0) (turning < 0 ? OnTurnLeft : OnTurnRight)?.Invoke(false);
        if (turn != 0) (turn < 0 ? OnTurnLeft : OnTurnRight)?.Invoke(true);
        turning = turn;
    }

    void Drive()
    {
        TSPoints[] p = lanes[lane].points;
        Vector3 at = transform.position;
        int next = 0;
        for (int i = 1; i < p.Length; i++)
            if ((p[i].point - at).sqrMagnitude < (p[next].point - at).sqrMagnitude) next = i;
        while (next < p.Length - 1 && (p[next].point - at).magnitude < 15) next++;
        if ((p[p.Length - 1].point - at).magnitude < 15)
            for (int i = 1; i < lanes.Length; i++)
                if ((lanes[(lane + i) % lanes.Length].points[0].point - at).magnitude < 25) { lane = (lane + i) % lanes.Length; break; }
        Vector3 to = transform.InverseTransformPoint(p[next].point);
        steering = Mathf.Clamp(System.MathF.Atan2(to.x, to.z) * Mathf.Rad2Deg / 30f, -1f, 1f);

        BoxCollider sensor = transform.Find("Player Sensor").GetComponent<BoxCollider>();
        if (!staticPlayerSensorLenght)
        {
            sensor.size = new Vector3(sensor.size.x, sensor.size.y, 12 + currentSpeed * currentSpeed / 10);
            sensor.center = new Vector3(sensor.center.x, sensor.center.y, sensor.size.z / 2 - 0.5f);
        }
        brake = sensor.gameObject.activeInHierarchy && Touches(sensor) ? 1 : 0;
        // Braked below walking pace the car stands: the engine stand-in's ground has no friction to hold it.
        if (brake > 0 && currentSpeed < 0.5f) GetComponent<Rigidbody>().velocity = Vector3.zero;
        float cruise = (IsTruck ? 11 : 14) * (1 - 0.5f * Mathf.Abs(steering));
        throttle = brake > 0 ? 0 : Mathf.Clamp01((cruise - currentSpeed) / 4);
    }

    // The world boxes meet and neither lies beside or beyond the sensor along its own axes.
    bool Touches(BoxCollider sensor)
    {
        Transform s = sensor.transform;
        Vector3 c = s.TransformPoint(sensor.center);
        foreach (Collider o in FindObjectsOfType<Collider>())
        {
            Bounds b = o.bounds;
            if (!o.enabled || o.GetComponentInParent<TSTrafficAI>() == this || o.gameObject.layer != 8 && o.tag != "TrafficCar" || !b.Intersects(sensor.bounds)) continue;
            if (Mathf.Abs(Vector3.Dot(b.center - c, s.right)) < sensor.size.x / 2 + Reach(b, s.right)
                && Mathf.Abs(Vector3.Dot(b.center - c, s.forward)) < sensor.size.z / 2 + Reach(b, s.forward)) return true;
        }
        return false;
    }

    static float Reach(Bounds b, Vector3 axis) { return b.extents.x * Mathf.Abs(axis.x) + b.extents.z * Mathf.Abs(axis.z); }

    public void SetCarSizeAndReferencePoints(bool hasTrailer, Transform trailer) { }

    public void InitializeMe()
    {
        crashed = false;
        reservedForEventTrigger = false;
    }
}
