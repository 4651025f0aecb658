// Stand-in for TextMeshPro (TMPro): text components that keep their text, and TMP_Dropdown (plain .NET, no engine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string text_ = "";

        public virtual string text { get => text_; set => text_ = value ?? ""; }
        public float fontSize { get; set; } = 36f;

        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, float arg0) => text = format(sourceText, arg0, 0f, 0f);
        public void SetText(string sourceText, float arg0, float arg1) => text = format(sourceText, arg0, arg1, 0f);
        public void SetText(string sourceText, float arg0, float arg1, float arg2) => text = format(sourceText, arg0, arg1, arg2);

        /// <summary>
        /// TMP's placeholders: {0}..{2}, optionally {n:d} with d decimal places (none without it), e.g.
        /// "{0:2}" with 6.345f gives "6.35"; anything else is copied as is.
        /// </summary>
        private static string format(string s, float a0, float a1, float a2)
        {
            if (s == null) return "";
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                int close = s[i] == '{' && i + 2 < s.Length && s[i + 1] >= '0' && s[i + 1] <= '2' ? s.IndexOf('}', i) : -1;
                int decimals = 0;
                if (close == i + 2 || (close > i + 3 && s[i + 2] == ':' && int.TryParse(s.AsSpan(i + 3, close - i - 3), out decimals)))
                {
                    float v = s[i + 1] == '0' ? a0 : s[i + 1] == '1' ? a1 : a2;
                    decimal d = Math.Round((decimal)v, decimals, MidpointRounding.AwayFromZero);
                    sb.Append(d.ToString("F" + decimals, CultureInfo.InvariantCulture));
                    i = close;
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        private List<OptionData> options_ = new List<OptionData>();
        private int value_;

        public TMP_Text captionText;

        public List<OptionData> options { get => options_; set { options_ = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value { get => value_; set => assign(value, true); }

        /// <summary>Ignored when unchanged or without options; else clamped to 0..Count-1 and announced.</summary>
        private void assign(int input, bool notify)
        {
            if (input == value_ || options.Count == 0) return;
            value_ = Mathf.Clamp(input, 0, options.Count - 1);
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(value_);
        }

        public void RefreshShownValue()
        {
            // When value is at or past the option count, for example after options is replaced
            // with a shorter list, this stub shows an empty caption. TMP_Dropdown instead clamps
            // the index and shows the last option's text.
            if (captionText != null) captionText.text = value_ < options.Count ? options[value_].text ?? "" : "";
        }

        public void AddOptions(List<OptionData> list) { options.AddRange(list); RefreshShownValue(); }

        public void AddOptions(List<string> list)
        {
            foreach (var s in list) options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void ClearOptions() { options.Clear(); value_ = 0; RefreshShownValue(); }
    }
}
