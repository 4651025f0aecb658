// Stand-in for UnityEngine.AI's NavMeshAgent: follows a straight path to its destination each frame.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        static bool hooked_;

        Vector3 simPosition_;
        bool placed_;
        Vector3 destination_;
        bool hasPath_;

        public NavMeshAgent()
        {
            if (hooked_) return;
            hooked_ = true;
            EngineLoop.Phase += phase =>
            {
                if (phase != EnginePhase.Update) return;
                foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>())
                {
                    if (agent != null && agent.isActiveAndEnabled) agent.tick(Time.deltaTime);
                }
            };
        }

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Always false here because paths are made at once, while Unity's agent can report a
        /// pending path for some frames after SetDestination.
        /// </summary>
        public bool pathPending => false;
        public bool hasPath => hasPath_;

        /// <summary>The agent's simulated position; it is the transform's while updatePosition is on.</summary>
        public Vector3 nextPosition
        {
            get
            {
                if (updatePosition || !placed_)
                {
                    simPosition_ = transform.position;
                    placed_ = true;
                }
                return simPosition_;
            }
            set
            {
                simPosition_ = value;
                placed_ = true;
                if (updatePosition) transform.position = value;
            }
        }

        public Vector3 destination
        {
            get => hasPath_ ? destination_ : nextPosition;
            set => SetDestination(value);
        }

        public float remainingDistance => hasPath_ ? Vector3.Distance(nextPosition, destination_) : 0f;

        /// <summary>A copy of the current path: [position, destination], or no corners without a path.</summary>
        public NavMeshPath path
        {
            get
            {
                var p = new NavMeshPath();
                if (hasPath_) p.setStraight(nextPosition, destination_);
                return p;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            destination_ = target;
            hasPath_ = true;
            // Always succeeds here, with no navmesh check, while Unity's agent returns false when
            // it cannot request the path.
            return true;
        }

        public void ResetPath()
        {
            hasPath_ = false;
            velocity = Vector3.zero;
        }

        public void Move(Vector3 offset) => nextPosition = nextPosition + offset;

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) =>
            NavMesh.CalculatePath(nextPosition, targetPosition, NavMesh.AllAreas, path);

        /// <summary>One frame: move toward the destination at speed (stopping at stoppingDistance), turn toward the move.</summary>
        void tick(float dt)
        {
            var pos = nextPosition;
            var to = destination_ - pos;
            float dist = to.magnitude;
            float travel = Math.Min(speed * dt, dist - stoppingDistance);
            if (!hasPath_ || isStopped || dt <= 0f || travel <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }

            var dir = to / dist;
            velocity = dir * (travel / dt);
            // Moves at full speed from the first frame on one straight line, with no acceleration.
            simPosition_ = pos + dir * travel;
            if (updatePosition) transform.position = simPosition_;
            var flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
            }
        }
    }
}
