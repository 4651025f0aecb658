/*
 * Shows a marker when the figure's chance window opens: it shrinks from eight times its size while
 * fading in, and it is hidden again when the window ends. afterInit starts it hidden.
 */
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;


public class FigureChanceView : FigureUiCommandResponseHandler
{
    public Image ChanceMarkerImage;

    protected override void afterInit()
    {
        ChanceMarkerImage.gameObject.SetActive(false);
    }

    public override void SetupSubscribe()
    {
        // Figures that don't use chance get no subscriptions, so the marker stays hidden.
        if (!figureViewModel_.UseChance) {
            return;
        }

        figureViewModel_.OnChanceStart
            .Subscribe(_ => showChanceMarker().Forget())
            .AddTo(gameObject);

        figureViewModel_.OnChanceEnd
            .Subscribe(_ => ChanceMarkerImage.gameObject.SetActive(false))
            .AddTo(gameObject);
    }


    private async UniTask showChanceMarker()
    {
        AudioSystem.Instance.PlaySe("Chance", 0);
        ChanceMarkerImage.gameObject.SetActive(true);
        ChanceMarkerImage.transform.localScale = new Vector3(8f, 8f);

        var color = ChanceMarkerImage.color;
        color.a = 0.1f;
        ChanceMarkerImage.color = color;

        float speed = 0.4f;
        // The step is 1 / (8 / 0.4) = 0.05. The loop stops once the scale reaches 1 or below,
        // after about 18 steps, which leaves alpha near 0.1 + 18 * 0.05 = 1.0.
        float alphaStep = 1f / (ChanceMarkerImage.transform.localScale.x / speed);

        while (ChanceMarkerImage.transform.localScale.x > 1f) {
            var scale = ChanceMarkerImage.transform.localScale;
            ChanceMarkerImage.transform.localScale = new Vector3(scale.x - speed, scale.y - speed);

            color = ChanceMarkerImage.color;
            color.a += alphaStep;
            ChanceMarkerImage.color = color;

            // Waits one frame per step, so the animation's duration depends on the frame rate.
            await UniTask.Yield();
        }
    }
}
