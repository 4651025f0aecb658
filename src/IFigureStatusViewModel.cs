/*
 * Read-only display state: OnChangeHealthStatus lets subscribers react to HealthStatus changes,
 * and StatusInfo, Life and Template give current values.
 */
using UniRx;

/// <summary>
/// 表示用の体力やライフの状態
/// </summary>
public interface IFigureStatusViewModel
{
    IReadOnlyReactiveProperty<Game.HealthStatus> OnChangeHealthStatus { get; }
    bool IsPlayer { get; }
    bool UseChance { get; }
    FigureStatusInfo StatusInfo { get; }
    Master.FigureTemplate Template { get; }
    int Life { get; }
    Game.HealthStatus HealthStatus { get; }
}
