using UnityEngine.Scripting;

namespace Game
{
    /// <summary>
    /// スキルイベントの種類
    /// </summary>
    [Preserve]
    public enum SkillEventType
    {
        // なし
        NoneSpecialType = 0,

        // 攻撃イベント
        Damage = 1,
        // 回復イベント
        Heal = 2,
        // ヘイトイベント(攻撃を当てた時に勝手に追加する)
        Hate = 3,
        // 移動スキルイベント
        MoveSkill = 4,
        // ノックバックイベント
        Knockback = 5,
        // 状態設定イベント
        SetStatus = 6,
        // エフェクトイベント
        Effect = 7,
        // カメラシェイクイベント
        CameraShake = 8,
        // カメラフォーカスイベント
        CameraFocus = 9,
        // 時間の速さ変更イベント
        TimeSpeed = 10,
        // キャラ生成イベント
        CreateFigure = 11,
        // SE再生イベント
        PlaySe = 12,
        // BGM再生設定イベント
        PlayBgm = 13,
        // 移動追従イベント
        AttachMove = 14,
    }
}
