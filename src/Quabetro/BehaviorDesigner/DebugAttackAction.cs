/*
 * Enables AI attacks through a static flag while the combo runs. The flag is cleared before the
 * base start and set again after the base end.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace Quabetro.BehaviorDesigner
{
    public class DebugAttackAction: SequentialAction
    {
        public override void OnStart()
        {
            AiActionInput.DisableAttack = false;
            base.OnStart();
        }

        public override void OnEnd()
        {
            base.OnEnd();
            AiActionInput.DisableAttack = true;
        }
    }
}
