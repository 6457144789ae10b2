// Stand-in for Unity's 2D physics: each frame simulated bodies move by their velocity under gravity
// (-9.81 x gravityScale), AddForce changes velocity by force / mass x the fixed step 0.02, and when
// two box colliders start to overlap, OnTriggerEnter2D(other) goes to both sides where one is a
// trigger, else OnCollisionEnter2D(collision). Boxes are axis-aligned; bodies are not pushed apart.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool simulated = true;
        public bool isKinematic;

        public void AddForce(Vector2 force)
        {
            velocity = velocity + force * (0.02f / mass);
        }
    }

    public partial class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) {
                        return body;
                    }
                }
                return null;
            }
        }

        internal virtual Vector2 HalfSize { get { return Vector2.zero; } }
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 HalfSize {
            get {
                Vector3 s = transform.lossyScale;
                return new Vector2(System.Math.Abs(size.x * s.x) / 2, System.Math.Abs(size.y * s.y) / 2);
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public partial class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        internal static void Simulate(float dt)
        {
            List<GameObject> active = EngineHost.AllActive().ToList();
            foreach (Rigidbody2D body in active.SelectMany(g => g.GetComponents<Rigidbody2D>())) {
                if (!body.simulated) {
                    continue;
                }
                if (!body.isKinematic) {
                    body.velocity = body.velocity + new Vector2(0, -9.81f * body.gravityScale * dt);
                }
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
            }
            List<Collider2D> colliders = active.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null || !ra.simulated) && (rb == null || !rb.simulated) || ra == rb) {
                        continue;
                    }
                    Vector2 pa = a.transform.position + (Vector3)Vector2.Scale(a.offset, a.transform.lossyScale);
                    Vector2 pb = b.transform.position + (Vector3)Vector2.Scale(b.offset, b.transform.lossyScale);
                    Vector2 ha = a.HalfSize, hb = b.HalfSize;
                    if (System.Math.Abs(pa.x - pb.x) > ha.x + hb.x || System.Math.Abs(pa.y - pb.y) > ha.y + hb.y) {
                        continue;
                    }
                    KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
                    now.Add(pair);
                    if (touching.Contains(pair)) {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger) {
                        Send(a, "OnTriggerEnter2D", b);
                        Send(b, "OnTriggerEnter2D", a);
                    } else if (ra != null && !ra.isKinematic && ra.simulated || rb != null && !rb.isKinematic && rb.simulated) {
                        float left = System.Math.Max(pa.x - ha.x, pb.x - hb.x), right = System.Math.Min(pa.x + ha.x, pb.x + hb.x);
                        float bottom = System.Math.Max(pa.y - ha.y, pb.y - hb.y), top = System.Math.Min(pa.y + ha.y, pb.y + hb.y);
                        // One contact at the centre of the overlap box; Unity reports the actual
                        // contact points where the shapes meet.
                        Vector2 point = new Vector2((left + right) / 2, (bottom + top) / 2);
                        Send(a, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = new[] { new ContactPoint2D { point = point } } });
                        Send(b, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = new[] { new ContactPoint2D { point = point } } });
                    }
                }
            }
            // A pair that stops overlapping just drops out of the set: no OnTriggerExit2D or
            // OnCollisionExit2D is sent, and no Stay messages either, unlike Unity.
            touching = now;
        }

        /// <summary>To the collider's object and, when the body sits on a parent, to the body's object too.</summary>
        static void Send(Collider2D to, string message, object argument)
        {
            if (to.destroyed) {
                return;
            }
            to.gameObject.SendMessage(message, argument);
            Rigidbody2D body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) {
                body.gameObject.SendMessage(message, argument);
            }
        }
    }
}
