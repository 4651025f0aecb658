/*
 * Two buttons step the slider by one and copy the new slider value to the active motor's max
 * distance of the CameraController above Camera.main.
 */
using UnityEngine;
using com.ootii.Cameras;

// カメラ値加算
public class CameraDistanceSliderAddButton : SliderController {
    public override void OnClick(GameObject g)
    {

        // A Unity Slider clamps its value to its range, so the distance gets the clamped value.
        slider_.value++;
        var cameraController = Camera.main.GetComponentInParent<CameraController>();
        cameraController.ActiveMotor.MaxDistance = slider_.value;
    }
}

// カメラ値減算
public class CameraDistanceSliderSubButton : SliderController {
    public override void OnClick(GameObject g)
    {

        slider_.value--;
        var cameraController = Camera.main.GetComponentInParent<CameraController>();
        cameraController.ActiveMotor.MaxDistance = slider_.value;
    }
}
