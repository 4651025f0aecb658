using UnityEngine;

/// <summary>
/// ローカル環境用の設定
/// </summary>
public class LocalSettings : ScriptableObject
{
	/// <summary>
	/// Setting for the local environment only; nothing in the code shown reads it.
	/// </summary>
	public bool LocalCfs;
}
