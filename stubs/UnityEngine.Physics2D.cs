// Plain stand-in for Unity's 2D physics (namespace UnityEngine): bodies move by their velocity, colliders
// are tested for overlap in pairs, and the trigger and collision messages are sent. No solver beyond a bounce.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        internal Vector2 force;

        public Vector2 velocity;
        public float mass = 1f;
        public bool isKinematic;

        public void AddForce(Vector2 force) { this.force += force; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D b = t.GetComponent<Rigidbody2D>();
                    if (b != null)
                        return b;
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }

        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        internal static void Simulate(float step)
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.activeInHierarchy)
                    continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Rigidbody2D b)
                    {
                        if (!b.isKinematic)
                            b.velocity += b.force * (step / b.mass);
                        b.force = Vector2.zero;
                        b.transform.position = (Vector2)b.transform.position + b.velocity * step;
                    }
                    else if (c is Collider2D col && col.enabled)
                        colliders.Add(col);
                }
            }

            int n = colliders.Count;
            Vector2[] centers = new Vector2[n];
            float[] reach = new float[n];
            for (int i = 0; i < n; i++)
            {
                centers[i] = colliders[i].transform.position;
                reach[i] = colliders[i] is CircleCollider2D circle ? Radius(circle) : Half((BoxCollider2D)colliders[i]).magnitude;
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D, Vector2)> began = new List<(Collider2D, Collider2D, Vector2)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    float dx = centers[i].x - centers[j].x, dy = centers[i].y - centers[j].y, r = reach[i] + reach[j];
                    if (dx * dx + dy * dy >= r * r || a.gameObject == (object)b.gameObject || !Overlap(a, b, out Vector2 normal))
                        continue;
                    now.Add((a, b));
                    if (!Engine.contacts.ContainsKey((a, b)))
                        began.Add((a, b, normal));
                }

            List<(Collider2D, Collider2D, bool)> ended = Engine.contacts.Where(p => !now.Contains(p.Key))
                .Select(p => (p.Key.Item1, p.Key.Item2, p.Value)).ToList();
            foreach (var (a, b, trigger) in ended)
            {
                Engine.contacts.Remove((a, b));
                Message(a, b, trigger, "Exit");
            }
            foreach (var (a, b, normal) in began)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Engine.contacts[(a, b)] = trigger;
                if (!trigger)
                {
                    Bounce(a.body, normal);
                    Bounce(b.body, -normal);
                }
                Message(a, b, trigger, "Enter");
            }
        }

        private static void Message(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (!self.gameObject.activeInHierarchy)
                    continue;
                object arg = trigger ? (object)other : new Collision2D { collider = other };
                Engine.Send(self.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", arg);
            }
        }

        // normal points from the other collider towards this body
        private static void Bounce(Rigidbody2D body, Vector2 normal)
        {
            if (body == null || body.isKinematic)
                return;
            float along = body.velocity.x * normal.x + body.velocity.y * normal.y;
            if (along < 0)
                body.velocity -= normal * (2 * along);
        }

        private static float Radius(CircleCollider2D c)
        {
            Vector3 s = c.transform.lossyScale;
            return c.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        private static Vector2 Half(BoxCollider2D c)
        {
            Vector3 s = c.transform.lossyScale;
            return new Vector2(c.size.x * Math.Abs(s.x) / 2, c.size.y * Math.Abs(s.y) / 2);
        }

        // normal: from b towards a
        private static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal)
        {
            Vector2 pa = a.transform.position, pb = b.transform.position;
            normal = Direction(pa - pb);
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return Vector2.Distance(pa, pb) < Radius(ca) + Radius(cb);
            if (a is CircleCollider2D c1 && b is BoxCollider2D b1)
                return CircleBox(c1, b1, out normal);
            if (a is BoxCollider2D b2 && b is CircleCollider2D c2)
            {
                bool hit = CircleBox(c2, b2, out normal);
                normal = -normal;
                return hit;
            }
            return BoxBox((BoxCollider2D)a, (BoxCollider2D)b);
        }

        private static Vector2 Direction(Vector2 v)
        {
            if (v.magnitude < 1e-5f)
                return new Vector2(0, 1);
            v.Normalize();
            return v;
        }

        // normal: from the box towards the circle
        private static bool CircleBox(CircleCollider2D c, BoxCollider2D box, out Vector2 normal)
        {
            float r = Radius(c);
            Vector2 half = Half(box);
            Quaternion rot = box.transform.rotation;
            Quaternion back = Quaternion.Euler(0, 0, -rot.angleZ);
            Vector2 local = back * (c.transform.position - box.transform.position);
            Vector2 closest = new Vector2(Math.Clamp(local.x, -half.x, half.x), Math.Clamp(local.y, -half.y, half.y));
            Vector2 d = local - closest;
            if (d.magnitude < 1e-5f)
                d = Math.Abs(half.x - Math.Abs(local.x)) < Math.Abs(half.y - Math.Abs(local.y))
                    ? new Vector2(Math.Sign(local.x) == 0 ? 1 : Math.Sign(local.x), 0)
                    : new Vector2(0, Math.Sign(local.y) == 0 ? 1 : Math.Sign(local.y));
            normal = Direction(rot * (Vector3)d);
            return r > 0 && half.x > 0 && half.y > 0 && (local - closest).magnitude < r;
        }

        private static bool BoxBox(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2[] ca = Corners(a), cb = Corners(b);
            if (ca == null || cb == null)
                return false;
            foreach (Vector2[] shape in new[] { ca, cb })
                for (int i = 0; i < 2; i++)
                {
                    Vector2 edge = shape[i + 1] - shape[i];
                    Vector2 axis = new Vector2(-edge.y, edge.x);
                    float aMin = ca.Min(p => p.x * axis.x + p.y * axis.y), aMax = ca.Max(p => p.x * axis.x + p.y * axis.y);
                    float bMin = cb.Min(p => p.x * axis.x + p.y * axis.y), bMax = cb.Max(p => p.x * axis.x + p.y * axis.y);
                    if (aMax <= bMin || bMax <= aMin)
                        return false;
                }
            return true;
        }

        private static Vector2[] Corners(BoxCollider2D box)
        {
            Vector2 half = Half(box);
            if (half.x <= 0 || half.y <= 0)
                return null;
            Quaternion rot = box.transform.rotation;
            Vector2 c = box.transform.position;
            return new[] { new Vector2(-half.x, -half.y), new Vector2(half.x, -half.y), new Vector2(half.x, half.y), new Vector2(-half.x, half.y) }
                .Select(p => c + (Vector2)(rot * (Vector3)p)).ToArray();
        }
    }
}
