/*
 * Raises "IsActionSkillCancel" on the owning tree, the event SequentialAction listens to in order
 * to stop its combo, then succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace Quabetro.BehaviorDesigner
{
    public class SendAttackBreakedAction: ActionBase
    {
        public override void OnStart()
        {
            Owner.SendEvent("IsActionSkillCancel");
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
