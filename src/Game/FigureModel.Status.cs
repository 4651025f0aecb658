/*
 * Holds the combo chain counter and takes the action style id from the right-hand equipment.
 */
using UnityEngine;
using RSG;

namespace Game
{
	/// <summary>
	/// キャラクター情報＆状態管理
	/// </summary>
	public sealed partial class FigureModel
	{
		#region サーバ連携で消失してしまうデータ 
		private int chainCount_ = 0;
		#endregion

		private string actionStyleId_ => Equipment.RightHand.ActionStyleId;
	}
}
