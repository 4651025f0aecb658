/*
 * Shows a notice image while a Character-type figure is targeted by someone; for other figure
 * types, the image is hidden and no subscription is made.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;


public class FigureTargetNoticeView : FigureUiCommandResponseHandler
{
    public Image NoticeImage;

    public override void SetupSubscribe()
    {
        if (figureViewModel_.Template.FigureType == Master.FigureType.Character) {
            figureViewModel_
                .OnTargetedBySomeone
                .Subscribe(flag => {
                    NoticeImage.gameObject.SetActive(flag);
                });
        }
        else {
            NoticeImage.gameObject.SetActive(false);
        }
    }
}
