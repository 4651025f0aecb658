/*
 * Holds a figure's combat behaviour: target and hate tracking, setup from master template data,
 * movement gating, damage and life handling, skill-hit filtering, the status list, and derived
 * values such as current health, health band and move speed. Timers go through updateFrame and
 * hasElapsedFrame, and timed states go through statuses_, which is searched linearly by type.
 * TakeDamage calls recalcStatus first, so healing accrued up to that frame is folded into Health
 * before damage is subtracted. Template is looked up from TemplateId on every access, so Init must
 * set TemplateId before anything reads Template.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Game
{
	public sealed partial class FigureModel
	{
		#region ターゲット保持処理
		/// <summary>
		/// ターゲットしているか判定
		/// </summary>
		public bool IsTargeting => TargetFigureId > 0;

		/// <summary>
		/// ターゲットIDを取得
		/// </summary>
		public int TargetFigureId { get; private set; } = 0;

		/// <summary>
		/// 同じターゲットIDか判定
		/// </summary>
		public bool IsSameTargetFigureId(int targetFigureId)
			=> targetFigureId == TargetFigureId;

		/// <summary>
		/// ターゲットをセットし、ターゲットIDが違えばtrueを返す
		/// </summary>
		public bool SetTarget(int targetFigureId)
		{
			// This is true only when the id actually changes; the new id is stored either way.
			var needsUpdate = TargetFigureId != targetFigureId;
			TargetFigureId = targetFigureId;

			return needsUpdate;
		}

		/// <summary>
		/// ターゲットをセットし、ターゲットIDが違えばターゲット更新時間を更新
		/// </summary>
		public bool SetTargetIfNeeded(int targetFigureId, int hateWaitFrame, int currentFrame)
		{
			// The UpdateTarget timer restarts only on a real change of target, so UpdateHate stays
			// blocked for hateWaitFrame frames after each switch.
			var needsUpdate = SetTarget(targetFigureId);
			if (needsUpdate)
			{
				updateFrame(FrameRecordType.UpdateTarget, currentFrame, hateWaitFrame);
			}

			return needsUpdate;
		}

		/// <summary>
		/// ターゲットをクリア
		/// </summary>
		public void ClearTarget() => TargetFigureId = 0;
		#endregion

		#region ヘイト処理
		/// <summary>
		/// ヘイトレコードを作成
		/// </summary>
		public void CreateHateIfNeeded(int targetFigureId, int figureTemplateId)
		{
			// Records are never replaced: a second call for the same id keeps the existing record
			// and its value.
			if (hateRecords_.ContainsKey(targetFigureId)) { return; }
			hateRecords_.Add(targetFigureId, new HateRecord(figureTemplateId));
		}

		/// <summary>
		/// ヘイトをセット
		/// </summary>
		public void SetHate(int ownerFigureId, int hateValue)
		{
			// Ids with no record from CreateHateIfNeeded are ignored here and in AddSubHate.
			if (hateRecords_.TryGetValue(ownerFigureId, out HateRecord hateRecord))
			{
				hateRecord.Set(hateValue);
			}
		}

		/// <summary>
		/// ヘイトをセット(加算)
		/// </summary>
		public void AddSubHate(int ownerFigureId, int hateValue)
		{
			if (hateRecords_.TryGetValue(ownerFigureId, out HateRecord hateRecord))
			{
				hateRecord.AddSub(hateValue);
			}
		}

		/// <summary>
		/// ヘイト時間を更新
		/// </summary>
		public void UpdateHate(int currentFrame)
		{
			// Only the current target's record advances, and only once the UpdateTarget wait has
			// passed; before any target change there is no UpdateTarget record, so hasElapsedFrame
			// defaults to true.
			if (hasElapsedFrame(FrameRecordType.UpdateTarget, currentFrame)
				&& hateRecords_.TryGetValue(TargetFigureId, out HateRecord hateRecord))
			{
				hateRecord.Update(currentFrame);
			}
		}

		/// <summary>
		/// ヘイト値によるキャラクター決定
		/// </summary>
		public int HateBasedTarget(params int[] figureIds)
		{
			// A figure with no hate record scores 0. Example: ids 3, 5 and 7 with hate 10, none
			// and 25 sort to 7, 3, 5, and 7 is returned.
			var figureHates = figureIds.Select(figureId => {
				var hateValue = 0;
				if (hateRecords_.TryGetValue(figureId, out HateRecord hateRecord))
				{
					hateValue = hateRecord.HateValue;
				}

				return (figureId, hateValue);
			}).ToList();

			//! ソート
			figureHates.Sort((a, b) => b.hateValue - a.hateValue);

			//! 先頭をターゲットに指定
			return figureHates[0].figureId;
		}

		/// <summary>
		/// ヘイト値が最高のキャラクター
		/// </summary>
		public bool HasHighestHateFigure(int figureId)
		{
			// The figure's hate (0 if it has no record) is compared with every record, and ties
			// count as highest, so with no records at all any id returns true.
			var hateValue = 0;
			if (hateRecords_.TryGetValue(figureId, out HateRecord hateRecord))
			{
				hateValue = hateRecord.HateValue;
			}

			foreach (var record in hateRecords_)
			{
				if (record.Value.HateValue > hateValue) { return false; }
			}

			return true;
		}
		#endregion

		/// <summary>
		/// プレイヤーか判定
		/// </summary>
		public bool IsPlayer => PlayerId > 0;

		/// <summary>
		/// キャラクター自身のマスタデータを取得
		/// </summary>
		public Master.FigureTemplate Template => G.FindFigureById(TemplateId);

		/// <summary>
		/// イベントが再生中か判定
		/// </summary>
		public bool IsEventPlaying { get; private set; } = false;

		/// <summary>
		/// イベントを開始
		/// </summary>
		public void EventStart() => IsEventPlaying = true;

		/// <summary>
		/// イベントを終了
		/// </summary>
		public void EventEnd()	 => IsEventPlaying = false;

		/// <summary>
		/// MemberwiseClone is shallow: the copy shares Equipment, Statuses, statuses_, frameCounts_
		/// and hateRecords_ with the original.
		/// </summary>
		public FigureModel Clone() => (FigureModel)MemberwiseClone();
		#region 初期化処理
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(int figureId, int figureTemplateId, int partyId, int playerId)
		{
			// Stats and equipment ids are copied from the master template, but stamina is fixed at
			// 100. Health, Life and their maximums start equal, so HealthStatus starts as Full.
			var template = G.FindFigureById(figureTemplateId);
			FigureId = figureId;
			TemplateId = figureTemplateId;
			PlayerId = playerId;
			PartyId = partyId;

			Health = template.Health;
			Stamina = 100;
			Life = template.Life;

			MaxHealth = template.Health;
			MaxStamina = 100;
			MaxLife = template.Life;

			Strength = template.Strength;
			Dexterity = template.Dexterity;
			Constitution = template.Constitution;
			Intelligence = template.Intelligence;
			Wisdom = template.Wisdom;
			Charisma = template.Charisma;

			Equipment = new Equipment()
			{
				RightHandId = template.RightHandId,
				LeftHandId = template.LeftHandId,
				HeadId = template.HeadId,
				ArmId = template.ArmId,
				UpperBodyId = template.UpperBodyId,
				LowerBodyId = template.LowerBodyId,
			};
		}
		#endregion

		#region 指定チェック
		/// <summary>
		/// キャラクターIDが一致しているか
		/// </summary>
		public bool IsSameFigureId(int id) => id == FigureId;

		/// <summary>
		/// パーティーが一致しているか
		/// </summary>
		public bool IsSamePartyId(int id) => id != 0 && id == PartyId;
		#endregion

		#region AI思考
		/// <summary>
		/// This resolves through Template on each access, so it follows any change to TemplateId.
		/// </summary>
		public Master.AiThinkingPatternTable AiThinking => Template.AiThinking;
		#endregion

		#region 移動処理
		public bool IsRun { get; private set; } = false;
		/// <summary>
		/// Movement is blocked while DenyMove, Stun, FallDown or Blocking is active, or until the
		/// ActionRecovery timer set by Action, ChanceTime or Knockback has elapsed.
		/// </summary>
		public bool CanMove(int currentFrame)
		{
			var result = !IsActiveStatuses(currentFrame, FigureStatus.DenyMove
											 , FigureStatus.Stun, FigureStatus.FallDown
											 , FigureStatus.Blocking);
			result &= hasElapsedFrame(FrameRecordType.ActionRecovery, currentFrame);
			return result;
		}

		/// <summary>
		/// 走っているか判定
		/// </summary>
		public void Run(bool isRun) => IsRun = isRun;
		#endregion

		#region アタッチ処理
		/// <summary>
		/// アタッチ対象のキャラクターIDを取得
		/// </summary>
		public int AttachFigureId { get; private set; } = 0;

		/// <summary>
		/// アタッチ対象のキャラクターが一致しているか
		/// </summary>
		public bool IsSameAttachFigureId(int attachFigureId)
			=> attachFigureId == AttachFigureId;

		/// <summary>
		/// アタッチ対象をセット
		/// </summary>
		public void SetAttach(int attachFigureId) => AttachFigureId = attachFigureId;

		/// <summary>
		/// アタッチを解除
		/// </summary>
		public void ClearAttach() => AttachFigureId = 0;
		#endregion

		#region ダメージ計算系
		/// <summary>
		/// Folds the healing accrued since the last HealingHealth restart into Health, then
		/// restarts that timer at currentFrame so the same healing is not counted twice.
		/// </summary>
		private void recalcStatus(int currentFrame)
		{
			//! 体力回復
			Health = CurrentHealth(currentFrame);
			// 体力回復更新
			updateFrame(FrameRecordType.HealingHealth, currentFrame, GameSetting.Frame);
		}

		/// <summary>
		/// ダメージ計算
		/// </summary>
		public int CalcDamage(Master.SkillEventCode.Types.ParamType paramType, BaseParamType baseParamType, float power, int defence, float hitDamageRate)
		{
			// A Fixed skill uses power as the damage itself; otherwise power multiplies the chosen
			// base.
			var damage = 0f;
			if (paramType == Master.SkillEventCode.Types.ParamType.Fixed)
			{
				damage = power;
			}
			else
			{
				switch (baseParamType)
				{
					case BaseParamType.CurrentHealth:
						damage = Health * power;
						break;
					case BaseParamType.BaseHealth:
						damage = MaxHealth * power;
						break;
					case BaseParamType.BonusHealth:
						// BonusHealth leaves damage at 0.
						break;
					case BaseParamType.MaximumHealth:
						damage = totalHealth * power;
						break;
					case BaseParamType.MissingHealth:
						// Example: MaxHealth 200, Health 150 and power 0.5 give (200 - 150) * 0.5
						// = 25.
						damage = (totalHealth - Health) * power;
						break;
					// Attack-based damage is max(totalAttack - defence, totalAttack / 2) * power *
					// hitDamageRate. Example: attack 40 and defence 30 give max(10, 20) = 20,
					// while defence 10 gives 30.
					case BaseParamType.NoneBaseParamType:
					case BaseParamType.TotalAttack:
						// 最低保証ダメージは必ず入る
						damage = System.Math.Max(totalAttack - defence, totalAttack / 2f) * power * hitDamageRate;
						break;
				}
			}

			// Math.Round defaults to banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4.
			return (int)System.Math.Round(damage);
		}

		/// <summary>
		/// 部位によるダメージ補正率を算出
		/// </summary>
		public float CalcDamageRate(string hitParts)
		{
			// The rate is 1 when hitParts is empty or unmatched; otherwise it is the matched
			// part's DamageRate.
			var damageRate = 1f;
			if (getBodyPartsInfo(hitParts, out var bodyParts))
			{
				// 部分指定
				damageRate *= bodyParts.DamageRate;
			}

			return damageRate;
		}

		/// <summary>
		/// ダメージを適用
		/// </summary>
		public int TakeDamage(int currentFrame, int baseDamage)
		{
			// This must come first, so healing since the last hit is applied before damage is
			// subtracted.
			recalcStatus(currentFrame);

			// ダメージ
			var takenDamage = System.Math.Max(baseDamage, 0);
			// Negative damage was clamped to 0 above, and an active Blocking status cancels damage
			// entirely.
			if (isBlocking(currentFrame))
			{
				takenDamage = 0;
			}
			// The DamageHits timer restarts even on a blocked hit, so CanSkillHitting rejects
			// further hits for the world's invincible frame count.
			updateFrame(FrameRecordType.DamageHits, currentFrame, G.World.InvincibleFrameOfDamage);
			// Health can fall below zero here; it is clamped only when CurrentHealth next
			// recomputes it.
			Health -= takenDamage;

			// 復活の狼煙がなければ、ライフ消費
			if (!UseChance && IsChance)
			{
				// This runs only when the template has no ChanceFrame and the health band is Dead,
				// so a life is lost directly instead of entering a Chance grace period.
				Life--;
			}

			return takenDamage;
		}
		#endregion

		#region ライフ処理系
		/// <summary>
		/// Clears the Action, ActionRecovery and NextActionStart timers and the Chance status, and
		/// refills Health. It then subtracts loseLifeNum lives and returns that count unchanged;
		/// Life is not clamped at 0.
		/// </summary>
		public int LoseLife(int loseLifeNum = 1)
		{
			//! リセットフレーム（強制復帰演出用）
			resetFrame(FrameRecordType.Action);
			resetFrame(FrameRecordType.ActionRecovery);
			resetFrame(FrameRecordType.NextActionStart);

			resetStatus(FigureStatus.Chance);

			Revival();

			Life -= loseLifeNum;
			return loseLifeNum;
		}

		/// <summary>
		/// 死亡時の処理
		/// </summary>
		public bool OnDeadReactionIfNeeded(out Master.ActionSkillTemplate actionSkill)
		{
			// This returns false with a null skill when the template has no OnDeadActionSkillId or
			// when the lookup returns null.
			actionSkill = null;
			if (!string.IsNullOrEmpty(Template.OnDeadActionSkillId))
			{
				actionSkill = G.FindActionSkillById(Template.OnDeadActionSkillId);
			}

			return actionSkill != null;
		}

		/// <summary>
		/// 死亡状態のセット
		/// </summary>
		public void Dead(int currentFrame)
		{
			// Death is tracked as a count on a status entry: each call adds 1, and the first call
			// creates the entry.
			var status = getOrCreateByStatus(FigureStatus.Dead);
			status.AddSubCount(1);
		}

		/// <summary>
		/// 復活
		/// </summary>
		public void Revival() 
		{
			// Only Health is restored; Life and statuses are untouched.
			Health = MaxHealth;
		}

		/// <summary>
		/// ライフを0にする
		/// </summary>
		public void ForceKill() => Life = 0;	
		#endregion

		#region スキルチェック系
		/// <summary>
		/// スキルのヒット処理を行っていいか判定
		/// </summary>
		public bool CanSkillHitting(int currentFrame, int ownerId, int targetId, System.Collections.Generic.List<Master.HitScope> hitScope)
		{
			// 死亡しているキャラクターにはヒットしない
			if (!IsAlive) { return false; }

			// ダメージ蓄積が２重にいかないように
			if (!hasElapsedFrame(FrameRecordType.DamageHits, currentFrame)) { return false; }

			// ダメージが無効になっている状態
			if (IsInvalidDamage(currentFrame)) { return false; }

			// With no scopes, anyone but the skill's owner is hit. Otherwise the scopes are OR-ed:
			// the first scope whose status requirement and type check both pass allows the hit.
			var isSelf = IsSameFigureId(ownerId);
			if (hitScope.Count == 0)
			{
				return !isSelf;
			}

			// スキルデータのリストと照合
			foreach (var scope in hitScope)
			{
				var result = true;
				// A scope that names a status requires that status to be active on this figure.
				if (scope.Status != FigureStatus.NoneFigureStatus)
				{
					result = IsActiveStatus(currentFrame, scope.Status);
				}

				// スコープのタイプと照合
				switch (scope.Type)
				{
					// Scope types not listed below pass on their status check alone.
					case ScopeType.HitAll:
						break;
					case ScopeType.HitTarget:
						result &= !isSelf;
						break;
					case ScopeType.Self:
						result &= isSelf;
						break;
					case ScopeType.Target:
						result &= IsSameFigureId(targetId);
						break;
					case ScopeType.NotTargetOfHitTarget:
						// This passes when the attacker is not the figure this one is targeting.
						result &= ownerId != TargetFigureId;
						break;
				}

				if (result) { return true; }
			}

			return false;
		}
		#endregion

		#region 状態管理
		/// <summary>
		/// Each status built by getOrCreateByStatus gets a new StatusInfo through SetInfo, and that
		/// same info object is appended to Statuses.
		/// </summary>
		private readonly List<FigureStatusBase> statuses_ = new List<FigureStatusBase>();

		private FigureStatusBase getOrCreateByStatus(FigureStatus statusType)
		{
			// An entry found by getStatus is reused; otherwise one is built by
			// FigureStatusGenerator and added to both lists.
			var result = getStatus(statusType);
			if (result == null)
			{
				var info = new StatusInfo
				{
					StatusType = statusType
				};

				result = FigureStatusGenerator.Create(statusType);
				result.SetInfo(info);
				statuses_.Add(result);
				Statuses.Add(info);
			}

			return result;
		}

		/// <summary>
		/// 状態をセット
		/// </summary>
		public void SetStatus(FigureStatus statusType, int currentFrame, int delayFrame, int activeFrame, string actionSkillId)
		{
			var status = getOrCreateByStatus(statusType);
			// The start is offset by the delay: currentFrame 100, delayFrame 10 and activeFrame 30
			// pass 110 and 30 to SetFrame.
			status.SetFrame(currentFrame + delayFrame, activeFrame);
			status.SetReaction(actionSkillId);
		}

		/// <summary>
		/// 状態の残り数をセット
		/// </summary>
		public void SetStatusCount(FigureStatus statusType, int count)
		{
			var status = getOrCreateByStatus(statusType);
			status.SetCount(count);
		}

		/// <summary>
		/// 状態の残り数をセット(加算)
		/// </summary>
		public void AddSubStatusCount(FigureStatus statusType, int count)
		{
			var status = getOrCreateByStatus(statusType);
			status.AddSubCount(count);
		}

		/// <summary>
		/// 状態の残りフレームのみをセット
		/// </summary>
		private void setStatusFrame(FigureStatus statusType, int currentFrame, int activeFrame)
		{
			var status = getOrCreateByStatus(statusType);
			status.SetFrame(currentFrame, activeFrame);
		}

		/// <summary>
		/// 状態をリセット
		/// </summary>
		private void resetStatus(FigureStatus statusType)
		{
			// Resetting a type that was never created does nothing, and a reset entry stays in
			// statuses_.
			var status = getStatus(statusType);
			if (status != null)
			{
				status.Reset();
			}
		}

		/// <summary>
		/// 状態中か判定
		/// </summary>
		public bool IsActiveStatus(int currentFrame, int count, FigureStatus statusType)
		{
			// A type that was never set counts as inactive; count is passed on to the status's own
			// IsActive.
			var status = getStatus(statusType);
			if (status == null) { return false; }

			return status.IsActive(currentFrame, count);
		}	
		public bool IsActiveStatus(int currentFrame, FigureStatus statusType) => IsActiveStatus(currentFrame, 0, statusType);	

		/// <summary>
		/// いずれかの状態中か判定
		/// </summary>
		public bool IsActiveStatuses(int currentFrame = 0, int count = 0, params FigureStatus[] statusTypes)
		{
			// This returns true as soon as any listed type is active, and false for an empty list.
			foreach (var statusType in statusTypes)
			{
				var status = getStatus(statusType);
				if (status == null) { continue; }

				if (status.IsActive(currentFrame, count)) { return true; }
			}

			return false;
		}	
		/// <summary>
		/// This is shorthand with count 0. Calls that pass a frame followed by statuses bind here,
		/// because an enum value does not convert implicitly to int.
		/// </summary>
		public bool IsActiveStatuses(int currentFrame = 0, params FigureStatus[] statusTypes) => IsActiveStatuses(currentFrame, 0, statusTypes);

		/// <summary>
		/// 状態の残り数を取得
		/// </summary>
		public int GetStatusCount(FigureStatus statusType)
		{
			var status = getStatus(statusType);
			if (status == null) { return 0; }

			return status.Count;
		}

		/// <summary>
		/// This is a linear scan that returns the first entry whose HasStatusType matches, or null.
		/// </summary>
		private FigureStatusBase getStatus(FigureStatus statusType)
		{
			foreach (var status in statuses_)
			{
				if (status.HasStatusType(statusType)) 
				{
					return status; 
				}
			}

			return null;
		}
		#endregion

		#region ダメージ過程中の判定処理
		/// <summary>
		/// ダメージが無効になっている状態か判定
		/// </summary>
		public bool IsInvalidDamage(int currentFrame)
		{
			// Knockdown and Invincible, both set by Knockback, make the figure ignore hits.
			return IsActiveStatuses(currentFrame, 0, FigureStatus.Knockdown, FigureStatus.Invincible);
		}
		#endregion

		#region パラメーター処理
		/// <summary>
		/// 現在の体力を計算して取得
		/// </summary>
		public int CurrentHealth(int currentFrame)
		{
			// While Chance is active, healing is frozen and the stored Health is returned as it
			// is.
			if (IsActiveStatus(currentFrame, FigureStatus.Chance)) { return Health; }

			// Example: MaxHealth 100, Health 70 and 40 healing give min(100, 110) = 100; the
			// result is never below 0.
			var resultHealth = System.Math.Min(MaxHealth, Health + healingHealth(currentFrame));

			return System.Math.Max(resultHealth, 0);
		}

		/// <summary>
		/// 体力回復
		/// </summary>
		private int healingHealth(int currentFrame)
		{
			// Healing counts whole ticks after the wait. Example: 250 frames elapsed, wait 50,
			// HealingFrame 60 and power 5 give 200 / 60 = 3 ticks, which is 15 health. The record
			// first exists after recalcStatus runs inside TakeDamage.
			if (frameCounts_.TryGetValue(FrameRecordType.HealingHealth, out FrameRecord frameRecord)
			 && Template.HealingPower > 0
			 && Template.HealingFrame > 0)
			{
				var healingFrame = System.Math.Max(frameRecord.ElapsedFrame(currentFrame) - Template.HealingWaitFrame, 0);
				return healingFrame / Template.HealingFrame * Template.HealingPower;
			}

			return 0;
		}

		/// <summary>
		/// 生存中か判定
		/// </summary>
		public bool IsAlive => Life > 0;
		/// <summary>
		/// 復活の狼煙猶予中のキャラクターか判定
		/// </summary>
		public bool IsChance => HealthStatus == HealthStatus.Dead;
		/// <summary>
		/// 復活の狼煙が設定されているか判定
		/// </summary>
		public bool UseChance => Template.ChanceFrame > 0;

		/// <summary>
		/// 体力の状態を取得
		/// </summary>
		public HealthStatus HealthStatus
		{
			// The bands are: equal to MaxHealth is Full, at least 75% is High, at least 50% is
			// Middle, at least 1 is Low, and anything less is Dead. With MaxHealth 200, 150 is
			// High and 149 is Middle.
			get
			{
				if (Health == MaxHealth)
				{
					return HealthStatus.Full;
				}

				if (Health >= MaxHealth * 0.75f)
				{
					return HealthStatus.High;
				}

				if (Health >= MaxHealth * 0.5f)
				{
					return HealthStatus.Middle;
				}

				if (Health >= 1)
				{
					return HealthStatus.Low;
				}

				return HealthStatus.Dead;
			}
		}

		/// <summary>
		/// 移動スピードを取得
		/// </summary>
		public float MoveSpeed(int currentFrame)
		{
			// Guarding takes precedence over running: the figure moves at walk speed times the
			// guard multiplier even when IsRun is set.
			if (IsGuard(currentFrame))
			{
				return Template.WalkSpeed * G.Player.GuardMoveMultiplier;
			}
			if (IsRun)
			{
				return Template.RunSpeed;
			}

			return Template.WalkSpeed;
		}

		/// <summary>
		/// 重さを取得
		/// </summary>
		public int Weight => Template.Weight + Equipment.WeightAll;

		/// <summary>
		/// 体力の最大値
		/// </summary>
		private int totalHealth => MaxHealth;
		/// <summary>
		/// 攻撃力の合計値
		/// </summary>
		private int totalAttack => Strength + Equipment.AttackAll;
		/// <summary>
		/// 防御力の合計値
		/// </summary>
		public int TotalDefence => Constitution + Equipment.DefenceAll;
		#endregion
	}

}
