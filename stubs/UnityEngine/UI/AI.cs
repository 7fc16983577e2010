// Stand-in for the Unity engine (UnityEngine.AI navigation module): not the engine. Nothing is moved along paths.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed;
        public Vector3 destination;

        // Teleports the agent (its transform) to the given position.
        public bool Warp(Vector3 newPosition)
        {
            // Always true here; Unity's returns false off the NavMesh.
            transform.position = newPosition;
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
