// Stand-in for the Unity engine's physics, plain: box and sphere colliders in world space,
// raycasts and overlaps against them, rigidbody velocity, forces and gravity, trigger and
// collision callbacks when two colliders overlap, CharacterController moves over a flat floor.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    public class PhysicMaterial : Object { }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal abstract Bounds WorldBounds();
        internal virtual bool IsSphere(out Vector3 center, out float radius) { center = default; radius = 0; return false; }
        internal abstract bool RaycastLocal(Ray ray, float max, out RaycastHit hit);
        public Bounds bounds { get { return WorldBounds(); } }
        public Vector3 ClosestPoint(Vector3 p) { return WorldBounds().ClosestPoint(p); }
        public Vector3 ClosestPointOnBounds(Vector3 p) { return WorldBounds().ClosestPoint(p); }
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return RaycastLocal(ray, maxDistance, out hit); }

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
            if (tmin < 0 || dist > max) return false;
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

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal Vector3 BoxSize() { var s = Vector3.one * 2f * radius; s[direction] = Mathf.Max(height, 2f * radius); return s; }
        internal override Bounds WorldBounds() { return BoxBounds(center, BoxSize()); }
        internal override bool RaycastLocal(Ray ray, float max, out RaycastHit hit) { return RaycastBox(center, BoxSize(), ray, max, out hit); }
    }

    public class MeshCollider : Collider
    {
        public bool convex { get; set; }
        public Mesh sharedMesh { get; set; }
        internal override Bounds WorldBounds() { return BoxBounds(Vector3.zero, Vector3.one); }
        internal override bool RaycastLocal(Ray ray, float max, out RaycastHit hit) { return RaycastBox(Vector3.zero, Vector3.one, ray, max, out hit); }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public float skinWidth { get; set; } = 0.08f;
        public bool detectCollisions { get; set; } = true;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        bool m_HasFloor; float m_FloorY;
        Vector3 BoxSize() { return new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius); }
        internal override Bounds WorldBounds() { return BoxBounds(center, BoxSize()); }
        internal override bool RaycastLocal(Ray ray, float max, out RaycastHit hit) { return RaycastBox(center, BoxSize(), ray, max, out hit); }

        // The floor is flat, at the height where the controller first moved.
        public CollisionFlags Move(Vector3 motion)
        {
            Transform t = transform;
            if (!m_HasFloor) { m_HasFloor = true; m_FloorY = t.position.y; }
            Vector3 p = t.position + motion; CollisionFlags f = CollisionFlags.None;
            if (p.y <= m_FloorY) { p.y = m_FloorY; f |= CollisionFlags.Below; }
            t.position = p;
            isGrounded = (f & CollisionFlags.Below) != 0;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            collisionFlags = f;
            return f;
        }
        public bool SimpleMove(Vector3 speed)
        {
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
        public float angularDrag { get; set; } = 0.05f;
        public bool freezeRotation { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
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
        public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(f), mode); }
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? t / (mode == ForceMode.Impulse ? mass : 1f) : t * Time.fixedDeltaTime / mass; }
        public void AddExplosionForce(float force, Vector3 pos, float radius, float upwards = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = transform.position - pos; float dist = d.magnitude;
            if (radius > 0 && dist > radius) return;
            float k = radius > 0 ? 1f - dist / radius : 1f;
            AddForce(((dist > 0 ? d / dist : Vector3.up) + Vector3.up * upwards).normalized * force * k, mode);
        }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { }
        public bool IsSleeping() { return velocity == Vector3.zero; }
        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0) velocity *= Mathf.Max(0f, 1f - drag * dt);
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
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
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Vector2 textureCoord { get { return Vector2.zero; } }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public const int IgnoreRaycastLayer = 1 << 2;
        public static bool queriesHitTriggers = true;
        static readonly HashSet<long> s_IgnoredLayers = new HashSet<long>();
        static Dictionary<long, bool> s_Contacts = new Dictionary<long, bool>();
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_Pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            long k = Math.Min(a, b) * 64L + Math.Max(a, b);
            if (ignore) s_IgnoredLayers.Add(k); else s_IgnoredLayers.Remove(k);
        }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }

        static IEnumerable<Collider> Live(int mask, QueryTriggerInteraction q)
        {
            foreach (var c in Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
                if (c.enabled && (mask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))))
                    yield return c;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var r = new List<RaycastHit>();
            foreach (var c in Live(layerMask, q))
                if (c.RaycastLocal(ray, maxDistance, out var h)) r.Add(h);
            return r.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 dir, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(new Ray(origin, dir), maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(ray, maxDistance, layerMask, q);
            hit = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray, out _, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) { return Raycast(new Ray(origin, dir), out hit, maxDistance, layerMask, q); }
        public static bool Raycast(Vector3 origin, Vector3 dir, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, dir), out _, maxDistance, layerMask); }
        public static bool Linecast(Vector3 a, Vector3 b, int layerMask = DefaultRaycastLayers) { return Raycast(a, b - a, (b - a).magnitude, layerMask); }
        public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit, int layerMask = DefaultRaycastLayers) { return Raycast(a, b - a, out hit, (b - a).magnitude, layerMask); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return Live(layerMask, q).Where(c => c.IsSphere(out var cc, out var r) ? (cc - position).magnitude <= r + radius : (c.WorldBounds().ClosestPoint(position) - position).magnitude <= radius).ToArray();
        }

        static bool Overlap(Collider a, Collider b)
        {
            bool sa = a.IsSphere(out var ca, out var ra), sb = b.IsSphere(out var cb, out var rb);
            if (sa && sb) return (ca - cb).magnitude < ra + rb;
            if (sa) return (b.WorldBounds().ClosestPoint(ca) - ca).magnitude < ra;
            if (sb) return (a.WorldBounds().ClosestPoint(cb) - cb).magnitude < rb;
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
                if (!trigger)
                {
                    Vector3 p = other.WorldBounds().ClosestPoint(self.transform.position);
                    arg = new Collision { collider = other, relativeVelocity = (self.attachedRigidbody != null ? self.attachedRigidbody.velocity : Vector3.zero) - (other.attachedRigidbody != null ? other.attachedRigidbody.velocity : Vector3.zero), contacts = new[] { new ContactPoint { point = p, normal = (self.transform.position - p).normalized, thisCollider = self, otherCollider = other } } };
                }
                Engine.SendMessage(go, (trigger ? "OnTrigger" : "OnCollision") + kind, arg, true, SendMessageOptions.DontRequireReceiver);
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
                    int la = a.gameObject.layer, lb = b.gameObject.layer;
                    if (s_IgnoredLayers.Contains(Math.Min(la, lb) * 64L + Math.Max(la, lb))) continue;
                    if (!Overlap(a, b)) continue;
                    long key = Math.Min(a.m_InstanceID, b.m_InstanceID) * 100000000L + Math.Max(a.m_InstanceID, b.m_InstanceID);
                    if (now.ContainsKey(key)) continue;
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
