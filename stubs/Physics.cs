// Stand-in for Unity's physics (UnityEngine): box colliders along the world axes, trigger messages
// between overlapping boxes, bodies that move by their velocity (no gravity), and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Min => transform.position + Vector3.Scale(center, transform.lossyScale) - Half;
        internal Vector3 Max => transform.position + Vector3.Scale(center, transform.lossyScale) + Half;
        Vector3 Half { get { var s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>A push over one physics step on a body of mass 1.</summary>
        public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    /// <summary>
    /// Only the collider and the normal are carried, while Unity's RaycastHit also reports the hit
    /// point, the distance and more.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 normal;
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>Bodies move; then each pair of boxes that overlap, one at least a trigger, is told Enter, Stay or Exit.</summary>
        internal static void Step()
        {
            foreach (var body in Engine.All<Rigidbody>().Where(b => !b.isKinematic))
                body.transform.position += body.velocity * Time.fixedDeltaTime;
            var boxes = Engine.All<BoxCollider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            // Any two enabled boxes on different objects are paired here when one of them is a
            // trigger. Unity sends trigger messages only when at least one of the two also has a
            // Rigidbody.
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].gameObject != boxes[j].gameObject && Overlap(boxes[i], boxes[j]))
                        now.Add((boxes[i], boxes[j]));
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Tell(pair, "OnTriggerExit");
            var before = contacts;
            contacts = now;
            foreach (var pair in now.ToList()) Tell(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            for (int i = 0; i < 3; i++)
                if (aMin[i] >= bMax[i] || bMin[i] >= aMax[i]) return false;
            return true;
        }

        static void Tell((BoxCollider a, BoxCollider b) pair, string message)
        {
            if (pair.a.gameObject) Engine.SendAll(pair.a.gameObject, message, pair.b);
            if (pair.b.gameObject) Engine.SendAll(pair.b.gameObject, message, pair.a);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);

        /// <summary>The nearest box in front of the origin; a box that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var d = direction.normalized;
            bool found = false;
            foreach (var box in Engine.All<BoxCollider>().Where(c => c.enabled))
            {
                Vector3 min = box.Min, max = box.Max;
                float near = 0, far = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) far = -1;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; axis = i; }
                    far = Math.Min(far, t2);
                }
                if (axis < 0 || near > far || near > maxDistance) continue;
                maxDistance = near;
                found = true;
                var normal = new Vector3();
                normal[axis] = -Math.Sign(d[axis]);
                hitInfo = new RaycastHit { collider = box, normal = normal };
            }
            return found;
        }
    }
}
