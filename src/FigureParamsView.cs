/*
 * Keeps a per-figure UI element over its figure on screen and removes it when that figure leaves
 * the world. Init caches the RectTransform and template ID, listens for leave events for this
 * figure only, then sets up every child UI handler. Update moves the element to the figure's
 * screen point each frame.
 */
using Game;
using Zenject;
using UnityEngine;
using UniRx;


/// <summary>
/// Follows the figure on screen by converting its world position every frame.
/// </summary>
public class FigureParamsView : MonoBehaviour
{
    [Inject]
    private IFigureViewModel figureViewModel_;

    private int             templateId_;
    private RectTransform   rectTransform_;

    /// <summary>
    /// Uses the template ID cached in Init.
    /// </summary>
    public Master.FigureTemplate FigureTemplate => G.FindFigureById(templateId_, true);


    /// <summary>
    /// 表示するフィギュアを決め、退場したら消えるようにし、子の表示を始める
    /// </summary>
    public void Init(IDungeonSystem dungeonSystem)
    {
        rectTransform_ = (RectTransform)transform;
        templateId_ = figureViewModel_.Template.Id;
        dungeonSystem.OnFigureLeaveFromWorld
            .Where(cmd => figureViewModel_.IsSameFigureId(cmd.FigureId))
            .Subscribe(_ => leaveFromWorld())
            .AddTo(gameObject);
        // Passing true includes inactive children, so hidden handlers are set up as well.
        foreach (var handler in GetComponentsInChildren<FigureUiCommandResponseHandler>(true))
        {
            // Each handler is initialised before it subscribes.
            handler.Init();
            handler.SetupSubscribe();
        }
    }

    private void leaveFromWorld()
    {
        // Destroying the object also ends the subscriptions tied to it with AddTo.
        Destroy(gameObject);
    }

    private void Update()
    {
        if (figureViewModel_ == null) {
            return;
        }

        // Positions with the main camera.
        var screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, figureViewModel_.Position);
        rectTransform_.position = screenPoint;
    }
}
