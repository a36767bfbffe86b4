// Stand-in for Unity's 2D physics: bodies move by their velocity (gravity and forces on mass 1),
// with no collision response; overlapping colliders get the trigger and collision messages, and
// the queries test axis-aligned boxes and circles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        [SerializeField] float m_GravityScale = 1;
        [SerializeField] bool m_IsKinematic, m_Simulated = true;
        Vector2 force;
        public Vector2 velocity { get; set; }
        public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        public bool simulated { get => m_Simulated; set => m_Simulated = value; }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            // Forces and impulses act as if the mass were 1, with no drag, and gravity in Step is
            // fixed at 9.81 downward. Unity divides by the body's mass, applies drag and takes
            // gravity from Physics2D.gravity.
            if (mode == ForceMode2D.Impulse) velocity += f; else force += f;
        }

        internal void Step(float dt)
        {
            if (!isKinematic) velocity += (new Vector2(0, -9.81f) * gravityScale + force) * dt;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }

        public Rigidbody2D attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; }
        }

        internal Vector2 Center { get { var s = transform.lossyScale; return (Vector2)transform.position + new Vector2(m_Offset.x * s.x, m_Offset.y * s.y); } }
        internal virtual Vector2 HalfSize => Vector2.zero;
        internal virtual float Radius => 0;
        public Bounds bounds => new Bounds(Center, this is CircleCollider2D ? Vector2.one * 2 * Radius : HalfSize * 2);
        internal bool Usable => enabled && !destroyed && go.Live;

        // Distance to the point nearest p on the shape, 0 inside.
        internal float DistanceTo(Vector2 p)
        {
            var d = p - Center;
            if (this is CircleCollider2D) return Math.Max(0, d.magnitude - Radius);
            var h = HalfSize;
            return new Vector2(Math.Max(0, Math.Abs(d.x) - h.x), Math.Max(0, Math.Abs(d.y) - h.y)).magnitude;
        }

        internal bool Overlaps(Collider2D o)
        {
            if (this is CircleCollider2D) return o.DistanceTo(Center) < Radius;
            if (o is CircleCollider2D) return DistanceTo(o.Center) < o.Radius;
            // Rotation is ignored, so boxes are always axis-aligned here, while Unity turns a box
            // collider with its transform.
            var d = Center - o.Center; var a = HalfSize; var b = o.HalfSize;
            return Math.Abs(d.x) < a.x + b.x && Math.Abs(d.y) < a.y + b.y;
        }

        // Distance along a ray at which a circle of radius r first touches this shape.
        internal float Cast(Vector2 origin, Vector2 dir, float r)
        {
            if (DistanceTo(origin) <= r) return 0;
            var c = Center; var o = origin - c;
            if (this is CircleCollider2D)
            {
                float R = Radius + r, b = o.x * dir.x + o.y * dir.y, q = o.sqrMagnitude - R * R, disc = b * b - q;
                return disc < 0 || -b - (float)Math.Sqrt(disc) < 0 ? float.PositiveInfinity : -b - (float)Math.Sqrt(disc);
            }
            var h = HalfSize + Vector2.one * r;
            float tmin = 0, tmax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? dir.x : dir.y, hi = i == 0 ? h.x : h.y;
                if (Math.Abs(di) < 1e-9f) { if (Math.Abs(oi) > hi) return float.PositiveInfinity; continue; }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin <= tmax ? tmin : float.PositiveInfinity;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
        internal override Vector2 HalfSize { get { var s = transform.lossyScale; return new Vector2(m_Size.x * Math.Abs(s.x), m_Size.y * Math.Abs(s.y)) / 2; } }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
        internal override float Radius { get { var s = transform.lossyScale; return m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    /// <summary>
    /// Carries only the other collider, while Unity's Collision2D also gives contact points,
    /// relative velocity and both rigidbodies.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.attachedRigidbody != null ? collider.attachedRigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        static List<Collider2D> Colliders(int mask) =>
            Host.LiveObjects().SelectMany(g => g.components.OfType<Collider2D>())
                .Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0).ToList();

        internal static void Simulate(float dt)
        {
            foreach (var rb in Host.LiveObjects().SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
                if (rb.simulated && !rb.destroyed) rb.Step(dt);
            var all = Colliders(~0);
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (!(ra != null && ra.simulated) && !(rb != null && rb.simulated)) continue;
                    if (ra != null && ra == rb) continue;
                    if (a.Overlaps(b)) now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            foreach (var pair in now)
            {
                bool was = contacts.ContainsKey(pair.Key);
                if (pair.Value) Both(pair.Key, was ? "OnTriggerStay2D" : "OnTriggerEnter2D", false);
                else if (!was) Both(pair.Key, "OnCollisionEnter2D", true);
            }
            foreach (var pair in contacts)
                if (!now.ContainsKey(pair.Key) && pair.Value) Both(pair.Key, "OnTriggerExit2D", false);
            contacts.Clear();
            foreach (var pair in now) contacts[pair.Key] = pair.Value;
        }

        static void Both((Collider2D a, Collider2D b) p, string message, bool collision)
        {
            Tell(p.a, p.b, message, collision);
            Tell(p.b, p.a, message, collision);
        }

        static void Tell(Collider2D self, Collider2D other, string message, bool collision)
        {
            if (!self.Usable) return;
            object arg = collision ? new Collision2D { collider = other } : (object)other;
            Host.Send(self.gameObject, message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Host.Send(rb.gameObject, message, arg);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).Where(c => c.DistanceTo(point) < radius || c.DistanceTo(point) == 0).ToArray();

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders(layerMask))
            {
                float d = dir == Vector2.zero ? (c.DistanceTo(origin) <= radius ? (c.Center - origin).magnitude : float.PositiveInfinity) : c.Cast(origin, dir, radius);
                if (d <= distance && d < float.PositiveInfinity) hits.Add(new RaycastHit2D { collider = c, distance = d });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            CircleCastAll(origin, radius, direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            CircleCast(origin, 0, direction, distance, layerMask);
    }
}
