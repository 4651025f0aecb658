/*
 * Moves a fixed MoveDistance in one direction, measured from the position and facing at start. The
 * same point is re-issued each update until the agent arrives.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Quabetro.BehaviorDesigner
{
    public class MoveToDestinationAction: NavmeshMovement
    {
        public float MoveDistance = 10f;
        public DestinationDirections DestinationDirection;
        Vector3 moveDestination;

        public override void OnStart()
        {
            SetDestination();
        }

        /// <summary>
        /// Computed once, so turning on the way does not move the goal. A direction value not
        /// listed here leaves the previous goal in place.
        /// </summary>
        void SetDestination()
        {

            switch (DestinationDirection)
            {
                case DestinationDirections.Front:
                    moveDestination = transform.position + transform.forward * MoveDistance;
                    break;
                // Example: at the origin facing +z with MoveDistance 10, Left gives (-10, 0, 0).
                case DestinationDirections.Left:
                    moveDestination = transform.position - transform.right * MoveDistance;
                    break;
                case DestinationDirections.Right:
                    moveDestination = transform.position + transform.right * MoveDistance;
                    break;
                case DestinationDirections.Back:
                    moveDestination = transform.position - transform.forward * MoveDistance;
                    break;
            }
        }

        public override TaskStatus OnUpdate()
        {

            if (HasArrived())
            {
                // Clears the agent path on arrival so it does not keep steering toward the reached
                // point.
                ResetPath();
                return TaskStatus.Success;
            }
            // Calls the inherited Vector3 overload, which does nothing while the agent is
            // disabled.
            SetDestination(moveDestination);

            return TaskStatus.Running;
        }
    }
}
