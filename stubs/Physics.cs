// Stand-in for Unity's API, written for this project's scripts (not the engine):
// plain physics of spheres resting on the ground plane y = 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Treats every collider as a sphere of its radius around its transform's position, unlike
    /// Unity's varied shapes. Raycast and Linecast measure hits against those spheres only from
    /// outside. Step lets rigidbodies fall and rest with their lowest point on y = 0, then sends
    /// OnTriggerEnter to both objects for each new overlap.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;

        public bool isTrigger { get; set; }

        internal bool Holds(Vector3 point) => Vector3.Distance(point, transform.position) < radius;

        // How far along the ray its sphere is met from outside, or -1.
        internal float Hit(Vector3 origin, Vector3 direction)
        {
            Vector3 m = origin - transform.position;
            float b = Vector3.Dot(m, direction);
            float c = Vector3.Dot(m, m) - radius * radius;
            float t = -b - (float)Math.Sqrt(Math.Max(b * b - c, 0));
            return c > 0 && b * b >= c && t >= 0 ? t : -1;
        }
    }

    public sealed class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            isGrounded = position.y <= 0;
            position.y = Math.Max(position.y, 0);
            transform.position = position;
        }
    }

    public sealed class Rigidbody : Component
    {
        public bool useGravity = true;

        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;

        internal void Step()
        {
            if (useGravity)
            {
                velocity.y -= 9.81f * Time.deltaTime;
            }
            Vector3 position = transform.position + velocity * Time.deltaTime;
            float ground = GetComponent<Collider>()?.radius ?? 0;
            if (position.y < ground)
            {
                position.y = ground;
                velocity.y = 0;
            }
            transform.position = position;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;

        public Collider collider;

        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Collider>()).ToList();

        // The nearest collider on the ray, but for those on the Ignore Raycast layer.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (Collider collider in Colliders().Where(c => c.gameObject.layer != 2))
            {
                float t = collider.Hit(ray.origin, ray.direction);
                if (t >= 0 && t < nearest)
                {
                    nearest = t;
                    hitInfo.collider = collider;
                    hitInfo.point = ray.origin + ray.direction * t;
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            Vector3 line = end - start;
            return Colliders().Any(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0 && !c.Holds(start) && !c.Holds(end)
                && c.Hit(start, line.normalized) is float t && t >= 0 && t <= line.magnitude);
        }

        // Moves the rigidbodies; colliders that begin to overlap, one of them a trigger, tell both objects.
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                body.Step();
            }
            List<Collider> colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Triggers fire here without any Rigidbody, whereas Unity needs one on either
                    // object.
                    if (a.gameObject != b.gameObject && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius && now.Add((a, b))
                        && !touching.Contains((a, b)) && (a.isTrigger || b.isTrigger))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                        b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
