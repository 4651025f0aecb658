// Stand-in for the engine's own program (host): the HUD objects of the "GameScene" scene.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The HUD canvas "Hud": ResidentUiSystem (figure status views go under it) with BossHealthView
    /// and MapDebugView, FigureDebugView, the MarcilleTimer gauge and the time-scale slider.
    /// </summary>
    static partial void buildHud()
    {
        var hud = new GameObject("Hud", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
        // Every HUD object below is made through Prefabs.Child with a parent, a name and its
        // component types.
        GameObject ui(GameObject parent, string name, params System.Type[] types) => Prefabs.Child(parent, name, types);
        // Writes a non-public instance field by name. If no such field exists, GetField returns
        // null and the call throws.
        void setField(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        // The boss and map views are made as children of ResidentUiSystem, and the debug, timer
        // and time-scale objects hang directly from Hud.
        var resident = ui(hud, "ResidentUiSystem", typeof(RectTransform)).AddComponent<ResidentUiSystem>();

        var boss = ui(resident.gameObject, "BossHealthView", typeof(RectTransform)).AddComponent<BossHealthView>();
        boss.HealthBar = ui(boss.gameObject, "HealthBar", typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>();
        // The bar is fixed at 600 by 20.
        boss.HealthBar.sizeDelta = new Vector2(600f, 20f);
        boss.Low = ui(boss.gameObject, "Low", typeof(RectTransform), typeof(Image));
        boss.Middle = ui(boss.gameObject, "Middle", typeof(RectTransform), typeof(Image));
        boss.High = ui(boss.gameObject, "High", typeof(RectTransform), typeof(Image));
        // LifeImage sits under an extra "Lifes" container rather than directly under the boss
        // view.
        var bossLifes = ui(boss.gameObject, "Lifes", typeof(RectTransform));
        boss.LifeImage = ui(bossLifes, "LifeImage", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        resident.BossHealthView = boss;

        var mapView = ui(resident.gameObject, "MapDebugView", typeof(RectTransform)).AddComponent<MapDebugView>();
        var dropdown = ui(mapView.gameObject, "Dropdown", typeof(RectTransform), typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        dropdown.captionText = ui(dropdown.gameObject, "Label", typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        // dropdown_ and mapInfoView_ are private, so they are set by reflection rather than by
        // assignment.
        setField(mapView, "dropdown_", dropdown);
        setField(resident, "mapInfoView_", mapView);

        // The host is a developer build: the frame readout is on.
        FigureDebugView.Enabled = true;
        var debugView = ui(hud, "FigureDebugView", typeof(RectTransform)).AddComponent<FigureDebugView>();
        // Each call makes one named Text child of the debug view.
        Text text(string name) => ui(debugView.gameObject, name, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        debugView.Frame = text("Frame");
        debugView.EndFrameByAction = text("EndFrameByAction");
        debugView.EndFrameByActionRecovery = text("EndFrameByActionRecovery");
        debugView.EndFrameByNextActionStart = text("EndFrameByNextActionStart");
        debugView.RemainingActionFrame = text("RemainingActionFrame");
        debugView.ChainCount = text("ChainCount");
        debugView.Progress = ui(debugView.gameObject, "Progress", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();

        var marcille = ui(hud, "MarcilleTimer", typeof(RectTransform)).AddComponent<MarcilleTimer>();
        marcille.Gauge = ui(marcille.gameObject, "Gauge", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        // The gauge starts empty.
        marcille.Gauge.fillAmount = 0f;

        var timeScale = ui(hud, "TimeScale", typeof(RectTransform)).AddComponent<SimpleTimeScaleController>();
        timeScale.ShowTimeScaleValueText = ui(timeScale.gameObject, "Text", typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        var slider = ui(timeScale.gameObject, "Slider", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        // The range becomes 0 to 2, and the value starts at 1. The listener is added last, so
        // setting the starting value does not call SetTimeScale, and only later moves of the
        // slider do.
        slider.maxValue = 2f;
        slider.value = 1f;
        slider.onValueChanged.AddListener(timeScale.SetTimeScale);
    }
}
