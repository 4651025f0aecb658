/*
 * Binds the x, y and z parts of a camera controller's anchor offset to the UI. For each axis, a
 * slider notifier reads and writes one component, add and subtract buttons step the slider by 0.1
 * and copy its value into the offset, and a value indicator shows the component rounded. The
 * buttons look up the controller as a parent of Camera.main on every click, so they act on
 * whatever controller sits above the current main camera. The three axes follow the same pattern
 * and differ only in the component they touch.
 */
using com.ootii.Cameras;

public class CameraOffsetXSlider : SliderValueNotifier<CameraController>
{
    protected override float getValue(CameraController source)
    {
        // Returns the raw x component; only the indicator rounds.
        return source.AnchorOffset.x;
    }

    protected override void setTargetValue(CameraController target, float value)
    {
        // AnchorOffset is a struct, so it is copied, changed and assigned back.
        var offsetValue = target.AnchorOffset;
        // Only x is replaced; y and z keep the values just read from the controller.
        offsetValue.x = value;
        target.AnchorOffset = offsetValue;
    }
}

// カメラ値加算
public class CameraOffsetXSliderAddButton : SliderController {
    /// <summary>
    /// The offset is set from the slider after the step rather than being incremented itself, so
    /// the slider's limits also bound the offset.
    /// </summary>
    public override void OnClick(UnityEngine.GameObject g)
    {

        // Steps of 0.1 are clamped by the slider before being copied to the offset.
        slider_.value += 0.1f;
        var cameraController = UnityEngine.Camera.main.GetComponentInParent<CameraController>();
        // Reading the current offset first keeps y and z unchanged when x is written.
        var offsetValue = cameraController.AnchorOffset;
        offsetValue.x = slider_.value;
        cameraController.AnchorOffset = offsetValue;
    }
}

// カメラ値減算
public class CameraOffsetXSliderSubButton : SliderController {
    /// <summary>
    /// Mirrors the add button with a step of -0.1; for example, a slider at 0.05 with a minimum of
    /// 0 clamps to 0, and offset x becomes 0.
    /// </summary>
    public override void OnClick(UnityEngine.GameObject g)
    {

        slider_.value -= 0.1f;
        var cameraController = UnityEngine.Camera.main.GetComponentInParent<CameraController>();
        var offsetValue = cameraController.AnchorOffset;
        offsetValue.x = slider_.value;
        cameraController.AnchorOffset = offsetValue;
    }
}

public class CameraOffsetXValue : ValueIndicater<CameraController>
{
    /// <summary>
    /// Math.Round rounds halves to the even neighbour by default, so 0.5 shows 0 and 1.5 shows 2.
    /// </summary>
    protected override string getValue(CameraController source)
    {
        // The display rounds to whole numbers, so 0.1 steps may not show a change.
        return System.Math.Round(source.AnchorOffset.x).ToString();
    }
}
public class CameraOffsetYSlider : SliderValueNotifier<CameraController>
{
    protected override float getValue(CameraController source)
    {
        return source.AnchorOffset.y;
    }

    protected override void setTargetValue(CameraController target, float value)
    {
        // Same copy, change and assign-back as for x, applied to y.
        var offsetValue = target.AnchorOffset;
        offsetValue.y = value;
        target.AnchorOffset = offsetValue;
    }
}

// カメラ値加算
public class CameraOffsetYSliderAddButton : SliderController {
    public override void OnClick(UnityEngine.GameObject g)
    {

        // Repeated 0.1 float steps build up rounding error, so ten clicks from 0 may not land
        // exactly on 1.
        slider_.value += 0.1f;
        var cameraController = UnityEngine.Camera.main.GetComponentInParent<CameraController>();
        var offsetValue = cameraController.AnchorOffset;
        offsetValue.y = slider_.value;
        cameraController.AnchorOffset = offsetValue;
    }
}

// カメラ値減算
public class CameraOffsetYSliderSubButton : SliderController {
    public override void OnClick(UnityEngine.GameObject g)
    {

        slider_.value -= 0.1f;
        var cameraController = UnityEngine.Camera.main.GetComponentInParent<CameraController>();
        var offsetValue = cameraController.AnchorOffset;
        offsetValue.y = slider_.value;
        cameraController.AnchorOffset = offsetValue;
    }
}

public class CameraOffsetYValue : ValueIndicater<CameraController>
{
    protected override string getValue(CameraController source)
    {
        return System.Math.Round(source.AnchorOffset.y).ToString();
    }
}

public class CameraOffsetZSlider : SliderValueNotifier<CameraController>
{
    protected override float getValue(CameraController source)
    {
        return source.AnchorOffset.z;
    }

    protected override void setTargetValue(CameraController target, float value)
    {
        // Copying the whole struct and assigning it back is what makes the change reach the
        // controller; setting z on the copy alone would not.
        var offsetValue = target.AnchorOffset;
        offsetValue.z = value;
        target.AnchorOffset = offsetValue;
    }
}

// カメラ値加算
public class CameraOffsetZSliderAddButton : SliderController {
    public override void OnClick(UnityEngine.GameObject g)
    {

        // The z button follows the same order as x and y: step the slider, then copy the clamped
        // value.
        slider_.value += 0.1f;
        var cameraController = UnityEngine.Camera.main.GetComponentInParent<CameraController>();
        var offsetValue = cameraController.AnchorOffset;
        offsetValue.z = slider_.value;
        cameraController.AnchorOffset = offsetValue;
    }
}

// カメラ値減算
public class CameraOffsetZSliderSubButton : SliderController {
    public override void OnClick(UnityEngine.GameObject g)
    {

        slider_.value -= 0.1f;
        var cameraController = UnityEngine.Camera.main.GetComponentInParent<CameraController>();
        var offsetValue = cameraController.AnchorOffset;
        offsetValue.z = slider_.value;
        cameraController.AnchorOffset = offsetValue;
    }
}

public class CameraOffsetZValue : ValueIndicater<CameraController>
{
    protected override string getValue(CameraController source)
    {
        // Rounded like the x and y indicators, so small steps may leave the text unchanged.
        return System.Math.Round(source.AnchorOffset.z).ToString();
    }
}
