/*
 * A composite that runs the child whose index equals the position of the first active status in
 * StatusStatus. Children must line up with that list. executionStatus records the child result and
 * blocks re-entry until OnEnd or a conditional abort sets it back to Inactive.
 */
using System.Collections.Generic;
using Game;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Quabetro.BehaviorDesigner
{
    public class FigureStatusSelector: Composite {
        [global::BehaviorDesigner.Runtime.Tasks.Tooltip("指定された異常状態處理の順序(左から順番に)")]
        public List<FigureStatus> StatusStatus;

        TaskStatus executionStatus  = TaskStatus.Inactive;
        private SharedCharacterAi characterAi_;

        protected IAiThinkingViewModel aiThinkingViewModel_ => characterAi_.Value.AiThinkingViewModel;
        
        public override void OnAwake(){
            base.OnAwake();
            characterAi_ = Owner.GetVariable("InitCharacterAi") as SharedCharacterAi;
        }

        public override bool CanExecute() {
            // Requires at least one child per listed status, no run already in progress, and at
            // least one listed status active.
            return children.Count >= StatusStatus.Count && executionStatus == TaskStatus.Inactive && checkStatus();
        }

        bool checkStatus()
        {
            foreach (var status in StatusStatus) {
                if (aiThinkingViewModel_.IsActiveStatus(status)) return true;
            }
            return false;
        }

        /// <summary>
        /// Example: with StatusStatus [A, B] and only B active, child 1 runs. The fallback 0 is
        /// reached only when nothing is active, which CanExecute already rejects.
        /// </summary>
        public override int CurrentChildIndex() {
            for (int i = 0; i < StatusStatus.Count; i++)
            {
                if (aiThinkingViewModel_.IsActiveStatus(StatusStatus[i])) return i;
            }

            return 0;
        }

        public override void OnChildExecuted(TaskStatus childStatus) {
            executionStatus  = childStatus;
        }

        public override void OnConditionalAbort(int childIndex) {
            executionStatus = TaskStatus.Inactive;
        }

        public override void OnEnd() {
            executionStatus = TaskStatus.Inactive;
        }
    }

    
}
