// Stand-in for the Unity engine's physics: bodies move by velocity and gravity, colliders are
// boxes and circles in their object's space, overlaps send the trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1;
        public bool useGravity { get; set; } = true;
        public Rigidbody() { Physics.s_Bodies.Add(this); }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Physics.fixedDeltaTime;
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        protected Collider() { Physics.s_Colliders.Add(this); }
        internal bool Live => !m_Destroyed && enabled && gameObject && gameObject.m_Awoken && gameObject.activeInHierarchy;
        internal abstract bool Contains(Vector3 world, float pad);
        /// <summary>Distance along the ray where it enters the shape, or -1.</summary>
        internal abstract float Cast(Ray ray);
        internal abstract Vector3 Center { get; }
        internal abstract float Radius { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 Center => transform.position;
        internal override float Radius => (Vector3.Scale(size, transform.lossyScale) * 0.5f).magnitude;

        internal override bool Contains(Vector3 world, float pad)
        {
            var s = transform.lossyScale;
            var local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            var half = Vector3.Scale(size, s) * 0.5f;
            return Math.Abs(local.x) <= Math.Abs(half.x) + pad && Math.Abs(local.y) <= Math.Abs(half.y) + pad
                && Math.Abs(local.z) <= Math.Abs(half.z) + pad;
        }

        internal override float Cast(Ray ray)
        {
            var inv = Quaternion.Inverse(transform.rotation);
            var s = transform.lossyScale;
            var o = inv * (ray.origin - transform.position);
            var d = inv * ray.direction;
            var half = Vector3.Scale(size, s) * 0.5f;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f) { if (Math.Abs(os[i]) > hs[i]) return -1; continue; }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            return tMax >= Math.Max(tMin, 0) ? Math.Max(tMin, 0) : -1;
        }
    }

    /// <summary>
    /// Collider2D derives from Collider here, so 2D colliders share the 3D registry and queries; in
    /// Unity the two are separate hierarchies.
    /// </summary>
    public class Collider2D : Collider
    {
        internal override Vector3 Center => transform.position;
        internal override float Radius => 0.5f * Math.Abs(transform.lossyScale.x);
        internal override bool Contains(Vector3 world, float pad)
        {
            var d = world - Center; d.z = 0;
            return d.magnitude <= Radius + pad;
        }
        internal override float Cast(Ray ray) => -1;
    }

    public class CircleCollider2D : Collider2D { }

    public struct LayerMask
    {
        /// <summary>The one fixed list of layer names.</summary>
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Grass", "Shooter", "Weapon", "Box" };
        public static int NameToLayer(string name) => Array.IndexOf(s_Names, name);
    }

    public static class Physics
    {
        public const float fixedDeltaTime = 0.02f;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        internal static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        static bool Overlap(Collider a, Collider b)
        {
            // Two shapes count as touching when either centre lies inside the other, padded by
            // half the smaller radius, a rougher test than Unity's shape-against-shape contact.
            float pad = Math.Min(a.Radius, b.Radius) * 0.5f;
            return a.Contains(b.Center, pad) || b.Contains(a.Center, pad);
        }

        internal static void Step(float dt)
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            var moving = new List<Collider>();
            foreach (var body in s_Bodies.ToArray())
            {
                if (!body.gameObject.m_Awoken || !body.gameObject.activeInHierarchy) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
                moving.AddRange(body.GetComponentsInChildren<Collider>().Where(c => c.Live));
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in moving)
                foreach (var b in s_Colliders)
                    if (a != b && b.Live && a.transform != b.transform && (a is Collider2D) == (b is Collider2D) && !now.Contains((b, a)) && Overlap(a, b))
                        now.Add((a, b));
            foreach (var pair in now)
                if (!s_Touching.Contains(pair) && !s_Touching.Contains((pair.Item2, pair.Item1)))
                {
                    Trigger(pair.Item1, pair.Item2, "OnTriggerEnter");
                    Trigger(pair.Item2, pair.Item1, "OnTriggerEnter");
                }
            // Only 2D colliders get an exit message; 3D colliders never receive OnTriggerExit
            // here, though Unity sends it.
            foreach (var pair in s_Touching)
                if (!now.Contains(pair) && !now.Contains((pair.Item2, pair.Item1)))
                {
                    if (pair.Item1 is Collider2D) Trigger(pair.Item1, pair.Item2, "OnTriggerExit2D");
                    if (pair.Item2 is Collider2D) Trigger(pair.Item2, pair.Item1, "OnTriggerExit2D");
                }
            s_Touching.Clear();
            s_Touching.UnionWith(now);
        }

        /// <summary>
        /// Messages go out for any overlap, as there is no isTrigger flag and no collision
        /// response, whereas Unity sends trigger messages only when a collider is a trigger.
        /// </summary>
        static void Trigger(Collider self, Collider other, string message)
        {
            if (!self.Live || !other.Live) return;
            if (self is Collider2D) message += "2D";
            foreach (var mb in self.gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
                if (mb.isActiveAndEnabled) Messages.Send(mb, message, other);
        }

        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (var c in s_Colliders)
            {
                if (!c.Live || !InMask(c, layerMask)) continue;
                float t = c.Cast(ray);
                if (t >= 0 && t <= maxDistance && t < best) { best = t; hit = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c }; }
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            s_Colliders.Where(c => c.Live && InMask(c, layerMask) && c.Contains(position, radius)).ToArray();
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Physics.s_Colliders.OfType<Collider2D>().Where(c => c.Live && c.Contains(point, radius)).ToArray();

        /// <summary>
        /// Only the circle at the end of the sweep is tested, not the path to it as in Unity, so
        /// colliders passed on the way are missed.
        /// </summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance) =>
            OverlapCircleAll((Vector3)origin + (Vector3)direction * distance, radius).Select(c => new RaycastHit2D { collider = c }).ToArray();
    }
}
