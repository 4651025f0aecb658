/*
 * A figure view model's lifecycle: Born takes the FigureBase that OnBorn publishes, while OnDead
 * and OnLeaveFromWorld report the end.
 */
using System;
using UniRx;

/// <summary>
/// フィギュアの誕生から退場まで
/// </summary>
public interface IFigureBaseViewModel : ICommandExecuter
{
    IObservable<FigureBase> OnBorn { get; }
    IObservable<Unit> OnDead { get; }
    IObservable<Unit> OnLeaveFromWorld { get; }
    void Update();
    void Born(FigureBase figure);
    void LeaveFromWorld();
    bool IsSameFigureId(int figureId);
    Game.FigureDebugInfo FigureDebugInfo { get; }
}
