// Plain stand-in for Unity's physics (UnityEngine.PhysicsModule) and the camera's rays: colliders are world-axis
// boxes; ray, sphere and line casts and overlap tests return the nearest hit; trigger messages follow Unity's rule
// (one side has a Rigidbody); rigidbodies move by their velocity in fixed steps, with no gravity and no contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every cast (ray, sphere, line) goes through Cast, which runs the slab test in Intersect
    /// against each live collider's box. The box is widened by the cast radius, colliders whose
    /// widened box holds the origin are skipped, and the nearest hit is kept. Physics.Step,
    /// UpdateTriggers and NavMeshAgent.MoveAll are internal hooks that walk Engine.objects.
    /// UpdateTriggers keeps the overlapping pairs from its last run in touching, so enter and exit
    /// messages come from comparing two runs.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(Engine.layerNames, layerName); }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    /// <summary>
    /// RaycastHit holds only point and collider here, while Unity's also reports distance, normal
    /// and more.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : (collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform); } }
    }

    /// <summary>
    /// Collision is empty here and no OnCollision messages are ever sent, while in Unity it carries
    /// contact data and solid colliders receive collision messages.
    /// </summary>
    public class Collision { }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
        internal abstract Vector3 HalfExtents { get; }
        internal abstract Vector3 Center { get; }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
        internal Vector3 Min { get { return Center - HalfExtents; } }
        internal Vector3 Max { get { return Center + HalfExtents; } }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal override Vector3 HalfExtents { get { return Abs(Vector3.Scale(transform.lossyScale, size)) / 2; } }
    }

    /// <summary>Treated as the cube around the sphere.</summary>
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal override Vector3 HalfExtents
        {
            get { Vector3 s = Abs(transform.lossyScale); float r = radius * Math.Max(s.x, Math.Max(s.y, s.z)); return new Vector3(r, r, r); }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool isKinematic;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders(int mask)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || (mask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components) if (c is Collider col && col.enabled && !col.destroyed) yield return col;
            }
        }

        /// <summary>Moves every non-kinematic body by its velocity.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Rigidbody rb = go.components.OfType<Rigidbody>().FirstOrDefault();
                if (rb == null || rb.isKinematic) continue;
                if (rb.drag > 0) rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
                go.transform.position += rb.velocity * dt;
            }
        }

        /// <summary>Sends OnTriggerEnter/OnTriggerExit for trigger pairs that started or stopped overlapping.</summary>
        internal static void UpdateTriggers()
        {
            // Objects destroyed this frame are gone before the physics sees them again.
            var all = Colliders(AllLayers).Where(c => !Engine.DestroyedThisFrame(c.gameObject))
                .Select(c => (c, rb: c.attachedRigidbody != null, min: c.Min, max: c.Max)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    var a = all[i];
                    var b = all[j];
                    if (!a.c.isTrigger && !b.c.isTrigger) continue;
                    if (!a.rb && !b.rb) continue;
                    if (a.c.gameObject == b.c.gameObject) continue;
                    if (a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z) now.Add((a.c, b.c));
                }
            }
            var previous = touching;
            touching = now;
            // Only OnTriggerEnter and OnTriggerExit are sent, while Unity also sends OnTriggerStay
            // on each physics step for as long as a pair keeps overlapping.
            foreach (var pair in now)
            {
                if (!previous.Contains(pair)) { Message(pair.Item1, pair.Item2, "OnTriggerEnter"); Message(pair.Item2, pair.Item1, "OnTriggerEnter"); }
            }
            foreach (var pair in previous)
            {
                if (now.Contains(pair) || !pair.Item1.Live || !pair.Item2.Live) continue;
                Message(pair.Item1, pair.Item2, "OnTriggerExit");
                Message(pair.Item2, pair.Item1, "OnTriggerExit");
            }
        }

        static void Message(Collider self, Collider other, string message)
        {
            if (!self.Live || !other.Live) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.components.ToList())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) mb.Call(message, other);
                }
            }
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max)
        {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        /// <summary>Slab test; the distance along the ray to the box, or -1.</summary>
        static float Intersect(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max)
        {
            float tmin = 0, tmax = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            return tmin;
        }

        static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            var pad = new Vector3(radius, radius, radius);
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 min = c.Min - pad, max = c.Max + pad;
                if (Inside(origin, min, max)) continue;
                float t = Intersect(origin, dir, min, max);
                if (t < 0 || t > maxDistance || t >= best) continue;
                best = t;
                Vector3 at = origin + dir * t;
                Vector3 cmin = c.Min, cmax = c.Max;
                hitInfo.point = new Vector3(Mathf.Clamp(at.x, cmin.x, cmax.x), Mathf.Clamp(at.y, cmin.y, cmax.y), Mathf.Clamp(at.z, cmin.z, cmax.z));
                hitInfo.collider = c;
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, 0, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, 0, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(ray.origin, ray.direction, 0, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, radius, out hitInfo, maxDistance, layerMask);
        }
        public static bool SphereCast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, radius, out RaycastHit _, maxDistance, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Cast(start, end - start, 0, out hitInfo, (end - start).magnitude, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c =>
            {
                Vector3 min = c.Min, max = c.Max;
                var closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// The screen size is fixed here at 1920 by 1080, while in Unity pixelWidth and pixelHeight
        /// are instance properties that follow the screen or render target.
        /// </summary>
        public const int pixelWidth = 1920, pixelHeight = 1080;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.tag != "MainCamera" || go.destroyed || !go.activeInHierarchy) continue;
                    Camera cam = go.components.OfType<Camera>().FirstOrDefault(c => c.enabled);
                    if (cam != null) return cam;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (pos.x / pixelWidth * 2 - 1) * tan * pixelWidth / pixelHeight;
            float y = (pos.y / pixelHeight * 2 - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    /// <summary>The whole world is walkable: a point samples to itself.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // maxDistance and areaMask are ignored and the call always succeeds, while Unity
            // returns false when no NavMesh point lies within maxDistance.
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    /// <summary>Walks its transform straight to the destination at its speed, on the ground plane.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 destination { get; set; }
        public bool hasPath { get; private set; }

        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }

        internal static void MoveAll(float dt)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (NavMeshAgent agent in go.components.OfType<NavMeshAgent>())
                {
                    if (!agent.enabled || !agent.hasPath) continue;
                    Vector3 pos = go.transform.position;
                    var target = new Vector3(agent.destination.x, pos.y, agent.destination.z);
                    if ((target - pos).magnitude <= agent.stoppingDistance) continue;
                    go.transform.position = Vector3.MoveTowards(pos, target, agent.speed * dt);
                    // The agent snaps straight to face its heading and moves at full speed from
                    // the first step, while a Unity agent accelerates by its acceleration and
                    // turns at its angularSpeed.
                    if ((target - pos).sqrMagnitude > 1e-6f) go.transform.rotation = Quaternion.LookRotation(target - pos);
                }
            }
        }
    }
}
