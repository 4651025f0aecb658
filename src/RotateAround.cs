using UnityEngine;
using Master;

/// <summary>
/// 指定方向を起点にOrigin位置から左右に円運動する
/// </summary>
public class RotateAround : HitBox
{
    float anglePerFrame_;

    protected override void initialize(HitBoxInfo param)
    {
        var collider = collision_.AddComponentSingle<BoxCollider>();
        collider.isTrigger = true;
        var size = param.Scale.ToUnity();
        collision_.transform.SetLocalScale(param.Scale.ToUnity());
        collision_.transform.SetLocalPosition(new Vector3((size.x - 1) * 0.5f, 0f, 0f));

        transform.SetLocalRotationY(param.StartAngle);
        // One full circle over the active frames, e.g. 36 frames gives 10 degrees per frame.
        anglePerFrame_ = 360f / param.ActiveFrame;
    }

    protected override void doActive(HitBoxInfo param)
    {
        // The orbit is around the box's own origin, so the collision sweeps a circle round it.
        transform.RotateAround(transform.position, Vector3.up, anglePerFrame_);
    }
}
