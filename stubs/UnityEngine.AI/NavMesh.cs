// Stand-in for Unity's navigation (UnityEngine.AI), written for this project. There is no mesh:
// an agent walks straight over the ground (its height kept) to its destination at its speed, turns
// to face its way, and stops at its stopping distance; every path is complete.
using UnityEngine;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathInvalid }

    public sealed class NavMeshPath
    {
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public sealed class NavMeshObstacle : Behaviour { }

    public sealed class NavMeshAgent : Behaviour, IEngineTick
    {
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public int avoidancePriority { get; set; } = 50;
        public bool updateRotation { get; set; } = true;

        Vector3 m_Destination;
        bool m_HasPath;

        bool Active { get { return enabled && gameObject.activeInHierarchy; } }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        /// <summary>The distance left on the ground to the destination.</summary>
        public float remainingDistance { get { return m_HasPath ? Flat(m_Destination - transform.position).magnitude : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            if (!Active)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        /// <summary>Moves the agent by the offset on the ground, as its own steering does.</summary>
        public void Move(Vector3 offset)
        {
            if (Active) transform.position += Flat(offset);
        }

        void IEngineTick.Tick(float dt)
        {
            if (!enabled) { m_HasPath = false; return; }
            if (!m_HasPath) return;
            Vector3 way = Flat(m_Destination - transform.position);
            float left = way.magnitude - stoppingDistance;
            if (left <= 0.0001f) return;
            Vector3 dir = way.normalized;
            transform.position += dir * Mathf.Min(speed * dt, left);
            if (updateRotation)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * dt);
        }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }
    }
}
