using UnityEngine.Scripting;

namespace Game
{
    /// <summary>
    /// 体力状態の種類
    /// </summary>
    [Preserve]
    public enum HealthStatus
    {
        // 死亡
        Dead,
        // 少
        Low,
        // 中
        Middle,
        // 多
        High,
        // 最大
        Full,
    }
}
