// Stand-in for Unity's colliders (not the real library): boxes and capsules as oriented bounds, with ray, overlap and push-out tests.
using System;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform { get { var rb = rigidbody; return rb != null ? rb.transform : collider != null ? collider.transform : null; } }
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
    }

    public class Collider2D : Component { }

    public abstract class Collider : Component
    {
        public bool enabled = true, isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; }
                return null;
            }
        }

        // World centre, half extents along the rotated axes, rotation (a box).
        internal abstract void Box(out Vector3 c, out Vector3 h, out Quaternion r);

        protected void Frame(Vector3 center, Vector3 half, out Vector3 c, out Vector3 h, out Quaternion r)
        {
            var s = transform.lossyScale;
            c = transform.TransformPoint(center);
            h = new Vector3(Mathf.Abs(half.x * s.x), Mathf.Abs(half.y * s.y), Mathf.Abs(half.z * s.z));
            r = transform.rotation;
        }

        public Bounds bounds
        {
            get
            {
                Box(out var c, out var h, out var r);
                Vector3 a = r * new Vector3(h.x, 0, 0), b = r * new Vector3(0, h.y, 0), d = r * new Vector3(0, 0, h.z);
                var e = new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(d.x), Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(d.y), Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(d.z));
                return new Bounds(c, e * 2);
            }
        }

        public Vector3 ClosestPoint(Vector3 p)
        {
            Box(out var c, out var h, out var r);
            var l = Quaternion.Inverse(r) * (p - c);
            return c + r * new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
        }

        // Distance along a unit ray to where it enters the shape; a ray starting inside misses.
        internal bool Ray(Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            Box(out var c, out var h, out var r);
            var q = Quaternion.Inverse(r);
            Vector3 lo = q * (o - c), ld = q * d;
            float[] O = { lo.x, lo.y, lo.z }, D = { ld.x, ld.y, ld.z }, H = { h.x, h.y, h.z };
            float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(D[i]) < 1e-9f) { if (Mathf.Abs(O[i]) > H[i]) { t = 0; n = default; return false; } continue; }
                float a = (-H[i] - O[i]) / D[i], b = (H[i] - O[i]) / D[i];
                if (a > b) (a, b) = (b, a);
                if (a > tin) { tin = a; axis = i; }
                tout = Mathf.Min(tout, b);
            }
            t = tin;
            var ln = Vector3.zero;
            if (axis == 0) ln.x = -Mathf.Sign(D[0]); else if (axis == 1) ln.y = -Mathf.Sign(D[1]); else if (axis == 2) ln.z = -Mathf.Sign(D[2]);
            n = r * ln;
            return axis >= 0 && tin >= 0 && tin <= tout;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override void Box(out Vector3 c, out Vector3 h, out Quaternion r) => Frame(center, size * 0.5f, out c, out h, out r);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        /// <summary>
        /// Capsules are treated as boxes: these half extents feed Box, so bounds, ClosestPoint and
        /// Ray use a box of the capsule's length and radius, unlike Unity's rounded capsule; for
        /// example radius 0.5, height 2 and direction 1 give (0.5, 1, 0.5).
        /// </summary>
        internal static Vector3 Half(float radius, float height, int dir)
        {
            float l = Mathf.Max(height * 0.5f, radius);
            return new Vector3(dir == 0 ? l : radius, dir == 1 ? l : radius, dir == 2 ? l : radius);
        }
        internal override void Box(out Vector3 c, out Vector3 h, out Quaternion r) => Frame(center, Half(radius, height, direction), out c, out h, out r);
    }

    public class CharacterController : Collider
    {
        public Vector3 center, velocity;
        public float radius = 0.5f, height = 2f;
        public bool isGrounded;
        internal override void Box(out Vector3 c, out Vector3 h, out Quaternion r) => Frame(center, CapsuleCollider.Half(radius, height, 1), out c, out h, out r);

        /// <summary>
        /// Unlike Unity's swept move, the full motion is applied at once, then the controller is
        /// pushed out of each non-trigger collider whose bounds overlap its own, by what
        /// Physics.Separation reports.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var start = transform.position;
            transform.position = start + motion;
            var flags = CollisionFlags.None;
            if (enabled)
                foreach (var o in Physics.Live())
                {
                    if (o == this || o.isTrigger || Physics.Under(o.transform, transform)) continue;
                    if (!Physics.Separation(bounds, o.bounds, out var n, out var d)) continue;
                    transform.position += n * d;
                    flags |= n.y > 0.5f ? CollisionFlags.Below : n.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
                }
            isGrounded = (flags & CollisionFlags.Below) != 0;
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            return flags;
        }
    }
}
