using UnityEngine.Scripting;

namespace Game
{
    /// <summary>
    /// 効果範囲の種類
    /// </summary>
    [Preserve]
    public enum ScopeType
    {
		// 当たったターゲットのみ
		HitTarget = 0,
		// 当たったターゲット全員
		HitAll = 1,
		// 自分のみ
		Self = 2,
		// 現在のターゲットのみ
		Target = 3,
		// 当たったターゲットの現在のターゲット以外のみ
		NotTargetOfHitTarget = 4,
    }
}
