/*
 * Debug log panel kept as a singleton. Puts writes the text once to the Unity console, then adds
 * each newline-separated line as its own item in the infinite scroll list. The panel starts
 * hidden, and Toggle shows or hides it.
 */
using DG.Tweening;
using Scrmizu;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class Logger : MonoSingleton<Logger>, ILogger
{
	//ログ
	public static void Log(string value)
	{
		Instance.Puts(value);
	}

	//エラー (Logger が無くても出す)
	public static void Error(string value)
	{
		Debug.LogError(value);
		if (HasInstance) Instance.Puts(value);
	}

	public void Puts(string value)
	{
		Debug.Log(value ?? "");
		// A null value becomes a single empty line.
		value ??= "";
		foreach (var str in value.Split('\n'))
		{
			var data = new LoggerContentData
			{
				LogText=str
			};
			InfiniteScrollRect.AddItemData(data);
		}
	}

	public InfiniteScrollRect InfiniteScrollRect;


	void Awake()
	{
		base.Awake();

		gameObject.SetActive(false);
	}

	public void Clear()
	{
		InfiniteScrollRect.ClearItemData();
	}

	public void Toggle()
	{
		gameObject.SetActive(!gameObject.activeInHierarchy);
	}
}
