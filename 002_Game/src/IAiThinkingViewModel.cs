/// <summary>
/// AI が読む行動と目標の状態
/// </summary>
public interface IAiThinkingViewModel : ISkillActionViewModel, ITargetViewModel
{
    Master.AiThinkingPatternTable AiThinking { get; }
    bool IsActiveStatus(Game.FigureStatus status, int count = 0);
}
