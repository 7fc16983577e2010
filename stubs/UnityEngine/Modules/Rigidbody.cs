// Stand-in for the Unity engine (Rigidbody): not the engine. It holds its values; forces change nothing, as no physics is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;
        public Vector3 centerOfMass;
        public CollisionDetectionMode collisionDetectionMode;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force) { }
        public void AddForce(float x, float y, float z) { }
        public void AddForceAtPosition(Vector3 force, Vector3 position) { }
        public void AddTorque(Vector3 torque) { }
        public void AddTorque(float x, float y, float z) { }
        public void AddRelativeTorque(Vector3 torque) { }
        public void AddRelativeTorque(float x, float y, float z) { }
    }
}
