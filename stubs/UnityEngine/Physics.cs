// Stand-in for Unity's physics: colliders and rigidbodies hold their values, Physics.Raycast hits
// box and sphere colliders for real. Nothing is simulated: contacts come from the host, which calls
// SendMessage("OnTriggerEnter", collider) and the like as the physics engine would.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual float Hit(Ray ray) { return float.PositiveInfinity; }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>Slab test in the box's own space; the distance is measured back in world space.</summary>
        internal override float Hit(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (Math.Abs(os[i]) > half[i]) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && far >= 0 ? Math.Max(near, 0) : float.PositiveInfinity;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override float Hit(Ray ray)
        {
            Vector3 scale = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            Vector3 toCenter = transform.TransformPoint(center) - ray.origin;
            float along = Vector3.Dot(toCenter, ray.direction);
            float miss = toCenter.sqrMagnitude - along * along;
            if (miss > r * r) return float.PositiveInfinity;
            float half = (float)Math.Sqrt(r * r - miss);
            if (along + half < 0) return float.PositiveInfinity;
            return Math.Max(along - half, 0);
        }
    }

    /// <summary>
    /// There is no Hit override, so Physics.Raycast never hits a capsule here, while Unity's
    /// raycast does.
    /// </summary>
    public sealed class CapsuleCollider : Collider
    {
        public float height = 2;
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once, even on a kinematic body, while Unity applies added force
            // at the next physics step and not at all when isKinematic is set.
            float perMass = mode == ForceMode.Acceleration || mode == ForceMode.VelocityChange ? 1 : 1 / mass;
            float step = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1;
            velocity += force * perMass * step;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collision
    {
        public Collision(Collider collider, Vector3 impulse)
        {
            this.collider = collider;
            this.impulse = impulse;
        }

        public Collider collider { get; private set; }
        public Vector3 impulse { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>Nearest hit among the enabled colliders of active objects whose layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Host.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0).SelectMany(o => o.GetComponents<Collider>()))
            {
                // A ray that starts inside a box or sphere hits it at distance 0 here, while
                // Unity's Raycast skips colliders that contain its origin.
                float d = c.enabled ? c.Hit(ray) : float.PositiveInfinity;
                if (d > best) continue;
                best = d;
                hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
            }
            return hitInfo.collider != null;
        }
    }
}
