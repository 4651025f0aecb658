/*
 * Base for these tasks. On awake it fetches the character AI from the tree's "InitCharacterAi"
 * variable. The protected properties read through it on every access, so they work only after
 * OnAwake has run.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;
using UnityEngine;

namespace Quabetro.BehaviorDesigner
{
    [TaskCategory("QUABETRO")]
    public class ActionBase : Action
    {
        protected SharedCharacterAi characterAi_;

        public override void OnAwake()
        {
            characterAi_ = Owner.GetVariable("InitCharacterAi") as SharedCharacterAi;
        }

        protected IAiThinkingViewModel aiThinkingViewModel_ => characterAi_.Value.AiThinkingViewModel;
        protected AiActionInput aiActionInput_ => characterAi_.Value.AiActionInput;
        protected NavMeshAgent navMeshAgent_ => characterAi_.Value.NavMeshAgent;

        protected Vector3 SawTargetPosition()
        {
            // With no target this returns the world origin, and callers pass that on as a
            // destination unchanged.
            if (!aiThinkingViewModel_.IsTargeting) return Vector3.zero;
            return characterAi_.Value.Target.Transform.position;
        }
    }
}
