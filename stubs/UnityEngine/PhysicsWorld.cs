// Stand-in for Unity's physics (not the real library): rigidbody integration, push-out contacts, triggers and ray/overlap queries on collider bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has VelocityChange (2); only a cast value like that reaches the last branch of
    /// Apply, which adds the force to velocity unscaled.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        Vector3 accel, angAccel;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
        }

        static void Apply(ref Vector3 v, ref Vector3 acc, Vector3 f, float m, ForceMode mode)
        {
            if (mode == ForceMode.Force) acc += f / m;
            else if (mode == ForceMode.Acceleration) acc += f;
            else if (mode == ForceMode.Impulse) v += f / m;
            else v += f;
        }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) Apply(ref velocity, ref accel, force, mass, mode); }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
        /// <summary>
        /// Torque is divided by mass here, whereas Unity applies it through the body's inertia
        /// tensor, so spin rates differ from Unity's for the same torque.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) Apply(ref angularVelocity, ref angAccel, torque, mass, mode); }
        public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(transform.rotation * new Vector3(x, y, z), mode);

        public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            var from = explosionPosition - Vector3.up * upwardsModifier;
            var dir = position - from;
            float dist = dir.magnitude;
            if (radius > 0 && dist > radius) return;
            float k = radius > 0 ? 1f - dist / radius : 1f;
            AddForce((dist > 0 ? dir / dist : Vector3.up) * force * k, mode);
        }

        static Vector3 Freeze(Vector3 v, RigidbodyConstraints c, int shift) => new Vector3(
            ((int)c >> shift & 2) != 0 ? 0 : v.x, ((int)c >> shift & 4) != 0 ? 0 : v.y, ((int)c >> shift & 8) != 0 ? 0 : v.z);

        internal void Integrate(float dt)
        {
            velocity += (accel + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            angularVelocity += angAccel * dt;
            accel = angAccel = Vector3.zero;
            velocity = Freeze(velocity * Mathf.Clamp01(1f - drag * dt), constraints, 0);
            angularVelocity = Freeze(angularVelocity * Mathf.Clamp01(1f - angularDrag * dt), constraints, 3);
            if (angularVelocity.magnitude > 7f) angularVelocity = angularVelocity.normalized * 7f;
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5, AllLayers = -1;
        static readonly Vector3 Default = new Vector3(0, -9.81f, 0);
        public static Vector3 gravity = Default;
        static HashSet<(Rigidbody, Collider)> contacts = new HashSet<(Rigidbody, Collider)>();
        static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();

        static Physics() => Host.Resetting += () => { gravity = Default; contacts.Clear(); triggers.Clear(); };

        internal static List<Collider> Live()
        {
            var l = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>()) if (c.enabled && c.gameObject.activeInHierarchy) l.Add(c);
            return l;
        }

        internal static bool Under(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        static bool Hits(Collider c, int mask, QueryTriggerInteraction q) =>
            (mask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            var d = direction.normalized;
            if (d == Vector3.zero) return false;
            bool found = false;
            foreach (var c in Live())
            {
                if (!Hits(c, layerMask, queryTriggerInteraction) || !c.Ray(origin, d, out var t, out var n) || t > maxDistance || found && t >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
                found = true;
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var l = new List<Collider>();
            foreach (var c in Live())
                if (Hits(c, layerMask, queryTriggerInteraction) && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) l.Add(c);
            return l.ToArray();
        }

        // Shortest axis push that moves box a out of box b.
        internal static bool Separation(Bounds a, Bounds b, out Vector3 n, out float d)
        {
            Vector3 o = Vector3.Min(a.max, b.max) - Vector3.Max(a.min, b.min), ac = a.center, bc = b.center;
            n = Vector3.zero; d = 0;
            if (o.x <= 0 || o.y <= 0 || o.z <= 0) return false;
            if (o.x < o.y && o.x < o.z) { d = o.x; n.x = ac.x < bc.x ? -1 : 1; }
            else if (o.y <= o.z) { d = o.y; n.y = ac.y < bc.y ? -1 : 1; }
            else { d = o.z; n.z = ac.z < bc.z ? -1 : 1; }
            return true;
        }

        static bool Touch(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        static void Send(Collider c, Rigidbody rb, string msg, object arg)
        {
            c.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }

        public static void Simulate(float step)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) if (!rb.isKinematic) rb.Integrate(step);
            var live = Live();
            int count = live.Count;
            var body = new Rigidbody[count];
            var box = new Bounds[count];
            var lo = new Vector3[count];
            var hi = new Vector3[count];
            var own = new Dictionary<Rigidbody, List<int>>();
            for (int i = 0; i < count; i++)
            {
                box[i] = live[i].bounds; lo[i] = box[i].min; hi[i] = box[i].max;
                var rb = body[i] = live[i].attachedRigidbody;
                if (rb != null && !rb.isKinematic && !live[i].isTrigger) { if (!own.TryGetValue(rb, out var l)) own[rb] = l = new List<int>(); l.Add(i); }
            }

            var now = new HashSet<(Rigidbody, Collider)>();
            foreach (var (rb, mine) in own)
                for (int pass = 0; pass < 2; pass++)
                    foreach (int i in mine)
                        for (int j = 0; j < count; j++)
                        {
                            if (lo[i].x >= hi[j].x || lo[j].x >= hi[i].x || lo[i].y >= hi[j].y || lo[j].y >= hi[i].y || lo[i].z >= hi[j].z || lo[j].z >= hi[i].z) continue;
                            var orb = body[j];
                            if (live[j].isTrigger || orb == rb || !Separation(box[i], box[j], out var n, out var d)) continue;
                            bool moving = orb != null && !orb.isKinematic;
                            var push = n * (moving ? d * 0.5f : d);
                            rb.transform.position += push;
                            foreach (int k in mine) { box[k].center += push; lo[k] += push; hi[k] += push; }
                            var rel = rb.velocity - (orb != null ? orb.velocity : Vector3.zero);
                            float vn = Vector3.Dot(rb.velocity, n);
                            if (vn < 0)
                            {
                                rb.velocity -= n * vn;
                                var tan = rb.velocity - n * Vector3.Dot(rb.velocity, n);
                                float slip = tan.magnitude;
                                if (slip > 0) rb.velocity -= tan * (Mathf.Min(slip, -0.4f * vn) / slip);
                            }
                            if (!now.Add((rb, live[j])) || contacts.Contains((rb, live[j]))) continue;
                            // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay
                            // while a contact lasts and OnCollisionExit when it ends.
                            Send(live[i], rb, "OnCollisionEnter", new Collision { collider = live[j], relativeVelocity = rel });
                            if (!moving) Send(live[j], orb, "OnCollisionEnter", new Collision { collider = live[i], relativeVelocity = rel });
                        }
            contacts = now;

            var set = new HashSet<Collider>(live);
            var inside = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < count; i++)
                for (int j = i + 1; j < count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = body[i], rb = body[j];
                    if (!a.isTrigger && !b.isTrigger || ra != null && ra == rb) continue;
                    if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) continue;
                    if (!Touch(box[i], box[j])) continue;
                    bool was = triggers.Contains((a, b)) || triggers.Contains((b, a));
                    inside.Add((a, b));
                    string m = was ? "OnTriggerStay" : "OnTriggerEnter";
                    Send(a, ra, m, b); Send(b, rb, m, a);
                }
            foreach (var (a, b) in triggers)
                if (set.Contains(a) && set.Contains(b) && !inside.Contains((a, b)) && !inside.Contains((b, a)))
                { Send(a, a.attachedRigidbody, "OnTriggerExit", b); Send(b, b.attachedRigidbody, "OnTriggerExit", a); }
            triggers = inside;
        }
    }
}
