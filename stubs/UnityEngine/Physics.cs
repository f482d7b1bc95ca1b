// Stand-in for UnityEngine.Physics, Ray and RaycastHit: a ray cast against the enabled BoxColliders
// of scene objects active in hierarchy. A box is centred at its object's world position + center,
// with extents size / 2 (the object's scale and rotation are not applied).
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            this.direction = length > 0f ? direction * (1f / length) : direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        // The nearest box the ray enters within maxDistance (a ray starting inside a box hits it at 0).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            bool hit = false;
            float nearest = float.MaxValue;
            foreach (var go in Engine.objects)
            {
                if (go.destroyed || !go.inScene || !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                {
                    if (!(c is BoxCollider box) || !box.enabled) continue;
                    float distance = Enter(ray, go.transform.position + box.center, box.size * 0.5f, maxDistance);
                    if (distance < 0f || distance >= nearest) continue;
                    nearest = distance;
                    hit = true;
                    hitInfo = new RaycastHit { collider = box };
                }
            }
            return hit;
        }

        // Slab test: the distance at which the ray enters the box, or -1 when it misses it.
        static float Enter(Ray ray, Vector3 center, Vector3 half, float maxDistance)
        {
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { center.x - half.x, center.y - half.y, center.z - half.z };
            float[] hi = { center.x + half.x, center.y + half.y, center.z + half.z };
            float enter = 0f, exit = maxDistance;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-9f)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis]) return -1f;
                    continue;
                }
                float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
                if (enter > exit) return -1f;
            }
            return enter;
        }
    }
}
