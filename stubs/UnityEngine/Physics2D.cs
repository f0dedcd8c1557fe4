// Stand-in for the Unity engine's 2D physics (Rigidbody2D, Collider2D, BoxCollider2D,
// PolygonCollider2D, Collision2D): gravity, AddForce, every collider an axis-aligned box, solid
// boxes stop a moving body, contact and trigger messages once per entry. Not a physics engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Nothing in this stub reads rotation, so every collider stays an axis-aligned box; in
        /// Unity the body turns and its colliders turn with it.
        /// </summary>
        public float rotation;
        public bool isKinematic;
        public float mass = 1f;
        public float gravityScale = 1f;

        public void AddForce(Vector2 force)
        {
            velocity = velocity + force / mass * Engine.frameTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        public bool isTrigger;

        public bool IsTouching(Collider2D other)
        {
            return Physics2D.overlap(this, other, -Physics2D.touchGap);
        }

        internal Vector2 min
        {
            get { return (Vector2)transform.position + offset - size / 2; }
        }

        internal Vector2 max
        {
            get { return (Vector2)transform.position + offset + size / 2; }
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    /// <summary>
    /// Collides as the inherited box built from size and offset, not as the polygon's points as in
    /// Unity.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal const float touchGap = 0.001f;
        private const float depth = 0.0001f;
        private static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();
        private static HashSet<Tuple<Collider2D, Collider2D>> triggers = new HashSet<Tuple<Collider2D, Collider2D>>();

        // True when the boxes overlap deeper than the given margin (a negative margin: within it).
        internal static bool overlap(Collider2D a, Collider2D b, float margin)
        {
            Vector2 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
            return aMin.x < bMax.x - margin && aMax.x > bMin.x + margin && aMin.y < bMax.y - margin && aMax.y > bMin.y + margin;
        }

        internal static void step(float dt)
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject g in Engine.objects)
            {
                foreach (Component c in g.components)
                {
                    if (c is Collider2D && ((Collider2D)c).enabled && g.activeInHierarchy)
                    {
                        colliders.Add((Collider2D)c);
                    }
                }
            }
            List<Collider2D> solids = colliders.FindAll(c => !c.isTrigger);
            List<Collider2D> bodies = colliders.FindAll(c => c.GetComponent<Rigidbody2D>() != null);
            foreach (Collider2D own in bodies)
            {
                Rigidbody2D body = own.GetComponent<Rigidbody2D>();
                if (!body.isKinematic)
                {
                    body.velocity = body.velocity + gravity * body.gravityScale * dt;
                    move(body, own, solids, 0, body.velocity.x * dt);
                    move(body, own, solids, 1, body.velocity.y * dt);
                }
            }
            contacts = enter(contacts, bodies, solids, -touchGap, "OnCollisionEnter2D", other => new Collision2D { gameObject = other.gameObject });
            // Trigger pairs are drawn from all enabled colliders, so OnTriggerEnter2D is sent even
            // when neither side has a Rigidbody2D, unlike Unity, which needs one on at least one
            // side.
            triggers = enter(triggers, colliders, colliders.FindAll(c => c.isTrigger), depth, "OnTriggerEnter2D", other => other);
        }

        // Moves the body along one axis and stops it at the surface of the first solid box it enters.
        private static void move(Rigidbody2D body, Collider2D own, List<Collider2D> solids, int axis, float distance)
        {
            Vector3 p = body.transform.position;
            p[axis] += distance;
            body.transform.position = p;
            foreach (Collider2D solid in solids)
            {
                if (solid.gameObject != own.gameObject && overlap(own, solid, depth))
                {
                    p[axis] += distance > 0 ? solid.min[axis] - own.max[axis] : solid.max[axis] - own.min[axis];
                    body.transform.position = p;
                    Vector2 v = body.velocity;
                    v[axis] = 0;
                    body.velocity = v;
                }
            }
        }

        // Sends the message to both sides of each pair that meets now and did not meet last frame.
        private static HashSet<Tuple<Collider2D, Collider2D>> enter(HashSet<Tuple<Collider2D, Collider2D>> before, List<Collider2D> movers, List<Collider2D> others, float margin, string messageName, Func<Collider2D, object> argument)
        {
            HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
            foreach (Collider2D a in movers)
            {
                foreach (Collider2D b in others)
                {
                    Tuple<Collider2D, Collider2D> pair = a.GetHashCode() < b.GetHashCode() ? Tuple.Create(a, b) : Tuple.Create(b, a);
                    if (a.gameObject != b.gameObject && !now.Contains(pair) && overlap(a, b, margin))
                    {
                        now.Add(pair);
                        if (!before.Contains(pair))
                        {
                            Engine.message(a.gameObject, messageName, argument(b));
                            Engine.message(b.gameObject, messageName, argument(a));
                        }
                    }
                }
            }
            return now;
        }
    }
}
