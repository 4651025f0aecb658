/*
 * Sidesteps left or right, chosen at random at start, while the "Observe" timer runs for
 * ObserveFrame frames, then succeeds. It fails on any update where no target is held.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Quabetro.BehaviorDesigner
{
    public class ObserveAction : NavmeshMovement
    {
        Timer<string> timer_ = new Timer<string>();
        enum Direction
        {
            None, Right, Left
        }

        public int ObserveFrame;
        Direction observeDirection_ = Direction.None;
        public override void OnStart()
        {
            base.OnStart();
            setDurationFrame();
            setObserveDirection();
        }

        void setDurationFrame()
        {
            timer_.SetFrame("Observe", ObserveFrame);
        }

        void setObserveDirection()
        {
            // Random.Range with int bounds excludes the upper bound, so this draws 0 to 99. Values
            // 50 to 99 go right and 0 to 49 go left, an even split.
            int randomIndex = Random.Range(0, 100);
            
            if (randomIndex >= 50)
            {
                observeDirection_ = Direction.Right;
            }
            else
            {
                observeDirection_ = Direction.Left;
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (!aiThinkingViewModel_.IsTargeting) return TaskStatus.Failure;
            if(timer_.IsProcessFrame("Observe"))
            {
                // After OnStart the direction is Right or Left, so the None case does not arise
                // here.
                switch (observeDirection_)
                {
                    case Direction.Right:
                       // One unit to the side of the current position, reset each update, so the
                       // agent keeps moving sideways.
                       SetDestination(transform.position + transform.right);
                       break;

                    case Direction.Left:
                       SetDestination(transform.position - transform.right);
                       break;
                }
                return TaskStatus.Running;
            }
            return TaskStatus.Success;
            
        }
    }
}
