using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI が読む行動と目標の状態
/// </summary>
public interface IAiThinkingViewModel : ISkillActionViewModel, ITargetViewModel
{
    Master.AiThinkingPatternTable AiThinking { get; }
    bool IsActiveStatus(Game.FigureStatus status, int count = 0);
    /// <summary>
    /// Gives each seen figure a hate entry; with nothing seen the target is dropped and false returned.
    /// </summary>
    bool IsSawTarget(Transform self, List<GameObject> sawTargets);
    void UpdateSawClosestTarget(Transform self, GameObject[] targetGameObjectList);
    void UpdateAroundClosestTarget(Transform self, GameObject[] targetGameObjectList);
}
