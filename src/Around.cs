/*
 * Hit box whose trigger starts at zero scale and grows outward in X and Z from a fixed anchor over
 * the active frames.
 */
using UnityEngine;
using Master;

/// <summary>
/// 中心から離れないで膨らむ
/// 手に持つ武器のリーチを変化させる場合に使う
/// </summary>
public class Around : HitBox
{
    Vector3 pow_;

    protected override void initialize(HitBoxInfo param)
    {
        // 判定用オブジェクトを生成
        Collider collider = null;
        switch (param.Shape)
        {
            case HitBoxInfo.Types.Shape.Cylinder:
                collider = collision_.AddComponentSingle<CapsuleCollider>();
                break;
            case HitBoxInfo.Types.Shape.Sphere:
                collider = collision_.AddComponentSingle<SphereCollider>();
                break;
        }
        collider.isTrigger = true;
        // Only Y is taken from Scale and X stays 0, so the offset below works out to (0 - 1) * 0.5
        // = -0.5.
        Vector3 realScale = new Vector3(0, param.Scale.Y, 0);

        // 当たり判定の初期スケールを0にしておく
        collision_.transform.SetLocalScale(Vector3.zero);
        // 当たり判定を足元に吸着
        collision_.transform.SetLocalPosition(new Vector3((realScale.x - 1) * 0.5f, 0f, 0f));

        // Per-frame growth, so X and Z reach Scale after ActiveFrame calls of doActive; for
        // example, Scale.X 3 over 10 frames adds 0.3 each frame.
        pow_.x = param.Scale.X / param.ActiveFrame;
        pow_.z = param.Scale.Z / param.ActiveFrame;
    }

    protected override void doActive(HitBoxInfo param)
    {
        var prev = collision_.transform.localScale;
        collision_.transform.SetLocalScaleX(prev.x + pow_.x);
        collision_.transform.SetLocalScaleZ(prev.z + pow_.z);
    }
}
