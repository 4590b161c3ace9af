// Stand-in for the game engine: plain 2D physics. Bodies move by their velocity and gravity, boxes
// that meet report it once, and solid boxes push moving bodies out and bounce them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
    }

    public class PhysicsMaterial2D
    {
        public float bounciness;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 Center { get { return transform.position + Vector3.Scale(offset, transform.lossyScale); } }
        internal Vector2 Half
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale); return new Vector2(Math.Abs(s.x), Math.Abs(s.y)) / 2; }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "Player", "Balls", "Target", "Collectibles" };

        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                if (!body.isKinematic) body.velocity += gravity * body.gravityScale * dt;
                body.position += body.velocity * dt;
            }
            List<BoxCollider2D> boxes = Live<BoxCollider2D>().Where(b => b.enabled).ToList();
            contacts.RemoveWhere(p => !boxes.Contains(p.Item1) || !boxes.Contains(p.Item2));
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    Meet(boxes[i], boxes[j]);
        }

        static IEnumerable<T> Live<T>()
        {
            return EngineLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();
        }

        static void Meet(BoxCollider2D a, BoxCollider2D b)
        {
            Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
            if (bodyA == null && bodyB == null || a.gameObject == b.gameObject) return;
            Vector2 d = b.Center - a.Center, reach = a.Half + b.Half;
            float depthX = reach.x - Math.Abs(d.x), depthY = reach.y - Math.Abs(d.y);
            bool trigger = a.isTrigger || b.isTrigger;
            if (depthX < (trigger ? 1e-4f : -1e-4f) || depthY < (trigger ? 1e-4f : -1e-4f))
            {
                contacts.Remove((a, b));
                return;
            }
            bool first = contacts.Add((a, b));
            if (trigger)
            {
                if (!first) return;
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
                return;
            }
            float bounce = Math.Max(a.sharedMaterial == null ? 0 : a.sharedMaterial.bounciness, b.sharedMaterial == null ? 0 : b.sharedMaterial.bounciness);
            bool alongX = depthX < depthY;
            int movers = (Moves(bodyA) ? 1 : 0) + (Moves(bodyB) ? 1 : 0);
            PushOut(bodyA, alongX, -(alongX ? d.x : d.y), Math.Max(0, alongX ? depthX : depthY) / movers, bounce);
            PushOut(bodyB, alongX, alongX ? d.x : d.y, Math.Max(0, alongX ? depthX : depthY) / movers, bounce);
            if (!first) return;
            a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
            b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
        }

        static bool Moves(Rigidbody2D body) { return body != null && !body.isKinematic; }

        /// <summary>Moves the body out along the axis, away from the other, and turns its speed there.</summary>
        static void PushOut(Rigidbody2D body, bool alongX, float away, float depth, float bounce)
        {
            if (!Moves(body)) return;
            float sign = away >= 0 ? 1 : -1;
            Vector2 v = body.velocity;
            if (alongX)
            {
                body.position += new Vector2(sign * depth, 0);
                if (v.x * sign < 0) v.x = -v.x * bounce;
            }
            else
            {
                body.position += new Vector2(0, sign * depth);
                if (v.y * sign < 0) v.y = -v.y * bounce;
            }
            body.velocity = v;
        }
    }
}
