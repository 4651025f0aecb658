// Stand-in for the engine's own program (host): the camera objects of the "GameScene" scene.
using com.ootii.Cameras;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The camera rig "PlayerCamera" (PlayerCamera, CameraController, CameraFollowAction, CameraPinchAction)
    /// with its child "Main Camera" (tagged MainCamera; the shake moves it inside the rig), and an
    /// AutoPlay camera event point that pulls the view back and up for an opening shot and returns.
    /// </summary>
    static partial void buildCamera()
    {
        var rig = new GameObject("PlayerCamera");
        rig.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        var controller = rig.AddComponent<CameraController>();
        controller.AnchorOffset = new Vector3(0f, 1f, 0f);
        controller.ActiveMotor.MaxDistance = 8f;

        rig.AddComponent<CameraFollowAction>();
        var pinch = rig.AddComponent<CameraPinchAction>();
        // Lock-on height grows by up to 30% with the distance between the two figures.
        pinch.TargetDistanceYDistance = AnimationCurve.Linear(0f, 0f, 1f, 0.3f);
        pinch.PinchPatterns = new[]
        {
            pinchPattern(CameraPinchAction.CameraPinchState.Idle, 2f, 0.08f),
            pinchPattern(CameraPinchAction.CameraPinchState.PinchOut, 0.5f, 0.1f),
            pinchPattern(CameraPinchAction.CameraPinchState.PinchIn, 2f, 0.2f),
            pinchPattern(CameraPinchAction.CameraPinchState.OnEventPointAction, 0f, 0f),
        };
        rig.AddComponent<PlayerCamera>();

        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.SetParent(rig.transform, false);
        camera.AddComponent<Camera>();

        var point = new GameObject("CameraEventPoint");
        var info = point.AddComponent<CameraEventPointInfo>();
        typeof(CameraEventPointInfo).GetField("eventPointType_", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(info, CameraEventPointInfo.EventPointType.AutoPlay);
        info.PointCameraOffect = new Vector3(0f, 3f, 0f);
        info.PointCameraViewDistance = 13f;
        info.FromDefaultToEventPointLerpDuration = 1f;
        info.FromDefaultToEventPointLerpCurve = eventCurves();
        info.FromEventToDefaultLerpCurve = eventCurves();
        info.ForceEndTime = 0.5f;
        // Unlimited plays: the point plays at Start and again at each player birth (PlayerCamera).
        info.playTimes = -1;
        point.AddComponent<CameraEventPointAction>();
    }

    /// <summary>
    /// A pinch pattern easing the distance by `rate` of the remaining way each frame for `duration` seconds.
    /// </summary>
    static CameraPinchAction.PinchPattern pinchPattern(CameraPinchAction.CameraPinchState state, float duration, float rate) => new()
    {
        PinchState = state,
        PinchDuration = duration,
        Curve = AnimationCurve.Constant(0f, 1f, rate),
        ValueControlCurve = AnimationCurve.Constant(0f, 1f, 1f),
    };

    /// <summary>
    /// Event blend curves over seconds: a tenth of the remaining way each frame.
    /// </summary>
    static CameraEventPointInfo.LerpCurves eventCurves() => new()
    {
        MainCurve = AnimationCurve.Constant(0f, 1f, 1f),
        OffsetCurve = AnimationCurve.Constant(0f, 1f, 0.1f),
        PinchCurve = AnimationCurve.Constant(0f, 1f, 0.1f),
        RotationCurve = AnimationCurve.Constant(0f, 1f, 0.1f),
    };
}
