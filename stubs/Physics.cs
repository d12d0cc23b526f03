// Stand-in for the Unity engine's physics: a Rigidbody falls, drags a little and is pushed out of
// solid boxes; a box that overlaps a trigger sends OnTriggerEnter and OnTriggerExit to the scripts of
// both objects. Every collider is an axis-aligned box taken from its transform.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        /// <summary>
        /// The box's size as a part of the transform's scale.
        /// </summary>
        public Vector3 size = Vector3.one;

        internal Vector3 Half => new Vector3(transform.localScale.x * size.x, transform.localScale.y * size.y, transform.localScale.z * size.z) * 0.5f;

        // How far this box reaches into the other along each axis; all positive means they overlap.
        internal Vector3 Depth(Collider other)
        {
            Vector3 gap = transform.position - other.transform.position, reach = Half + other.Half;
            return new Vector3(reach.x - System.Math.Abs(gap.x), reach.y - System.Math.Abs(gap.y), reach.z - System.Math.Abs(gap.z));
        }
    }

    public static class Physics
    {
        const float gravity = 9.81f, drag = 1f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Whether the ray meets a solid box within maxDistance. Boxes around the origin don't count.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 d = direction.normalized;
            foreach (var box in Engine.Live<Collider>().Where(c => !c.isTrigger))
            {
                Vector3 low = box.transform.position - box.Half, high = box.transform.position + box.Half;
                double near = 0, far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    inside &= origin[i] > low[i] && origin[i] < high[i];
                    if (d[i] == 0)
                    {
                        if (origin[i] < low[i] || origin[i] > high[i]) far = -1;
                        continue;
                    }
                    double a = (low[i] - origin[i]) / d[i], b = (high[i] - origin[i]) / d[i];
                    near = System.Math.Max(near, System.Math.Min(a, b));
                    far = System.Math.Min(far, System.Math.Max(a, b));
                }
                if (!inside && near <= far) return true;
            }
            return false;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var boxes = Engine.Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var body in Engine.Live<Rigidbody>())
            {
                body.velocity += Vector3.down * gravity * dt;
                body.velocity *= 1 - drag * dt;
                body.transform.position += body.velocity * dt;
                var own = body.GetComponent<Collider>();
                var others = boxes.Where(b => b.gameObject != body.gameObject).ToList();
                foreach (var box in others.Where(b => !b.isTrigger))
                {
                    Vector3 depth = own.Depth(box), side = own.transform.position - box.transform.position;
                    if (depth.x <= 0 || depth.y <= 0 || depth.z <= 0) continue;
                    // Out along the shallowest axis; motion into the box stops.
                    Vector3 push = depth.x < depth.y && depth.x < depth.z ? new Vector3(side.x < 0 ? -depth.x : depth.x, 0, 0)
                        : depth.y < depth.z ? new Vector3(0, side.y < 0 ? -depth.y : depth.y, 0)
                        : new Vector3(0, 0, side.z < 0 ? -depth.z : depth.z);
                    // Held up only where its centre is over the box: past an edge it drops.
                    if (push.y > 0 && (System.Math.Abs(side.x) > box.Half.x || System.Math.Abs(side.z) > box.Half.z)) continue;
                    body.transform.position += push;
                    Vector3 normal = push.normalized;
                    float into = Vector3.Dot(body.velocity, normal);
                    if (into < 0) body.velocity -= normal * into;
                }
                foreach (var box in others.Where(b => b.isTrigger || own.isTrigger))
                {
                    Vector3 depth = own.Depth(box);
                    if (depth.x > 0 && depth.y > 0 && depth.z > 0) now.Add((own, box));
                }
            }
            foreach (var pair in now.Except(touching).ToList()) Send("OnTriggerEnter", pair);
            foreach (var pair in touching.Except(now).ToList())
                if (pair.Item1 != null && pair.Item2 != null && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                    Send("OnTriggerExit", pair);
            touching = now;
        }

        static void Send(string message, (Collider, Collider) pair)
        {
            pair.Item1.gameObject.SendMessage(message, pair.Item2);
            pair.Item2.gameObject.SendMessage(message, pair.Item1);
        }
    }
}
