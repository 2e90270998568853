// Stand-in for the Unity engine: a nav agent that walks its transform in a straight line.
namespace UnityEngine.AI
{
    /// <summary>
    /// Walks straight to its destination at speed, after the scripts' Update each frame. Switched
    /// off and on again it starts afresh: no path, not stopped.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private bool m_HasPath;

        public float speed = 3.5f;
        public float radius = 0.5f;
        public bool isStopped;

        public Vector3 velocity { get; private set; }

        public float remainingDistance { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            remainingDistance = Vector3.Distance(transform.position, target);
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            remainingDistance = 0f;
            velocity = Vector3.zero;
        }

        internal override void Switched(bool on)
        {
            ResetPath();
            isStopped = false;
        }

        internal void Move(float deltaTime)
        {
            velocity = Vector3.zero;
            if (!m_HasPath || isStopped)
            {
                return;
            }
            Vector3 toGo = m_Destination - transform.position;
            float step = speed * deltaTime;
            if (toGo.magnitude <= step)
            {
                transform.position = m_Destination;
                ResetPath();
                return;
            }
            velocity = toGo.normalized * speed;
            transform.position += velocity * deltaTime;
            remainingDistance = toGo.magnitude - step;
        }
    }
}
