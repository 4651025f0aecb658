/*
 * Chases the target's current position, re-set every update. It succeeds on arrival and fails when
 * SeekDurationFrame frames pass or the target is lost.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Quabetro.BehaviorDesigner
{
    public class SeekAction: NavmeshMovement
    {
        [global::BehaviorDesigner.Runtime.Tasks.Tooltip("走るかどうかの設定")]
        public bool IsRun = false;
        [global::BehaviorDesigner.Runtime.Tasks.Tooltip("ターゲットを向こう持続時間（フレーム）")]
        public int SeekDurationFrame = 60;
        Timer<string> timer_ = new Timer<string>();
        bool durationFrameEnd_ => timer_.IsEndFrame("seekDuration");

        public override void OnStart()
        {
            base.OnStart();
            startTimer();
            SetRun(IsRun);
            // With no target this sets the world origin as the destination, and OnUpdate then
            // fails on its lost-target check.
            SetDestination(SawTargetPosition());
        }

        public override TaskStatus OnUpdate()
        {
            // Arrival is checked first, so reaching the target on the last allowed frame still
            // succeeds.
            if (HasArrived())
            {
                ResetPath();
                return TaskStatus.Success;
            }

            if (durationFrameEnd_)
            {
                return TaskStatus.Failure;
            }

            if (isLostTarget())
            {
                return TaskStatus.Failure;
            }

            SetDestination(SawTargetPosition());
            return TaskStatus.Running;
        }

        bool isLostTarget()
        {
            if (!aiThinkingViewModel_.IsTargeting) return true;
            var distance = Vector3.Distance(characterAi_.Value.Target.Transform.position, transform.position);
            // A distance equal to LostTargetDistance already counts as lost.
            return (distance >= characterAi_.Value.AiThinking.LostTargetDistance); 
        }

        void startTimer()
        {
            timer_.SetFrame("seekDuration",SeekDurationFrame);
        }

        /// <summary>
        /// Overridden as empty, so the base ResetPath on end does not run and a failed seek leaves
        /// its path on the agent.
        /// </summary>
        public override void OnEnd()
        {
        }

        public override void OnReset()
        {
            base.OnReset();
        }
    }
}
