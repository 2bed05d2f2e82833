// Stand-in for UnityEngine physics (Rigidbody, colliders, joints, Physics): world bounds, trigger/collision messages, forces and drag change a body's velocity, no gravity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public class Rigidbody : Component
    {
        Vector3 v, force;
        bool sleeping;
        /// <summary>
        /// angularVelocity is stored, but Step never turns the body by it, whereas Unity integrates
        /// it.
        /// </summary>
        public Vector3 angularVelocity, centerOfMass;
        public float mass = 1f, drag, maxAngularVelocity = 7f;
        public bool isKinematic;
        public RigidbodyInterpolation interpolation;
        public Vector3 velocity { get { return v; } set { v = value; if (value != Vector3.zero) sleeping = false; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        /// <summary>
        /// The mode is ignored and Step divides every force by mass, so ForceMode.Acceleration acts
        /// like Force here; Unity ignores mass for Acceleration.
        /// </summary>
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) { force += f; sleeping = false; }
        /// <summary>
        /// The position is ignored, so no torque results; Unity adds torque when the point is off
        /// the center of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(f, mode); }
        /// <summary>
        /// Only wakes the body: the torque is dropped, while Unity applies it.
        /// </summary>
        public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) { sleeping = false; }
        public void Sleep() { sleeping = true; }
        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() { return sleeping; }
        internal void Step(float dt)
        {
            if (!isKinematic && !sleeping) { v = (v + force / mass * dt) * System.MathF.Max(0f, 1f - drag * dt); transform.position += v * dt; }
            force = Vector3.zero;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }
        protected Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(new Bounds(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))), Vector3.zero));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds { get { return BoxBounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(center);
                float r = 0f;
                foreach (Vector3 axis in new[] { Vector3.right, Vector3.up, Vector3.forward })
                    r = System.MathF.Max(r, (transform.TransformPoint(center + axis * radius) - c).magnitude);
                return new Bounds(c, Vector3.one * (2f * r));
            }
        }
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        /// <summary>
        /// Gives the collider's transformed center and the transform's rotation, with no suspension
        /// travel or wheel spin, which Unity's pose includes.
        /// </summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat) { pos = transform.TransformPoint(center); quat = transform.rotation; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 connectedAnchor;
    }

    public class ConfigurableJoint : Joint { }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                Vector3 p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                if ((p - position).sqrMagnitude <= radius * radius) hits.Add(c);
            }
            return hits.ToArray();
        }

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.Live && !(c is WheelCollider)) list.Add(c);
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(dt);
            List<Collider> cols = Colliders();
            Bounds[] bounds = new Bounds[cols.Count];
            Rigidbody[] bodies = new Rigidbody[cols.Count];
            for (int i = 0; i < cols.Count; i++) { bounds[i] = cols[i].bounds; bodies[i] = cols[i].attachedRigidbody; }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider, string)> sends = new List<(Collider, Collider, string)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (a.gameObject == b.gameObject || (ra == null && rb == null) || ra == rb || !bounds[i].Intersects(bounds[j])) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    var pair = touching.Contains((b, a)) ? (b, a) : (a, b);
                    now.Add(pair);
                    // Solid pairs get only OnCollisionEnter here and are never pushed apart; Unity
                    // also sends OnCollisionStay and OnCollisionExit and resolves the contact.
                    if (!touching.Contains(pair)) sends.Add((pair.Item1, pair.Item2, trigger ? "OnTriggerEnter" : "OnCollisionEnter"));
                    else if (trigger && !((ra == null || ra.IsSleeping()) && (rb == null || rb.IsSleeping()))) sends.Add((a, b, "OnTriggerStay"));
                }
            // As in Unity, a collider deactivated or destroyed inside a trigger leaves without an exit.
            foreach (var pair in touching)
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1.Live && pair.Item2.Live) sends.Add((pair.Item1, pair.Item2, "OnTriggerExit"));
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (a, b, msg) in sends)
            {
                Send(a, b, msg);
                Send(b, a, msg);
            }
        }

        static void Send(Collider self, Collider other, string msg)
        {
            if (self == null || !self.gameObject.activeInHierarchy) return;
            object arg = other;
            if (msg == "OnCollisionEnter")
            {
                Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
                arg = new Collision { collider = other, relativeVelocity = (rs != null ? rs.velocity : Vector3.zero) - (ro != null ? ro.velocity : Vector3.zero) };
            }
            Rigidbody body = self.attachedRigidbody;
            Deliver(self.gameObject, msg, arg);
            if (body != null && body.gameObject != self.gameObject) Deliver(body.gameObject, msg, arg);
        }

        static void Deliver(GameObject go, string msg, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (go.activeInHierarchy) EngineHost.Invoke(c, msg, arg);
        }
    }
}
