/*
 * Shows a boss figure's health and remaining lives on a fixed UI panel. Init must run first: it
 * stores the view model, records the bar's starting width, subscribes to life loss and clones the
 * life icon up to the maximum life count. After that, Update redraws the bar every frame, while
 * updateLifeCount runs only on life-loss events. Until Init runs, Update does nothing because the
 * view model is still null.
 */
using System.Linq;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Command;


public class BossHealthView : MonoBehaviour
{
    private IFigureViewModel figureViewModel_;
    private RectTransform rectTransform_;
    private List<Image> lifes_ = new List<Image>();

    public RectTransform HealthBar;

    public GameObject Low;
    public GameObject Middle;
    public GameObject High;

    public Image LifeImage;

    private float defaultHealthWidth_;


    public void Init(IFigureViewModel figureViewModel, IDungeonSystem dungeonSystem)
    {
        figureViewModel_ = figureViewModel;
        rectTransform_ = transform as RectTransform;

        // Captured once so the width can always be scaled from the layout value rather than from
        // an already-resized bar.
        defaultHealthWidth_ = HealthBar.sizeDelta.x;

        figureViewModel_
            .OnLoseLife
            .Subscribe(updateLifeCount)
            .AddTo(gameObject);

        // Clones go under the template's parent, and the template itself is hidden below, so only
        // the clones act as life icons.
        while (lifes_.Count < figureViewModel_.StatusInfo.MaxLife) {
            lifes_.Add(Instantiate(LifeImage, LifeImage.transform.parent));
        }

        LifeImage.gameObject.SetActive(false);
        Low.SetActive(false);
        Middle.SetActive(false);
        High.SetActive(false);
    }


    private void updateHealthBar()
    {
        var statusInfo = figureViewModel_.StatusInfo;
        // The width follows the share of health lost, not kept: at 30 of 100 health with a
        // 200-unit default width, (1 - 0.3) * 200 gives 140.
        HealthBar.sizeDelta = new Vector2((1 - (float)statusInfo.Health / statusInfo.MaxHealth) * defaultHealthWidth_, HealthBar.sizeDelta.y);
        // Each handled status turns on exactly one of the three objects; any other status leaves
        // them as they were.
        switch (figureViewModel_.HealthStatus) {
            case Game.HealthStatus.Low:
                Low.SetActive(false);
                Middle.SetActive(false);
                High.SetActive(true);
                break;
            case Game.HealthStatus.Middle:
                Low.SetActive(false);
                Middle.SetActive(true);
                High.SetActive(false);
                break;
            case Game.HealthStatus.High:
                Low.SetActive(true);
                Middle.SetActive(false);
                High.SetActive(false);
                break;
            default:
                break;
        }
    }

    private void updateLifeCount(LoseLifeResponse res)
    {
        var statusInfo = figureViewModel_.StatusInfo;
        for (int i = 0; i < lifes_.Count; ++i) {
            // Icons whose index is below the current life stay visible, so with 3 lives and 5
            // icons, indices 0 to 2 show and 3 and 4 hide.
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
