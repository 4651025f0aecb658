/*
 * Drives a gauge image for one character template: when a character with that template id is
 * created, each MagicalChanting skill it uses fills the gauge over the skill's recovery frames,
 * counted in WorldRule frames.
 */
using System.Threading;
using Command;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UniRx;
using Zenject;
using UnityEngine.UI;

public class MarcilleTimer : MonoBehaviour
{
    [Inject] private IDungeonSystem dungeonSystem_;
    
    public Image Gauge;

    private void Start()
    {
        dungeonSystem_.OnCreateCharacter.Subscribe(r =>
        {
            if (r.Template.Id == 100002)
            {
                r.FigureViewModel.OnActionSkill.Subscribe(res =>
                {
                    if (res.ActionSkillId == "MagicalChanting")
                    {
                        timerStart(res.ActionSkill, this.GetCancellationTokenOnDestroy()).Forget();
                    }
                }).AddTo(gameObject);
            }
        }).AddTo(gameObject);
    }

    /// <summary>
    /// Magic chantingを発動した場合のタイマー開始処理
    /// </summary>
    private async UniTaskVoid timerStart(Master.ActionSkillTemplate actionSkill, CancellationToken cancellationToken)
    {
        var startFrame = WorldRule.Frame;
        var endFrame = actionSkill.RecoveryFrame + startFrame;

        // Fill is elapsed frames over RecoveryFrame, so 30 frames into 60 gives 0.5. A
        // RecoveryFrame of 0 makes endFrame equal startFrame, so the loop never runs and no
        // division happens.
        while (endFrame > WorldRule.Frame)
        {
            Gauge.fillAmount = (float)(WorldRule.Frame -  startFrame) / actionSkill.RecoveryFrame;
            await UniTask.WaitForFixedUpdate();
            // Destroying this object cancels the token, ending the loop after the current wait.
            cancellationToken.ThrowIfCancellationRequested();
        }
    }
}
