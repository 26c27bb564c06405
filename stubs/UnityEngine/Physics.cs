// Stand-in for the Unity engine's 3D physics (UnityEngine): box and sphere colliders placed by their
// transforms, Physics.Raycast/RaycastAll/OverlapBox against them with layer masks, OnTriggerEnter/
// OnTriggerExit when a trigger and another collider start or stop overlapping, and Rigidbody and
// ConstantForce, which only hold their values (nothing is simulated).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>The Rigidbody on this object or the nearest parent, as in Unity.</summary>
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        internal bool Live { get { return !destroyed && enabled && gameObject != null && gameObject.IsLive; } }
        internal virtual Physics.Shape Shape()
        {
            return Physics.Shape.Box(transform.position, transform.rotation, Vector3.zero);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Physics.Shape Shape()
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            var half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f;
            return Physics.Shape.Box(transform.TransformPoint(center), transform.rotation, half);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Physics.Shape Shape()
        {
            Vector3 s = transform.lossyScale;
            float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return Physics.Shape.Sphere(transform.TransformPoint(center), Mathf.Abs(radius) * scale);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        /// <summary>The hit Rigidbody's transform, else the collider's (as Unity answers).</summary>
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }

    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask mask) { return mask.mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        // ---- queries ----
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }
        /// <summary>The nearest collider on the ray within maxDistance whose layer is in layerMask.
        /// Triggers are hit (Unity's default); a collider the ray starts inside is not.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit hit in Cast(origin, direction, maxDistance, layerMask))
                if (!found || hit.distance < hitInfo.distance) { hitInfo = hit; found = true; }
            return found;
        }

        /// <summary>Every collider on the ray within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Cast(origin, direction, maxDistance, DefaultRaycastLayers).OrderBy(h => h.distance).ToArray();
        }

        /// <summary>Every collider touching the axis-aligned box of the given half size.</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            Shape box = Shape.Box(center, Quaternion.identity, new Vector3(Mathf.Abs(halfExtents.x), Mathf.Abs(halfExtents.y), Mathf.Abs(halfExtents.z)));
            return Colliders().Where(c => InMask(c, AllLayers) && Overlap(box, c.Shape())).ToArray();
        }

        static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in World.gameObjects.ToList())
                if (go.IsLive) foreach (Component c in go.components) if (c is Collider col && col.Live) list.Add(col);
            return list;
        }

        static IEnumerable<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude == 0f) return hits;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders())
            {
                if (!InMask(c, layerMask)) continue;
                if (c.Shape().Raycast(origin, dir, out float distance, out Vector3 normal) && distance <= maxDistance)
                    hits.Add(new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance, collider = c });
            }
            return hits;
        }

        // ---- triggers ----
        static readonly List<(Collider a, Collider b)> touching = new List<(Collider, Collider)>();

        /// <summary>Once per fixed step (World calls it): OnTriggerEnter/OnTriggerExit(Collider other) on
        /// the MonoBehaviours of both objects (and of an attached Rigidbody's object) when a trigger and
        /// another collider start or stop overlapping. A collider that is destroyed, disabled or
        /// deactivated counts as leaving (the live side hears OnTriggerExit). Kept simple: Unity's rule
        /// that one of the two must carry a Rigidbody is not applied; colliders of the same object or
        /// the same Rigidbody never touch each other.</summary>
        internal static void StepTriggers()
        {
            foreach (var pair in touching.ToList())
            {
                if (pair.a.Live && pair.b.Live) continue;
                touching.Remove(pair);
                if (pair.a.Live) Send(pair.a, "OnTriggerExit", pair.b);
                if (pair.b.Live) Send(pair.b, "OnTriggerExit", pair.a);
            }

            List<Collider> all = Colliders();
            var shapes = all.ToDictionary(c => c, c => c.Shape());
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger || !a.Live || !b.Live) continue;
                    if (a.gameObject == b.gameObject) continue;
                    Rigidbody ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody) continue;
                    bool now = Overlap(shapes[a], shapes[b]);
                    int index = touching.FindIndex(p => p.a == a && p.b == b || p.a == b && p.b == a);
                    if (now && index < 0)
                    {
                        touching.Add((a, b));
                        Send(a, "OnTriggerEnter", b);
                        Send(b, "OnTriggerEnter", a);
                    }
                    else if (!now && index >= 0)
                    {
                        touching.RemoveAt(index);
                        Send(a, "OnTriggerExit", b);
                        Send(b, "OnTriggerExit", a);
                    }
                }
        }

        // Unity sends trigger messages to every script of the object, disabled ones too.
        static void Send(Collider self, string message, Collider other)
        {
            if (!self.Live) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && go.IsLive) World.Call(mb, message, other);
        }

        internal static void Reset() { touching.Clear(); }

        // ---- shapes ----
        /// <summary>A collider in world space: an oriented box (center, axes, half sizes) or a sphere.</summary>
        internal struct Shape
        {
            public bool sphere;
            public Vector3 center;
            public Vector3 ax, ay, az;
            public Vector3 half;
            public float radius;

            public static Shape Box(Vector3 center, Quaternion rotation, Vector3 half)
            {
                return new Shape { center = center, ax = rotation * Vector3.right, ay = rotation * Vector3.up, az = rotation * Vector3.forward, half = half };
            }
            public static Shape Sphere(Vector3 center, float radius) { return new Shape { sphere = true, center = center, radius = radius }; }

            Vector3 Axis(int i) { return i == 0 ? ax : i == 1 ? ay : az; }
            float Half(int i) { return i == 0 ? half.x : i == 1 ? half.y : half.z; }

            /// <summary>The point of the box nearest to p (p itself when inside).</summary>
            public Vector3 Closest(Vector3 p)
            {
                Vector3 d = p - center, q = center;
                for (int i = 0; i < 3; i++)
                    q += Axis(i) * Mathf.Clamp(Vector3.Dot(d, Axis(i)), -Half(i), Half(i));
                return q;
            }

            /// <summary>Where a ray (unit direction) from outside first enters the shape.</summary>
            public bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
            {
                distance = 0f; normal = Vector3.zero;
                if (sphere)
                {
                    Vector3 m = origin - center;
                    float c = Vector3.Dot(m, m) - radius * radius;
                    if (c <= 0f) return false;
                    float b = Vector3.Dot(m, dir);
                    float disc = b * b - c;
                    if (b > 0f || disc < 0f) return false;
                    distance = -b - Mathf.Sqrt(disc);
                    normal = (origin + dir * distance - center).normalized;
                    return true;
                }
                float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
                int enterAxis = -1; float enterSign = 0f;
                Vector3 rel = origin - center;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    Vector3 axis = Axis(i);
                    float o = Vector3.Dot(rel, axis), d = Vector3.Dot(dir, axis), h = Half(i);
                    if (Mathf.Abs(o) > h) inside = false;
                    if (Mathf.Abs(d) < 1e-8f)
                    {
                        if (Mathf.Abs(o) > h) return false;
                        continue;
                    }
                    float t1 = (-h - o) / d, t2 = (h - o) / d;
                    float sign = -1f;
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1f; }
                    if (t1 > tMin) { tMin = t1; enterAxis = i; enterSign = sign; }
                    if (t2 < tMax) tMax = t2;
                    if (tMin > tMax || tMax < 0f) return false;
                }
                if (inside || enterAxis < 0 || tMin < 0f) return false;
                distance = tMin;
                normal = Axis(enterAxis) * enterSign;
                return true;
            }
        }

        /// <summary>True when two shapes touch or overlap.</summary>
        internal static bool Overlap(Shape a, Shape b)
        {
            if (a.sphere && b.sphere) return (a.center - b.center).sqrMagnitude <= (a.radius + b.radius) * (a.radius + b.radius);
            if (a.sphere) return Overlap(b, a);
            if (b.sphere) return (a.Closest(b.center) - b.center).sqrMagnitude <= b.radius * b.radius;
            // Two oriented boxes: separating axis test over the 3 + 3 face axes and their 9 cross products.
            var axes = new List<Vector3> { a.ax, a.ay, a.az, b.ax, b.ay, b.az };
            foreach (Vector3 u in new[] { a.ax, a.ay, a.az })
                foreach (Vector3 v in new[] { b.ax, b.ay, b.az })
                {
                    Vector3 c = Vector3.Cross(u, v);
                    if (c.sqrMagnitude > 1e-10f) axes.Add(c.normalized);
                }
            Vector3 between = b.center - a.center;
            foreach (Vector3 axis in axes)
            {
                float ra = a.half.x * Mathf.Abs(Vector3.Dot(a.ax, axis)) + a.half.y * Mathf.Abs(Vector3.Dot(a.ay, axis)) + a.half.z * Mathf.Abs(Vector3.Dot(a.az, axis));
                float rb = b.half.x * Mathf.Abs(Vector3.Dot(b.ax, axis)) + b.half.y * Mathf.Abs(Vector3.Dot(b.ay, axis)) + b.half.z * Mathf.Abs(Vector3.Dot(b.az, axis));
                if (Mathf.Abs(Vector3.Dot(between, axis)) > ra + rb + 1e-6f) return false;
            }
            return true;
        }
    }

    /// <summary>A physics body. Nothing is simulated: it holds its values, and AddForce/AddTorque change
    /// the velocities as one fixed step of Unity's default force mode would.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;

        public void AddForce(Vector3 force)
        {
            if (!isKinematic && mass > 0f) velocity += force / mass * Time.fixedDeltaTime;
        }
        public void AddTorque(Vector3 torque)
        {
            if (!isKinematic && mass > 0f) angularVelocity += torque / mass * Time.fixedDeltaTime;
        }
    }

    /// <summary>A steady push on a Rigidbody (the dead animals' bodies); here a switch, nothing is simulated.</summary>
    public class ConstantForce : Behaviour { }
}
