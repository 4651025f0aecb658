/*
 * Acts as the view model for a single FigureModel. It turns incoming protobuf messages into
 * changes on that model, and reports results as typed responses, Rx subjects and commands to the
 * dungeon system. The constructor subscribes to dungeon-system streams, and Execute routes each
 * message to an execute overload. Those overloads run action skills through doAction and, on hits,
 * apply reactions and the skill event list in execSkillEvents. Damage, knockback, status, hate and
 * targeting all read the inherited frame_ for timing. Two pieces of state are kept across calls:
 * the knockback velocity and the map of who is targeting this figure.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Master;
using Cysharp.Threading.Tasks;
using Command;
using Game;
using System;
using Zenject;

/// <summary>
/// 全てのFigureのViewModel
/// </summary>
public class FigureViewModel : BaseViewModel, IFigureViewModel
{
    /// <summary>
    /// Modelとして参照する
    /// </summary>
    protected FigureModel figure_;


    /// <summary>
    /// Knockbackのベクトル
    /// </summary>
    private Vector3 knockbackVelocity_;


    /// <summary>
    /// DungeonSystem
    /// </summary>
    private IDungeonSystem dungeonSystem_;

    #region ICommandExecuter
    /// <summary>
    /// Emitted once per doAction, after the optional frame delay and after every play skill event
    /// has been handled, with ActionSkillId filled in last.
    /// </summary>
    public IObservable<ActionSkillResponse> OnActionSkill => getResponseObservable<ActionSkillResponse>();
    #endregion
    #region IAiThinkingViewModel
    /// <summary>
    /// Fires when a knockback that is not Light lands. It also fires after a SetStatus event when
    /// Stun or FallDown is active, so listeners can abort the skill in progress.
    /// </summary>
    public IObservable<Unit> OnActionSkillCancel => actionSkillCancelSubject_;
    protected Subject<Unit> actionSkillCancelSubject_ = new Subject<Unit>();

    /// <summary>
    /// ActionSkillの実行中
    /// </summary>
    private UniTask doActionTask_ = UniTask.CompletedTask;
    #endregion
    #region ISkillEventViewModel
    /// <summary>
    /// A StartSkillEventResponse is sent at the start of every execSkillEvents call, even when the
    /// event list is empty, so this stream marks each batch.
    /// </summary>
    public IObservable<StartSkillEventResponse> OnStartSkillEvent => getResponseObservable<StartSkillEventResponse>();
    public IObservable<MoveSkillEventResponse> OnMoveSkillEvent => getResponseObservable<MoveSkillEventResponse>();
    public IObservable<AttachMoveEventResponse> OnAttachMoveEvent => getResponseObservable<AttachMoveEventResponse>();
    public IObservable<KnockbackEventResponse> OnKnockbackEvent => getResponseObservable<KnockbackEventResponse>();
    public IObservable<SetStatusEventResponse> OnSetStatusEvent => getResponseObservable<SetStatusEventResponse>();
    public IObservable<EffectEventResponse> OnEffectEvent => getResponseObservable<EffectEventResponse>();
    #endregion

    #region ISkillActionViewModel
    /// <summary>
    /// Evaluated against the current frame_ on every read; nothing is cached.
    /// </summary>
    public bool IsNextAction => figure_.IsNextAction(frame_);
    /// <summary>
    /// The weapon action type picks the skill through the model's style table at this frame. If no
    /// skill matches, the method returns without any response.
    /// </summary>
    void execute(WeaponActionCommand cmd)
    {
        // Running is switched off for RollingMove before the skill lookup, so running stops even
        // when no style skill is found.
        if (cmd.ActionType == "RollingMove") figure_.Run(false);
        ActionSkillTemplate actionSkill;
        if (!figure_.GetStyleActionSkill(cmd.ActionType, frame_, out actionSkill)) return;
        Debug.Log("Action: " + actionSkill.Id);
        var res = new ActionSkillResponse()
        {
            InputDirectionFlag = cmd.InputDirectionFlag,
            TargetFigureId = figure_.TargetFigureId
        };
        // The new task replaces the stored one without waiting for the previous action; this
        // method returns as soon as doAction reaches its first await.
        doActionTask_ = doAction(res, actionSkill);
    }

    void execute(ActionSkillCommand cmd)
    {
        // ForceAction bypasses the CanAction check, so a forced command runs even while the model
        // reports the figure cannot act.
        if (!figure_.CanAction(frame_, ActionCondition.CanAction) && !cmd.ForceAction) return;

        var actionSkill = Game.G.FindActionSkillById(cmd.ActionSkillId);
        var res = new ActionSkillResponse()
        {
            InputDirectionFlag = cmd.InputDirectionFlag,
            TargetFigureId = figure_.TargetFigureId
        };
        doActionTask_ = doAction(res, actionSkill);
    }
    /// <summary>
    /// Reactions carry no input direction (it stays 0). They are flagged as reactions to the
    /// model's Action, and the response targets the given figure instead of the model's current
    /// target.
    /// </summary>
    UniTask doReaction(int targetFigureId, ActionSkillTemplate actionSkill)
    {
        return doAction(
            new ActionSkillResponse() { TargetFigureId = targetFigureId },
            actionSkill,
            true);
    }
    async UniTask doAction(ActionSkillResponse res, ActionSkillTemplate actionSkill, bool isReaction = false)
    {
        // The model returns a start offset in frames. For example, 3 waits three frames before the
        // events run, while 0 or a negative value runs the events and sends the response
        // synchronously within this call.
        var offsetFrame = figure_.Action(actionSkill, frame_, isReaction);
        if (offsetFrame > 0) await UniTask.DelayFrame(offsetFrame);

        // Forward and Position are read after the delay, so events use where the figure stands
        // when they fire. HitParts and OpponentPosition are left unset for play events.
        execSkillEvents(actionSkill.PlaySkillEvents,
            new SkillEventOption
            {
                OwnerFigureId = figure_.FigureId,
                Animation = actionSkill.Animation,
                InputDirectionFlag = res.InputDirectionFlag,
                InvokerForward = Forward.ToQuabetro(),
                InvokerPosition = Position.ToQuabetro(),
            }
        );
        res.ActionSkillId = actionSkill.Id;
        send(res);
    }

    /// <summary>
    /// This figure is the attacker here. The hit figure checks whether this skill may hit it, and
    /// only then may the attacker run its own OnHit status reaction, aimed at its own FigureId.
    /// </summary>
    public void execute(OnHitSkillCommand cmd)
    {
        var actionSkill = G.FindActionSkillById(cmd.ActionSkillId);
        var hitFigure = Field.Instance.FindFigure(cmd.HitFigureId);
        if (!hitFigure.CanSkillHitting(frame_, figure_.FigureId, cmd.TargetFigureId, actionSkill.HitScope)) return;

        ActionSkillTemplate reactionSkill;
        if (figure_.StatusReactionIfNeeded(FigureStatus.OnHit, frame_, out reactionSkill))
            doActionTask_ = doReaction(figure_.FigureId, reactionSkill);
    }

    /// <summary>
    /// Bundles the caller-side data that skill events need. Play events fill the owner, animation,
    /// direction and invoker fields, while hit events fill the owner, hit parts and the three
    /// positions; any field not set keeps its default value.
    /// </summary>
    public struct SkillEventOption
    {
        public int OwnerFigureId;
        public string Animation;
        public int InputDirectionFlag;
        public string HitParts;
        public QuabetroVector3 InvokerForward;
        public QuabetroVector3 OpponentPosition;
        public QuabetroVector3 InvokerPosition;
    }

    /// <summary>
    /// スキルのイベント実行
    /// </summary>
    void execSkillEvents(List<SkillEventCode> skillEvents, SkillEventOption opt)
    {
        // Events run in list order on this figure, and each case sends its own response or dungeon
        // command. Later events therefore see the model state left by earlier ones, for example a
        // SetStatus after a Damage.
        send(new StartSkillEventResponse());

        foreach (var skillEvent in skillEvents)
        {
            switch (skillEvent.Type)
            {
                case SkillEventType.Damage:
                    // IsTarget picks whose CalcDamage is used: this figure's or the owner's.
                    // Either way, the defence and damage rate come from this figure, and this
                    // figure is the one that takes the damage.
                    var damageFigure = skillEvent.IsTarget.TrueFalseOrDefault()
                        ? figure_
                        : Field.Instance.FindFigure(opt.OwnerFigureId);

                    var damageRate = figure_.CalcDamageRate(opt.HitParts);
                    var damage = damageFigure.CalcDamage(
                        skillEvent.ParamT,
                        skillEvent.BaseParam,
                        skillEvent.Power,
                        figure_.TotalDefence,
                        damageRate
                    );
                    // TakeDamage returns the amount actually applied, which is what the response
                    // reports, rather than the computed damage.
                    var trueDamage = figure_.TakeDamage(frame_, damage);
                    // Updating the reactive property after each hit lets OnChangeHealthStatus
                    // subscribers see a new status; UniRx's ReactiveProperty only emits when the
                    // value differs.
                    healthStatus_.Value = figure_.HealthStatus;

                    send(new TakeDamageResponse()
                    {
                        OwnerFigureId = opt.OwnerFigureId,
                        Damage = trueDamage,
                        DamageRate = damageRate
                    });
                    break;
                case SkillEventType.Hate:
                    var ownerFigure = Field.Instance.FindFigure(opt.OwnerFigureId);
                    // The hate entry for the owner is created first, so Set and AddSub below
                    // always have an entry to work on.
                    figure_.CreateHateIfNeeded(opt.OwnerFigureId, ownerFigure.TemplateId);
                    switch (skillEvent.ExprType)
                    {
                        case SkillEventCode.Types.ExprType.Set:
                            figure_.SetHate(opt.OwnerFigureId, skillEvent.Count);
                            break;
                        case SkillEventCode.Types.ExprType.NoneExprType:
                        case SkillEventCode.Types.ExprType.AddSub:
                        // NoneExprType and any unknown expression type are treated as AddSub, so a
                        // Count of 5 adds 5 hate rather than setting it.
                        default:
                            figure_.AddSubHate(opt.OwnerFigureId, skillEvent.Count);
                            break;
                    }
                    // Map objects gain hate but never retarget.
                    if (figure_.Template.FigureType == FigureType.MapObject) break;
                    // The figure retargets only when the owner is from another party and now holds
                    // the highest hate.
                    if (!figure_.IsSamePartyId(ownerFigure.PartyId) && figure_.HasHighestHateFigure(opt.OwnerFigureId)) UpdateTarget(opt.OwnerFigureId);
                    break;
                case SkillEventType.MoveSkill:
                    // InputDirectionFlag and Animation come from the option. Hit events do not set
                    // them, so for hit-driven moves they stay at their defaults.
                    var moveSkillEventResponse = new MoveSkillEventResponse()
                    {
                        MoveFrame = skillEvent.ActiveF,
                        MoveDistance = skillEvent.Dist,
                        Direction = skillEvent.Dir,
                        HomingDegree = skillEvent.Deg,
                        Curve = skillEvent.Curve,
                        Height = skillEvent.Height,
                        InputDirectionFlag = opt.InputDirectionFlag,
                        Animation = opt.Animation
                    };
                    send(moveSkillEventResponse);
                    break;
                case SkillEventType.Knockback:
                    // A Power of exactly 0 skips the whole knockback, including the response.
                    if (skillEvent.Power == 0f) break;
                    // Power is truncated to int before scaling, so 2.7 becomes 2.
                    var knockbackPower = figure_.CalcKnockbackPower(frame_, (int)skillEvent.Power);
                    var vector = Knockback.CalcKnockbackVector(new Knockback.KnockbackVectorParam()
                    {
                        VectorMultiplier = knockbackPower * G.Knockback.Constant,
                        AttackerForward = opt.InvokerForward,
                        AttackerPosition = opt.InvokerPosition,
                        OpponentPosition = opt.OpponentPosition,
                        InputDirection = new QuabetroVector2(),
                        KnockbackType = skillEvent.KnockbackP,
                        KnockbackDirection = skillEvent.Dir
                    });
                    var knockbackFrame = Knockback.CalcFrame(vector);
                    var knockbackInfo = figure_.GetKnockbackInfo(frame_, knockbackPower);
                    // A Light knockback still sets the velocity and sends the response, but it
                    // neither puts the model into knockback nor cancels the current action.
                    if (knockbackInfo.KnockbackStatus != KnockbackStatus.Light)
                        figure_.Knockback(frame_, knockbackFrame, knockbackInfo);
                    // The velocity is replaced, not added to. From here on,
                    // UpdateKnockbackVelocity decays it each time it is called.
                    knockbackVelocity_ = vector.ToUnity();
                    if (knockbackInfo.KnockbackStatus != KnockbackStatus.Light)
                        actionSkillCancelSubject_.OnNext(Unit.Default);
                    var knockbackEventResponse = new KnockbackEventResponse()
                    {
                        KnockbackInfoId = knockbackInfo.Id,
                        KnockbackStatus = knockbackInfo.KnockbackStatus,
                        AttackerPosition = opt.InvokerPosition,
                        OpponentPosition = opt.OpponentPosition,
                        KnockbackFrame = knockbackFrame
                    };
                    send(knockbackEventResponse);
                    break;
                case SkillEventType.SetStatus:
                    // The status and its frames are set before the count, so the count below
                    // applies to the freshly set status.
                    figure_.SetStatus(skillEvent.Status, frame_, skillEvent.StartF, skillEvent.ActiveF, skillEvent.SkillId);
                    switch (skillEvent.ExprType)
                    {
                        case SkillEventCode.Types.ExprType.NoneExprType:
                        case SkillEventCode.Types.ExprType.Set:
                        // NoneExprType and unknown types overwrite the count, and only AddSub adds
                        // to it; this default is the opposite of the Hate case above.
                        default:
                            figure_.SetStatusCount(skillEvent.Status, skillEvent.Count);
                            break;
                        case SkillEventCode.Types.ExprType.AddSub:
                            figure_.AddSubStatusCount(skillEvent.Status, skillEvent.Count);
                            break;
                    }
                    // ステータス異常になったら動作キャンセル
                    if (figure_.IsActiveStatuses(frame_, FigureStatus.Stun, FigureStatus.FallDown))
                    {
                        // The check looks at any active Stun or FallDown, not only the status just
                        // set. Any SetStatus event while stunned therefore cancels movement and
                        // action again, and this is sent before the SetStatusEventResponse.
                        send(new MoveSkillEventResponse()); // 移動キャンセル
                        actionSkillCancelSubject_.OnNext(Unit.Default);
                    }
                    // IsActive and Count are read back from the model after the update, so they
                    // report the resulting state rather than the event's raw values.
                    var setStatusEventResponse = new SetStatusEventResponse()
                    {
                        Status = skillEvent.Status,
                        IsActive = figure_.IsActiveStatus(frame_, skillEvent.Status),
                        ActiveFrame = skillEvent.ActiveF,
                        Count = figure_.GetStatusCount(skillEvent.Status)
                    };
                    send(setStatusEventResponse);

                    break;
                case SkillEventType.Effect:
                    send(new EffectEventResponse()
                    {
                        EffectName = skillEvent.Name,
                        DelayFrame = skillEvent.StartF,
                        SyncAnimation = skillEvent.IsSync.TrueFalseOrDefault(),
                        PartsName = skillEvent.PartsName,
                        IsStick = skillEvent.IsStick.TrueFalseOrDefault()
                    });
                    break;
                case SkillEventType.CameraShake:
                    dungeonSystem_.Execute(new CameraShakeCommand()
                    {
                        DurationFrame = skillEvent.ActiveF,
                        DelayFrame = skillEvent.StartF,
                        ShakePower = skillEvent.Power
                    });
                    break;
                case SkillEventType.CameraFocus:
                    // The focus follows the figure's current target at the moment the event runs.
                    dungeonSystem_.Execute(new CameraFocusCommand()
                    {
                        FocusFigureId = figure_.TargetFigureId,
                        DurationFrame = skillEvent.ActiveF,
                        DelayFrame = skillEvent.StartF
                    });
                    break;
                case SkillEventType.TimeSpeed:
                    dungeonSystem_.Execute(new WorldTimeCommand()
                    {
                        DurationFrame = skillEvent.ActiveF,
                        DelayFrame = skillEvent.StartF,
                        TimeScale = skillEvent.FVal
                    });
                    break;
                case SkillEventType.CreateFigure:
                    // A partyId of 0 is used unless the event asks for the owner's party.
                    var partyId = 0;
                    if (skillEvent.IsParty.TrueFalseOrDefault())
                    {
                        partyId = figure_.PartyId;
                    }
                    // Creation is deferred by StartF frames and nothing awaits the chain, so later
                    // events in the list run first. The party id and the invoker position and
                    // forward are captured when this event runs.
                    UniTask.DelayFrame(skillEvent.StartF).ContinueWith(() =>
                    dungeonSystem_.Execute(new CreateFigureCommand()
                    {
                        FigureTemplateId = skillEvent.Id,
                        PartyId = partyId,
                        Rotation = opt.InvokerForward,
                        Position = opt.InvokerPosition
                    })
                    );
                    break;
                case SkillEventType.PlaySe:
                    dungeonSystem_.Execute(new PlaySoundCommand()
                    {
                        PlayType = PlaySoundCommand.Types.PlayType.Se,
                        SoundName = skillEvent.Name,
                        DelayFrame = skillEvent.StartF
                    });
                    break;
                case SkillEventType.PlayBgm:
                    dungeonSystem_.Execute(new PlaySoundCommand()
                    {
                        PlayType = PlaySoundCommand.Types.PlayType.Bgm,
                        SoundName = skillEvent.Name,
                        DelayFrame = skillEvent.StartF
                    });
                    break;
                case SkillEventType.AttachMove:
                    // Reports whatever attach id the model holds now, which may be the cleared
                    // value after UpdateAttach(0) or a figure leaving.
                    send(new AttachMoveEventResponse()
                    {
                        AttachFigureId = figure_.AttachFigureId
                    });
                    break;
            }
        } // EventCode
    }
    #endregion

    #region IAiThinkingViewModel
    public bool IsGuarding => figure_.IsGuard(frame_);

    public AiThinkingPatternTable AiThinking => figure_.AiThinking;
    #endregion

    #region ITargetViewModel
    /// <summary>
    /// Each seen figure gets a hate entry, and any non-empty list returns true so a search for a
    /// target can start. An empty list clears the target and returns false.
    /// </summary>
    public bool IsSawTarget(Transform self, List<GameObject> sawTargets)
    {
        if (sawTargets.Count > 0)
        {
            foreach (var targetGameObject in sawTargets)
            {
                var targetId = AppUtil.GetFigureId(targetGameObject);
                var targetFigure = Field.Instance.FindFigure(targetId);
                figure_.CreateHateIfNeeded(targetId, targetFigure.TemplateId);
            }
            // TargetingがfalseならTargetを探す処理を起動させるためにTrueを返す
            return true;
        }
        else
        {
            ClearTarget();
            return false;
        }
    }

    public void UpdateSawClosestTarget(Transform self, GameObject[] targetGameObjectList)
    {
        var closestId = 0;
        var minDistance = float.PositiveInfinity;
        // A null array returns before anything changes, so the current target is kept. An empty
        // array instead falls through to ClearTarget.
        if (targetGameObjectList == null) return;
        foreach (var targetGameObject in targetGameObjectList)
        {
            var targetId = AppUtil.GetFigureId(targetGameObject);
            // 自分と同じパーティ編成ならスキップ
            if (IsSameParty(targetId)) continue;
            // 最もヘイトが高いTarget以外はスキップ
            if (!figure_.HasHighestHateFigure(targetId)) continue;

            var dist = (targetGameObject.transform.position - self.position).magnitude;
            // The comparison uses <=, so when two candidates are equally distant the later one in
            // the array wins.
            if (dist <= minDistance)
            {
                minDistance = dist;
                closestId = targetId;
            }
            if (closestId == 0) closestId = targetId;
        }
        // Figure ids start at 1, so a closestId of 0 means no candidate passed the party and hate
        // filters, and the target is cleared.
        if (closestId > 0) UpdateTarget(closestId);
        else ClearTarget();
    }

    public void UpdateAroundClosestTarget(Transform self, GameObject[] targetGameObjectList)
    {
        var closestId = 0;
        var minDistance = float.PositiveInfinity;
        if (targetGameObjectList == null) return;
        foreach (var targetGameObject in targetGameObjectList)
        {
            // ViewModelの所属するGameObjectならスキップ
            if (targetGameObject == self.gameObject) continue;
            var targetId = AppUtil.GetFigureId(targetGameObject);
            // 自分と同じパーティ編成ならスキップ
            if (IsSameParty(targetId)) continue;
            // 最もヘイトが高いTarget以外はスキップ
            if (!figure_.HasHighestHateFigure(targetId)) continue;

            var dist = (targetGameObject.transform.position - self.position).magnitude;
            if (dist <= minDistance)
            {
                minDistance = dist;
                closestId = targetId;
            }
            if (closestId == 0) closestId = targetId;
        }
        if (closestId > 0) UpdateTarget(closestId);
        else ClearTarget();
    }

    public void UpdateAttach(int attachFigureId = 0)
    {
        // Any id of 0 or below clears the attachment, which is also what the default argument
        // does.
        if (attachFigureId > 0)
            figure_.SetAttach(attachFigureId);
        else
            figure_.ClearAttach();
    }
    #endregion

    #region IDamageHandleViewModel
    public IObservable<TakeDamageResponse> OnTakeDamage => getResponseObservable<TakeDamageResponse>();
    void execute(TakeDamageCommand cmd)
    {
        var actionSkill = G.FindActionSkillById(cmd.ActionSkillId);
        // The hit-scope check runs first, so commands that cannot hit this figure produce no
        // response, reaction or damage.
        if (!figure_.CanSkillHitting(frame_, cmd.OwnerFigureId, cmd.TargetFigureId, actionSkill.HitScope)) return;
        var ownerFigure = Field.Instance.FindFigure(cmd.OwnerFigureId);
        // While this figure is in its chance state, a hit from a player starts a killing event
        // instead of dealing damage, and nothing else in this method runs.
        if (figure_.IsChance && ownerFigure.IsPlayer)
        {
            dungeonSystem_.Execute(new KillingEventStartCommand
            {
                OwnerFigureId = cmd.OwnerFigureId,
                TargetFigureId = figure_.FigureId
            });
            return;
        }

        ActionSkillTemplate reactionSkill;
        // A Perfect reaction replaces the hit entirely. It sends a TakeDamageResponse with no
        // damage, runs the reaction against the attacker, zeroes the knockback velocity and skips
        // every hit event.
        if (figure_.StatusReactionIfNeeded(FigureStatus.Perfect, frame_, out reactionSkill))
        {
            send(new TakeDamageResponse() { OwnerFigureId = cmd.OwnerFigureId, ReactionStatus = FigureStatus.Perfect });
            doActionTask_ = doReaction(cmd.OwnerFigureId, reactionSkill);
            knockbackCancel();
        }
        else
        {
            // The Guard reaction does not stop the hit; the hit events below still run.
            if (figure_.StatusReactionIfNeeded(FigureStatus.Guard, frame_, out reactionSkill))
                doActionTask_ = doReaction(cmd.OwnerFigureId, reactionSkill);

            // A body-part reaction is suppressed while Guard, Stun or FallDown is active.
            if (figure_.HitBodyPartsReactionIfNeeded(cmd.HitParts, out reactionSkill))
                if (!figure_.IsActiveStatuses(frame_, FigureStatus.Guard, FigureStatus.Stun, FigureStatus.FallDown))
                    doActionTask_ = doReaction(cmd.OwnerFigureId, reactionSkill);
            // Hit events only run on a living figure, so a figure that is already dead takes no
            // damage or knockback.
            if (figure_.IsAlive)
                execSkillEvents(actionSkill.HitSkillEvents,
                    new SkillEventOption
                    {
                        OwnerFigureId = cmd.OwnerFigureId,
                        HitParts = cmd.HitParts,
                        InvokerForward = cmd.InvokerForward,
                        OpponentPosition = cmd.OpponentPosition,
                        InvokerPosition = cmd.InvokerPosition,
                    }
                );
            // This is checked after the damage has been applied. A figure that used its chance
            // enters chance time here instead of dying, and doDead runs only when it is dead and
            // not in chance.
            if (figure_.UseChance && figure_.IsChance)
            {
                var chanceFrame = figure_.ChanceTime(frame_);
                ChanceTime(chanceFrame).Forget();
            }
            else if (!figure_.IsAlive)
            {
                doDead();
            }
        }
    }

    void doDead()
    {
        ActionSkillTemplate actionSkill;
        // The on-dead reaction is started before the model is marked dead, and it is aimed at the
        // current target.
        if (figure_.OnDeadReactionIfNeeded(out actionSkill))
            doActionTask_ = doReaction(figure_.TargetFigureId, actionSkill);
        figure_.Dead(frame_);

        deadSubject_.OnNext(Unit.Default);
    }

    /// <summary>
    /// Knockbackのベクトルを更新する
    /// 若干の減衰を入れる
    /// </summary>
    /// <returns>更新後のKnockbackベクトル</returns>
    public Vector3 UpdateKnockbackVelocity()
    {
        // The velocity is scaled every call. With a multiplier of 0.9, (10,0,0) becomes (9,0,0),
        // then (8.1,0,0), so the caller sets how fast it decays by how often it calls this.
        knockbackVelocity_ *= G.Knockback.PowerReduceMultiplier;
        return knockbackVelocity_;
    }

    void knockbackCancel()
    {
        // Only the Perfect reaction path calls this.
        knockbackVelocity_ = Vector3.zero;
    }
    #endregion

    #region IKillingEventViewModel
    /// <summary>
    /// チャンスタイム開始
    /// </summary>
    public IObservable<ChanceStartResponse> OnChanceStart => getResponseObservable<ChanceStartResponse>();
    protected Subject<Unit> chanceEndSubject_ = new Subject<Unit>();
    public IObservable<Unit> OnChanceEnd => chanceEndSubject_;

    /// <summary>
    /// 残機減少
    /// </summary>
    public IObservable<LoseLifeResponse> OnLoseLife => getResponseObservable<LoseLifeResponse>();

    void initByKillingEvent()
    {
        // All four streams are filtered by this figure's id. A figure named both as owner and as
        // target would run both handlers.
        dungeonSystem_.OnKillingEventStart
            .Where(cmd => figure_.IsSameFigureId(cmd.OwnerFigureId))
            .Subscribe(_ => doKillingEventStartByKiller());
        dungeonSystem_.OnKillingEventStart
            .Where(cmd => figure_.IsSameFigureId(cmd.TargetFigureId))
            .Subscribe(_ => doKillingEventStartByTarget());
        dungeonSystem_.OnKillingEventEnd
            .Where(cmd => figure_.IsSameFigureId(cmd.OwnerFigureId))
            .Subscribe(_ => doKillingEventEndByKiller());
        dungeonSystem_.OnKillingEventEnd
            .Where(cmd => figure_.IsSameFigureId(cmd.TargetFigureId))
            .Subscribe(_ => doKillingEventEndByTarget());
    }

    /// <summary>
    /// Killer視点 キリングイベント開始
    /// </summary>
    void doKillingEventStartByKiller()
    {
        // 攻撃側はアニメーション停止対象
        figure_.EventStart();
    }

    /// <summary>
    /// Target視点 キリングイベント開始
    /// </summary>
    void doKillingEventStartByTarget()
    {
        // 守備側はアニメーション停止対象
        figure_.EventStart();
    }

    /// <summary>
    /// Killer視点 キリングイベント終了
    /// </summary>
    void doKillingEventEndByKiller()
    {
        // 攻撃側はアニメーション停止解除
        figure_.EventEnd();
    }

    /// <summary>
    /// Target視点 キリングイベント終了
    /// </summary>
    void doKillingEventEndByTarget()
    {
        // The life is lost before the death check, so losing the last life runs doDead before the
        // LoseLifeResponse and the chance end are sent.
        var loseLife = figure_.LoseLife(1);
        if (!figure_.IsAlive)
        {
            doDead();
        }
        send(new LoseLifeResponse()
        {
            LoseLifeNum = loseLife
        });
        // Chance end is signalled here as well as in ChanceTime. ChanceTime then sees IsChance
        // cleared and skips its own revival.
        chanceEndSubject_.OnNext(Unit.Default);
        // 守備側はアニメーション停止解除
        figure_.EventEnd();
    }

    /// <summary>
    /// チャンスタイム
    /// </summary>
    /// <param name="chanceFrame"></param>
    async UniTask ChanceTime(int chanceFrame)
    {
        // Listeners learn the chance length in frames up front. For example, 120 means revival is
        // checked 120 frames later.
        send(new ChanceStartResponse() { ChanceFrame = chanceFrame });
        await UniTask.DelayFrame(chanceFrame);
        // A killing event that ended the chance has refilled the health already (or the figure is dead).
        if (!figure_.IsChance) return;
        // Revival and the end signal happen only if the chance was not already resolved by a
        // killing event.
        figure_.Revival();
        chanceEndSubject_.OnNext(Unit.Default);
    }
    #endregion
    #region IMoveViewModel
    /// <summary>
    /// Squared speed times the model speed: an input of (0.6,0,0.8) has sqrMagnitude 1 and gives
    /// full speed, while (0.3,0,0.4) gives 0.25 of it.
    /// </summary>
    public float CurrentMoveSpeed => Velocity.sqrMagnitude * figure_.MoveSpeed(frame_);
    public float MoveSpeed => figure_.MoveSpeed(frame_);
    public bool IsRun => figure_.IsRun;
    /// <summary>
    /// Movement is blocked during events, matching the rule in Execute that refuses commands while
    /// an event plays.
    /// </summary>
    public bool CanMoving => figure_.CanMove(frame_) && !figure_.IsEventPlaying;
    #endregion
    #region ITransformViewModel
    public Vector3 Velocity { get; private set; } = Vector3.zero;
    /// <summary>
    /// Y is always 0; vertical motion is not taken from input.
    /// </summary>
    public void UpdateVelocity(float x, float z) => Velocity = new Vector3(x, 0, z);
    public Vector3 Position { get; private set; } = Vector3.zero;
    public void UpdatePosition(Vector3 position) => Position = position;
    public Vector3 Forward { get; private set; } = Vector3.zero;
    public void UpdateForward(Vector3 forward) => Forward = forward;
    public bool OnGround { get; private set; }
    public void UpdateOnGround(bool onGround) => OnGround = onGround;

    void execute(RunCommand cmd)
    {
        figure_.Run(cmd.IsRun);
    }
    #endregion

    #region IFigureStatusViewModel
    /// <summary>
    /// HealthStatus
    /// </summary>
    private ReactiveProperty<HealthStatus> healthStatus_ = new ReactiveProperty<HealthStatus>();
    public IReadOnlyReactiveProperty<HealthStatus> OnChangeHealthStatus => healthStatus_;
    public bool IsPlayer => figure_.IsPlayer;
    /// <summary>
    /// チャンスタイムを使用するか
    /// </summary>
    public bool UseChance => figure_.UseChance;
    /// <summary>
    /// A new snapshot is built on each read, with health evaluated at the current frame.
    /// </summary>
    public FigureStatusInfo StatusInfo
    {
        get
        {
            return new FigureStatusInfo()
            {
                Health = figure_.CurrentHealth(frame_),
                MaxHealth = figure_.MaxHealth,
                Life = figure_.Life,
                MaxLife = figure_.MaxLife,
            };
        }

    }
    public FigureTemplate Template => figure_.Template;
    /// <summary>
    /// The arguments are forwarded in a different order: frame, count, then status.
    /// </summary>
    public bool IsActiveStatus(FigureStatus status, int count = 0) => figure_.IsActiveStatus(frame_, count, status);
    public int Life => figure_.Life;
    public HealthStatus HealthStatus => figure_.HealthStatus;
    #endregion
    #region ITargetViewModel
    public IObservable<bool> OnTargetedBySomeone => targetedBySomeoneSubject_;
    private Subject<bool> targetedBySomeoneSubject_ = new Subject<bool>();
    public IObservable<UpdateTargetResponse> OnUpdateTarget => getResponseObservable<UpdateTargetResponse>();
    Dictionary<int, bool> targetedList_ = new Dictionary<int, bool>();
    /// <summary>
    /// The map is keyed by each targeting figure's id and records whether that figure now targets
    /// this one. Any true value emits true, and every update on the dungeon stream emits, even
    /// updates that do not concern this figure.
    /// </summary>
    void updateTargetedBySomeone(UpdateTargetResponse res)
    {
        targetedList_[res.FigureId] = figure_.IsSameFigureId(res.TargetFigureId);
        targetedBySomeoneSubject_.OnNext(targetedList_.Any(kv => kv.Value));
    }
    public int TargetFigureId => figure_.TargetFigureId;
    public bool IsTargeting => figure_.IsTargeting;

    /// <summary>
    /// Target更新
    /// </summary>
    /// <param name="targetFigureId"></param>
    public void UpdateTarget(int targetFigureId)
    {
        // The previous target is captured before SetTargetIfNeeded, so its hate can be zeroed only
        // when the target actually changes. The target's HateWaitFrame is passed so the model can
        // decide whether to switch.
        var currentTarget = figure_.TargetFigureId;
        var target = Field.Instance.FindFigure(targetFigureId);
        if (figure_.SetTargetIfNeeded(targetFigureId, target.Template.HateWaitFrame, frame_))
        {
            // 前のターゲットのヘイトは0にしておく
            figure_.SetHate(currentTarget, 0);
            var res = new UpdateTargetResponse()
            {
                FigureId = figure_.FigureId,
                TargetFigureId = figure_.TargetFigureId
            };
            // The response goes both to this view model's listeners and to the dungeon system.
            send(res);
            dungeonSystem_.Execute(res);
        }
        // カメラのターゲットも変更
        if (figure_.IsPlayer)
        {
            // Players get a camera target command even when SetTargetIfNeeded declined the change,
            // so the camera follows whatever target the model holds.
            dungeonSystem_.Execute(new ChangeCameraTargetCommand()
            {
                TargetFigureId = figure_.TargetFigureId
            });
        }
    }

    public void UpdateTargetForOneTime(int targetFigureId)
    {
        // Skips the hate wait, the hate reset, the responses and the camera update that
        // UpdateTarget performs.
        figure_.SetTarget(targetFigureId);
    }

    /// <summary>
    /// Target解除
    /// </summary>
    public void ClearTarget()
    {
        // The camera command for players carries no target id, so it holds only default values.
        figure_.ClearTarget();
        if (figure_.IsPlayer)
        {
            dungeonSystem_.Execute(new ChangeCameraTargetCommand());
        }
    }
    #endregion

    #region ctor
    public FigureViewModel(FigureModel figure, IDungeonSystem dungeonSystem)
    {
        // The model and the dungeon system are assigned before the subscriptions below, since
        // their handlers read both.
        this.figure_ = figure;
        this.dungeonSystem_ = dungeonSystem;
        this.healthStatus_.Value = figure_.HealthStatus;

        initByKillingEvent();
        dungeonSystem_.OnFigureLeaveFromWorld.Subscribe(onFigureLeaveFromWorld);

        /// ターゲッティング
        dungeonSystem_.OnUpdateTarget.Subscribe(updateTargetedBySomeone);

        // An id of 0 broadcasts to every figure. Matching messages go through Execute, so they
        // obey the same event and alive checks as any other command.
        dungeonSystem_.OnExecuteAll
            .Where(args => args.Item1 == 0 /*全てのfigure*/ || figure.IsSameFigureId(args.Item1))
            .Subscribe(args => Execute(args.Item2));
    }
    #endregion ctor

    #region IFigureBaseViewModel
    #region StartUp
    /// <summary>
    /// このFigureが誕生した
    /// </summary>
    protected Subject<FigureBase> bornSubject_ = new Subject<FigureBase>();
    public IObservable<FigureBase> OnBorn => bornSubject_;

    /// <summary>
    /// このFigureが死んだ
    /// </summary>
    protected Subject<Unit> deadSubject_ = new Subject<Unit>();
    public IObservable<Unit> OnDead => deadSubject_;

    /// <summary>
    /// このFigureが世界から離れた
    /// </summary>
    protected Subject<Unit> leaveFromWorldSubject_ = new Subject<Unit>();
    public IObservable<Unit> OnLeaveFromWorld => leaveFromWorldSubject_;
    #endregion StartUp
    #region Update
    /// <summary>
    /// 毎フレーム呼ばれる
    /// </summary>
    public void Update()
    {
        // Hate is advanced once per call, using the current frame.
        figure_.UpdateHate(frame_);
    }
    #endregion Update
    #region Life
    /// <summary>
    /// FigureBaseと紐付けされる
    /// </summary>
    /// <param name="figure"></param>
    public void Born(FigureBase figure)
    {
        // Subscribers receive the linked FigureBase first. For players, the camera is then told to
        // follow this figure.
        bornSubject_.OnNext(figure);
        if (figure_.IsPlayer)
        {
            dungeonSystem_.Execute(new ChangeCameraTargetCommand()
            {
                FollowFigureId = figure_.FigureId,
            });
        }
    }

    void onFigureLeaveFromWorld(FigureLeaveFromWorldCommand cmd)
    {
        // Attach and target are cleared directly on the model when the leaving figure is
        // referenced, without sending UpdateTargetResponse or camera commands.
        if (figure_.IsSameAttachFigureId(cmd.FigureId))
        {
            figure_.ClearAttach();
        }
        if (figure_.IsSameTargetFigureId(cmd.FigureId))
        {
            figure_.ClearTarget();
        }
    }

    /// <summary>
    /// 世界から離脱
    /// </summary>
    public void LeaveFromWorld()
    {
        // The leave command is broadcast to the dungeon system before local OnLeaveFromWorld
        // subscribers are notified.
        dungeonSystem_.Execute(new FigureLeaveFromWorldCommand()
        {
            FigureId = figure_.FigureId
        });
        leaveFromWorldSubject_.OnNext(Unit.Default);
    }
    #endregion Life
    #region Common
    /// <summary>
    /// ゲーム上のパーティで編成されてるか
    /// </summary>
    /// <param name="figureId">1から始まるフィギュアId</param>
    public bool IsSameParty(int figureId)
    {
        var figure = Field.Instance.FindFigure(figureId);
        // The figure is looked up on the field by id and compared by party id.
        return figure_.IsSamePartyId(figure.PartyId);
    }
    public bool IsSameFigureId(int figureId) => figure_.IsSameFigureId(figureId);
    #endregion Common
    #region ICommandExecuter
    /// <summary>
    /// Viewを持たないコマンドを受け取る
    /// </summary>
    public override void Execute(Google.ProtocolBuffers.Message message)
    {
        // イベント中はコマンドを受け付けない。例えばKnockbackのスライド後に立ち上がるようなイベント中のActionSkillを防ぐ
        if (figure_.IsEventPlaying) return;

        // TakeDamage and ForceKill are handled even when the figure is dead. Run, action, weapon
        // and on-hit commands need a living figure, and other message types are ignored.
        switch (message)
        {
            case TakeDamageCommand cmd:
                execute(cmd);
                break;
            case ForceKillCommand cmd:
                forceKill(cmd);
                break;
            default:
                if (figure_.IsAlive)
                {
                    switch (message)
                    {
                        case RunCommand cmd:
                            execute(cmd);
                            break;
                        case ActionSkillCommand cmd:
                            execute(cmd);
                            break;
                        case WeaponActionCommand cmd:
                            execute(cmd);
                            break;
                        case OnHitSkillCommand cmd:
                            execute(cmd);
                            break;
                    }
                }
                break;
        }
    }

    void forceKill(ForceKillCommand cmd)
    {
        // KillAll spares players, while a matching FigureId kills this figure whether or not it is
        // a player.
        if ((cmd.KillAll && !figure_.IsPlayer) || cmd.FigureId == figure_.FigureId)
        {
            // The model is killed before doDead, so the on-dead reaction and the dead signal
            // follow a model that is already dead.
            figure_.ForceKill();
            doDead();
        }
    }

    /// <summary>
    /// デバッグ表示用の情報を取得
    /// </summary>
    public FigureDebugInfo FigureDebugInfo => figure_.FigureDebugInfo(frame_);

    #endregion ICommandExecuter
    #endregion IFigureBaseViewModel
}
