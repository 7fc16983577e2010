// Stand-in for the Unity engine (physics queries): not the engine. Rays are tested against the world-space boxes of the enabled colliders of active objects.
namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // No contacts are simulated, so there is nothing to ignore.
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = ray.direction;
            if (dir.sqrMagnitude == 0f) return false;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>()) // those of active objects only
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float distance;
                Vector3 normal;
                // A ray is tested against the collider's world box, not its shape. It can hit the
                // corners of a sphere's or rotated box's bounds that Unity would miss, and it gets
                // that box's face normal.
                if (!IntersectBox(c.bounds, ray.origin, dir, out distance, out normal) || distance > maxDistance) continue;
                if (found && distance >= hitInfo.distance) continue;
                found = true;
                hitInfo.point = ray.origin + dir * distance;
                hitInfo.normal = normal;
                hitInfo.distance = distance;
                hitInfo.collider = c;
            }
            return found;
        }

        // Slab test of a ray against a box; a ray that starts inside the box does not hit it.
        static bool IntersectBox(Bounds b, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 min = b.min, max = b.max;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int axis = -1;
            if (!Slab(origin.x, dir.x, min.x, max.x, 0, ref tNear, ref tFar, ref axis)) return false;
            if (!Slab(origin.y, dir.y, min.y, max.y, 1, ref tNear, ref tFar, ref axis)) return false;
            if (!Slab(origin.z, dir.z, min.z, max.z, 2, ref tNear, ref tFar, ref axis)) return false;
            if (axis < 0 || tNear < 0f) return false;
            distance = tNear;
            if (axis == 0) normal = new Vector3(dir.x > 0f ? -1f : 1f, 0f, 0f);
            else if (axis == 1) normal = new Vector3(0f, dir.y > 0f ? -1f : 1f, 0f);
            else normal = new Vector3(0f, 0f, dir.z > 0f ? -1f : 1f);
            return true;
        }

        static bool Slab(float o, float d, float min, float max, int index, ref float tNear, ref float tFar, ref int axis)
        {
            if (d == 0f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            if (t1 > tNear) { tNear = t1; axis = index; }
            if (t2 < tFar) tFar = t2;
            return tNear <= tFar;
        }
    }

    public enum CollisionDetectionMode { Discrete, ContinuousSpeculative }
}
