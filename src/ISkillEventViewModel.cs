/*
 * Exposes one observable stream per skill event response type, so each event kind can be
 * subscribed to separately.
 */
using System;
using Command;
using UnityEngine;

public interface ISkillEventViewModel
{
    IObservable<StartSkillEventResponse> OnStartSkillEvent { get; }
    IObservable<MoveSkillEventResponse> OnMoveSkillEvent { get; }
    IObservable<AttachMoveEventResponse> OnAttachMoveEvent { get; }
    IObservable<SetStatusEventResponse> OnSetStatusEvent { get; }
    IObservable<EffectEventResponse> OnEffectEvent { get; }
    IObservable<KnockbackEventResponse> OnKnockbackEvent { get; }
    /// <summary>
    /// Knockback velocity is returned directly by a call instead of being pushed through a stream.
    /// </summary>
    Vector3 UpdateKnockbackVelocity();
}
