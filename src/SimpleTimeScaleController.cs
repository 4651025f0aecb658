/*
 * Debug control that sets Time.timeScale and mirrors the current value in an optional text label.
 */
using System;
using TMPro;
using UnityEngine;

/// <summary>
/// TimeScaleをデバッグできるスクリプト
/// </summary>
public class SimpleTimeScaleController : MonoBehaviour
{
    /// <summary>
    /// timeScaleの値を表示するテキスト
    /// </summary>
    public TextMeshProUGUI ShowTimeScaleValueText;

    public void Start()
    {
        if (ShowTimeScaleValueText != null)
        {
            ShowTimeScaleValueText.text = $"TimeScale:{Time.timeScale}";
        }
    }

    /// <summary>
    /// TimeScale を変更する
    /// 【Unityタイムライン再生中、見た目以外にTimeline自体にも影響与えるから注意】
    /// </summary>
    /// <param name="newValue"></param>
    public void SetTimeScale(float newValue)
    {
        // Math.Round on a double rounds halves to even by default, so 0.25 gives 0.2, 0.75 gives
        // 0.8 and 1.26 gives 1.3.
        Time.timeScale =(float) Math.Round(newValue, 1); //小数第1位に丸める
        if (ShowTimeScaleValueText != null)
        {
            ShowTimeScaleValueText.text = $"TimeScale:{Time.timeScale}";
        }
    }

}
