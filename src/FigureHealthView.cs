/*
 * Shows a non-boss figure's health slider and life icons, and a boss figure's view hides itself.
 * Icons are created and kept in sync only for figures with more than one life. Update refreshes
 * the slider every frame.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using Command;


public class FigureHealthView : FigureUiCommandResponseHandler
{
    private RectTransform rectTransform_;
    public Slider HealthBar;
    public Image LifeImage;

    private List<Image> lifes_ = new List<Image>();


    protected override void afterInit()
    {
        if (figureViewModel_.Template.FigureType == Master.FigureType.BossCharacter) {
            gameObject.SetActive(false);
            return;
        }

        LifeImage.gameObject.SetActive(false);

        // A one-life figure gets no icons, so the updateLifeCount call below loops over an empty
        // list.
        if (figureViewModel_.Life > 1) {
            figureViewModel_
                .OnLoseLife
                .Subscribe(updateLifeCount)
                .AddTo(gameObject);

            while (lifes_.Count < figureViewModel_.StatusInfo.MaxLife) {
                lifes_.Add(Instantiate(LifeImage, LifeImage.transform.parent));
            }
        }

        // Called once without a response, to set icon visibility from the current life count.
        updateLifeCount();
    }


    private void updateHealthBar()
    {
        var statusInfo = figureViewModel_.StatusInfo;
        // The value is the share of health left: 30 of 100 gives 0.3.
        HealthBar.value = (float)statusInfo.Health / statusInfo.MaxHealth;
    }

    private void updateLifeCount(LoseLifeResponse res = null)
    {
        var statusInfo = figureViewModel_.StatusInfo;
        for (int i = 0; i < lifes_.Count; ++i) {
            lifes_[i].gameObject.SetActive(i < statusInfo.Life);
        }
    }

    private void Update()
    {
        if (figureViewModel_ == null) {
            return;
        }

        updateHealthBar();
    }
}
