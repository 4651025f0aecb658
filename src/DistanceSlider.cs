/*
 * Binds a slider to a CameraController's active motor max distance, reading and writing that one
 * value.
 */
using com.ootii.Cameras;

public class DistanceSlider : SliderValueNotifier<CameraController>
{
    protected override float getValue(CameraController source)
    {
        return source.ActiveMotor.MaxDistance;
    }

    protected override void setTargetValue(CameraController target, float value)
    {
        target.ActiveMotor.MaxDistance = value;
    }
}
