/*
 * Moves the camera controller's anchor offset toward a point partway between the current anchor
 * and a target figure, driven as a small state machine. Init must run first; ChangeState,
 * UpdateState and the binding methods return early until it has. ChangeState does the entry work
 * for a state, and UpdateState, called repeatedly, eases the offset one step per call. While
 * following, it also keeps a 0..1 follow distance that the bound CameraPinchAction reads through
 * GetCameraFollowDistance, IsNeedUpdateCurrentFollowDistance and UpdateNewCameraFollowDistance.
 * Entering Following or ResetToTartgetPosition can push a matching pinch state to that object.
 */
using UnityEngine;
using Zenject;

/// <summary>
/// カメラピンチ＆カメラ追跡アクションを制御
/// カメラアクションベース MB
/// </summary>

public class CameraFollowAction : MonoBehaviour
{
    /// <summary>
    /// Current state, changed only through cameraFollowStateChange; CameraPinchAction reads it to
    /// choose between the stage default and the lock-on distance.
    /// </summary>
    [SerializeField]
    private CameraFollowState cameraFollowState_ = CameraFollowState.Idle;
    /// <summary>
    /// State to enter when OnEventPointActionEnd arrives; any other state requested during
    /// OnEventPointAction is stored here instead of being applied.
    /// </summary>
    [SerializeField]
    private CameraFollowState onEventCameraNextFollowState_ = CameraFollowState.Idle;
    
    /// <summary>
    /// Divisor that maps the anchor-to-target distance into the 0..1 follow distance. When
    /// UseDynamicFigureViewRadius is set, entering Following with an anchor replaces it with the
    /// distance at that moment, so the follow distance starts near 1 and falls as the two close in.
    /// </summary>
    [SerializeField]
    private float figureViewRadius = 16f;
    public bool UseDynamicFigureViewRadius = true;

    /// <summary>
    /// Fraction of the anchor-to-target vector used as the follow offset: 0 keeps the offset at the
    /// anchor and 1 reaches the target, apart from the height floor applied to y.
    /// </summary>
    [Range(0,1)]
    public float CameraABDistance = .5f;

    /// <summary>
    /// Per-axis Lerp factor applied on each UpdateState call, so each call closes that fraction of
    /// the remaining gap (2.5% by default); easing speed therefore depends on how often UpdateState
    /// is called.
    /// </summary>
    [SerializeField]
    private Vector3 cameraFollowSpeed_ = new Vector3(.025f, .025f, .025f);

    /// <summary>
    /// Offset restored when ResetToTartgetPosition is entered; replaced through
    /// SetCameraDefaultOffset.
    /// </summary>
    Vector3 cameraDefaultOffset_ = new Vector3(1, 1, -1);
    Vector3 cameraCurrentFollowOffset_ = new Vector3(1, 1, -1);
    /// <summary>
    /// Only y is used, as a height floor for the follow offset; it is set on entering Following and
    /// zeroed by ResetToTartgetPosition.
    /// </summary>
    Vector3 cameraFollowColliderOffset_ = new Vector3(0, 0, 0);

    /// <summary>
    /// Anchor-to-target distance divided by figureViewRadius and clamped to 0..1, written on each
    /// Following update and by SetNewCameraFollowDistance, and zeroed on reset.
    /// </summary>
    float cameraFollowDistance = 0;
    float lastCameraFollowDistance = 0;
    /// <summary>
    /// Change in follow distance above which IsNeedUpdateCurrentFollowDistance reports true.
    /// </summary>
    float lastCameraFollowDistanceUpdateLimit = 0.02f;
    
    public CameraFollowState GetCameraFollowState
    {
        get
        {
            return cameraFollowState_;
        }
    }

    public CameraFollowState GetOnEventCameraNextFollowState
    {
        get { return onEventCameraNextFollowState_; }
    }

    public float GetCameraFollowDistance
    {
        get
        {
            return cameraFollowDistance;
        }
    }

    public float GetLastCameraFollowDistance
    {
        get
        {
            return lastCameraFollowDistance;
        }
    }

    bool isInited = false;
    com.ootii.Cameras.CameraController cameraController_;

    private CameraPinchAction cameraPinchAction_;

    public IFigureBase TargetFigureBase;

    public enum CameraFollowState
    {
        Idle,
        Following,
        ResetToTartgetPosition,
        OnEventPointAction,
        OnEventPointActionEnd,
        RemoveStateMachine,
    }
    public void Init(com.ootii.Cameras.CameraController cameraController)
    {
        cameraController_ = cameraController;
        isInited = true;
    }

    public void SetTargetFigureBase(IFigureBase targetFigureBase) => TargetFigureBase = targetFigureBase;
    /// <summary>
    /// Takes effect only after Init; null unbinds, and each pinch call below checks for null first.
    /// </summary>
    public void BindPinchCamera(CameraPinchAction cameraPinchAction = null)
    {
        if(!isInited) return;
        cameraPinchAction_ = cameraPinchAction;
    }

    public void BindNewAnchor(Transform newAnchor)
    {
        if(!isInited) return; 
        cameraController_.Anchor = newAnchor;
    }

    public void SetCameraDefaultOffset(Vector3 newOffset)
    {
        cameraDefaultOffset_ = newOffset;
    }

    public void ChangeState(CameraFollowState newState)
    {
        if(!isInited) return; 
        cameraFollowStateChange(newState);
    }

    /// <summary>
    ///  カメラ追従位置， カメラジョイント更新
    /// </summary>
    public void UpdateState()
    {
        if(!isInited) return; 
        cameraFollowStateUpdate();
    }

    /// <summary>
    /// カメラピンチ状態すると、LateUpdate中キャラクターの距離を比べます
    /// </summary>
    public bool IsNeedUpdateCurrentFollowDistance()
    {
        if(!isInited) return false;

        // Compares against the value saved by UpdateNewCameraFollowDistance. For example, last
        // 0.30 and current 0.33 differ by 0.03 > 0.02, so this returns true and CameraPinchAction
        // saves the new value and reopens its pinch window.
        return Mathf.Abs(lastCameraFollowDistance - cameraFollowDistance) > lastCameraFollowDistanceUpdateLimit;
    }

    public void SetNewCameraFollowDistance(float newFollowDistance)
    {
        if(!isInited) return; 
        cameraFollowDistance = newFollowDistance;
    }

    public void UpdateNewCameraFollowDistance()
    {
        // Not gated by Init; sets the baseline for the next IsNeedUpdateCurrentFollowDistance
        // check.
        lastCameraFollowDistance = cameraFollowDistance;
    }

    #region Private
    /// <summary>
    /// During OnEventPointAction, only OnEventPointActionEnd (mapped to the stored state) and
    /// OnEventPointAction itself get through; any other request is stored for later and the call
    /// ends there.
    /// </summary>
    void cameraFollowStateChange(CameraFollowState nextState)
    {
        if (cameraFollowState_ == CameraFollowState.OnEventPointAction)
        {
            if (nextState == CameraFollowState.OnEventPointActionEnd)
            {
                nextState = onEventCameraNextFollowState_;
            }
            else if (nextState == CameraFollowState.OnEventPointAction)
            {

            }
            else
            {
                onEventCameraNextFollowState_ = nextState;
                return;
            }
        }

        // Runs while the outgoing state is still stored, acting as an exit hook.
        cameraFollowStatePostUpdate();

        // RemoveStateMachine is terminal: once it is set, every later request leaves it in place.
        if (cameraFollowState_ == CameraFollowState.RemoveStateMachine || nextState == CameraFollowState.RemoveStateMachine)
        {
            cameraFollowState_ = CameraFollowState.RemoveStateMachine;
            return;
        }

        cameraFollowState_ = nextState;

        switch (nextState)
        {
            case CameraFollowState.Idle:
                break;
            case CameraFollowState.Following:
                if (TargetFigureBase != null)
                {
                    if (cameraController_.Anchor != null)
                    {
                        var character = cameraController_.Anchor.GetComponent<Character>();
                        // The height floor starts from the anchor character's body collider height
                        // and is never lowered below its earlier value.
                        cameraFollowColliderOffset_.y =
                            Mathf.Max(character.BodyCollider.bounds.size.y, cameraFollowColliderOffset_.y);
                    }

                    if (TargetFigureBase != null)
                    {
                        if (UseDynamicFigureViewRadius && cameraController_.Anchor != null)
                        {
                            figureViewRadius = Vector3.Distance(cameraController_.Anchor.position,
                                TargetFigureBase.Transform.position);
                        }
                        
                        cameraFollowColliderOffset_.y = Mathf.Max(TargetFigureBase.BodyCollider.bounds.size.y,
                            cameraFollowColliderOffset_.y);

                        // Halving turns the taller body height into a mid-body height. For
                        // example, heights 2 and 1.8 give a floor of 1. Only a reset zeroes it, so
                        // re-entering Following takes the max again before halving and the floor
                        // stays at 1.
                        cameraFollowColliderOffset_.y /= 2f;
                    }

                    if (cameraPinchAction_ != null)
                    {
                        // Pinch goes out first, then chains into PinchIn once the PinchOut
                        // pattern's time has run.
                        cameraPinchAction_.StateChange(CameraPinchAction.CameraPinchState.PinchOut,
                            CameraPinchAction.CameraPinchState.PinchIn);
                    }
                }

                break;
            case CameraFollowState.ResetToTartgetPosition:
                // Clears the distance and height floor and targets the default offset; UpdateState
                // then eases toward it and switches to Idle on arrival.
                cameraFollowDistance = 0;
                cameraFollowColliderOffset_ = Vector3.zero;
                cameraCurrentFollowOffset_ = cameraDefaultOffset_;
                if (cameraPinchAction_ != null)
                {
                    cameraPinchAction_.StateChange(CameraPinchAction.CameraPinchState.Idle, CameraPinchAction.CameraPinchState.None);
                }
                break;
            case CameraFollowState.OnEventPointAction:
                break;

        }
    }
    
    void cameraFollowStateUpdate()
    {
        if(!isInited) return; 

        if (cameraController_ == null)
        {
            return;
        }

        switch (cameraFollowState_)
        {
            case CameraFollowState.Idle:
                break;
            case CameraFollowState.Following:
                if (TargetFigureBase != null)
                {
                    // With no anchor, the target itself becomes the anchor and the camera is sent
                    // back to the default offset instead of following this update.
                    if (cameraController_.Anchor == null)
                    {
                        cameraController_.Anchor = TargetFigureBase.Transform;

                        cameraFollowStateChange(CameraFollowState.ResetToTartgetPosition);
                        
                        if (cameraPinchAction_ != null)
                        {
                            cameraPinchAction_.StateChange(CameraPinchAction.CameraPinchState.Idle,
                                CameraPinchAction.CameraPinchState.None);
                        }

                        cameraFollowDistance = 0;
                        break;
                    }

                    var currentAnchorPosition = cameraController_.Anchor.position;
                    var targetPosition = TargetFigureBase.Transform.position;
                    // For example, anchor (0,0,0), target (4,0,2) and CameraABDistance 0.5 give
                    // (2,0,1); a height floor of 1 raises it to (2,1,1). The distance is 4.47,
                    // divided by radius 16, giving about 0.28.
                    cameraCurrentFollowOffset_ = (targetPosition - currentAnchorPosition) * CameraABDistance;

                    cameraCurrentFollowOffset_.y =
                        Mathf.Max(cameraFollowColliderOffset_.y, cameraCurrentFollowOffset_.y);

                    cameraFollowDistance = Mathf.Clamp01(Vector3.Distance(currentAnchorPosition, targetPosition) /
                                                         figureViewRadius);

                    moveCameraOffset(cameraCurrentFollowOffset_, cameraFollowSpeed_);
                }

                break;
            case CameraFollowState.ResetToTartgetPosition:
                // Switches to Idle only once moveCameraOffset reports that the offset was reached.
                if (moveCameraOffset(cameraCurrentFollowOffset_, cameraFollowSpeed_))
                {
                    cameraFollowStateChange(CameraFollowState.Idle);
                }
                break;
            case CameraFollowState.OnEventPointAction:
                break;

        }
    }

    /// <summary>
    /// Called before each state switch with the state being left; every case only breaks.
    /// </summary>
    void cameraFollowStatePostUpdate()
    {
        if(!isInited) return; 

        switch (cameraFollowState_)
        {
            case CameraFollowState.Idle:
                break;
            case CameraFollowState.Following:
                break;
            case CameraFollowState.ResetToTartgetPosition:
                break;
            case CameraFollowState.OnEventPointAction:
                break;

        }
    }
    #endregion

    /// <summary>
    /// カメラは目的値();
    /// </summary>
    /// <param name="offset"></param>
    /// <param name="lerpRate"></param>
    bool moveCameraOffset(Vector3 offset, Vector3 lerpRate)
    {
        if(!isInited) return false; 

        // Unity's Vector3 inequality is approximate, so the asymptotic Lerp steps below do
        // eventually count as arrived. The method returns false while still moving and true once
        // there.
        if (cameraController_.AnchorOffset != offset)
        {
            var anchorOffset = cameraController_.AnchorOffset;
            anchorOffset.x = Mathf.Lerp(anchorOffset.x, offset.x, lerpRate.x);
            anchorOffset.y = Mathf.Lerp(anchorOffset.y, offset.y, lerpRate.y);
            anchorOffset.z = Mathf.Lerp(anchorOffset.z, offset.z, lerpRate.z);

            cameraController_.AnchorOffset = anchorOffset;
            return false;
        }

        return true;
    }
}
