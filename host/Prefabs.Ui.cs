// Stand-in for the engine's own program (host): the placeholder per-figure status view "ResidentUi/FigureStatusView".
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    /// <summary>
    /// "ResidentUi/FigureStatusView": the per-figure status view that ResidentUiSystem creates,
    /// with the health bar and life icon, chance marker and target notice its views look up.
    /// </summary>
    static partial void registerUi()
    {
        Add("ResidentUi/FigureStatusView", root =>
        {
            root.AddComponent<RectTransform>();
            root.AddComponent<FigureUiInstaller>();
            root.AddComponent<FigureParamsView>();

            var health = Child(root, "Health", typeof(RectTransform)).AddComponent<FigureHealthView>();
            health.HealthBar = Child(health.gameObject, "HealthBar", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
            health.HealthBar.value = 1f;
            var lifes = Child(health.gameObject, "Lifes", typeof(RectTransform));
            health.LifeImage = Child(lifes, "LifeImage", typeof(RectTransform), typeof(Image)).GetComponent<Image>();

            var chance = Child(root, "Chance", typeof(RectTransform)).AddComponent<FigureChanceView>();
            chance.ChanceMarkerImage = Child(chance.gameObject, "ChanceMarker", typeof(RectTransform), typeof(Image)).GetComponent<Image>();

            var notice = Child(root, "Notice", typeof(RectTransform)).AddComponent<FigureTargetNoticeView>();
            notice.NoticeImage = Child(notice.gameObject, "NoticeImage", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            // Hidden until someone targets the figure.
            notice.NoticeImage.gameObject.SetActive(false);
        });
    }
}
