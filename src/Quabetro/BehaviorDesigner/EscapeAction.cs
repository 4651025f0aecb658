/*
 * Walks backward, relative to the current facing, while the timer started in OnStart runs for
 * DurationFrame frames, then succeeds. It fails on any update where no target is held.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Quabetro.BehaviorDesigner
{
    public class EscapeAction: NavmeshMovement
    {
        Timer<string> timer_ = new Timer<string>();
        static string timerKey_ = "Escape";
        public int DurationFrame;
        public override void OnStart()
        {
            base.OnStart();
            timer_.SetFrame(timerKey_, DurationFrame);
        }

        public override TaskStatus OnUpdate()
        {
            if (!aiThinkingViewModel_.IsTargeting) return TaskStatus.Failure;
            if (timer_.IsProcessFrame(timerKey_))
            {
                // Recomputed every update, one unit behind the current position, so the agent
                // keeps backing away as it turns.
                SetDestination(transform.position - transform.forward);
                return TaskStatus.Running;
            }
            return TaskStatus.Success;
        }
    }
}
