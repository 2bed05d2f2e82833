// Stand-in for the Traffic System (TS*): the spawner, given the TSMainManager's lanes, keeps the pooled traffic cars within
// a radius of itself. A car beyond it is deactivated and put back, active and facing along its lane, on the lane point
// within the radius that lies farthest ahead and is clear of the spawner (on the player's truck) and the other cars.
// The pool starts placed so.
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
    public Transform cars;
    public TSLaneInfo[] lanes;
    public float radius = 250, clearance = 25;

    void Start()
    {
        foreach (Transform car in cars) Place(car);
    }

    void Update()
    {
        foreach (Transform car in cars)
            if ((car.position - transform.position).magnitude > radius) Place(car);
    }

    void Place(Transform car)
    {
        int lane = -1, point = 0;
        float best = float.MinValue;
        for (int l = 0; l < lanes.Length; l++)
            for (int i = 0; i < lanes[l].points.Length - 1; i++)
            {
                Vector3 d = lanes[l].points[i].point - transform.position;
                float ahead = Vector3.Dot(d, transform.forward);
                if (ahead > best && d.magnitude < radius && d.magnitude > clearance && Clear(car, lanes[l].points[i].point)) { best = ahead; lane = l; point = i; }
            }
        if (lane < 0) return;
        car.gameObject.SetActive(false);
        Vector3 at = lanes[lane].points[point].point;
        car.position = at;
        car.rotation = Quaternion.LookRotation(lanes[lane].points[point + 1].point - at);
        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        var ai = car.GetComponent<TSTrafficAI>();
        ai.lanes = lanes;
        ai.lane = lane;
        ai.InitializeMe();
        car.gameObject.SetActive(true);
    }

    bool Clear(Transform car, Vector3 at)
    {
        foreach (Transform other in cars)
            if (other != car && (other.position - at).magnitude < clearance) return false;
        return true;
    }
}
