// Stand-in for the Unity engine (colliders): not the engine. A collider holds its shape; bounds is its box in world space.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                // Here the box is computed even for a disabled collider or an inactive object,
                // unlike Unity, which gives an empty box in both cases.
                Bounds local = localBox;
                Transform t = transform;
                Vector3 scale = t.lossyScale;
                Vector3 half = new Vector3(Math.Abs(local.extents.x * scale.x), Math.Abs(local.extents.y * scale.y), Math.Abs(local.extents.z * scale.z));
                Quaternion q = t.rotation;
                Vector3 ax = Abs(q * new Vector3(half.x, 0f, 0f)), ay = Abs(q * new Vector3(0f, half.y, 0f)), az = Abs(q * new Vector3(0f, 0f, half.z));
                return new Bounds(t.TransformPoint(local.center), (ax + ay + az) * 2f);
            }
        }

        internal virtual Bounds localBox { get { return new Bounds(Vector3.zero, Vector3.zero); } }

        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds localBox { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds localBox { get { return new Bounds(center, Vector3.one * (2f * radius)); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Bounds localBox
        {
            get
            {
                float side = 2f * radius, length = Math.Max(height, side);
                Vector3 size = direction == 0 ? new Vector3(length, side, side) : direction == 2 ? new Vector3(side, side, length) : new Vector3(side, length, side);
                return new Bounds(center, size);
            }
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// This box is always 1 by 2 by 1, centred on the object; Unity's follows the controller's
        /// center, radius and height.
        /// </summary>
        internal override Bounds localBox { get { return new Bounds(Vector3.zero, new Vector3(1f, 2f, 1f)); } }

        // No walls are simulated: the move is taken whole.
        public void Move(Vector3 motion) { transform.position = transform.position + motion; }
    }

    public class Collision { }
}
