/*
 * Adds next-action and guard flags and skill start and cancel streams to the skill event contract.
 */
using System;
using Command;
using UniRx;

public interface ISkillActionViewModel : ISkillEventViewModel
{
    bool IsNextAction { get; }
    bool IsGuarding { get; }
    IObservable<ActionSkillResponse> OnActionSkill { get; }
    IObservable<Unit> OnActionSkillCancel { get; }
}
