/*
 * CalcKnockbackVector picks a unit direction by the knockback pattern and scales it by
 * VectorMultiplier. CalcFrame turns that vector into a duration: it counts how many times the
 * vector is shrunk by a configured multiplier before its squared length falls to a threshold.
 */
using Master;

namespace Game {
  public static class Knockback {
    public static bool LogEnabled = false;
    /// <summary>
    /// Inputs for one knockback. Each pattern reads only its own fields plus VectorMultiplier.
    /// </summary>
    public struct KnockbackVectorParam {
      public float VectorMultiplier;
      public QuabetroVector3 AttackerForward;
      public QuabetroVector3 AttackerPosition;
      public QuabetroVector3 OpponentPosition;
      public QuabetroVector2 InputDirection;
      public Directions KnockbackDirection;
      public SkillEventCode.Types.KnockbackPattern KnockbackType;
    }

    /// <summary>
    /// ベクトルを計算する
    /// </summary>
    public static QuabetroVector3 CalcKnockbackVector(KnockbackVectorParam param) {
      QuabetroVector3 direction = QuabetroVector3.Zero;
      switch (param.KnockbackType) {
        case SkillEventCode.Types.KnockbackPattern.AttackerOpposite: // 攻撃を受けた人から攻撃した人へ
          direction = (param.OpponentPosition - param.AttackerPosition).normalize;
          break;
        case SkillEventCode.Types.KnockbackPattern.AttackerForward: // 攻撃者の前方方向に向かって
          direction = param.AttackerForward.normalize;
          break;
        case SkillEventCode.Types.KnockbackPattern.InputDirection: // 入力方向に飛ぶ
          var inputDirection = param.InputDirection;
          if (!inputDirection.IsZero) {
            // Planar input goes onto the X–Z plane, with input Y becoming Z and no vertical part.
            direction = new QuabetroVector3(inputDirection.X, 0f, inputDirection.Y).normalize;
          } else { // 入力がない場合は攻撃者の前
            direction = param.AttackerForward.normalize;
          }
          break;
        case SkillEventCode.Types.KnockbackPattern.FixedDirection: // 指定方向に飛ぶ
          var typedDirection = G.MasterDirectionToQuabetroDirection(param.KnockbackDirection);
          direction = QuabetroUtil.ToQuabetro(QuabetroDirection.DirectionToVector3(typedDirection, param.AttackerForward.ToUnity()));
          break;
        default:
          throw new System.Collections.Generic.KeyNotFoundException(string.Format("ノックバックタイプ {0} は対応していません。", param.KnockbackType));
      }

      return direction * param.VectorMultiplier;
    }

    /// <summary>
    /// ノックバックの飛距離・時間を計算する
    /// </summary>
    public static int CalcFrame(QuabetroVector3 vector3) {
      int frame = 0;
      var curVector = vector3;
      // Example: length 10, multiplier 0.5, threshold 1. Squared lengths run 100, 25, 6.25,
      // 1.5625, 0.39, so the result is 4 frames. A zero vector gives 0.
      while (curVector.sqrMagnitude > G.Knockback.PowerReduceThreshold) {
        curVector *= G.Knockback.PowerReduceMultiplier;
        frame++;
      }
      return frame;
    }
  }
}
