// Stand-in for Unity's 2D physics: axis-aligned box colliders, bodies with gravity and forces that
// stop against static colliders, contact messages and circle queries. No rotation, friction or bounce.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            // Only a Rigidbody2D on the collider's own object is found. Unity also attaches a
            // collider to a Rigidbody2D on a parent object.
            get { return GetComponent<Rigidbody2D>(); }
        }

        internal virtual Vector2 Extents
        {
            get { return new Vector2(0f, 0f); }
        }

        internal Vector2 Center
        {
            get { return (Vector2)transform.position + offset; }
        }

        internal bool Live
        {
            get { return this && enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// How far the boxes reach into each other on x and on y; both positive when they overlap.
        /// </summary>
        internal Vector2 Overlap(Collider2D other)
        {
            Vector2 gap = Center - other.Center;
            return new Vector2(Extents.x + other.Extents.x - Mathf.Abs(gap.x), Extents.y + other.Extents.y - Mathf.Abs(gap.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Extents
        {
            get { return size * 0.5f; }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;

        internal Vector2 mForce;

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                mForce += force;
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Vector2 relativeVelocity;
    }

    public static class Physics2D
    {
        public const float Gravity = -9.81f;
        const float Touching = 0.002f;

        static HashSet<long> sContacts = new HashSet<long>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return InCircle(point, radius).FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return InCircle(point, radius).ToArray();
        }

        static IEnumerable<Collider2D> InCircle(Vector2 point, float radius)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).Where(c =>
            {
                Vector2 gap = point - c.Center;
                Vector2 outside = new Vector2(Mathf.Abs(gap.x) - c.Extents.x, Mathf.Abs(gap.y) - c.Extents.y);
                outside = new Vector2(outside.x > 0f ? outside.x : 0f, outside.y > 0f ? outside.y : 0f);
                return outside.sqrMagnitude <= radius * radius;
            });
        }

        /// <summary>
        /// One physics step: forces and gravity, moves stopped by static colliders, then the contact
        /// messages of pairs that began to touch.
        /// </summary>
        internal static void Simulate(float step)
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            Collider2D[] walls = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToArray();
            Dictionary<Rigidbody2D, Vector2> before = new Dictionary<Rigidbody2D, Vector2>();

            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                before[body] = body.velocity;
                // A kinematic body keeps its place here and ignores its velocity. A kinematic
                // Rigidbody2D in Unity still moves by its velocity, just without gravity or
                // forces.
                if (body.isKinematic)
                {
                    continue;
                }
                body.velocity += (body.mForce / body.mass + new Vector2(0f, Gravity * body.gravityScale)) * step;
                body.mForce = new Vector2(0f, 0f);
                Collider2D own = body.GetComponent<Collider2D>();
                Collider2D[] blocking = own != null && own.enabled && !own.isTrigger ? walls : new Collider2D[0];
                Move(body, own, blocking, true, step);
                Move(body, own, blocking, false, step);
            }

            HashSet<long> contacts = new HashSet<long>();
            Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = 0; j < colliders.Length && bodies[i] != null; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    Vector2 overlap = a.Overlap(b);
                    if ((bodies[j] != null && j <= i) || a.gameObject == b.gameObject || overlap.x < -Touching || overlap.y < -Touching)
                    {
                        continue;
                    }
                    long key = ((long)a.mId << 32) | (uint)b.mId;
                    contacts.Add(key);
                    if (!sContacts.Contains(key) && a.Live && b.Live)
                    {
                        Vector2 relative = Velocity(bodies[i], before) - Velocity(bodies[j], before);
                        Touch(a, b, relative);
                        Touch(b, a, relative * -1f);
                    }
                }
            }
            sContacts = contacts;
        }

        static Vector2 Velocity(Rigidbody2D body, Dictionary<Rigidbody2D, Vector2> before)
        {
            return body == null ? new Vector2(0f, 0f) : before[body];
        }

        /// <summary>
        /// Only the Enter messages are sent. Unity also sends the Stay and Exit messages of
        /// collisions and triggers.
        /// </summary>
        static void Touch(Collider2D self, Collider2D other, Vector2 relative)
        {
            if (!self.Live)
            {
                return;
            }
            if (self.isTrigger || other.isTrigger)
            {
                self.gameObject.SendMessage("OnTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                Collision2D collision = new Collision2D { gameObject = other.gameObject, relativeVelocity = relative };
                self.gameObject.SendMessage("OnCollisionEnter2D", collision, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// Moves along one axis; a static box in the way puts the body against its face and stops it.
        /// </summary>
        static void Move(Rigidbody2D body, Collider2D own, Collider2D[] walls, bool vertical, float step)
        {
            Vector3 position = body.transform.position;
            float speed = vertical ? body.velocity.y : body.velocity.x;
            if (vertical)
            {
                position.y += speed * step;
            }
            else
            {
                position.x += speed * step;
            }
            body.transform.position = position;
            if (speed == 0f || walls.Length == 0)
            {
                return;
            }
            foreach (Collider2D wall in walls.Where(w => w.Live))
            {
                Vector2 overlap = own.Overlap(wall);
                if (overlap.x <= 1e-4f || overlap.y <= 1e-4f)
                {
                    continue;
                }
                float reach = (vertical ? own.Extents.y + wall.Extents.y : own.Extents.x + wall.Extents.x) * (speed > 0f ? -1f : 1f);
                position = body.transform.position;
                if (vertical)
                {
                    position.y = wall.Center.y + reach - own.offset.y;
                    body.velocity = new Vector2(body.velocity.x, 0f);
                }
                else
                {
                    position.x = wall.Center.x + reach - own.offset.x;
                    body.velocity = new Vector2(0f, body.velocity.y);
                }
                body.transform.position = position;
                return;
            }
        }
    }
}
