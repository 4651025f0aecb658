using UnityEngine.Scripting;

namespace Game
{
    /// <summary>
    /// フレーム記録の種類
    /// </summary>
    [Preserve]
    public enum FrameRecordType
    {
        // なし
        None,
        // 行動フレーム
        Action,
        // 行動後の硬直フレーム
        ActionRecovery,
        // 次行動開始のフレーム
        NextActionStart,
        // 体力回復のフレーム
        HealingHealth,
        // ヒット回数のフレーム
        DamageHits,
        // ターゲット更新のフレーム
        UpdateTarget,
    }
}
