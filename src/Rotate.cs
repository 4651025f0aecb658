/*
 * Hit box whose box trigger sweeps around the Y axis from StartAngle toward EndAngle in equal
 * steps over the active frames.
 */
using UnityEngine;
using Master;

/// <summary>
/// 指定方向を起点にOrigin位置から左右に回転させる
/// 横一文字斬りなどに使う
/// </summary>
public class Rotate : HitBox
{
    float pow_;

    float angle_;

    protected override void initialize(HitBoxInfo param)
    {
        var collider = collision_.AddComponentSingle<BoxCollider>();
        collider.isTrigger = true;
        var size = param.Scale.ToUnity();
        collision_.transform.SetLocalScale(size);
        collision_.transform.SetLocalPosition(new Vector3((size.x - 1) * 0.5f, 0f, 0f));

        angle_ = param.StartAngle;
        transform.SetLocalRotationY(angle_);
        // Example: StartAngle -60 and EndAngle 60 over 12 frames turn the box 10 degrees per
        // frame.
        pow_ = (param.EndAngle - param.StartAngle) / param.ActiveFrame;
    }

    protected override void doActive(HitBoxInfo param)
    {
        angle_ += pow_;
        transform.SetLocalRotationY(angle_);
    }
}
