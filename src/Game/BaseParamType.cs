/*
 * Lists base parameter kinds, with NoneBaseParamType as zero; [Preserve] keeps Unity's code
 * stripping from removing the enum.
 */
using UnityEngine.Scripting;

namespace Game
{
    [Preserve]
    public enum BaseParamType
    {
        // なし
        NoneBaseParamType = 0,
        // 現在のHP
        CurrentHealth = 1,
        // 基礎体力
        BaseHealth = 2,
        // 追加体力
        BonusHealth = 3,
        // 最大体力
        MaximumHealth = 4,
        // 失ったHP
        MissingHealth = 5,
        // 総攻撃力
        TotalAttack = 6,
    }
}
