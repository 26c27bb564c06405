// Stand-in for the Unity engine's navigation (UnityEngine.AI): no navigation mesh is modelled; a
// NavMeshAgent walks its transform in a straight line toward its destination at its speed each frame,
// NavMeshObstacle is a plain switch, and NavMesh.Raycast finds nothing in the way.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour, IEngineUpdate
    {
        bool pathSet;
        Vector3 target;

        public float speed { get; set; } = 3.5f;
        /// <summary>Degrees per second the agent turns toward its walking direction (when updateRotation).</summary>
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;

        public Vector3 destination
        {
            get { return pathSet ? target : transform.position; }
            set { SetDestination(value); }
        }
        /// <summary>The next corner of the path: with straight paths, the destination itself.</summary>
        public Vector3 steeringTarget { get { return pathSet ? target : transform.position; } }

        /// <summary>The velocity it wants: toward the destination at speed, zero once within
        /// stoppingDistance or without a path.</summary>
        public Vector3 desiredVelocity
        {
            get
            {
                if (!pathSet) return Vector3.zero;
                Vector3 to = target - transform.position;
                float distance = to.magnitude;
                if (distance <= stoppingDistance || distance < 1e-4f) return Vector3.zero;
                return to / distance * speed;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!enabled || !gameObject.IsLive)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            pathSet = true;
            return true;
        }

        // A disabled agent leaves the navigation mesh and forgets its path, as in Unity.
        void OnDisable() { pathSet = false; }

        void IEngineUpdate.EngineUpdate()
        {
            if (!pathSet) return;
            Vector3 position = transform.position;
            Vector3 to = target - position;
            float distance = to.magnitude;
            if (distance <= stoppingDistance || distance < 1e-4f) return;
            Vector3 direction = to / distance;
            float step = Mathf.Min(Mathf.Max(speed, 0f) * Time.deltaTime, distance - stoppingDistance);
            if (step > 0f) transform.position = position + direction * step;
            var flat = new Vector3(direction.x, 0f, direction.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
        }
    }

    /// <summary>An obstacle agents would steer around; nothing is carved here, it is a switch.</summary>
    public class NavMeshObstacle : Behaviour { }

    public struct NavMeshHit { }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Traces along the mesh from source to target. No obstacles or edges are modelled, so
        /// nothing is in the way: false.</summary>
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit();
            return false;
        }
    }
}
