// Stand-in for the Unity engine's physics: bodies that move by MovePosition and by their velocity,
// box colliders, rays, spheres, and the trigger and collision messages of each physics step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1;
        internal Vector3 velocity;
        internal Vector3? target;

        // The body goes there in the next physics step.
        public void MovePosition(Vector3 position) => target = position;

        // A push away from the point, weaker with distance and none past the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var away = transform.position - explosionPosition;
            if (away.magnitude > explosionRadius) return;
            velocity += away.normalized * explosionForce * (1 - away.magnitude / explosionRadius) * Time.fixedDeltaTime / mass;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        // The world box that the collider covers.
        internal abstract void Box(out Vector3 min, out Vector3 max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        // The bounds of the box's corners through the transform.
        internal override void Box(out Vector3 min, out Vector3 max)
        {
            // Rays, overlaps and contacts in this stub all test these axis-aligned bounds of the
            // corners, so a rotated box reaches further than in Unity, which tests the oriented
            // box itself.
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f));
                var p = transform.TransformPoint(center + corner);
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class LayerMask
    {
        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(n => System.Array.IndexOf(Host.layers, n)).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static T[] Live<T>() => Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        // The nearest collider that the ray enters within maxDistance; one it starts inside is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (var c in Live<Collider>())
            {
                c.Box(out var min, out var max);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int a = 0; a < 3; a++)
                {
                    float o = ray.origin[a], d = ray.direction[a];
                    if (d == 0)
                    {
                        if (o < min[a] || o > max[a]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (min[a] - o) / d, t2 = (max[a] - o) / d;
                    near = System.MathF.Max(near, System.MathF.Min(t1, t2));
                    far = System.MathF.Min(far, System.MathF.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near <= maxDistance)
                {
                    maxDistance = near;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * near };
                }
            }
            return hitInfo.collider;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            Live<Collider>().Where(c =>
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) return false;
                c.Box(out var min, out var max);
                return Vector3.Distance(Vector3.Max(min, Vector3.Min(max, position)), position) <= radius;
            }).ToArray();

        static Rigidbody Body(Collider c)
        {
            for (var t = c.transform; t; t = t.parent)
                if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
            return null;
        }

        // Moves the bodies, then sends OnTriggerEnter, OnTriggerExit and OnCollisionEnter to both
        // objects of each pair that starts or stops overlapping: a pair counts when one of the two
        // has a body, and two non-triggers only when one body is not kinematic.
        internal static void Step()
        {
            foreach (var rb in Live<Rigidbody>())
            {
                if (rb.target is Vector3 p) rb.transform.position = p;
                rb.target = null;
                // Only MovePosition and velocity move a body here: there is no gravity, drag or
                // push-back between solid colliders, unlike Unity, where useGravity starts true
                // and such colliders block each other.
                if (!rb.isKinematic) rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            var all = Live<Collider>();
            var boxes = all.Select(c => { c.Box(out var min, out var max); return (min, max); }).ToArray();
            var bodies = all.Select(Body).ToArray();
            var live = new HashSet<Collider>(all);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    if (bodies[i] == bodies[j] || !Overlap(boxes[i], boxes[j])) continue;
                    bool trigger = all[i].isTrigger || all[j].isTrigger;
                    if (!trigger && !(bodies[i] && !bodies[i].isKinematic) && !(bodies[j] && !bodies[j].isKinematic)) continue;
                    now.Add((all[i], all[j]));
                    // Unity hands OnCollisionEnter a Collision and also sends OnCollisionExit and
                    // the Stay messages; this stub hands over the other Collider and sends none of
                    // those.
                    if (!touching.Contains((all[i], all[j]))) Send(all[i], all[j], trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && live.Contains(a) && live.Contains(b) && (a.isTrigger || b.isTrigger)) Send(a, b, "OnTriggerExit");
            touching = now;
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            for (int i = 0; i < 3; i++)
                if (a.max[i] <= b.min[i] || b.max[i] <= a.min[i]) return false;
            return true;
        }

        static void Send(Collider a, Collider b, string message)
        {
            a.gameObject.SendMessage(message, b);
            b.gameObject.SendMessage(message, a);
        }

        internal static void Clear() => touching.Clear();
    }
}
