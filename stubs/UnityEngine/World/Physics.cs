// Stand-in for UnityEngine physics: colliders as world boxes, Rigidbody, ray/box/sphere queries, trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    /// <summary>A collider is an axis-aligned world box (the box around its rotated local box).</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Transform t = transform;
                Vector3 s = t.lossyScale, e = local.extents;
                e = new Vector3(Mathf.Abs(e.x * s.x), Mathf.Abs(e.y * s.y), Mathf.Abs(e.z * s.z));
                Quaternion r = t.rotation;
                Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
                Vector3 ext = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
                return new Bounds(t.TransformPoint(local.center), ext * 2f);
            }
        }

        internal bool Live => enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        /// <summary>
        /// Unity holds the force until the next physics step, but here velocity changes at once, so
        /// it already shows the force right after AddForce.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
        /// <summary>
        /// Torque is divided by mass here, where Unity divides by the inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);
        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(new Vector3(x, y, z), mode);

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            if (isKinematic) return Vector3.zero;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Impulse: return v / m;
                case ForceMode.VelocityChange: return v;
                case ForceMode.Acceleration: return v * Time.deltaTime;
                default: return v / m * Time.deltaTime;
            }
        }

        // One physics step: gravity, then move by velocity and turn by angular velocity (Unity's 7 rad/s cap).
        internal void Step(float dt)
        {
            var c = constraints;
            if (useGravity) velocity += Physics.gravity * dt;
            Vector3 v = velocity;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            velocity = v;
            Vector3 w = angularVelocity;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            // No angular drag is applied here, where Unity's default of 0.05 slows the spin each
            // step.
            angularVelocity = w = Vector3.ClampMagnitude(w, 7f);
            Transform t = transform;
            // Unlike Unity, overlapping bodies are not pushed apart, so they move straight through
            // each other and the overlap is only reported by messages.
            if (v != Vector3.zero) t.position += v * dt;
            if (w != Vector3.zero) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * t.rotation;
        }
    }

    /// <summary>What one side of a contact learns about the other side.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        /// <summary>
        /// Unity gives the other side's Rigidbody object when it has one, but here it is always the
        /// collider's own object.
        /// </summary>
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        /// <summary>
        /// This is read-only here, where Unity lets Physics.gravity be set.
        /// </summary>
        public static Vector3 gravity { get; } = new Vector3(0f, -9.81f, 0f);

        // Pairs that overlapped in the last step (detection is discrete, as Unity's default).
        static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> s_Pairs = new Dictionary<(int, int), (Collider, Collider, bool)>();

        // Every collider in the scenes, found again each frame or when objects were made.
        static Collider[] s_All = new Collider[0];
        static int s_AllFrame = -1, s_AllCount = -1;

        static Physics()
        {
            HostLoop.Resetting += () => { s_Pairs.Clear(); s_AllFrame = -1; };
        }

        static List<Collider> LiveColliders(int layerMask)
        {
            if (s_AllFrame != HostLoop.FrameCount || s_AllCount != HostLoop.objects.Count)
            {
                s_All = Object.FindObjectsOfType<Collider>(true);
                s_AllFrame = HostLoop.FrameCount;
                s_AllCount = HostLoop.objects.Count;
            }
            var list = new List<Collider>();
            foreach (Collider c in s_All)
                if (c != null && c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, Vector3.zero, direction, out hitInfo, maxDistance, layerMask, false);

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation = default, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(center, halfExtents, direction, out _, maxDistance, layerMask, true);

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation = default, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(center, halfExtents, direction, out hitInfo, maxDistance, layerMask, true);

        // A box sweep is a ray against each box grown by the half extents (orientation is ignored).
        // A ray starting inside a box does not hit it; a box starting in overlap hits it at distance 0.
        static bool Cast(Vector3 origin, Vector3 half, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, bool box)
        {
            hitInfo = default;
            if (direction.sqrMagnitude < 1e-12f) return false;
            Vector3 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders(layerMask))
            {
                // The cast tests the axis-aligned world box, which for a rotated collider is
                // larger than the box Unity tests, so a cast can hit where Unity's would miss.
                Bounds b = c.bounds;
                b.extents += half;
                float dist;
                if (b.Contains(origin))
                {
                    if (!box) continue;
                    dist = 0f;
                }
                else if (!RayBox(origin, d, b, out dist)) continue;
                if (dist > maxDistance || dist >= best) continue;
                best = dist;
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }

        static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float dist)
        {
            dist = 0f;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float li = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, hiI = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
                if (Mathf.Abs(di) < 1e-9f) { if (oi < li || oi > hiI) return false; continue; }
                float t1 = (li - oi) / di, t2 = (hiI - oi) / di;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            if (tMin < 0f) return false;
            dist = tMin;
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            var found = new List<Collider>();
            foreach (Collider c in LiveColliders(layerMask))
            {
                // This uses the same axis-aligned box, so rotated colliders can be found where
                // Unity would not find them.
                Bounds b = c.bounds;
                Vector3 lo = b.min, hi = b.max;
                Vector3 p = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
                if ((p - position).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        /// <summary>
        /// One physics step (called by the loop after FixedUpdate): moves the non-kinematic bodies, then
        /// sends OnTriggerEnter/Exit and OnCollisionEnter/Exit for boxes that start or stop overlapping.
        /// As in Unity, a pair needs a Rigidbody on one side, and a non-kinematic one for collisions.
        /// </summary>
        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                if (rb != null && !rb.isKinematic && rb.gameObject.activeInHierarchy) rb.Step(dt);

            // Every layer pair is tested here, and Unity's layer collision settings are not
            // applied.
            List<Collider> cols = LiveColliders(-1);
            var boxes = new Bounds[cols.Count];
            var bodies = new Rigidbody[cols.Count];
            for (int i = 0; i < cols.Count; i++)
            {
                boxes[i] = cols[i].bounds;
                bodies[i] = cols[i].attachedRigidbody;
            }

            var pairs = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
            var entered = new List<(Collider a, Collider b, bool trigger)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || !boxes[i].Intersects(boxes[j])) continue;
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    int ia = cols[i].GetInstanceID(), ib = cols[j].GetInstanceID();
                    var key = ia < ib ? (ia, ib) : (ib, ia);
                    var pair = (cols[i], cols[j], trigger);
                    pairs[key] = pair;
                    if (!s_Pairs.ContainsKey(key)) entered.Add(pair);
                }
            var exited = new List<(Collider a, Collider b, bool trigger)>();
            foreach (var kv in s_Pairs)
                if (!pairs.ContainsKey(kv.Key) && kv.Value.a != null && kv.Value.b != null && kv.Value.a.Live && kv.Value.b.Live)
                    exited.Add(kv.Value);
            s_Pairs = pairs;

            // Only Enter and Exit are sent here, while Unity also sends OnTriggerStay and
            // OnCollisionStay each step while a pair overlaps.
            foreach (var p in entered) Send(p, "Enter");
            foreach (var p in exited) Send(p, "Exit");
        }

        static void Send((Collider a, Collider b, bool trigger) p, string phase)
        {
            if (p.trigger)
            {
                Tell(p.a, "OnTrigger" + phase, p.b);
                Tell(p.b, "OnTrigger" + phase, p.a);
                return;
            }
            Tell(p.a, "OnCollision" + phase, new Collision { collider = p.b });
            Tell(p.b, "OnCollision" + phase, new Collision { collider = p.a });
        }

        // The message goes to the collider's object and, if elsewhere, to its Rigidbody's object.
        static void Tell(Collider c, string message, object arg)
        {
            if (c == null || c.gameObject == null) return;
            Rigidbody rb = c.attachedRigidbody;
            GameObject own = c.gameObject;
            own.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (rb != null && rb.gameObject != own && rb.gameObject != null)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
