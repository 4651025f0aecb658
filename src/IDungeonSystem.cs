/*
 * The dungeon hub: commands go in through Execute, inherited from ICommandExecuter, and outcomes
 * come out as separate observable streams for figure and map creation, figures leaving, map birth,
 * event start and end, target updates, camera, world time, sound and killing events. Subscribers
 * take only the streams they need; BornMap and IsStatus are the direct calls.
 */
using System;
using Google.ProtocolBuffers;
using UniRx;

/// <summary>
/// ダンジョン全体のコマンド実行と、その結果の通知
/// </summary>
public interface IDungeonSystem : ICommandExecuter
{
    IObservable<Command.CreateFigureResponse> OnCreateCharacter { get; }
    IObservable<Command.CreateFigureResponse> OnCreateBoss { get; }
    IObservable<Command.CreateFigureResponse> OnCreateMapObject { get; }
    IObservable<Command.CreateFigureResponse> OnCreateFigureByPlayer { get; }
    IObservable<Command.CreateMapResponse> OnCreateMap { get; }
    IObservable<Command.FigureLeaveFromWorldCommand> OnFigureLeaveFromWorld { get; }
    /// <summary>
    /// Unit streams carry no data, only the fact that the event happened.
    /// </summary>
    IObservable<Unit> OnBornMap { get; }
    IObservable<Unit> OnEventStart { get; }
    IObservable<Unit> OnEventEnd { get; }
    IObservable<Command.UpdateTargetResponse> OnUpdateTarget { get; }
    IObservable<Command.CameraShakeCommand> OnCameraShake { get; }
    IObservable<Command.CameraFocusCommand> OnCameraFocus { get; }
    IObservable<Command.ChangeCameraTargetCommand> OnChangeCameraTarget { get; }
    IObservable<Command.WorldTimeCommand> OnWorldTime { get; }
    IObservable<Command.PlaySoundCommand> OnPlaySound { get; }
    IObservable<Command.KillingEventStartCommand> OnKillingEventStart { get; }
    IObservable<Command.KillingEventEndCommand> OnKillingEventEnd { get; }
    /// <summary>
    /// Each executed message is also published here, paired with an int.
    /// </summary>
    IObservable<(int, Message)> OnExecuteAll { get; }
    void BornMap();
    bool IsStatus(int figureId, Game.FigureStatus status);
}
