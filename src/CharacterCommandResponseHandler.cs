/*
 * Turns a figure view model's event streams into overridable hooks for character command handlers.
 * SetupSubscribe connects every stream: plain events call a protected virtual method directly, and
 * the four move, attach, knockback and status events are handed to asyncMessageReceiver_ first.
 * Subclasses override only the hooks they need. targetFigureBase_ resolves the lock-on target
 * through the injected dungeon.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// キャラクターコマンドハンドル
/// </summary>
public abstract class CharacterCommandResponseHandler : FigureCommandResponseHandler
{
    /// <summary>
    /// Zenject fills this field on injection, so targetFigureBase_ can only be read after the
    /// handler has been injected.
    /// </summary>
    [Inject]
    protected Dungeon dungeon_;

    /// <summary>
    /// Null when the bound figure is not a Character.
    /// </summary>
    protected ICharacter character_ => figureBase_ as Character;

    /// <summary>
    /// ロックオンターゲット
    /// </summary>
    protected IFigureBase targetFigureBase_ {
        get {
            // Resolved on each access from the view model's target id; null once the target is not
            // in the dungeon.
            if (dungeon_.TryGetFigure(figureViewModel_.TargetFigureId, out var figure)) {
                return figure;
            }
            return null;
        }
    }

    /// <summary>
    /// Character.InitByCharacter calls this after handler.Init(). Each AddTo(gameObject) ends its
    /// subscription when the game object is destroyed. A second call would add a second
    /// subscription per stream, so every hook would then run twice per event.
    /// </summary>
    public override void SetupSubscribe()
    {
        figureViewModel_.OnActionSkill.Subscribe(onActionSkill).AddTo(gameObject);
        figureViewModel_.OnActionSkillCancel.Subscribe(_ => onActionSkillCancel()).AddTo(gameObject);
        figureViewModel_.OnTakeDamage.Subscribe(onTakeDamage).AddTo(gameObject);
        figureViewModel_.OnLoseLife.Subscribe(onLoseLife).AddTo(gameObject);
        figureViewModel_.OnChanceStart.Subscribe(onChanceStart).AddTo(gameObject);
        figureViewModel_.OnChanceEnd.Subscribe(_ => onChanceEnd()).AddTo(gameObject);
        figureViewModel_.OnDead.Subscribe(_ => onDead()).AddTo(gameObject);
        figureViewModel_.OnMoveSkillEvent.Subscribe(receiveMoveSkillEvent).AddTo(gameObject);
        figureViewModel_.OnAttachMoveEvent.Subscribe(receiveAttachMoveEvent).AddTo(gameObject);
        figureViewModel_.OnKnockbackEvent.Subscribe(receiveKnockbackEvent).AddTo(gameObject);
        figureViewModel_.OnSetStatusEvent.Subscribe(receiveSetStatusEvent).AddTo(gameObject);
    }

    /// <summary>
    /// Default handlers do nothing; subclasses override only the events they react to.
    /// </summary>
    protected virtual void onActionSkill(Command.ActionSkillResponse res)
    {
    }
    
    protected virtual void onActionSkillCancel()
    {
    }

    protected virtual void onTakeDamage(Command.TakeDamageResponse res)
    {
    }

    protected virtual void onLoseLife(Command.LoseLifeResponse res)
    {
    }

    protected virtual void onChanceStart(Command.ChanceStartResponse res)
    {
    }
    
    protected virtual void onChanceEnd()
    {
    }

    protected virtual void onDead()
    {
    }


    /// <summary>
    /// Async events go through ReceiveSingle with a cancellation token passed to the handler.
    /// </summary>
    protected virtual UniTask onMoveSkillEvent(Command.MoveSkillEventResponse res, CancellationToken cancellationToken)
    {
        // A completed task lets the receiver finish at once when a subclass does not override this
        // hook.
        return UniTask.CompletedTask;
    }

    /// <summary>
    /// The lambda adapts the virtual hook to the receiver's callback, so a subclass overrides only
    /// onMoveSkillEvent and never touches this private wrapper.
    /// </summary>
    void receiveMoveSkillEvent(Command.MoveSkillEventResponse res) =>
        asyncMessageReceiver_.ReceiveSingle(res, (r, ct) => onMoveSkillEvent(r, ct));
    
    protected virtual UniTask onAttachMoveEvent(Command.AttachMoveEventResponse res, CancellationToken cancellationToken)
    {
        return UniTask.CompletedTask;
    }

    void receiveAttachMoveEvent(Command.AttachMoveEventResponse res) =>
        asyncMessageReceiver_.ReceiveSingle(res, (r, ct) => onAttachMoveEvent(r, ct));

    protected virtual UniTask onKnockbackEvent(Command.KnockbackEventResponse res, CancellationToken cancellationToken)
    {
        return UniTask.CompletedTask;
    }

    void receiveKnockbackEvent(Command.KnockbackEventResponse res) =>
        asyncMessageReceiver_.ReceiveSingle(res, (r, ct) => onKnockbackEvent(r, ct));

    protected virtual UniTask onSetStatusEvent(Command.SetStatusEventResponse res, CancellationToken cancellationToken)
    {
        return UniTask.CompletedTask;
    }

    void receiveSetStatusEvent(Command.SetStatusEventResponse res) =>
        asyncMessageReceiver_.ReceiveSingle(res, (r, ct) => onSetStatusEvent(r, ct));
}
