// Stand-in for UnityEngine.UI's Selectable controls (Button, Toggle, Slider, Scrollbar, InputField):
// values, clamping and change events as the engine's; Press() lets the host act as a user.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool interactable_ = true;

        public bool interactable
        {
            get => interactable_;
            set
            {
                interactable_ = value;
                var es = EventSystem.current;
                if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
            }
        }

        /// <summary>Interactable and not inside a CanvasGroup that forbids interaction.</summary>
        public bool IsInteractable()
        {
            if (!interactable_) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            }
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current == null) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>For the host: a user's click. When active and interactable it selects the control (pointer down),
        /// then does the control's action (a Button's onClick, a Toggle's flip).</summary>
        public void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            Select();
            click();
        }

        internal virtual void click() { }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        internal override void click() => onClick.Invoke();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        private bool isOn_;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn { get => isOn_; set => assign(value, true); }

        private void assign(bool value, bool notify)
        {
            if (isOn_ == value) return;
            isOn_ = value;
            if (notify) onValueChanged.Invoke(isOn_);
        }

        internal override void click() => isOn = !isOn;
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        private float min_, max_ = 1f, value_;
        private bool wholeNumbers_;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get => min_; set { if (min_ != value) { min_ = value; assign(value_, true); } } }
        public float maxValue { get => max_; set { if (max_ != value) { max_ = value; assign(value_, true); } } }
        public bool wholeNumbers { get => wholeNumbers_; set { if (wholeNumbers_ != value) { wholeNumbers_ = value; assign(value_, true); } } }
        public virtual float value { get => wholeNumbers_ ? Mathf.Round(value_) : value_; set => assign(value, true); }

        /// <summary>Clamps to minValue..maxValue (rounded when wholeNumbers); fires onValueChanged only on a change.</summary>
        private void assign(float input, bool notify)
        {
            float v = Mathf.Clamp(input, min_, max_);
            if (wholeNumbers_) v = Mathf.Round(v);
            if (value_ == v) return;
            value_ = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        private float value_, size_ = 0.2f;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        /// <summary>
        /// There is no numberOfSteps here, so the getter returns the stored clamped value. Unity's
        /// Scrollbar rounds the value to the nearest step when numberOfSteps is above one.
        /// </summary>
        public float value { get => value_; set => assign(value, true); }
        public float size { get => size_; set => size_ = Mathf.Clamp01(value); }

        private void assign(float input, bool notify)
        {
            float v = Mathf.Clamp01(input);
            if (value_ == v) return;
            value_ = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        private string text_ = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public string text { get => text_; set => assign(value, true); }

        /// <summary>For the host: a user clicks in, types the text and ends editing (onValueChanged if changed, then
        /// onEndEdit).</summary>
        public void Enter(string input)
        {
            if (!IsActive() || !IsInteractable()) return;
            Select();
            text = input;
            onEndEdit.Invoke(text_);
        }

        private void assign(string input, bool notify)
        {
            input ??= "";
            if (text_ == input) return;
            text_ = input;
            if (notify) onValueChanged.Invoke(text_);
        }
    }
}
