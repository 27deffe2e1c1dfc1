// Stand-in for the Unity engine's physics, plain: box and sphere colliders in world space,
// raycasts and overlaps against them, rigidbody velocity, forces and gravity, trigger and
// collision callbacks when two colliders overlap, CharacterController moves over a flat floor.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }
    [Flags] public enum CollisionFlags { None = 0, Below = 4 }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeAll = 126 }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal abstract Bounds WorldBounds();
        internal virtual bool IsSphere(out Vector3 center, out float radius) { center = default; radius = 0; return false; }
        internal abstract bool RaycastLocal(Ray ray, float max, out RaycastHit hit);
        public Bounds bounds { get { return WorldBounds(); } }

        // A box in the collider's local space, hit by a ray through the inverse transform.
        protected bool RaycastBox(Vector3 center, Vector3 size, Ray ray, float max, out RaycastHit hit)
        {
            hit = default;
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin) - center, d = t.InverseTransformVector(ray.direction);
            Vector3 h = size * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0; float sign = 1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1E-9f) { if (o[i] < -h[i] || o[i] > h[i]) return false; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                float s = -1;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            // As in Unity, a ray that starts inside the collider does not hit it.
            float dist = tmin;
            if (dist < 0 || dist > max) return false;
            Vector3 n = Vector3.zero; n[axis] = sign;
            hit = new RaycastHit { point = ray.GetPoint(dist), distance = dist, normal = t.TransformDirection(n).normalized, collider = this };
            return true;
        }

        protected Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            Transform t = transform; Vector3 h = size * 0.5f;
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBounds() { return BoxBounds(center, size); }
        internal override bool RaycastLocal(Ray ray, float max, out RaycastHit hit) { return RaycastBox(center, size, ray, max, out hit); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override bool IsSphere(out Vector3 c, out float r)
        {
            Vector3 s = transform.lossyScale;
            c = transform.TransformPoint(center); r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return true;
        }
        internal override Bounds WorldBounds() { IsSphere(out var c, out var r); return new Bounds(c, Vector3.one * 2f * r); }
        internal override bool RaycastLocal(Ray ray, float max, out RaycastHit hit)
        {
            hit = default; IsSphere(out var c, out var r);
            Vector3 m = ray.origin - c; float b = Vector3.Dot(m, ray.direction), cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0 || b > 0) return false;
            float disc = b * b - cc; if (disc < 0) return false;
            float t = -b - Mathf.Sqrt(disc); if (t > max) return false;
            Vector3 p = ray.GetPoint(t);
            hit = new RaycastHit { point = p, distance = t, normal = (p - c).normalized, collider = this };
            return true;
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isGrounded { get; private set; }
        bool m_HasFloor; float m_FloorY;
        Vector3 BoxSize() { return new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius); }
        internal override Bounds WorldBounds() { return BoxBounds(center, BoxSize()); }
        internal override bool RaycastLocal(Ray ray, float max, out RaycastHit hit) { return RaycastBox(center, BoxSize(), ray, max, out hit); }

        // The floor is flat, at the height where the controller first moved.
        public CollisionFlags Move(Vector3 motion)
        {
            Transform t = transform;
            if (!m_HasFloor) { m_HasFloor = true; m_FloorY = t.position.y; }
            // All other colliders are passed straight through here. Unity's controller slides
            // along them and can also report Sides and Above.
            Vector3 p = t.position + motion; CollisionFlags f = CollisionFlags.None;
            if (p.y <= m_FloorY) { p.y = m_FloorY; f |= CollisionFlags.Below; }
            t.position = p;
            isGrounded = (f & CollisionFlags.Below) != 0;
            return f;
        }
        public bool SimpleMove(Vector3 speed)
        {
            // Unity's SimpleMove applies gravity itself. Here a controller above its floor sinks
            // only 0.001 per call.
            Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime + Vector3.down * 0.001f);
            return isGrounded;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += f / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0) velocity *= Mathf.Max(0f, 1f - drag * dt);
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            // Bodies move through every collider here, and overlaps only raise messages. Unity's
            // solver pushes touching bodies apart.
            transform.position += v * dt;
            if (!freezeRotation && angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        static Dictionary<long, bool> s_Contacts = new Dictionary<long, bool>();
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_Pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        static IEnumerable<Collider> Live(int mask)
        {
            foreach (var c in Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
                if (c.enabled && (mask & (1 << c.gameObject.layer)) != 0)
                    yield return c;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var r = new List<RaycastHit>();
            foreach (var c in Live(DefaultRaycastLayers))
                if (c.RaycastLocal(ray, maxDistance, out var h)) r.Add(h);
            // Hits come back sorted nearest first. Unity's RaycastAll promises no order.
            return r.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity)
        {
            var all = RaycastAll(ray, maxDistance);
            hit = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float maxDistance = Mathf.Infinity) { return Raycast(new Ray(origin, dir), out hit, maxDistance); }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            // Any collider other than a sphere is tested by its axis-aligned world bounds, so a
            // rotated box counts as its larger bounding box. Unity tests the exact shape.
            return Live(AllLayers).Where(c => c.IsSphere(out var cc, out var r) ? (cc - position).magnitude <= r + radius : (c.WorldBounds().ClosestPoint(position) - position).magnitude <= radius).ToArray();
        }

        static bool Overlap(Collider a, Collider b)
        {
            bool sa = a.IsSphere(out var ca, out var ra), sb = b.IsSphere(out var cb, out var rb);
            if (sa && sb) return (ca - cb).magnitude < ra + rb;
            if (sa) return (b.WorldBounds().ClosestPoint(ca) - ca).magnitude < ra;
            if (sb) return (a.WorldBounds().ClosestPoint(cb) - cb).magnitude < rb;
            // Two boxes, or a box and a controller, overlap here when their axis-aligned world
            // bounds meet, so rotated boxes can touch early. Unity uses the real shapes.
            return a.WorldBounds().Intersects(b.WorldBounds());
        }

        static bool Moving(Collider c) { return c is CharacterController || c.attachedRigidbody != null; }

        static void Send(Collider self, Collider other, string kind, bool trigger)
        {
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
            {
                if (go == null || !go.activeInHierarchy) continue;
                object arg = other;
                if (!trigger) arg = new Collision { collider = other };
                Engine.SendMessage(go, (trigger ? "OnTrigger" : "OnCollision") + kind, arg);
            }
        }

        // One fixed step: move the rigidbodies, then report what overlaps.
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType(typeof(Rigidbody))) rb.Integrate(dt);
            var cols = Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
            var now = new Dictionary<long, bool>();
            var seen = new List<long>();
            for (int i = 0; i < cols.Count; i++)
            {
                if (!Moving(cols[i])) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (i == j || (Moving(b) && j < i)) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (!Overlap(a, b)) continue;
                    long key = Math.Min(a.m_InstanceID, b.m_InstanceID) * 100000000L + Math.Max(a.m_InstanceID, b.m_InstanceID);
                    if (now.ContainsKey(key)) continue;
                    // A CharacterController touching a solid collider gets OnCollision messages
                    // here. Unity reports such contacts to a controller through
                    // OnControllerColliderHit instead.
                    bool trigger = a.isTrigger || b.isTrigger;
                    now[key] = trigger; s_Pairs[key] = new KeyValuePair<Collider, Collider>(a, b);
                    seen.Add(key);
                }
            }
            foreach (var key in seen)
            {
                var p = s_Pairs[key]; bool trigger = now[key];
                string kind = s_Contacts.ContainsKey(key) ? "Stay" : "Enter";
                Send(p.Key, p.Value, kind, trigger); Send(p.Value, p.Key, kind, trigger);
            }
            foreach (var kv in s_Contacts)
            {
                if (now.ContainsKey(kv.Key) || !s_Pairs.TryGetValue(kv.Key, out var p)) continue;
                if (p.Key == null || p.Value == null) continue;
                Send(p.Key, p.Value, "Exit", kv.Value); Send(p.Value, p.Key, "Exit", kv.Value);
            }
            foreach (var k in s_Contacts.Keys.Where(k => !now.ContainsKey(k)).ToList()) s_Pairs.Remove(k);
            s_Contacts = now;
        }
        internal static void Reset() { s_Contacts.Clear(); s_Pairs.Clear(); }
    }
}
