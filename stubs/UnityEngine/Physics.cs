// Stand-in for the Unity engine: plain 2D physics of axis-aligned boxes, with the contact messages and
// the raycast the game scripts use. It is not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        internal Vector2 force;
        public void AddForce(Vector2 force) => this.force += force;
        internal bool Frees(int axis) => !isKinematic && (constraints & (axis == 0 ? RigidbodyConstraints2D.FreezePositionX : RigidbodyConstraints2D.FreezePositionY)) == 0;
    }

    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1), offset;
        public override Bounds bounds
        {
            get
            {
                var s = transform.localScale;
                var half = new Vector3(size.x * Math.Abs(s.x) / 2, size.y * Math.Abs(s.y) / 2, 0);
                var centre = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
                return new Bounds { min = centre - half, max = centre + half };
            }
        }
    }

    public struct ContactPoint2D { public Vector2 normal; }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        /// <summary>The project's layer names, which the host fills.</summary>
        public static readonly Dictionary<string, int> Names = new Dictionary<string, int>();
        public static int NameToLayer(string layerName) => Names.TryGetValue(layerName, out var l) ? l : -1;
    }

    public static class Physics2D
    {
        /// <summary>
        /// One fixed friction of 0.4 serves every contact, whereas Unity takes friction from the
        /// colliders' physics materials, whose default is also 0.4.
        /// </summary>
        const float gravity = -9.81f, touch = 1e-4f, friction = 0.4f;
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Makes two layers never touch (the project's collision settings).</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        static IEnumerable<Collider2D> Colliders() => Host.Live().SelectMany(g => g.components.OfType<Collider2D>()).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var d = direction.normalized;
            var best = new RaycastHit2D();
            float nearest = float.PositiveInfinity;
            if (d == Vector2.zero) return best;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                float enter = 0, exit = distance;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref enter, ref exit) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref enter, ref exit)) continue;
                if (enter < nearest) { nearest = enter; best = new RaycastHit2D { collider = c, point = origin + d * enter }; }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-7f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        internal static void Step(float dt)
        {
            foreach (var rb in Host.Live().Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null))
            {
                // Every body here has a mass of 1, so a force adds itself times the step time.
                if (!rb.isKinematic) rb.velocity += (rb.force + new Vector2(0, gravity * rb.gravityScale)) * dt;
                rb.force = Vector2.zero;
                if (!rb.Frees(0) && !rb.isKinematic) rb.velocity.x = 0;
                if (!rb.Frees(1) && !rb.isKinematic) rb.velocity.y = 0;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            var all = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.destroyed || b.destroyed || a.gameObject == b.gameObject) continue;
                    var ra = a.GetComponent<Rigidbody2D>();
                    var rb = b.GetComponent<Rigidbody2D>();
                    // Any pair with at least one body collides, including two kinematic bodies or
                    // a kinematic body and a bare collider, whereas Unity by default gives those
                    // pairs no collision messages and still reports their trigger contacts.
                    if (ra == null && rb == null || ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    float ox = Math.Min(ba.max.x, bb.max.x) - Math.Max(ba.min.x, bb.min.x);
                    float oy = Math.Min(ba.max.y, bb.max.y) - Math.Max(ba.min.y, bb.min.y);
                    if (ox < -touch || oy < -touch) continue;
                    bool first = !contacts.Contains((a, b));
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = first ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        Tell(a.gameObject, message, b);
                        Tell(b.gameObject, message, a);
                        continue;
                    }
                    int axis = ox < oy ? 0 : 1;
                    float side = axis == 0 ? (ba.min.x + ba.max.x) - (bb.min.x + bb.max.x) : (ba.min.y + ba.max.y) - (bb.min.y + bb.max.y);
                    var normal = axis == 0 ? new Vector2(side < 0 ? -1 : 1, 0) : new Vector2(0, side < 0 ? -1 : 1);
                    Separate(ra, rb, normal * Math.Max(0, axis == 0 ? ox : oy), axis);
                    if (first)
                    {
                        Tell(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } });
                        Tell(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, contacts = new[] { new ContactPoint2D { normal = normal * -1 } } });
                    }
                    Stop(ra, normal);
                    Stop(rb, normal * -1);
                    Rub(ra, rb, normal, dt);
                    Rub(rb, ra, normal * -1, dt);
                }
            // Pairs that stop touching simply drop out, so no OnCollisionStay2D, OnCollisionExit2D
            // or OnTriggerExit2D is ever sent, whereas Unity sends all three.
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Separate(Rigidbody2D a, Rigidbody2D b, Vector2 push, int axis)
        {
            bool fa = a != null && a.Frees(axis), fb = b != null && b.Frees(axis);
            if (fa) a.transform.position += (Vector3)(push * (fb ? 0.5f : 1f));
            if (fb) b.transform.position -= (Vector3)(push * (fa ? 0.5f : 1f));
        }

        static void Stop(Rigidbody2D body, Vector2 normal)
        {
            if (body == null || body.isKinematic || body.velocity.x * normal.x + body.velocity.y * normal.y >= 0) return;
            if (normal.x != 0) body.velocity.x = 0; else body.velocity.y = 0;
        }

        /// <summary>A body resting on a surface (the normal points up at it) loses horizontal speed
        /// relative to that surface, as the contact's friction would, never going past the surface's own.</summary>
        static void Rub(Rigidbody2D body, Rigidbody2D surface, Vector2 normal, float dt)
        {
            if (body == null || body.isKinematic || normal.y <= 0) return;
            float under = surface != null ? surface.velocity.x : 0, relative = body.velocity.x - under;
            body.velocity.x = under + Math.Sign(relative) * Math.Max(0, Math.Abs(relative) + friction * gravity * body.gravityScale * dt);
        }

        static void Tell(GameObject g, string message, object arg)
        {
            foreach (var s in g.components.OfType<MonoBehaviour>().ToList())
                if (!s.destroyed && s.started) s.Call(message, arg);
        }
    }
}
