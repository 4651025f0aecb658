using UnityEngine.Scripting;

namespace Game
{
    /// <summary>
    /// ノックバック状態の種類
    /// </summary>
    [Preserve]
    public enum KnockbackStatus
    {
        // ノックバックなし
        NoneKnockbackStatus = 0,
        // 弱ノックバック
        Light = 1,
        // 中ノックバック
        Medium = 2,
        // 強ノックバック
        Heavy = 3,
        // 吹き飛び
        BlowAway = 4,
    }
}
