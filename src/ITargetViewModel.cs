/*
 * Adds targeting to the party view model: a target id, a targeting flag, two change streams, and
 * methods to set or clear the target.
 */
using System;
using Command;

public interface ITargetViewModel : IFigurePartyViewModel
{
    IObservable<bool> OnTargetedBySomeone { get; }
    IObservable<UpdateTargetResponse> OnUpdateTarget { get; }
    int TargetFigureId { get; }
    bool IsTargeting { get; }
    public void UpdateTarget(int targetFigureId);
    public void UpdateTargetForOneTime(int targetFigureId);
    public void ClearTarget();
}
