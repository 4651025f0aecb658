/*
 * Drives the character's Animator. Update feeds movement, guard and strafe parameters each frame
 * and returns to Idle. Command-response handlers cross-fade into skill, status, knockback and
 * death states, waiting fixed-update frames between stages. Every cross-fade goes through
 * playAnimation, which tracks whether Idle is playing.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

public class CharacterAnimator : CharacterCommandResponseHandler
{
    Animator anim_ => character_.Animator;
    const int UpperBodyLayer = 1;
    /// <summary>
    /// True while Idle was the last state requested, so Update cross-fades to Idle once instead of
    /// every frame.
    /// </summary>
    bool idled_;
    
    public static bool LogEnabled = false;

    #region ========================= Update =========================

    void Update()
    {
        if (figureViewModel_.CanMoving && !anim_.IsInTransition(0) && !idled_)
        {
            // The upper-body layer is fully weighted only while guarding.
            anim_.SetLayerWeight(UpperBodyLayer, figureViewModel_.IsGuarding ? 1 : 0);
            playAnimation("Idle", 0.25f);
        }

        if (figureViewModel_.IsTargeting && !figureViewModel_.IsRun)
        {
            // Since toTarget is normalised, its x and z cannot both exceed 0.8 in size, so at most
            // one of the two blocks below sets direction; e.g. a target along +x (x = 0.9) while
            // moving with positive z gives -1.
            var toTarget = (targetFigureBase_.Transform.position - transform.position).normalized;

            int direction = 0;
            if (figureViewModel_.Velocity.z != 0)
            {
                if (toTarget.x > 0.8f)
                {
                    direction = figureViewModel_.Velocity.z > 0 ? -1 : 1;
                }
                else if (toTarget.x < 0f && toTarget.x < -0.8f)
                {
                    direction = figureViewModel_.Velocity.z > 0 ? 1 : -1;
                }
            }

            if (figureViewModel_.Velocity.x != 0)
            {
                if (toTarget.z > 0.8f)
                {
                    direction = figureViewModel_.Velocity.x > 0 ? 1 : -1;
                }
                else if (toTarget.z < 0f && toTarget.z < -0.8f)
                {
                    direction = figureViewModel_.Velocity.x > 0 ? -1 : 1;
                }
            }

            anim_.SetFloat("Direction", direction);
        }
        else
        {
            anim_.SetFloat("Direction", 0f);
        }

        anim_.SetFloat("Walk", figureViewModel_.CurrentMoveSpeed);
    }

    #endregion

    #region ========================= Action =========================

    protected override void onChanceStart(Command.ChanceStartResponse res)
    {
        playAnimation(character_.FigureTemplate.Avatar.ChanceAnimation);
    }

    protected override void onActionSkill(Command.ActionSkillResponse res)
    {
        anim_.SetFloat("Walk", 0f);
        var actionSkill = res.ActionSkill;
        if (actionSkill is not null && !string.IsNullOrEmpty(actionSkill.Animation))
        {
            if (LogEnabled)
                Debug.Log($"{name} PlayAnimation: " + actionSkill.Animation);
            // Skills without an animation leave the current state alone, though Walk is still
            // zeroed.
            playAnimation(actionSkill.Animation, actionSkill.AnimationTransitionSeconds);
        }
    }

    protected override async UniTask onMoveSkillEvent(Command.MoveSkillEventResponse res,
        CancellationToken cancellationToken)
    {
        // Only jumps animate here: Start plays, then after MoveFrame fixed frames End cuts in with
        // no blend; a cancellation skips End.
        if (res.Height > 0f)
        {
            playAnimation(res.Animation + "Start");
            await UniTask.DelayFrame(res.MoveFrame, delayTiming: PlayerLoopTiming.FixedUpdate,
                cancellationToken: cancellationToken);
            playAnimation(res.Animation + "End", 0f);
        }
    }

    protected override async UniTask onSetStatusEvent(Command.SetStatusEventResponse res,
        CancellationToken cancellationToken)
    {
        switch (res.Status)
        {
            case Game.FigureStatus.Stun:
                playAnimation("HeadKnockback", 0f);
                break;
            case Game.FigureStatus.FallDown:
                playAnimation("Slip", 0f);
                const string standupAnime = "BlowAwayStandup180";
                // Starts the stand-up early so 70% of it has played when the status frames run
                // out; e.g. a 2 s clip at a 0.02 s fixed step is 100 frames, 70 after scaling, so
                // with ActiveFrame 150 the wait is 80 frames.
                int animeFrame = (int)(getAnimationFrame(standupAnime) * 0.7f);
                await UniTask.DelayFrame(res.ActiveFrame - animeFrame, delayTiming: PlayerLoopTiming.FixedUpdate,
                    cancellationToken: cancellationToken);
                playAnimation(standupAnime, 0f);
                break;
        }
    }


    protected override void onTakeDamage(Command.TakeDamageResponse res)
    {
        if (res.IsParry)
            MonoSingleton<AudioSystem>.Instance.PlaySe("Parry", 0);

        // The parry sound plays independently; blocking takes precedence over the damage sound.
        if (res.IsBlocking)
            MonoSingleton<AudioSystem>.Instance.PlaySe("Block", 0);
        else if (res.Damaged)
            MonoSingleton<AudioSystem>.Instance.PlaySe("Damage", 0);
    }

    protected override async UniTask onKnockbackEvent(Command.KnockbackEventResponse res,
        CancellationToken cancellationToken)
    {
        anim_.SetFloat("Walk", 0f);
        var knockbackData = res.KnockbackData;

        // With recovery frames the knockback plays Start, then End after KnockbackFrame, then
        // Standup after RecoveryFrame more; otherwise one state plays if named.
        if (knockbackData.RecoveryFrame > 0)
        {
            playAnimation(knockbackData.Animation + "Start", 0f);
            await UniTask.DelayFrame(res.KnockbackFrame, delayTiming: PlayerLoopTiming.FixedUpdate,
                cancellationToken: cancellationToken);
            playAnimation(knockbackData.Animation + "End", 0.25f);

            await UniTask.DelayFrame(knockbackData.RecoveryFrame, delayTiming: PlayerLoopTiming.FixedUpdate,
                cancellationToken: cancellationToken);

            playAnimation(knockbackData.Animation + "Standup", 0.25f);
        }
        else if (!string.IsNullOrEmpty(knockbackData.Animation))
        {
            playAnimation(knockbackData.Animation, 0f);
        }
    }

    protected override void onDead()
    {
        doDead().Forget();
    }

    async UniTaskVoid doDead()
    {
        playAnimation("HeavyKnockbackEnd", 0.25f);
        // Leaves the world about one second after the death animation starts; no token cancels
        // this wait.
        await UniTask.Delay(1000);
        figureViewModel_.LeaveFromWorld();
    }
    #endregion
    void playAnimation(string animationStateName, float fixedTime = 0.25f)
    {
        // All states are addressed on the base layer; fixedTime is the blend duration in seconds.
        anim_.CrossFadeInFixedTime("Base Layer." + animationStateName, fixedTime);
        idled_ = animationStateName == "Idle";
    }


    int getAnimationFrame(string animationStateName)
    {
        foreach (var clip in anim_.runtimeAnimatorController.animationClips)
        {
            if (clip.name == animationStateName)
            {
                // Converts clip seconds to fixed-update frames, truncating. Returns 0 when no clip
                // has exactly that name, which makes the fall-down wait the full ActiveFrame.
                return (int)(clip.length / Time.fixedDeltaTime);
            }
        }
        return 0;
    }
}
