/*
 * Animates the camera motor's MaxDistance over time, using a configured PinchPattern chosen per
 * state whose curves shape the value and the easing. A state change records a base distance, an
 * optional follow-up state with its own distance, finds the pattern and opens a time window.
 * UpdateState, called repeatedly, eases MaxDistance until the window ends and then enters the
 * follow-up state. It reads the bound CameraFollowAction to choose between the stage default and
 * the lock-on distance, and in PinchIn scales that by a curve over the follow distance. Init must
 * run before StateChange, StateChangeWithDistance, UpdateState and BindFollowCamera do anything.
 */
using UnityEngine;

public class CameraPinchAction : MonoBehaviour
{
    public enum CameraPinchState
    {
        Idle,
        PinchIn,
        PinchOut,
        CameraFocusZoomIn,
        None,
        OnEventPointAction,
        RemoveStateMachine,
    }

    bool isInited_ = false;
    [SerializeField] private CameraPinchState cameraPinchState_ = CameraPinchState.Idle;
    /// <summary>
    /// Follow-up state entered when the current window ends; None and OnEventPointAction stop the
    /// chain.
    /// </summary>
    [SerializeField] private CameraPinchState cameraPinchNextState_ = CameraPinchState.None;

    private float cameraDefaultPinchDistance_ = 8;//ステージのカメラPinchの標準値 
    /// <summary>
    /// Base distance of the current state, multiplied by ValueControlCurve while easing.
    /// </summary>
    private float cameraCurrentPinchDistance_ = 8;
    /// <summary>
    /// Distance handed to the follow-up state.
    /// </summary>
    private float cameraNextPinchDistance_ = 8;
    [HeaderAttribute("ロックオン中距離によって動的に高さの変動カーブ　Lock_Y+(Lock_Y*カーブのY　Value)")]
    public AnimationCurve TargetDistanceYDistance;

    /// <summary>
    /// StateChange gives this distance to the requested state. LockOnTargetPinchDisance goes to the
    /// follow-up and also serves as the base distance while following.
    /// </summary>
    public float LockOnTargetEnterPinchOutInDisance = 14f;
    [HeaderAttribute("ロックオンの固定高さ（Lock_Y）")]
    public float LockOnTargetPinchDisance = 10f;
    public float JumpPinchOutDisance = 13f;

    /// <summary>
    /// Window of the current pattern: opened from Time.time plus PinchDuration on a state change,
    /// or for 0.4 s when PinchIn sees the follow distance move.
    /// </summary>
    private float pinchStartTime_ = 0.0f;
    private float pinchEndTime_ = 0.0f;

    com.ootii.Cameras.CameraController cameraController_;

    private CameraFollowAction cameraFollowAction_;

    /// <summary>
    /// Curve gives the Lerp fraction and ValueControlCurve a multiplier on the base distance; both
    /// are evaluated at seconds since the window opened.
    /// </summary>
    [System.Serializable]
    public struct PinchPattern
    {
        //ピンチ状態
        public CameraPinchState PinchState;
        //ピンチ時間
        public float PinchDuration;
        //時間曲線
        public AnimationCurve Curve;
        //値制御曲線
        public AnimationCurve ValueControlCurve;
    }

    /// <summary>
    /// Searched in order on each state change; the first entry with a matching PinchState wins, so
    /// a later duplicate is never used.
    /// </summary>
    public PinchPattern[] PinchPatterns;
    public PinchPattern CurrentPinchPattern;
 
    public void Init(com.ootii.Cameras.CameraController cameraController)
    {
        cameraController_ = cameraController;
        isInited_ = true;
    }

    /// <summary>
    /// カメラピンチの標準値を設定ます
    /// currentDistance必要はないと、最大値になります
    /// いましか必要するのはロックオンとステージ用り
    /// </summary>
    /// <param name="maxDistance"></param>
    /// <param name="currentDistance"></param>
    public void SetPinchDistance(float maxDistance, float currentDistance = -99999f)
    {
        cameraDefaultPinchDistance_ = maxDistance;

        // -99999 marks an omitted current distance, in which case the current distance takes
        // maxDistance. This method is not gated by Init.
        if (currentDistance == -99999f)
        {
            cameraCurrentPinchDistance_ = cameraDefaultPinchDistance_;
        }
        else
        {
            cameraCurrentPinchDistance_ = currentDistance;
        }
    }

    public void BindFollowCamera(CameraFollowAction cameraFollowAction = null)
    {
        if(!isInited_) return; 
        cameraFollowAction_ = cameraFollowAction;
    }
    
    public void StateChange(CameraPinchState nextState, CameraPinchState autoNext = CameraPinchState.None)
    {
        if(!isInited_) return; 
        // For example, StateChange(PinchOut, PinchIn) with the default fields eases toward 14,
        // then enters PinchIn handing it 10.
        cameraPinchStateChange(nextState, LockOnTargetEnterPinchOutInDisance, autoNext, LockOnTargetPinchDisance);
    }

    public void StateChangeWithDistance(CameraPinchState nextState, float targetDistance = 8,
        CameraPinchState autoNext = CameraPinchState.None, float nextTargetDistance = 8)
    {
        if(!isInited_) return; 
        cameraPinchStateChange(nextState, targetDistance, autoNext, nextTargetDistance);
    }

    /// <summary>
    /// 距離変動アップデート
    /// </summary>
    public void UpdateState()
    {
        if(!isInited_) return; 
        cameraPinchStateUpdate();
    }

    #region Private
    void cameraPinchStateChange(CameraPinchState nextState, float targetDistance = 8, CameraPinchState autoNext = CameraPinchState.None, float nextTargetDistance = 8)
    {
        cameraPinchStatePostUpdate();

        // RemoveStateMachine is terminal: once set, every later request leaves it in place.
        if (cameraPinchState_ == CameraPinchState.RemoveStateMachine || nextState == CameraPinchState.RemoveStateMachine)
        {
            cameraPinchState_ = CameraPinchState.RemoveStateMachine;
            return;
        }

        cameraPinchState_ = nextState;
        cameraCurrentPinchDistance_ = targetDistance;
        cameraPinchNextState_ = autoNext;
        cameraNextPinchDistance_ = nextTargetDistance;
        // Placeholder meaning no pattern was found. Its curves are null, so pinchCameraDistance
        // returns false on each update and the follow-up state is not entered.
        CurrentPinchPattern = new PinchPattern { PinchState = CameraPinchState.None };

        for (var i = 0; i < PinchPatterns.Length; i++)
        {
            if (PinchPatterns[i].PinchState == cameraPinchState_)
            {
                CurrentPinchPattern = PinchPatterns[i];
                break;
            }
        }

        // Without a pattern the state falls back to Idle and the window times keep their previous
        // values.
        if (CurrentPinchPattern.PinchState == CameraPinchState.None)
        {
            Debug.LogWarning("Not found Next state PinchPattern Current Pinch State Auto Change to Idle");
            cameraPinchState_ = CameraPinchState.Idle;
        }
        else
        {
            pinchStartTime_ = Time.time;
            pinchEndTime_ = pinchStartTime_ + CurrentPinchPattern.PinchDuration;
        }

        switch (cameraPinchState_)
        {
            // Idle uses the stage default while the follow camera is idle or resetting and the
            // lock-on distance while it is following; other follow states keep targetDistance.
            case CameraPinchState.Idle:
                if (cameraFollowAction_ == null) break;
                switch (cameraFollowAction_.GetCameraFollowState)
                {
                    case CameraFollowAction.CameraFollowState.Idle:
                    case CameraFollowAction.CameraFollowState.ResetToTartgetPosition:
                        cameraCurrentPinchDistance_ = cameraDefaultPinchDistance_;
                        break;
                    case CameraFollowAction.CameraFollowState.Following:
                        cameraCurrentPinchDistance_ = LockOnTargetPinchDisance;
                        break;
                }
                break;
            case CameraPinchState.PinchIn:
                break;
            case CameraPinchState.PinchOut:
                break;
            case CameraPinchState.CameraFocusZoomIn:
                break;
            case CameraPinchState.OnEventPointAction:
                break;
        }
    }

    void cameraPinchStateUpdate()
    {
        if (cameraController_ == null || cameraPinchState_ == CameraPinchState.RemoveStateMachine) return;
                
        switch (cameraPinchState_)
        {
            case CameraPinchState.Idle:
                break;
            case CameraPinchState.PinchIn:
                if (cameraFollowAction_ == null) break;
                switch (cameraFollowAction_.GetCameraFollowState)
                {
                    case CameraFollowAction.CameraFollowState.Idle:
                    case CameraFollowAction.CameraFollowState.ResetToTartgetPosition:
                        cameraCurrentPinchDistance_ = cameraDefaultPinchDistance_;
                        break;
                    case CameraFollowAction.CameraFollowState.Following:
                        cameraCurrentPinchDistance_ = LockOnTargetPinchDisance;
                        break;
                }
                // The base is recomputed on every update, then raised by its own share from the
                // curve over follow distance. For example, lock-on 10 with curve value 0.2 at
                // follow distance 0.5 gives 12.
                cameraCurrentPinchDistance_ += cameraCurrentPinchDistance_ *
                    TargetDistanceYDistance.Evaluate(cameraFollowAction_.GetCameraFollowDistance);

                // A follow distance change beyond the threshold saves the new value and reopens a
                // 0.4 s window, so MaxDistance keeps easing toward the moved target.
                if (cameraFollowAction_.IsNeedUpdateCurrentFollowDistance())
                {
                    cameraFollowAction_.UpdateNewCameraFollowDistance();
                    pinchStartTime_ = Time.time;
                    pinchEndTime_ = pinchStartTime_ + 0.4f;
                }
                break;
            case CameraPinchState.PinchOut:
                break;
            case CameraPinchState.CameraFocusZoomIn:
                break;
            case CameraPinchState.OnEventPointAction:
                // Returns before easing, leaving MaxDistance untouched during event actions.
                return;
        }

        if (pinchCameraDistance())
        {
            if (cameraPinchNextState_ == CameraPinchState.None || cameraPinchNextState_ == CameraPinchState.OnEventPointAction)
            {
            }
            else
            {
                // Once the window has ended, the follow-up state is entered with the stored
                // distance. That call passes no further follow-up, so an automatic chain is one
                // step long.
                cameraPinchStateChange(cameraPinchNextState_, cameraNextPinchDistance_);
            }

        }
    }

    void cameraPinchStatePostUpdate()
    {
        switch (cameraPinchState_)
        {
            case CameraPinchState.Idle:
                break;
            case CameraPinchState.PinchIn:
                break;
            case CameraPinchState.PinchOut:
                break;
            case CameraPinchState.CameraFocusZoomIn:
                break;
            case CameraPinchState.OnEventPointAction:
                break;
        }
    }

    /// <summary>
    /// ピンチ制御関数
    /// </summary>
    bool pinchCameraDistance()
    {
        // Reports not done when the controller or either curve is missing.
        if (cameraController_ == null || CurrentPinchPattern.ValueControlCurve == null ||
            CurrentPinchPattern.Curve == null) return false;
        
        if (Time.time <= pinchEndTime_)
        {
            // Inside the window, t is seconds since the start plus this frame's delta. MaxDistance
            // moves from its current value toward base × ValueControlCurve(t) by fraction
            // Curve(t); for example, 8 toward 10 × 1 with fraction 0.5 gives 9.
            var currentPinchTime = Time.time - pinchStartTime_ + Time.deltaTime;
            cameraController_.ActiveMotor.MaxDistance = Mathf.Lerp(
                cameraController_.ActiveMotor.MaxDistance,
                cameraCurrentPinchDistance_ * CurrentPinchPattern.ValueControlCurve.Evaluate(currentPinchTime),
                CurrentPinchPattern.Curve.Evaluate(currentPinchTime));
            return false;

        }

        // True once Time.time passes pinchEndTime_; MaxDistance is then left as it is.
        return true;
    }
    #endregion
}
