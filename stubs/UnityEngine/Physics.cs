// Stand-in for Unity's physics: Rigidbody (velocity, AddForce with its modes, MovePosition,
// gravity, kinematic) integrated once per frame, a falling body coming to rest on top of a
// BoxCollider, Physics.Raycast against enabled BoxColliders (boxes holding the ray's origin are
// skipped), and the collider types. Triggers and collisions reach scripts when the player program
// reports them (Physics.ReportTrigger / ReportCollision) and both colliders are enabled and active.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * dt / mass; break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void MovePosition(Vector3 p) { transform.position = p; }

        /// <summary>
        /// Unity's engine resolves contacts against every collider shape and in all directions.
        /// This stub only stops a body that is falling, and only on top of an enabled, non-trigger
        /// BoxCollider, so sideways or upward motion passes through everything.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0) velocity *= Mathf.Clamp01(1 - drag * dt);
            Vector3 from = transform.position, to = from + velocity * dt;
            float bottom = 0;
            var own = GetComponent<Collider>();
            if (own != null) bottom = from.y - own.bounds.min.y;
            if (velocity.y < 0)
                foreach (var box in UnityEngine.Object.FindObjectsOfType<BoxCollider>())
                {
                    if (!box.enabled || box.isTrigger || box.gameObject == (object)gameObject || box.attachedRigidbody == this) continue;
                    Bounds b = box.bounds;
                    float feetFrom = from.y - bottom, feetTo = to.y - bottom;
                    if (to.x >= b.min.x && to.x <= b.max.x && to.z >= b.min.z && to.z <= b.max.z && feetFrom >= b.max.y - 1e-4f && feetTo < b.max.y)
                    {
                        to.y = b.max.y + bottom;
                        velocity = new Vector3(velocity.x, 0, velocity.z);
                    }
                }
            transform.position = to;
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Contains(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }
    }

    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        bool enabled_ = true;

        public bool enabled { get { return enabled_; } set { enabled_ = value; } }
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get { return material; } set { material = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>The axis-aligned box around the collider, rotation left aside.</summary>
        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale))); }
        }

        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        /// <summary>
        /// Unlike Unity, these bounds ignore the transform's scale and rotation, so a scaled
        /// capsule keeps its unscaled box.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2, height, radius * 2)); } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); }

        internal static void Simulate(float dt)
        {
            foreach (var rb in UnityEngine.Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(dt);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(origin, direction, out _, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }
        /// <summary>
        /// Unlike Unity, which skips colliders outside the mask, this stub ignores layerMask. It
        /// also tests only BoxColliders, where Unity tests every collider type.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = default(RaycastHit);
            direction = direction.normalized;
            float best = maxDistance;
            bool hit = false;
            foreach (var box in UnityEngine.Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled && !b.isTrigger))
            {
                // Tested in the box's own axes, so a turned box (a ramp) gives its turned face.
                Quaternion r = box.transform.rotation, inv = Quaternion.Inverse(r);
                Bounds b = new Bounds(Vector3.zero, box.bounds.size);
                Vector3 o = inv * (origin - box.bounds.center);
                if (b.Contains(o)) continue;
                if (Slab(o, inv * direction, b, out float t, out Vector3 normal) && t <= best)
                {
                    best = t;
                    hit = true;
                    hitInfo = new RaycastHit { point = origin + direction * t, normal = r * normal, distance = t, collider = box };
                }
            }
            return hit;
        }

        static bool Slab(Vector3 o, Vector3 d, Bounds b, out float tNear, out Vector3 normal)
        {
            tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            normal = Vector3.zero;
            Vector3 min = b.min, max = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tNear)
                {
                    tNear = t1;
                    normal = Vector3.zero;
                    normal[i] = d[i] > 0 ? -1 : 1;
                }
                tFar = Math.Min(tFar, t2);
                if (tNear > tFar || tFar < 0) return false;
            }
            return tNear >= 0;
        }

        /// <summary>The physics engine reporting that two objects' colliders met as triggers (or parted).</summary>
        public static void ReportTrigger(GameObject a, GameObject b, bool exit)
        {
            Collider ca = ColliderOf(a, true), cb = ColliderOf(b, true);
            if (!Meets(ca) || !Meets(cb)) return;
            string message = exit ? "OnTriggerExit" : "OnTriggerEnter";
            Engine.SendToAll(a, message, cb);
            Engine.SendToAll(b, message, ca);
        }

        /// <summary>The physics engine reporting that two objects collided at a relative speed.</summary>
        public static void ReportCollision(GameObject a, GameObject b, float speed)
        {
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            if (!Meets(ca) || !Meets(cb)) return;
            Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
            // The contact normal stays zero here, where Unity gives the surface normal of each
            // contact.
            Engine.SendToAll(a, "OnCollisionEnter", new Collision { collider = cb, relativeVelocity = (b.transform.position - a.transform.position).normalized * speed, contacts = new[] { new ContactPoint { point = point } } });
            Engine.SendToAll(b, "OnCollisionEnter", new Collision { collider = ca, relativeVelocity = (a.transform.position - b.transform.position).normalized * speed, contacts = new[] { new ContactPoint { point = point } } });
        }

        /// <summary>A disabled collider, or one on an inactive object, meets nothing.</summary>
        static bool Meets(Collider c) { return c.enabled && c.gameObject.activeInHierarchy; }

        /// <summary>The object's collider; one without gets a box, a trigger box when it met as a trigger.</summary>
        static Collider ColliderOf(GameObject go, bool trigger = false)
        {
            Collider c = go.GetComponent<Collider>();
            if (c == null)
            {
                c = go.AddComponent<BoxCollider>();
                c.isTrigger = trigger;
            }
            return c;
        }
    }
}
