// Stand-in for the Unity engine's physics (UnityEngine): colliders are axis-aligned boxes around
// their world shape; each fixed step sends trigger and collision messages for pairs that start,
// stay or stop overlapping; Raycast/Linecast/SphereCast test rays against those boxes. Rigidbody
// keeps its state, moves by its velocity and turns by its angular velocity; there is no gravity
// or collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Simulate runs each fixed step: bodies integrate, then enabled colliders on active objects
    /// are paired by box overlap into a set kept between steps, and comparing the old set with the
    /// new one decides which messages go out.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        /// <summary>The change of velocity per unit of force in this mode: over a fixed step, by mass.</summary>
        float Per(ForceMode mode) => (mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1) / (mode == ForceMode.Force || mode == ForceMode.Impulse ? mass : 1);
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += force * Per(mode); }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
        public void AddRelativeForce(float x, float y, float z) => AddRelativeForce(new Vector3(x, y, z));
        public void AddRelativeTorque(float x, float y, float z) => AddTorque(transform.TransformDirection(new Vector3(x, y, z)));
        /// <summary>
        /// The position is ignored, so the body never gains a turn from this call; Unity also adds
        /// torque when the point is off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
        /// <summary>
        /// Torque is divided by mass here, while Unity scales it by the body's inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += torque * Per(mode); }
        /// <summary>One fixed step: turns by angularVelocity (radians per second) and moves by
        /// velocity, less the frozen axes, each slowed by its drag.</summary>
        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            var w = angularVelocity;
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            if (w.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
            angularVelocity *= Math.Max(0, 1 - angularDrag * dt);
            if (velocity.sqrMagnitude < 1e-8f) return;
            var v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            transform.position += v * dt;
            velocity *= Math.Max(0, 1 - drag * dt);
        }
    }

    public partial class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>(true);
        internal virtual Vector3 LocalHalfSize => Vector3.one * 0.5f;
        public Bounds bounds
        {
            get
            {
                var t = transform; var h = Vector3.Scale(LocalHalfSize, t.lossyScale);
                var c = t.TransformPoint(center);
                var rot = t.rotation;
                Vector3 ext = Vector3.zero;
                foreach (var axis in new[] { Vector3.right * h.x, Vector3.up * h.y, Vector3.forward * h.z })
                {
                    var w = rot * axis;
                    ext += new Vector3(Math.Abs(w.x), Math.Abs(w.y), Math.Abs(w.z));
                }
                return new Bounds(c, ext * 2);
            }
        }
        public Vector3 ClosestPoint(Vector3 p) { var b = bounds; return Vector3.Max(b.min, Vector3.Min(b.max, p)); }
        public Vector3 ClosestPointOnBounds(Vector3 p) => ClosestPoint(p);
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Physics.RayAgainst(this, ray, maxDistance, 0, out hit);
    }
    public partial class BoxCollider : Collider { public Vector3 size = Vector3.one; internal override Vector3 LocalHalfSize => size * 0.5f; }
    public partial class SphereCollider : Collider { public float radius = 0.5f; internal override Vector3 LocalHalfSize => Vector3.one * radius; }
    public partial class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2; public int direction = 1;
        internal override Vector3 LocalHalfSize
        {
            get { var v = Vector3.one * radius; v[direction] = Math.Max(radius, height / 2); return v; }
        }
    }
    public partial class CharacterController : Collider { public float radius = 0.5f, height = 2; }

    public partial struct RaycastHit
    {
        public Vector3 point, normal; public float distance;
        public Collider collider { get; internal set; }
        /// <summary>The hit rigidbody's transform, or the collider's when it has none.</summary>
        public Transform transform => collider == null ? null : collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
    }
    public partial class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static partial class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~4;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void Reset() => touching.Clear();
        /// <summary>A deactivated object's contacts end without messages; reactivated, it enters again.</summary>
        internal static void Forget(GameObject go) => touching.RemoveWhere(p => p.Item1.gameObject == go || p.Item2.gameObject == go);

        static List<Collider> Live() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();

        /// <summary>One fixed step: bodies move by their velocity, then contacts are compared: exits are sent before enters, as a walk leaves one place before reaching the next.</summary>
        internal static void Simulate()
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(Time.fixedDeltaTime);
            var cols = Live();
            var bounds = cols.Select(c => c.bounds).ToArray();
            var roots = cols.Select(c => c.transform.root).ToArray();
            var rbs = cols.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    if (roots[i] == roots[j] && rbs[i] == rbs[j]) continue;
                    // Trigger pairs pass with no Rigidbody on either side, and pairs of kinematic
                    // bodies pass too; Unity needs a Rigidbody for trigger events and a
                    // non-kinematic one for collision messages.
                    if (!a.isTrigger && !b.isTrigger && rbs[i] == null && rbs[j] == null) continue;
                    if (bounds[i].Intersects(bounds[j])) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            var stayed = new HashSet<(Collider, Collider)>(touching);
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
                if (p.Item1 && p.Item2 && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy && p.Item1.enabled && p.Item2.enabled)
                    Send(p, "Exit");
            foreach (var p in now)
                Send(p, stayed.Contains(p) ? "Stay" : "Enter");
            touching.Clear();
            touching.UnionWith(now);
        }
        static void Send((Collider a, Collider b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            // OnCollisionStay is never sent here, while Unity sends it every step that the contact
            // lasts.
            if (!trigger && phase == "Stay") return;
            Deliver(p.a, p.b, trigger, phase);
            Deliver(p.b, p.a, trigger, phase);
        }
        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            object arg = trigger ? other : (object)new Collision { collider = other };
            string name = (trigger ? "OnTrigger" : "OnCollision") + phase;
            foreach (var go in targets)
                foreach (var c in go.GetComponents<MonoBehaviour>())
                    if (c.enabled && c.gameObject.activeInHierarchy) Engine.Message(c, name, arg);
        }

        internal static bool RayAgainst(Collider c, Ray ray, float max, float radius, out RaycastHit hit)
        {
            hit = default;
            var b = c.bounds;
            if (radius > 0) b.extents += Vector3.one * radius;
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > max) return false;
            var p = ray.GetPoint(d);
            var n = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(p[i] - b.min[i]) < 1e-3f) n[i] = -1;
                else if (Math.Abs(p[i] - b.max[i]) < 1e-3f) n[i] = 1;
            }
            hit = new RaycastHit { point = p, distance = d, normal = n.sqrMagnitude > 0 ? n.normalized : -ray.direction, collider = c };
            return true;
        }
        static bool Cast(Ray ray, float radius, out RaycastHit hit, float max, int mask)
        {
            hit = default; bool found = false;
            foreach (var c in Live())
            {
                if ((mask & (1 << c.gameObject.layer)) == 0) continue;
                if (RayAgainst(c, ray, max, radius, out var h) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
            }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(new Ray(origin, direction), 0, out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(new Ray(origin, direction), 0, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(ray, 0, out hit, maxDistance, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = DefaultRaycastLayers) =>
            Cast(new Ray(start, end - start), 0, out hit, Vector3.Distance(start, end), layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Linecast(start, end, out _, layerMask);
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(new Ray(origin, direction), radius, out hit, maxDistance, layerMask);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Vector3.Distance(c.ClosestPoint(position), position) <= radius).ToArray();
    }
}
