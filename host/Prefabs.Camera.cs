// Stand-in for the engine's own program (host): the placeholder "CameraAdjuster" panel.
using System;
using com.ootii.Cameras;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    /// <summary>
    /// "CameraAdjuster" (GameDebugMenuListener.AdjustCamera): CameraAdjuster on the root, its
    /// "Container" with a row per setting (Label, Slider, Value, Add, Sub), Apply/Reset/Close, and
    /// "SaveLoad" (CameraAdjusterSaveLoad) with its Dropdown and Save/Load buttons.
    /// </summary>
    static partial void registerCamera()
    {
        Add("CameraAdjuster", root =>
        {
            root.AddComponent<RectTransform>();
            var adjuster = root.AddComponent<CameraAdjuster>();
            var container = Child(root, "Container");
            adjuster.Container = container;

            adjusterRow<Camera, FovSlider, FovValue, FovAddButton, FovSubButton>(container, "Fov", 10f, 120f);
            adjusterRow<CameraController, DistanceSlider, DistanceValue, CameraDistanceSliderAddButton, CameraDistanceSliderSubButton>(container, "Distance", 0f, 30f);
            adjusterRow<CameraController, CameraOffsetXSlider, CameraOffsetXValue, CameraOffsetXSliderAddButton, CameraOffsetXSliderSubButton>(container, "OffsetX", -10f, 10f);
            adjusterRow<CameraController, CameraOffsetYSlider, CameraOffsetYValue, CameraOffsetYSliderAddButton, CameraOffsetYSliderSubButton>(container, "OffsetY", -10f, 10f);
            adjusterRow<CameraController, CameraOffsetZSlider, CameraOffsetZValue, CameraOffsetZSliderAddButton, CameraOffsetZSliderSubButton>(container, "OffsetZ", -10f, 10f);
            adjusterRow<CameraController, CameraRotateXSlider, CameraRotateXValue, CameraRotateXSliderAddButton, CameraRotateXSliderSubButton>(container, "RotateX", -180f, 180f);
            adjusterRow<CameraController, CameraRotateYSlider, CameraRotateYValue, CameraRotateYSliderAddButton, CameraRotateYSliderSubButton>(container, "RotateY", -180f, 180f);
            adjusterRow<CameraController, CameraRotateZSlider, CameraRotateZValue, CameraRotateZSliderAddButton, CameraRotateZSliderSubButton>(container, "RotateZ", -180f, 180f);
            foreach (var name in new[] { "Apply", "Reset", "Close" }) Child(container, name, typeof(Button));

            var saveLoad = Child(container, "SaveLoad").AddComponent<CameraAdjusterSaveLoad>();
            saveLoad.Dropdown = Child(saveLoad.gameObject, "Dropdown").AddComponent<TMP_Dropdown>();
            saveLoad.Dropdown.captionText = Child(saveLoad.Dropdown.gameObject, "Label").AddComponent<TextMeshProUGUI>();
            Child(saveLoad.gameObject, "Save", typeof(Button));
            Child(saveLoad.gameObject, "Load", typeof(Button));
            root.AddComponent<CameraAdjusterUi>();
        });
    }

    /// <summary>
    /// One setting's row: a title label, the slider with its notifier, the value label and the +/- buttons.
    /// </summary>
    static void adjusterRow<T, TSlider, TValue, TAdd, TSub>(GameObject container, string name, float min, float max)
        where T : UnityEngine.Object where TSlider : SliderValueNotifier<T> where TValue : ValueIndicater<T>
        where TAdd : SliderController where TSub : SliderController
    {
        var row = Child(container, name);
        Child(row, "Label").AddComponent<TextMeshProUGUI>().text = name;
        var slider = Child(row, "Slider").AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        slider.gameObject.AddComponent<TSlider>().Slider = slider;
        var value = Child(row, "Value").AddComponent<TextMeshProUGUI>();
        value.gameObject.AddComponent<TValue>().Value = value;
        Child(row, "Add", typeof(Button), typeof(TAdd));
        Child(row, "Sub", typeof(Button), typeof(TSub));
    }
}

/// <summary>
/// The adjuster panel's UI event wiring (code-added listeners are not copied by Instantiate): each
/// Button calls the IButtonBehaviour widgets on its object with itself as sender, or the panel's
/// Apply/Reset/Close/Save/Load handler by its name; each Slider calls its ISliderBehaviour widgets.
/// </summary>
public class CameraAdjusterUi : MonoBehaviour
{
    void Awake()
    {
        var adjuster = GetComponent<CameraAdjuster>();
        var saveLoad = GetComponentInChildren<CameraAdjusterSaveLoad>(true);
        foreach (var button in GetComponentsInChildren<Button>(true))
        {
            var sender = button.gameObject;
            Action click = sender.name switch
            {
                "Apply" => adjuster.OnApplyClick,
                "Reset" => adjuster.OnResetClick,
                "Close" => adjuster.OnCloseClick,
                "Save" => saveLoad.OnSaveClick,
                "Load" => saveLoad.OnLoadClick,
                _ => () => { foreach (var b in sender.GetComponents<IButtonBehaviour>()) b.OnClick(sender); },
            };
            button.onClick.AddListener(() => click());
        }
        foreach (var slider in GetComponentsInChildren<Slider>(true))
        {
            var sender = slider.gameObject;
            slider.onValueChanged.AddListener(_ => { foreach (var s in sender.GetComponents<ISliderBehaviour>()) s.OnValueChanged(sender); });
        }
    }
}
