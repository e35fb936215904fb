// Stand-in for the game engine's navigation: not the real engine. The nav mesh is the ground plane.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Drops the point onto the ground when it lies within maxDistance of it.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            return System.Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        bool isStopped;
        Vector3 target;
        bool hasDestination;
        public Vector3 destination { get => target; set { target = value; hasDestination = true; } }

        public bool isOnNavMesh => isActiveAndEnabled;
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;

        /// <summary>Walks each agent on its way toward its destination, facing where it goes.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (NavMeshAgent agent in Host.Active<NavMeshAgent>())
            {
                if (!agent.isActiveAndEnabled || agent.isStopped || !agent.hasDestination) continue;
                Transform t = agent.transform;
                Vector3 to = agent.destination - t.position;
                to.y = 0f;
                float distance = to.magnitude;
                if (distance <= agent.stoppingDistance || distance < 1e-4f) continue;
                float stepLength = System.Math.Min(agent.speed * deltaTime, distance - agent.stoppingDistance);
                t.position = new Vector3(t.position.x, 0f, t.position.z) + to / distance * stepLength;
                t.forward = to;
            }
        }
    }
}
