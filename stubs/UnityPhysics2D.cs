// Stand-in for the Unity engine (not Unity itself): plain 2D physics. Bodies move by their
// velocity; circles and axis-aligned boxes that begin to touch both get OnCollisionEnter2D at the
// velocities they met with, then bodies are pushed out and lose their speed into what they touch.
// An object that a script has destroyed this frame touches nothing more.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        /// <summary>The transform's z angle in degrees.</summary>
        public float rotation
        {
            get { return transform.rotation.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }
    }

    public abstract class Collider2D : Component
    {
        /// <summary>A trigger takes taps but is no obstacle.</summary>
        public bool isTrigger;

        public bool OverlapPoint(Vector2 point)
        {
            var offset = point - At;
            var half = HalfSize;
            // Boxes stay axis-aligned whatever the transform's rotation, unlike Unity, whose box
            // colliders turn with their object.
            return this is CircleCollider2D ? offset.magnitude <= half.x : Math.Abs(offset.x) <= half.x && Math.Abs(offset.y) <= half.y;
        }

        internal Vector2 At
        {
            get { return transform.position; }
        }

        internal abstract Vector2 HalfSize { get; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>The radius scaled by the transform, in both fields.</summary>
        internal override Vector2 HalfSize
        {
            get
            {
                var scale = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
                return new Vector2(r, r);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 HalfSize
        {
            get
            {
                var scale = transform.lossyScale;
                return new Vector2(size.x * Math.Abs(scale.x) / 2f, size.y * Math.Abs(scale.y) / 2f);
            }
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        /// <summary>The other object.</summary>
        public GameObject gameObject { get; }
    }

    public static class Physics2D
    {
        private const float TouchSlop = 0.01f;

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        private static HashSet<(int, int)> _touching = new HashSet<(int, int)>();

        internal static void Simulate(float seconds)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity += gravity * body.gravityScale * seconds;
                body.transform.position += (Vector3)(body.velocity * seconds);
            }
            // Triggers are left out entirely, so no OnTriggerEnter2D is ever sent, unlike Unity.
            var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => !c.isTrigger).ToList();
            var contacts = new List<(Collider2D a, Collider2D b, Vector2 normal, float depth)>();
            var touching = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (a.gameObject != b.gameObject && (Body(a) || Body(b)) && Contact(a, b, out var normal, out float depth))
                    {
                        contacts.Add((a, b, normal, depth));
                        touching.Add((a.GetInstanceID(), b.GetInstanceID()));
                    }
                }
            }
            foreach (var contact in contacts.Where(c => !_touching.Contains((c.a.GetInstanceID(), c.b.GetInstanceID()))))
            {
                if (Engine.Destroying(contact.a.gameObject) || Engine.Destroying(contact.b.gameObject))
                {
                    continue;
                }
                Engine.Send(contact.a.gameObject, "OnCollisionEnter2D", new Collision2D(contact.b.gameObject));
                Engine.Send(contact.b.gameObject, "OnCollisionEnter2D", new Collision2D(contact.a.gameObject));
            }
            _touching = touching;
            foreach (var (a, b, normal, depth) in contacts.Where(c => c.depth > 0f))
            {
                var bodyA = Body(a);
                var bodyB = Body(b);
                // Two bodies share the push-out evenly whatever their size, since this stub has no
                // mass, unlike Unity.
                float shareA = bodyB ? (bodyA ? 0.5f : 0f) : 1f;
                Separate(bodyA, normal * -1f, depth * shareA);
                Separate(bodyB, normal, depth * (1f - shareA));
            }
        }

        private static Rigidbody2D Body(Collider2D collider)
        {
            // Only a body on the collider's own object counts; Unity also attaches a collider to a
            // Rigidbody2D on a parent.
            return collider.GetComponent<Rigidbody2D>();
        }

        /// <summary>Moves the body out along the direction and takes away its speed against it.</summary>
        private static void Separate(Rigidbody2D body, Vector2 outward, float distance)
        {
            if (!body)
            {
                return;
            }
            body.transform.position += (Vector3)(outward * distance);
            // Only the speed into the surface is removed, with no friction or bounce, whereas
            // Unity also applies the physics material's friction.
            float into = -Vector2.Dot(body.velocity, outward);
            if (into > 0f)
            {
                body.velocity += outward * into;
            }
        }

        /// <summary>Whether two colliders touch, with the normal from a to b and how deep they overlap.</summary>
        internal static bool Contact(Collider2D a, Collider2D b, out Vector2 normal, out float depth)
        {
            if (a is CircleCollider2D && b is CircleCollider2D)
            {
                var between = b.At - a.At;
                float distance = between.magnitude;
                normal = distance > 1e-6f ? between / distance : Vector2.up;
                depth = a.HalfSize.x + b.HalfSize.x - distance;
            }
            else if (b is CircleCollider2D)
            {
                depth = CircleInBox(b, a, out normal);
                normal = -normal;
            }
            else if (a is CircleCollider2D)
            {
                depth = CircleInBox(a, b, out normal);
            }
            else
            {
                var between = b.At - a.At;
                float overlapX = a.HalfSize.x + b.HalfSize.x - Math.Abs(between.x);
                float overlapY = a.HalfSize.y + b.HalfSize.y - Math.Abs(between.y);
                bool alongX = overlapX < overlapY;
                normal = alongX ? new Vector2(Math.Sign(between.x) >= 0 ? 1f : -1f, 0f) : new Vector2(0f, Math.Sign(between.y) >= 0 ? 1f : -1f);
                depth = Math.Min(overlapX, overlapY);
            }
            return depth > -TouchSlop;
        }

        /// <summary>How deep a circle is in a box, with the normal from the circle to the box.</summary>
        private static float CircleInBox(Collider2D circle, Collider2D box, out Vector2 normal)
        {
            float radius = circle.HalfSize.x;
            var local = circle.At - box.At;
            var half = box.HalfSize;
            var closest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
            var outside = local - closest;
            float distance = outside.magnitude;
            if (distance > 1e-6f)
            {
                normal = outside / -distance;
                return radius - distance;
            }
            float toSide = half.x - Math.Abs(local.x);
            float toEnd = half.y - Math.Abs(local.y);
            normal = toSide < toEnd ? new Vector2(local.x < 0f ? 1f : -1f, 0f) : new Vector2(0f, local.y < 0f ? 1f : -1f);
            return radius + Math.Min(toSide, toEnd);
        }
    }
}
