// Stand-in for UnityEngine.AI's NavMeshAgent: walks straight to its destination at its speed
// each frame; no navigation mesh.
namespace UnityEngine.AI
{
    /// <summary>
    /// Turns to face the motion at once and never reads angularSpeed, whereas Unity's agent turns
    /// at most angularSpeed degrees a second.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 1;
        public float angularSpeed = 120;
        public float stoppingDistance;
        public Vector3 destination;
        public bool hasPath;

        public void ResetPath() { hasPath = false; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0; } }

        void Update()
        {
            if (!hasPath) return;
            Vector3 to = destination - transform.position;
            to.y = 0;
            if (to.magnitude > 1e-4f) transform.rotation = Quaternion.LookRotation(to);
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            if (remainingDistance <= stoppingDistance + 1e-4f) hasPath = false;
        }

        public override string ToString() { return "NavMeshAgent " + (enabled ? "" : "(off) ") + (hasPath ? "to " + destination : "stopped"); }
    }
}
