/*
 * Shapes a straight hit box as a trigger box scaled from the parameters and turned by StartAngle.
 */
using UnityEngine;

public class Straight : HitBox {
    protected override void initialize(Master.HitBoxInfo param) {
        var box  = collision_.AddComponentSingle<BoxCollider>();
        box.isTrigger = true;

        var scale = param.Scale.ToUnity();

        collision_.transform.SetLocalScale( scale );

        // Shifts the center so the near face stays at -0.5. Example: a width of 3 with center 1
        // spans -0.5 to 2.5.
        collision_.transform.SetLocalPosition(new UnityEngine.Vector3((param.Scale.X - 1.0f) * 0.5f, 0.0f, 0.0f));

        this.transform.SetLocalRotationY(this.transform.localRotation.eulerAngles.y + param.StartAngle);
    }
}
