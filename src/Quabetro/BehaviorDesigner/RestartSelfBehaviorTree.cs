/*
 * Asks the character AI to restart its own behavior tree and succeeds in the same update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace Quabetro.BehaviorDesigner
{
    public class RestartSelfBehaviorTree: ActionBase
    {
        public override TaskStatus OnUpdate()
        {
            characterAi_.Value.ResetSelfTree();
            return TaskStatus.Success;
        }
    }
}
