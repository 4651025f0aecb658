/*
 * Stops the current path and retargets once, using the figure id stored in the tree's "AttackerId"
 * variable, then succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace Quabetro.BehaviorDesigner
{
    public class ResetTargetAction: NavmeshMovement
    {
        public override void OnStart()
        {
            ResetPath();
            aiThinkingViewModel_.UpdateTargetForOneTime((int)Owner.GetVariable("AttackerId").GetValue());
        }
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
