// Stand-in for Unity's 2D physics (box-shaped trigger colliders, Rigidbody2D velocity and gravity,
// OnTriggerEnter2D, point raycasts) and the one 3D raycast the mouse-aiming example uses.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 Size => Vector2.zero;

        /// <summary>
        /// Bounds are an axis-aligned box around the transform's position that ignores rotation and
        /// any collider offset, whereas Unity's 2D colliders rotate with the object.
        /// </summary>
        internal (Vector2 min, Vector2 max) Bounds()
        {
            Vector3 s = transform.lossyScale, c = transform.position;
            Vector2 half = new Vector2(Mathf.Abs(Size.x * s.x), Mathf.Abs(Size.y * s.y)) / 2;
            return ((Vector2)c - half, (Vector2)c + half);
        }

        internal bool Contains(Vector2 p) { var b = Bounds(); return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    /// <summary>Treated as the box around its points.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };
        internal override Vector2 Size => new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y));
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { colliders.Clear(); touching.Clear(); gravity = new Vector2(0, -9.81f); }

        static IEnumerable<Collider2D> Live() =>
            colliders.Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && Engine.IsLive(c.gameObject)).ToList();

        /// <summary>
        /// Only tests whether origin lies inside a collider, so direction is ignored and nothing
        /// further along the ray is found, whereas Unity casts the ray along direction.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = Live().FirstOrDefault(c => c.Contains(origin));
            return new RaycastHit2D { collider = hit, point = origin };
        }

        internal static void Step(float dt)
        {
            var live = Live().Select(c => (c, rb: c.attachedRigidbody)).ToList();
            foreach (var rb in live.Select(l => l.rb).Where(Moving).Distinct())
            {
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * rb.gravityScale * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var (a, ra) = live[i];
                    var (b, rb) = live[j];
                    // Only trigger overlaps are reported, and only on entry: there is no collision
                    // response and no OnCollisionEnter2D, OnTriggerStay2D or OnTriggerExit2D as in
                    // Unity.
                    if (!(a.isTrigger || b.isTrigger) || !Moving(ra) && !Moving(rb) || ra != null && ra == rb) continue;
                    var (amin, amax) = a.Bounds();
                    var (bmin, bmax) = b.Bounds();
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (!a.destroyed && !b.destroyed) Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                    if (!a.destroyed && !b.destroyed) Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        static bool Moving(Rigidbody2D rb) => rb != null && rb.bodyType != RigidbodyType2D.Static;
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        internal static readonly List<Collider> colliders = new List<Collider>();

        /// <summary>The first box (axis-aligned, in world space) the segment from origin along direction meets.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var box in colliders.OfType<BoxCollider>().Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && Engine.IsLive(c.gameObject)))
            {
                Vector3 c = box.transform.TransformPoint(box.center), h = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
                float enter = 0, exit = maxDistance;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
                    float lo = (axis == 0 ? c.x - h.x : axis == 1 ? c.y - h.y : c.z - h.z), hi = (axis == 0 ? c.x + h.x : axis == 1 ? c.y + h.y : c.z + h.z);
                    if (Mathf.Abs(d) < 1e-6f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = Mathf.Max(enter, Mathf.Min(t1, t2));
                    exit = Mathf.Min(exit, Mathf.Max(t1, t2));
                    miss = enter > exit;
                }
                // A box that contains the origin is hit at distance 0, whereas Unity's Raycast
                // does not detect colliders that the origin starts inside.
                if (!miss && enter < best) { best = enter; hitInfo = new RaycastHit { point = origin + direction * enter, collider = box }; }
            }
            return best < float.MaxValue;
        }
    }
}
