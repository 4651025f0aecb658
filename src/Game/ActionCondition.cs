using UnityEngine.Scripting;

namespace Game
{
    /// <summary>
    /// アクション条件の種類
    /// </summary>
    [Preserve]
    public enum ActionCondition
    {
        // 行動可能
        CanAction = 0,
        // 防御中
        IfGuarding = 1,
        // チャージ状態
        IfCharged = 2,
        // ジャンプ状態
        IfJumping = 3,

        // 何もしない
        IfDoNothing = 4,
        // どのような状態でも実行可能
        Any = 5,
    }
}
