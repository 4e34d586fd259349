// A plain stand-in for the Unity engine's 2D physics, not its code: boxes, gravity, push-out, and the
// trigger and collision messages the scripts answer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        Vector2? moveTo;

        public void MovePosition(Vector2 position) => moveTo = position;

        public void AddForce(Vector2 force) => velocity += new Vector2(force.x * Time.deltaTime, force.y * Time.deltaTime);

        internal void Move()
        {
            if (moveTo.HasValue) transform.position = moveTo.Value;
            else
            {
                velocity.y -= 9.81f * gravityScale * Time.deltaTime;
                transform.position = transform.position + new Vector3(velocity.x * Time.deltaTime, velocity.y * Time.deltaTime);
            }
            moveTo = null;
        }
    }

    /// <summary>A box of <see cref="size"/> times the object's scale, round its position.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Vector2 extent => new Vector2(size.x * Math.Abs(transform.localScale.x), size.y * Math.Abs(transform.localScale.y));
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            var live = Engine.objects.Where(o => o.activeInHierarchy).ToList();
            foreach (var body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null)) body.Move();
            var colliders = live.SelectMany(o => o.components.OfType<Collider2D>()).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.GetComponent<Rigidbody2D>(), rb = b.GetComponent<Rigidbody2D>();
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    float ox = (a.extent.x + b.extent.x) / 2 - Math.Abs(pa.x - pb.x), oy = (a.extent.y + b.extent.y) / 2 - Math.Abs(pa.y - pb.y);
                    if (a.gameObject == b.gameObject || (ra == null && rb == null) || ox <= 0 || oy <= 0) continue;
                    bool met = !touching.Contains((a, b));
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = met ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        Engine.Send(a.gameObject, message, b);
                        Engine.Send(b.gameObject, message, a);
                        continue;
                    }
                    // Only OnCollisionEnter2D is sent; Unity also sends OnCollisionStay2D and
                    // OnCollisionExit2D.
                    if (met)
                    {
                        Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                    // A body overlapping another body is never pushed out, unlike Unity, where two
                    // dynamic bodies collide and separate.
                    if (ra == null) PushOut(rb, pb, pa, ox, oy);
                    if (rb == null) PushOut(ra, pa, pb, ox, oy);
                }
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                Engine.Send(b.gameObject, "OnTriggerExit2D", a);
            }
            touching = now;
        }

        /// <summary>Puts a body back out of a collider with no body the shorter way; one standing on it slows by friction.</summary>
        static void PushOut(Rigidbody2D body, Vector3 p, Vector3 other, float ox, float oy)
        {
            if (oy < ox)
            {
                bool above = p.y > other.y;
                p.y += above ? oy : -oy;
                body.velocity.y = 0;
                float friction = 0.4f * 9.81f * Time.deltaTime;
                if (above) body.velocity.x = Math.Abs(body.velocity.x) <= friction ? 0 : body.velocity.x - Math.Sign(body.velocity.x) * friction;
            }
            else
            {
                p.x += p.x > other.x ? ox : -ox;
                body.velocity.x = 0;
            }
            body.transform.position = p;
        }
    }
}
