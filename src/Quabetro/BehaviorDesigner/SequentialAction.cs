/*
 * Plays ActionSkillDatas in order as a background task while OnUpdate polls for completion. Before
 * each skill it waits for IsNextAction, and optionally until the target is inside the search
 * sector. A cancel event sets isComboBreaked_, which stops the remaining skills.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Task = BehaviorDesigner.Runtime.Tasks.Task;
using System.Threading;

namespace Quabetro.BehaviorDesigner
{
    public class SequentialAction: NavmeshMovement
    {
        bool isAttackDone_ = false;
        bool isComboBreaked_ = false;
        public bool IsForceAttack = false;
        public ActionSkillData[] ActionSkillDatas;

        public override void OnAwake()
        {
            base.OnAwake();
            // Registered once, so a cancel sent at any time sets the flag; attack clears it at the
            // start of each run.
            Owner.RegisterEvent("IsActionSkillCancel",() => isComboBreaked_ = true);
        }

        public override void OnStart()
        {
            // Not awaited; OnUpdate reads isAttackDone_ instead. The wait is cancelled when the
            // GameObject is destroyed.
            attack(getCancellationTokenOnDestroy()).Forget();
        }


        public override TaskStatus OnUpdate()
        {
            if (isAttackDone_) return TaskStatus.Success;
            return TaskStatus.Running;
        }
        

        async UniTaskVoid attack(CancellationToken cancellationToken)
        {
            // An async method runs synchronously up to its first await, so both flags are cleared
            // before OnStart returns. This stops a previous run's done flag from ending the new
            // one.
            isAttackDone_ = false;
            isComboBreaked_ = false;

            // Drops any movement path before attacking.
            ResetPath();
            await DoAttack(cancellationToken);

            isAttackDone_ = true;
        }

        async UniTask DoAttack(CancellationToken cancellationToken)
        {
            // An empty array finishes straight away, and the task succeeds on the next update.
            foreach (var actionSkillData in ActionSkillDatas)
            {
                // Polled at FixedUpdate timing, so each skill starts only once the view model
                // reports it is ready for the next action.
                await UniTask.WaitUntil(() => aiThinkingViewModel_.IsNextAction, PlayerLoopTiming.FixedUpdate, cancellationToken);
                if (actionSkillData.ForceFaceToTarget)
                {
                    // Also ends on a cancel or a lost target, which could never be faced.
                    await UniTask.WaitUntil(() => isComboBreaked_ || !aiThinkingViewModel_.IsTargeting || checkIsInCircularSector(), PlayerLoopTiming.FixedUpdate, cancellationToken);
                } 

                // Checked after both waits, so a cancel sent during a wait still stops the next
                // skill; so does a target lost while waiting to face it.
                if (isComboBreaked_ || actionSkillData.ForceFaceToTarget && !aiThinkingViewModel_.IsTargeting)
                {
                    break;
                }

                // The force variant is chosen per task by IsForceAttack; both variants aim at
                // Center.
                if (IsForceAttack)
                {
                    aiActionInput_.UseActionSkillByForce(actionSkillData.ActionSkillId, QuabetroDirection.Directions.Center);
                }
                else
                {
                    aiActionInput_.UseActionSkill(actionSkillData.ActionSkillId, QuabetroDirection.Directions.Center);
                }
                // Lets at least one frame pass before waiting for the next skill.
                await UniTask.WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Called on every poll of the facing wait. Besides testing whether the target lies within
        /// SearchDistance and SearchAngle ahead, it retargets once to the current target's id each
        /// time.
        /// </summary>
        bool checkIsInCircularSector()
        {
            if (!aiThinkingViewModel_.IsTargeting) return false;
            var targetAngle = characterAi_.Value.AiThinking.SearchAngle;
            var targetRadius = characterAi_.Value.AiThinking.SearchDistance;
            aiThinkingViewModel_.UpdateTargetForOneTime(characterAi_.Value.Target.FigureId);
            var circularSector = new CircularSector(transform.position, targetRadius, transform.forward, targetAngle);
            return CircularSector.IsInArea(circularSector, characterAi_.Value.Target.Transform.position);
        }
    } 

    /// <summary>
    /// One combo step. ForceFaceToTarget defaults to true, so a step waits to face the target
    /// unless it is turned off.
    /// </summary>
    public class ActionSkillData
    {
        public string ActionSkillId;
        public bool ForceFaceToTarget = true;
    }
}
