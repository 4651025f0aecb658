using UnityEngine.Scripting;

namespace Game
{
    /// <summary>
    /// フィギュア状態の種類
    /// </summary>
    [Preserve]
    public enum FigureStatus
    {
        // なし
        NoneFigureStatus = 0,
        // 死亡状態
        Dead = 1,
        // ダウン状態
        Knockdown = 2,
        // 無敵状態
        Invincible = 3,
        // ジャストで防御している状態
        Perfect = 4,
        // ピヨリ状態
        OnHit = 5,
        // チャージ状態
        Charge = 6,
        // 防御状態
        Guard = 7,
        // 移動しない状態
        DenyMove = 8,
        // 部分的な無敵状態
        Blocking = 9,
        
        // ジャンプ状態
        Jumping = 10,
        // チャンス状態
        Chance = 11,
        // スタン状態
        Stun = 12,
        // 猛進状態
        Rushing = 13,
        // 激昂状態
        Angry = 14,
        // 転倒状態
        FallDown = 15,
        // 自然回復状態
        NaturalHealing = 16,
        // 魔法詠唱状態
        MagicalChanting = 17,
    }
}
