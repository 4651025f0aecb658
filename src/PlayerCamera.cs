/*
 * Drives the player camera from dungeon commands: moving the anchor and follow target, shaking the
 * main camera, briefly focusing on a figure, and switching into and out of event-point sequences.
 * A follow action and a pinch action found on this object are bound to each other and to the
 * CameraController at wake-up, then stepped each frame in Update. Shake and focus run as
 * fire-and-forget tasks timed in fixed-update frames.
 */
using Command;
using Command.Client;
using com.ootii.Cameras;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.AI;
using Zenject;

public class PlayerCamera : MonoBehaviour
{
    [Inject] private Dungeon dungeon_;
    [Inject] private IDungeonSystem dungeonSystem_;
    
    public CameraController CameraController { get; private set; }
    private CameraFollowAction cameraFollowAction_;
    private CameraPinchAction cameraPinchAction_;
    /// <summary>
    /// Set to the scene's first CameraEventPointAction whenever the follow figure changes;
    /// currentEventPoint_ holds the one passed to OnCameraEvent.
    /// </summary>
    private CameraEventPointAction startEventPoint_ = null;
    private CameraEventPointAction currentEventPoint_;
    private Camera GameCamera;
    
    private void Awake()
    {
        CameraController = GetComponent<CameraController>();
        cameraFollowAction_ = GetComponent<CameraFollowAction>();
        cameraPinchAction_ = GetComponent<CameraPinchAction>();
        GameCamera = Camera.main;
        cameraActionInit();
        
        dungeonSystem_.OnCameraShake.Subscribe(onCameraShake);
        dungeonSystem_.OnCameraFocus.Subscribe(onCameraFocus);
        dungeonSystem_.OnChangeCameraTarget.Subscribe(onChangeCameraTarget);
    }

    /// <summary>
    /// Follow and pinch are cross-bound to each other, and the follow action keeps the controller's
    /// current anchor offset as its default.
    /// </summary>
    private void cameraActionInit()
    {
        if (cameraFollowAction_ != null)
        {
            cameraFollowAction_.Init(CameraController);
            cameraFollowAction_.SetCameraDefaultOffset(CameraController.AnchorOffset);
            cameraFollowAction_.BindPinchCamera(cameraPinchAction_);
        }
        if (cameraPinchAction_ != null)
        {
            cameraPinchAction_.Init(CameraController);
            cameraPinchAction_.SetPinchDistance(CameraController.ActiveMotor.MaxDistance, -99999f);
            cameraPinchAction_.BindFollowCamera(cameraFollowAction_);
        }
    }

    private void Update()
    {
        if (cameraFollowAction_ != null)
        {
            cameraFollowAction_.UpdateState();
        }
        if (cameraPinchAction_ != null)
        {
            cameraPinchAction_.UpdateState();
        }
    }

    private void onChangeCameraTarget(ChangeCameraTargetCommand cmd)
    {
        // The anchor moves and the scene's first event point plays only when the follow figure
        // exists; the follow target is decided separately, falling back to ResetToTartgetPosition
        // when its id is not found.
        if (dungeon_.TryGetFigure(cmd.FollowFigureId, out IFigureBase followFigure))
        {
            CameraController.Anchor = followFigure.Transform;
            startEventPoint_ = FindObjectOfType<CameraEventPointAction>();
            if (startEventPoint_ != null)
                startEventPoint_.PlayEvent();
        }

        if (dungeon_.TryGetFigure(cmd.TargetFigureId, out IFigureBase targetFigure))
        {
            cameraFollowAction_.SetTargetFigureBase(targetFigure);
            cameraFollowAction_.ChangeState(CameraFollowAction.CameraFollowState.Following);
        }
        else
        {
            cameraFollowAction_.ChangeState(CameraFollowAction.CameraFollowState.ResetToTartgetPosition);
        }
    }

    private void onCameraShake(CameraShakeCommand cmd)
    {
        // Zero or negative power skips the shake entirely.
        if (cmd.ShakePower > 0)
            shake(cmd.DurationFrame, cmd.DelayFrame, cmd.ShakePower).Forget();
    }

    private void onCameraFocus(CameraFocusCommand cmd)
    {
        if (dungeon_.TryGetFigure(cmd.FocusFigureId, out IFigureBase focusFigure))
        {
            Debug.Log($" DurationFrame:{cmd.DurationFrame} | DelayFrame: {cmd.DelayFrame}");
            // Following and zoom start side by side with the same timing; neither waits for the
            // other.
            onCameraFocusFollowing(cmd.DurationFrame, cmd.DelayFrame, focusFigure)
                .Forget();
            onCameraFocusZoomIn(cmd.DurationFrame, cmd.DelayFrame, focusFigure)
                .Forget();
        }
    }

    public void OnCameraEvent(CameraEventPointAction eventPoint)
    {
        // A running event point is stopped before the new one takes over.
        if (currentEventPoint_ != null)
        {
            currentEventPoint_.StopEvent();
        }
        currentEventPoint_ = eventPoint;
        if (cameraFollowAction_ != null)
        {
            cameraFollowAction_.ChangeState(CameraFollowAction.CameraFollowState.OnEventPointAction);
        }
        if (cameraPinchAction_ != null)
        {
            cameraPinchAction_.StateChange(CameraPinchAction.CameraPinchState.OnEventPointAction, CameraPinchAction.CameraPinchState.None);
        }
    }

    public void EndCameraEvent()
    {
        // Only the follow action is told the event ended; pinch is not changed here.
        if (cameraFollowAction_ != null)
        {
            cameraFollowAction_.ChangeState(CameraFollowAction.CameraFollowState.OnEventPointActionEnd);
        }
    }



    private async UniTaskVoid shake(float durationFrame, float delayFrame, float magnitude)
    {
        // The rest position is saved before the delay and restored when shaking ends; a fractional
        // delay such as 2.7 frames truncates to 2.
        var originalPosition = GameCamera.transform.localPosition;
        // The delay is counted in fixed-update frames.
        await UniTask.DelayFrame((int)delayFrame, PlayerLoopTiming.FixedUpdate);

        var endFrame = WorldRule.Frame + durationFrame;
        // Starting at frame 100 with a duration of 10, the camera is jittered within a sphere of
        // radius magnitude each fixed step until frame 110.
        while (endFrame > WorldRule.Frame)
        {
            GameCamera.transform.localPosition = originalPosition + Random.insideUnitSphere * magnitude;
            await UniTask.WaitForFixedUpdate();
        }
        GameCamera.transform.localPosition = originalPosition;
    }

    private async UniTaskVoid onCameraFocusFollowing(float durationFrame, float delayFrame, IFigureBase focusFigure)
    {
        if (cameraFollowAction_ == null)
        {
            throw new System.Exception("cameraFollowAction == null");
        }
        // The focus starts after the delay, counted in fixed-update frames; none keeps it immediate.
        if (delayFrame > 0)
            await UniTask.DelayFrame((int)delayFrame, PlayerLoopTiming.FixedUpdate);

        // Target, distance and state are captured after the delay, so whatever was current then
        // comes back when the focus ends.
        var defaultTarget = cameraFollowAction_.TargetFigureBase;
        var defaultAbDistance = cameraFollowAction_.CameraABDistance;
        var defaultState = cameraFollowAction_.GetCameraFollowState;

        cameraFollowAction_.SetTargetFigureBase(focusFigure);
        cameraFollowAction_.ChangeState(CameraFollowAction.CameraFollowState.Following);
        // Distance 0 is held for durationFrame fixed-update frames; afterwards state and distance
        // are restored, but a null earlier target leaves the focus figure in place.
        cameraFollowAction_.CameraABDistance = 0;
        await UniTask.DelayFrame((int)durationFrame, PlayerLoopTiming.FixedUpdate);
        if (defaultTarget != null)
        {
            cameraFollowAction_.SetTargetFigureBase(defaultTarget);
        }
        cameraFollowAction_.ChangeState(defaultState);
        cameraFollowAction_.CameraABDistance = defaultAbDistance;
    }

    private async UniTaskVoid onCameraFocusZoomIn(float durationFrame, float delayFrame, IFigureBase focusFigure)
    {
        if (cameraPinchAction_ == null)
        {
            throw new System.Exception("cameraPinchAction == null");
        }
    }
}
