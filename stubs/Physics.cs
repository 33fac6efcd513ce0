// Stand-in for the Unity engine: box colliders, ray and sphere queries. Not a physics engine: a
// Rigidbody only stores its velocity and the scripts move the transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;

        internal bool Intersects(Bounds o)
            => min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;

        internal bool Contains(Vector3 p)
            => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        internal float SqrDistance(Vector3 p)
        {
            float dx = Math.Max(Math.Max(min.x - p.x, 0), p.x - max.x);
            float dy = Math.Max(Math.Max(min.y - p.y, 0), p.y - max.y);
            float dz = Math.Max(Math.Max(min.z - p.z, 0), p.z - max.z);
            return dx * dx + dy * dy + dz * dz;
        }
    }

    public abstract class Collider : Component
    {
        static int ids;
        internal readonly int id = ids++;

        public bool enabled = true;
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    /// <summary>A world box at position + center, sized by the lossy scale; rotation is ignored.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                var abs = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
                return new Bounds(transform.position + Vector3.Scale(center, scale), Vector3.Scale(size, abs));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int layerMask)
            => Engine.Live<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        /// <summary>The nearest box the ray enters within maxDistance; a box that holds the ray's
        /// origin is skipped.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                if (b.Contains(ray.origin) || !Enter(ray, b, out float t) || t > maxDistance || t >= nearest) continue;
                nearest = t;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, collider = c };
            }
            return hitInfo.collider is object;
        }

        static bool Enter(Ray ray, Bounds b, out float t)
        {
            float near = 0, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z };
            float[] hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { t = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            t = near;
            return near <= far;
        }

        /// <summary>Every box that comes within radius of the centre.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0)
            => Colliders(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
    }
}
