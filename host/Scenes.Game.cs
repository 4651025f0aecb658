using UnityEngine;

public static partial class Scenes
{
    static void buildGameScene()
    {
        buildCamera();
        buildHud();
    }

    /// <summary>
    /// The main camera with PlayerCamera, CameraController, CameraFollowAction and CameraPinchAction.
    /// </summary>
    static partial void buildCamera();

    /// <summary>
    /// ResidentUiSystem with BossHealthView and MapDebugView, FigureDebugView, MarcilleTimer,
    /// SimpleTimeScaleController.
    /// </summary>
    static partial void buildHud();
}
