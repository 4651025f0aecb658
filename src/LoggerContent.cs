/*
 * Row view for the debug log's scroll list, paired with LoggerContentData, which carries one line
 * of text.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバッグログの1行を表示するスクロール項目
/// </summary>
public class LoggerContent : MonoBehaviourEx, Scrmizu.IInfiniteScrollItem
{
	public TextMeshProUGUI Content;

	//==============================================
	//InfiniteScrollRect用

    /// <summary>
    /// ItemDataと紐づいたデータ更新処理
    /// </summary>
	public void UpdateItemData(object data)
	{
		// data must be a LoggerContentData; any other object makes the cast return null.
		var rdata = data as LoggerContentData;
		Content.SetText(rdata.LogText);
		gameObject.SetActiveEx(true);
	}

    /// <summary>
    /// 自分の矩形が見えなくなった時の隠す処理
    /// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

/// <summary>
/// デバッグの表示データ
/// </summary>
public class LoggerContentData
{
	public string LogText;
}
