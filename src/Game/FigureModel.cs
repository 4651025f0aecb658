/*
 * Drives a figure's action timing through three frame timers: Action gates starting an action,
 * ActionRecovery gates movement, and NextActionStart marks when a follow-up may begin. Action sets
 * all three from a skill's frames, offset by whatever remains of the previous NextActionStart.
 * Knockback and ChanceTime overwrite the timers to lock the figure in place. GetStyleActionSkill
 * picks a skill from the equipped action style and advances or resets chainCount_, while
 * reactions, knockback lookup and the debug snapshot read the same timers and statuses.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public sealed partial class FigureModel
	{
		/// <summary>
		/// 次のアクション（連続するアクション）が可能か判定
		/// </summary>
		public bool IsNextAction(int currentFrame)
			=> hasElapsedFrame(FrameRecordType.NextActionStart, currentFrame);

		/// <summary>
		/// アクションが可能か判定
		/// </summary>
		public bool CanAction(int currentFrame, ActionCondition condition = ActionCondition.CanAction)
		{
			// Conditions not handled in the switch leave the result false.
			var result = false;
			switch (condition)
			{
				case ActionCondition.CanAction:
					// The Action timer must have elapsed with no FallDown or Stun; a figure with
					// no Action record yet counts as ready.
					result  = hasElapsedFrame(FrameRecordType.Action, currentFrame);
					result &= !IsActiveStatuses(currentFrame, FigureStatus.FallDown, FigureStatus.Stun);
					break;
				case ActionCondition.IfGuarding:
					result = IsActiveStatuses(currentFrame, FigureStatus.Guard, FigureStatus.Blocking);
					break;
				case ActionCondition.IfCharged:
					result = IsActiveStatus(currentFrame, FigureStatus.Charge);
					break;
				case ActionCondition.IfJumping:
					result = IsActiveStatus(currentFrame, FigureStatus.Jumping)
						&& hasElapsedFrame(FrameRecordType.Action, currentFrame);
					break;
				case ActionCondition.IfDoNothing:
					result  = hasElapsedFrame(FrameRecordType.Action, currentFrame);
					result &= !IsActiveStatuses(currentFrame, FigureStatus.Guard, FigureStatus.Blocking, FigureStatus.Charge, FigureStatus.Jumping);
					break;
				case ActionCondition.Any:
					result = true;
					break;
			}

			return result;
		}

		private void updateAction(int currentFrame, int waitFrame)
			=> updateFrame(FrameRecordType.Action, currentFrame, waitFrame);

		private void updateNextAction(int currentFrame, int waitFrame)
			=> updateFrame(FrameRecordType.NextActionStart, currentFrame, waitFrame);

		private void updateActionRecovery(int currentFrame, int waitFrame)
			=> updateFrame(FrameRecordType.ActionRecovery, currentFrame, waitFrame);

		/// <summary>
		/// 連続する行動の移行までの残りフレーム数
		/// </summary>
		private int remainingNextActionOffsetFrame(int currentFrame)
		{
			// This returns 0 when no NextActionStart record exists.
			if (frameCounts_.TryGetValue(FrameRecordType.NextActionStart, out var frameRecord))
			{
				return frameRecord.RemainingFrame(currentFrame);
			}

			return 0;
		}

		#region 復帰フレーム セット処理
		/// <summary>
		/// 最後の生存フレームへセット
		/// </summary>
		public int ChanceTime(int currentFrame)
		{
			// Locks actions and movement for the template's ChanceFrame and starts the Chance
			// status for the same span; CurrentHealth freezes healing while it lasts.
			var result = Template.ChanceFrame;
			updateAction(currentFrame, result);
			updateActionRecovery(currentFrame, result);
			setStatusFrame(FigureStatus.Chance, currentFrame, result);

			return result;
		}
		#endregion

		#region アクション行動 選択処理
		/// <summary>
		/// 状態遷移などによるフラグ操作
		/// </summary>
		private void resetActionStatusChange()
		{
			// Starting any action ends Guard, Charge and DenyMove.
			resetStatus(FigureStatus.Guard);
			resetStatus(FigureStatus.Charge);
			resetStatus(FigureStatus.DenyMove);
		}

		/// <summary>
		/// 行動スタイルに応じたアクションスキル取得
		/// </summary>
		public bool GetStyleActionSkill(string actionType, int currentFrame, out Master.ActionSkillTemplate actionSkill)
		{
			actionSkill = null;

			Master.ActionStyle resultActionStyle = null;
			var actionStyles = G.FindActionStyleByIdAndActionType(actionStyleId_, actionType);
			// Styles are sorted by ascending Priority and the last usable one wins, so the usable
			// style with the highest Priority number is chosen.
			actionStyles.Sort((a, b) => a.Priority - b.Priority);
			foreach (var style in actionStyles)
			{
				if (CanAction(currentFrame, style.ActionCondition))
				{
					resultActionStyle = style;
				}
			}

			if (resultActionStyle == null) { return false; }

			// 行動可能（ 硬直時間も含む ）の場合
			if (CanMove(currentFrame) || resultActionStyle.IsFinish(chainCount_ + 1))
			{
				// The chain restarts when the figure can already move or IsFinish(chainCount_ + 1)
				// is true; otherwise it advances. Example: chainCount_ 1, still recovering and
				// IsFinish(2) false, becomes 2.
				chainCount_ = 0;
			}
			else
			{
				chainCount_++;
			}

			// The skill is picked by the possibly reset chainCount_, so a fresh chain asks for
			// step 0.
			actionSkill = resultActionStyle.GetActionSkill(chainCount_);
			return true;
		}
		#endregion

		#region アクション 処理
		/// <summary>
		/// 行動（スキルフレームセット）
		/// </summary>
		public int Action(Master.ActionSkillTemplate actionSkill, int currentFrame, bool isReaction = false)
		{
			resetActionStatusChange();
			// The remaining NextActionStart window delays a chained action, while reactions start
			// at once. Example: 5 frames left, ActionFrame 20, RecoveryFrame 30 and
			// NextActionStartFrame 15 set periods of 25, 35 and 20.
			var waitFrame = remainingNextActionOffsetFrame(currentFrame);
			if (isReaction)
			{
				waitFrame = 0;
			}

			updateAction(currentFrame, waitFrame + actionSkill.ActionFrame);
			updateActionRecovery(currentFrame, waitFrame + actionSkill.RecoveryFrame);
			updateNextAction(currentFrame, waitFrame + actionSkill.NextActionStartFrame);
			return waitFrame;
		}
		#endregion

		#region 反応 処理
		/// <summary>
		/// 状態異常による反応判定
		/// </summary>
		public bool StatusReactionIfNeeded(FigureStatus figureStatus, int currentFrame, out Master.ActionSkillTemplate actionSkill)
		{
			var status = getStatus(figureStatus);

			if (status == null)
			{
				actionSkill = null;
				return false;
			}

			// The reaction skill is returned even when the status is inactive; only the bool says
			// whether to act on it.
			actionSkill = status.ReactionSkill;
			return status.IsActive(currentFrame, 0);
		}

		/// <summary>
		/// 被弾部位による反応判定
		/// </summary>
		public bool HitBodyPartsReactionIfNeeded(string hitParts, out Master.ActionSkillTemplate actionSkill)
		{
			actionSkill = null;
			if (getBodyPartsInfo(hitParts, out var result))
			{
				// A matched part with no skill id returns false immediately.
				if (string.IsNullOrEmpty(result.ActionSkillId)) { return false; }
				actionSkill = G.FindActionSkillById(result.ActionSkillId);
			}

			return actionSkill != null;
		}

		/// <summary>
		/// 被弾部位情報の取得
		/// </summary>
		private bool getBodyPartsInfo(string hitParts, out Master.FigureBodyPartsInfo figureWeakPoint)
		{
			figureWeakPoint = null;
			// When several entries match hitParts, the last one wins.
			if (string.IsNullOrEmpty(hitParts) || !G.ExistsFigureBodyPartsInfoById(Template.FigureCustomParamId)) { return false; }

			var figureWeakPoints = G.FindFigureBodyPartsInfoById(Template.FigureCustomParamId);
			foreach (var point in figureWeakPoints)
			{
				if (point.BodyParts == hitParts)
				{
					figureWeakPoint = point;
				}
			}

			return figureWeakPoint != null;
		}
		#endregion

		#region ガード処理
		public bool IsGuard(int currentFrame)
			=> IsActiveStatus(currentFrame, FigureStatus.Guard);

		private bool isBlocking(int currentFrame)
			=> IsActiveStatus(currentFrame, FigureStatus.Blocking);
		#endregion

		#region ノックバック処理
		/// <summary>
		/// ノックバックのパワーを計算
		/// </summary>
		public float CalcKnockbackPower(int currentFrame, int skillKnockbackPower)
		{
			// Power is the base plus whatever the skill's knockback exceeds Weight by. Example:
			// base 10, skill 50 and weight 30 give 30. While Blocking, it is scaled by the guard
			// multiplier and truncated toward zero.
			float power = G.Knockback.BasePower + System.Math.Max(skillKnockbackPower - Weight, 0);
			if (isBlocking(currentFrame))
			{
				power = (int)(power * G.Knockback.GuardMultiplier);
			}

			return power;
		}

		/// <summary>
		/// ノックバック情報の取得
		/// </summary>
		public Master.FigureKnockbackInfo GetKnockbackInfo(int currentFrame, float power)
		{
			var status = KnockbackStatus.NoneKnockbackStatus;

			//　一致するキャラクター用ノックバック情報がなければ、Defaultノックバック情報を探す
			var figureCustomParamId = Template.FigureCustomParamId;
			if (!G.ExistsFigureKnockbackInfoById(figureCustomParamId))
			{
				figureCustomParamId = "Default";
			}
			var figureKnockback = G.FindFigureKnockbackInfoById(figureCustomParamId);

			Master.FigureKnockbackInfo result = null;
			// An entry with NoneKnockbackStatus is returned immediately. Otherwise the entry with
			// the highest Threshold not above power is kept, and later entries win ties;
			// thresholds 0, 20 and 40 with power 30 select 20.
			foreach (var knockback in figureKnockback)
			{
				if (knockback.KnockbackStatus == status)
				{
					return knockback;
				}
				
				if (knockback.Threshold <= power)
				{
					// 入力されたノックバックパワーを超えない中で一番パワーの高いノックバック情報を保持
					if (result == null || knockback.Threshold >= result.Threshold)
					{
						result = knockback;
					}
				}
			}

			if (result == null)
			{
				// This is reached when no NoneKnockbackStatus entry exists and every threshold
				// exceeds power.
				throw new System.Collections.Generic.KeyNotFoundException(nameof(GetKnockbackInfo) + ": 一致するデータが見つかりません");
			}
			return result;
		}

		/// <summary>
		/// ノックバック
		/// </summary>
		public void Knockback(int currentFrame, int knockbackFrame, Master.FigureKnockbackInfo knockbackInfo)
		{
			// Invincible covers only the knockback frames, while Knockdown, Action and
			// ActionRecovery cover knockback plus recovery plus standup; pending DenyMove and
			// Charge are cleared.
			var totalFrame = knockbackFrame + knockbackInfo.RecoveryFrame + knockbackInfo.StandupFrame;
			setStatusFrame(FigureStatus.Invincible, currentFrame, knockbackFrame);
			if (knockbackInfo.IsKnockdown)
			{
				setStatusFrame(FigureStatus.Knockdown, currentFrame, totalFrame);
			}
			updateActionRecovery(currentFrame, totalFrame);
			updateAction(currentFrame, totalFrame);
			resetStatus(FigureStatus.DenyMove);
			resetStatus(FigureStatus.Charge);
		}
		#endregion

		#region デバック
		/// <summary>
		/// デバック用情報を保持する
		/// </summary>
		public FigureDebugInfo FigureDebugInfo(int currentFrame)
		{
			// Any field whose timer was never set keeps FigureDebugInfo's default.
			var result = new FigureDebugInfo();
			if (frameCounts_.TryGetValue(FrameRecordType.Action, out FrameRecord frameRecord))
			{
				result.EndFrameByAction = frameRecord.EndFrame;
				result.Progress = frameRecord.Progress(currentFrame);
			}

			if (frameCounts_.TryGetValue(FrameRecordType.ActionRecovery, out frameRecord))
			{
				result.EndFrameByActionRecovery = frameRecord.EndFrame;
			}

			if (frameCounts_.TryGetValue(FrameRecordType.NextActionStart, out frameRecord))
			{
				result.EndFrameByNextActionStart = frameRecord.EndFrame;
			}
			result.RemainingActionFrame = remainingNextActionOffsetFrame(currentFrame);
			result.ChainCount = chainCount_;
			return result;
		}
		#endregion
	}
}
