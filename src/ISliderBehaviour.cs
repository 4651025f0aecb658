using UnityEngine;

/// <summary>
/// スライダーの値が変わった時の処理
/// </summary>
public interface ISliderBehaviour
{
    void OnValueChanged(GameObject g);
}
