using UnityEngine;

/// <summary>
/// ボタンが押された時の処理
/// </summary>
public interface IButtonBehaviour
{
    void OnClick(GameObject g);
}
