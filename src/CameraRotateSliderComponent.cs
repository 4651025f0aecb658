/*
 * Binds the x, y and z Euler angles of a camera controller's transform to the UI. For each axis, a
 * slider notifier maps the angle into the slider range and writes it back as a local rotation, add
 * and subtract buttons step the slider by one degree and write its value to the transform, and a
 * value indicator shows the rounded local angle. The buttons find the controller as a parent of
 * Camera.main on each click.
 */
using UnityEngine;
using com.ootii.Cameras;


public class CameraRotateXSlider : SliderValueNotifier<CameraController>
{
    protected override float getValue(CameraController source)
    {
        // Euler angles are 0 to 360; values above the slider maximum are shown as negative, e.g.
        // 350 becomes -10.
        var v = source.transform.rotation.eulerAngles.x;
        // With a slider maximum of 90, an angle of 45 is returned as it is and 300 becomes -60;
        // rounding first lets 90.4 still count as in range.
        if (System.Math.Round(v, 0) <= Slider.maxValue)
            return v;

        // Subtracting 360 describes the same orientation while moving it into the negative half of
        // the slider.
        return v - 360.0f;
    }

    protected override void setTargetValue(CameraController target, float value)
    {
        // Reads use world rotation but writes use local rotation; both agree only when the parent
        // is unrotated.
        target.transform.SetLocalRotationX(value);
    }
}

// カメラ値加算
public class CameraRotateXSliderAddButton : SliderController {
    public override void OnClick(GameObject g)
    {

        // Rotation changes by one degree per click, clamped by the slider.
        slider_.value++;
        var cameraController = Camera.main.GetComponentInParent<CameraController>();
        // The slider value is written in place of an increment of the current angle, so the
        // transform takes the slider's value even if the two had drifted apart.
        cameraController.transform.SetLocalRotationX(slider_.value);
    }
}

// カメラ値減算
public class CameraRotateXSliderSubButton : SliderController {
    public override void OnClick(GameObject g)
    {

        slider_.value--;
        var cameraController = Camera.main.GetComponentInParent<CameraController>();
        // At the slider minimum the value stays put and the same angle is written again.
        cameraController.transform.SetLocalRotationX(slider_.value);
    }
}
public class CameraRotateXValue : ValueIndicater<CameraController>
{
    protected override string getValue(CameraController source)
    {
        // Shows the local euler angle, so it can read 350 while the slider shows -10.
        return System.Math.Round( source.transform.localRotation.eulerAngles.x).ToString();
    }
}

public class CameraRotateYSlider : SliderValueNotifier<CameraController>
{
    protected override float getValue(CameraController source)
    {
        // Same wrap into negative values as the x slider, applied to the y angle.
        var v = source.transform.rotation.eulerAngles.y;
        if (System.Math.Round(v, 0) <= Slider.maxValue)
            return v;

        return v - 360.0f;
    }

    protected override void setTargetValue(CameraController target, float value)
    {
        // Like x, the read uses world rotation and the write uses local rotation.
        target.transform.SetLocalRotationY(value);
    }
}

// カメラ値加算
public class CameraRotateYSliderAddButton : SliderController {
    public override void OnClick(GameObject g)
    {

        // One degree per click, clamped by the slider, then copied to local y.
        slider_.value++;
        var cameraController = Camera.main.GetComponentInParent<CameraController>();
        cameraController.transform.SetLocalRotationY(slider_.value);
    }
}

// カメラ値減算
public class CameraRotateYSliderSubButton : SliderController {
    public override void OnClick(GameObject g)
    {

        // Mirrors the y add button with a step of -1.
        slider_.value--;
        var cameraController = Camera.main.GetComponentInParent<CameraController>();
        cameraController.transform.SetLocalRotationY(slider_.value);
    }
}
public class CameraRotateYValue : ValueIndicater<CameraController>
{
    protected override string getValue(CameraController source)
    {
        return System.Math.Round( source.transform.localRotation.eulerAngles.y).ToString();
    }
}

public class CameraRotateZSlider : SliderValueNotifier<CameraController>
{
    protected override float getValue(CameraController source)
    {
        // Same wrap as x and y, for the z angle.
        var v = source.transform.rotation.eulerAngles.z;
        if (System.Math.Round(v, 0) <= Slider.maxValue)
            return v;

        return v - 360.0f;
    }

    protected override void setTargetValue(CameraController target, float value)
    {
        // Writes local z, while getValue reads world z.
        target.transform.SetLocalRotationZ(value);
    }
}

// カメラ値加算
public class CameraRotateZSliderAddButton : SliderController {
    public override void OnClick(GameObject g)
    {

        // One degree per click on z, clamped by the slider first.
        slider_.value++;
        var cameraController = Camera.main.GetComponentInParent<CameraController>();
        cameraController.transform.SetLocalRotationZ(slider_.value);
    }
}

// カメラ値減算
public class CameraRotateZSliderSubButton : SliderController {
    public override void OnClick(GameObject g)
    {

        // Mirrors the z add button with a step of -1.
        slider_.value--;
        var cameraController = Camera.main.GetComponentInParent<CameraController>();
        cameraController.transform.SetLocalRotationZ(slider_.value);
    }
}
public class CameraRotateZValue : ValueIndicater<CameraController>
{
    protected override string getValue(CameraController source)
    {
        // Shows the local angle from 0 to 360, so it can differ from the negative value the slider
        // shows.
        return System.Math.Round( source.transform.localRotation.eulerAngles.z).ToString();
    }
}
