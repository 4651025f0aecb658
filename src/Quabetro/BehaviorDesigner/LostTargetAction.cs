/*
 * Drops the AI's current target and succeeds in the same update.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace Quabetro.BehaviorDesigner
{
    public class LostTargetAction: ActionBase
    {
        public override TaskStatus OnUpdate()
        {
            aiThinkingViewModel_.ClearTarget();
            return TaskStatus.Success;
        }
    }
}
