// Stand-in for the Unity engine, so the game's scripts run here: 2D boxes, bodies and joints,
// raycasts and trigger messages. There are no dynamics: bodies move only when code moves them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale { get; set; } = 1f;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

        /// <summary>
        /// The body is empty, so the torque is ignored and nothing turns, unlike Unity, which
        /// applies it to the body.
        /// </summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { }
    }

    public class WheelJoint2D : Behaviour
    {
        public JointMotor2D motor { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal virtual Vector2 Half => Vector2.zero;

        internal (Vector2 center, Vector2 ax, Vector2 ay, Vector2 half) Box()
        {
            Vector3 s = transform.lossyScale;
            Quaternion r = transform.rotation;
            return (transform.position, ((Vector2)(r * Vector3.right)).normalized, ((Vector2)(r * Vector3.up)).normalized,
                new Vector2(Math.Abs(Half.x * s.x), Math.Abs(Half.y * s.y)));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal override Vector2 Half => size / 2f;
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody ? rigidbody.transform : collider ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        internal const int IgnoreRaycastLayer = 2;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
            => RaycastAll(origin, direction, distance).FirstOrDefault();

        /// <summary>Boxes crossed by the segment, nearest first; a box holding the origin is hit there.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in World.Live<Collider2D>())
            {
                if (!c.enabled || c.gameObject.layer == IgnoreRaycastLayer) continue;
                var (center, ax, ay, half) = c.Box();
                Vector2 o = origin - center;
                float[] po = { Vector2.Dot(o, ax), Vector2.Dot(o, ay) }, pd = { Vector2.Dot(dir, ax), Vector2.Dot(dir, ay) }, h = { half.x, half.y };
                float near = 0, far = distance;
                for (int i = 0; i < 2 && near <= far; i++)
                {
                    if (Math.Abs(pd[i]) < 1e-7f)
                    {
                        if (Math.Abs(po[i]) > h[i]) far = -1;
                        continue;
                    }
                    float t1 = (-h[i] - po[i]) / pd[i], t2 = (h[i] - po[i]) / pd[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far) hits.Add(new RaycastHit2D { point = origin + dir * near, distance = near, collider = c });
            }
            return hits.OrderBy(hit => hit.distance).ToArray();
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var A = a.Box();
            var B = b.Box();
            foreach (Vector2 axis in new[] { A.ax, A.ay, B.ax, B.ay })
            {
                float ra = A.half.x * Math.Abs(Vector2.Dot(A.ax, axis)) + A.half.y * Math.Abs(Vector2.Dot(A.ay, axis));
                float rb = B.half.x * Math.Abs(Vector2.Dot(B.ax, axis)) + B.half.y * Math.Abs(Vector2.Dot(B.ay, axis));
                if (Math.Abs(Vector2.Dot(B.center - A.center, axis)) > ra + rb) return false;
            }
            return true;
        }

        /// <summary>After each physics step: a trigger box that starts to overlap another box gets
        /// OnTriggerEnter2D, then OnTriggerStay2D while it stays, when a body is on either side.</summary>
        internal static void Triggers()
        {
            List<Collider2D> colliders = World.Live<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D trigger in colliders.Where(c => c.isTrigger))
                foreach (Collider2D other in colliders)
                {
                    Rigidbody2D rbA = trigger.attachedRigidbody, rbB = other.attachedRigidbody;
                    if (other == trigger || (!rbA && !rbB) || rbA == rbB || !Overlap(trigger, other)) continue;
                    now.Add((trigger, other));
                }
            foreach (var (trigger, other) in now)
            {
                if (!trigger.isActiveAndEnabled || !other.isActiveAndEnabled) continue;
                string message = World.contacts.Contains((trigger, other)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                // Only scripts on the trigger's own object get the message. No OnTriggerExit2D is
                // sent when a pair stops overlapping, whereas Unity messages both objects in the
                // contact and sends the exit message.
                foreach (MonoBehaviour mb in trigger.GetComponents<MonoBehaviour>()) World.Send(mb, message, other);
            }
            World.contacts.Clear();
            World.contacts.UnionWith(now);
        }
    }
}
