/*
 * Debug overlay showing the player figure's frame timing. It is active only when the static
 * Enabled flag is set before Awake; otherwise it deactivates itself. When the dungeon reports a
 * player-created figure, its view model is stored. After that, action-skill events refresh the
 * frame counters, and Update writes the world frame and the progress slider every frame.
 */
using Command;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;


public class FigureDebugView : MonoBehaviour
{
    public static bool Enabled = false;

    [Inject]
    private IDungeonSystem dungeonSystem_;

    private IFigureViewModel figureViewModel_;

    public Text Frame;
    public Text EndFrameByAction;
    public Text EndFrameByActionRecovery;
    public Text EndFrameByNextActionStart;
    public Text RemainingActionFrame;
    public Text ChainCount;
    public Slider Progress;


    private void Awake()
    {
        if (Enabled) {
            // This subscription and the view model's end when this object is destroyed.
            dungeonSystem_
                .OnCreateFigureByPlayer
                .Subscribe(res => setViewModel(res.FigureViewModel))
                .AddTo(gameObject);
        }
        else {
            // With the object inactive, Update never runs and the fields keep their initial text.
            gameObject.SetActive(false);
        }
    }

    private void setViewModel(FigureViewModel figureViewModel)
    {
        figureViewModel_ = figureViewModel;
        figureViewModel_
            .OnActionSkill
            .Subscribe(_ =>
            {
                var debugInfo = figureViewModel_.FigureDebugInfo;
                // These show frames remaining: an end frame of 120 at world frame 100 displays 20,
                // and an end frame already passed shows a negative number.
                EndFrameByAction.text = (debugInfo.EndFrameByAction - WorldRule.Frame).ToString();
                EndFrameByActionRecovery.text = (debugInfo.EndFrameByActionRecovery - WorldRule.Frame).ToString();
                EndFrameByNextActionStart.text = (debugInfo.EndFrameByNextActionStart - WorldRule.Frame).ToString();
                // These two values are shown as given, with no world-frame offset.
                RemainingActionFrame.text = debugInfo.RemainingActionFrame.ToString();
                ChainCount.text = debugInfo.ChainCount.ToString();
            })
            .AddTo(gameObject);
    }

    private void Update()
    {
        Frame.text = WorldRule.Frame.ToString();

        // The frame text updates before any player figure exists; the slider waits for a view
        // model.
        if (figureViewModel_ != null) {
            var debugInfo = figureViewModel_.FigureDebugInfo;
            Progress.value = debugInfo.Progress;
        }
    }
}
