/*
 * Two-way link between a UI slider and a value on a target object. Subclasses read and write the
 * value, and slider changes are pushed to the target only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SliderValueNotifier<T> : MonoBehaviourEx, IValueNotifier<T>, ISliderBehaviour where T : Object
{
    public Slider Slider;

    private bool enabled_ { get; set; } = true;
    private T target_;

    protected abstract void setTargetValue(T target, float value);
    protected abstract float getValue(T source);

    public void OnValueChanged(GameObject g)
    {
        Apply();
    }

    public void SetSource(T source)
    {
        target_ = source;
        Slider.value = getValue(source);
    }

    /// <summary>
    /// With sync false the slider keeps its old value and changes are not pushed until Resume.
    /// </summary>
    public void SetSource(T source, bool sync = false)
    {
        target_ = source;
        enabled_ = sync;
        if (enabled_)
        {
            Slider.value = getValue(source);
        }
    }

    private void Apply()
    {
        if (!enabled_) return;

        setTargetValue(target_, Slider.value);
    }

    public void Resume()
    {
        // Pushes the slider's current value at once, so moves made while suspended take effect.
        enabled_ = true;
        Apply();
    }

    public void Suspend()
    {
        enabled_ = false;
    }
}
