// Stand-in for Unity's physics queries: box colliders as axis-aligned boxes in world space, rays
// against them by layer mask, and (in Engine) trigger enter and exit messages.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        /// <summary>
        /// With no collider this throws here, unlike Unity, which gives null; nor does it prefer an
        /// attached rigidbody's transform as Unity does.
        /// </summary>
        public Transform transform => collider.transform;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual (Vector3 min, Vector3 max) Bounds => (transform.position, transform.position);

        internal bool Overlaps(Collider other)
        {
            (Vector3 min, Vector3 max) a = Bounds, b = other.Bounds;
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
        }

        /// <summary>Distance along the ray to the box, or null where it misses or the ray starts inside.</summary>
        internal float? Intersect(Ray ray)
        {
            (Vector3 min, Vector3 max) = Bounds;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            if (Enumerable.Range(0, 3).All(i => o[i] >= lo[i] && o[i] <= hi[i])) return null;
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box stays axis-aligned in world space here and ignores the transform's rotation,
        /// unlike Unity, whose box collider turns with its transform.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                Vector3 middle = transform.TransformPoint(center), scale = transform.lossyScale;
                Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) * 0.5f;
                return (middle - half, middle + half);
            }
        }
    }

    public static class Physics
    {
        /// <summary>Every hit of the ray on an active collider in the mask's layers, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
            => Engine.colliders.Where(c => c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0)
                .Select(c => (collider: c, distance: c.Intersect(ray)))
                .Where(h => h.distance <= maxDistance)
                .OrderBy(h => h.distance)
                .Select(h => new RaycastHit { collider = h.collider, distance = h.distance.Value, point = ray.origin + ray.direction * h.distance.Value })
                .ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = RaycastAll(ray, maxDistance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }

        /// <summary>The nearest collider on any layer between start and end.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
            => Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), ~0);
    }
}
