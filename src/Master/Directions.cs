using UnityEngine.Scripting;

namespace Master
{
	/// <summary>
	/// Sixteen compass directions run clockwise from Front at 1 to FrontFrontLeft at 16.
	/// </summary>
	[Preserve]
	public enum Directions
	{
		// 中心
		Center = 0,
		// 正面
		Front = 1,
		// 右斜め前前
		FrontFrontRight = 2,
		// 右斜め前
		FrontRight = 3,
		// 右前前
		RightFrontRight = 4,
		// 右
		Right = 5,
		// 右後ろ後ろ
		RightBackRight = 6,
		// 右斜め後ろ
		BackRight = 7,
		// 右斜め後ろ後ろ
		BackBackRight = 8,
		// 後ろ
		Back = 9,
		// 左斜め後ろ後ろ
		BackBackLeft = 10,
		// 左斜め後ろ
		BackLeft = 11,
		// 左後ろ後ろ
		LeftBackLeft = 12,
		// 左
		Left = 13,
		// 左前前
		LeftFrontLeft = 14,
		// 左斜め前
		FrontLeft = 15,
		// 左斜め前前
		FrontFrontLeft = 16,

		// 入力方向
		InputDirection = 17,
		// 引き継ぎ方向
		TakeOverDirection = 18,
	}
}
