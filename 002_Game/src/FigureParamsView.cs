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

    public Master.FigureTemplate FigureTemplate => G.FindFigureById(templateId_, true);


    private void leaveFromWorld()
    {
        Destroy(gameObject);
    }

    private void Update()
    {
        if (figureViewModel_ == null) {
            return;
        }

        // Positions with the main camera; rectTransform_ is never assigned in this class.
        var screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, figureViewModel_.Position);
        rectTransform_.position = screenPoint;
    }
}
