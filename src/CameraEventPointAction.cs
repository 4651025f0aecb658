/*
 * Drives one camera effect for an event point: it moves the player camera's view distance,
 * rotation and anchor offset toward values in the sibling CameraEventPointInfo, holds them, then
 * blends back to the values it captured when the event started. PlayEvent saves the camera's
 * current values and sets the info's state to OnStart. Update then advances that state through
 * OnStart, OnEventing and OnEndEvent to End, with startTime_ and endTime_ as the clock for the
 * current phase. The state lives on the info component, so both components must sit on the same
 * GameObject. An event starts at Start, on trigger entry, or from another caller, depending on its
 * type. After each finish, playTimes counts down, and at zero the object is destroyed.
 */
using UnityEngine;
using com.ootii.Cameras;
using com.ootii.Cinematics;

public class CameraEventPointAction : MonoBehaviour
{
    /// <summary>
    /// Info_ holds the live settings and state; defaultInfo_ is the copy ResetEvent restores from.
    /// </summary>
    private CameraEventPointInfo Info_;
    private CameraEventPointInfo defaultInfo_;
    public CameraEventPointInfo.EventPointType EventPointType { get { return Info_.EventType; } }

    /// <summary>
    /// Times are in Time.time seconds, and their meaning depends on the phase: the end of the lerp
    /// in OnStart, the end of the hold in OnEventing, and the end of the blend back in OnEndEvent.
    /// </summary>
    float startTime_ = 0.0f;
    float endTime_ = 0.0f;

    private Transform defaultEventAnchor_ = null;
    private Transform tmpAnchorFromEventPoint_ = null;

    /// <summary>
    /// These are the return targets for blendToDefault, filled in when an event starts. The 15 view
    /// distance only applies if no event has started yet.
    /// </summary>
    private Quaternion defaultRotation_ = new Quaternion();
    private Vector3 defaultOffset_ = Vector3.zero;
    private float defaultViewDistance_ = 15.0f;

    bool isBackToCenter_ = false;

    /// <summary>
    /// PlayEvent refuses to run until a PlayerCamera is known, either found in Start or passed to
    /// BindPlayerCamera.
    /// </summary>
    [SerializeField]
    private bool isInit_ = false;

    private PlayerCamera playerCamera_;

    public void Awake()
    {
        // Awake runs before any state change, so the clone keeps the inspector values with state
        // Idle.
        this.Info_ = this.GetComponent<CameraEventPointInfo>();
        defaultInfo_ = Info_.Clone();

    }
    public void Start()
    {
        playerCamera_ = GameObject.FindObjectOfType<PlayerCamera>();
        isInit_ = playerCamera_ != null;
        checkStartPlayEvent();
    }
    public void BindPlayerCamera(PlayerCamera playerCamera)
    {
        playerCamera_ = playerCamera;
        isInit_ = true;
    }
    /// <summary>
    /// For example, with a duration of 1.0 and Time.time 10, the lerp window ends at 11. The
    /// camera's current values are captured before the state becomes OnStart, so Update never
    /// overwrites them first.
    /// </summary>
    public void PlayEvent()
    {
        if (!isInit_)
        {
            Debug.LogWarning("CameraEventPointAction が初期化されてない => " + this.gameObject.name);
            return;
        }

        this.startTime_ = Time.time;
        this.endTime_ = startTime_ + this.Info_.FromDefaultToEventPointLerpDuration;


        playerCamera_.OnCameraEvent(this);

        checkIsNeedReplaceAnchorWhenEventing();
        this.Info_.ChangeState(CameraEventPointInfo.EventPointState.OnStart);
    }
    /// <summary>
    /// If not initialized, the object is destroyed. Otherwise this jumps straight to End with no
    /// blend back, and Update does nothing in End.
    /// </summary>
    public void StopEvent()
    {
        if (!isInit_)
        {
            Debug.LogWarning("CameraEventPointAction が初期化されてない => " + this.gameObject.name);
            Destroy(this.gameObject);
            return;
        }
        this.Info_.ChangeState(CameraEventPointInfo.EventPointState.End);
    }
    void checkStartPlayEvent()
    {
        if (this.Info_.EventType == CameraEventPointInfo.EventPointType.AutoPlay)
        {
            if (playerCamera_ != null)
            {
                this.PlayEvent();
            }
        }
    }

    /// <summary>
    /// Reacts to any collider entering; only Trigger-type points play.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (this.Info_.EventType != CameraEventPointInfo.EventPointType.Trigger) return;
        this.PlayEvent();
    }
    /// <summary>
    /// A trigger event ends at once on exit with no blend back, and the exit still counts toward
    /// playTimes.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (this.Info_.EventType != CameraEventPointInfo.EventPointType.Trigger) return;
        playerCamera_.EndCameraEvent();
        this.Info_.ChangeState(CameraEventPointInfo.EventPointState.End);
        this.playTimeCheck();
    }


    private void Update()
    {
        
        switch (this.Info_.EventState)
        {
            case CameraEventPointInfo.EventPointState.OnStart:
                // With a zero duration the target values are applied directly. The lerp below then
                // only runs while Time.time has not passed the start time.
                if (Info_.FromDefaultToEventPointLerpDuration == 0)
                {
                    playerCamera_.CameraController.ActiveMotor.MaxDistance = Info_.PointCameraViewDistance;
                    if (Info_.UseRotation)
                    {
                        playerCamera_.CameraController.transform.rotation = Info_.PointCameraRotation;
                    }
                    if (Info_.UseEventPointPositionAsTarget)
                    {
                        var anchorPos   = playerCamera_.CameraController.Anchor.transform.position;
                        // The offset is the full vector from the anchor to this point, with y kept
                        // from the current offset so the camera height stays the same. Example:
                        // anchor (0,0,0), point (10,0,4), current y 2 gives (10,2,4).
                        var offset  = (this.transform.position - anchorPos) * 1.0f;
                        offset.y = playerCamera_.CameraController.AnchorOffset.y;
                        playerCamera_.CameraController.AnchorOffset = offset;
                    }
                    else
                    {
                        playerCamera_.CameraController.AnchorOffset = this.Info_.PointCameraOffect;
                    }
                }
                
                // Lerp
                if (Time.time <= endTime_)
                {
                    // Progress is elapsed seconds plus one frame, not divided by the duration, so
                    // the curves are read on a time axis in seconds. Example: start 10, now 10.5,
                    // delta 0.02 gives 0.52.
                    var lerpProgress = (Time.time - startTime_) + Time.deltaTime;
                    var mainLerpProgress = this.Info_.FromDefaultToEventPointLerpCurve.MainCurve.Evaluate(lerpProgress);
                    // Each channel's factor is the main curve times that channel's own curve.
                    var offsetLerpProgress = mainLerpProgress * this.Info_.FromDefaultToEventPointLerpCurve.OffsetCurve.Evaluate(lerpProgress);
                    var pinchLerpProgress = mainLerpProgress * this.Info_.FromDefaultToEventPointLerpCurve.PinchCurve.Evaluate(lerpProgress);
                    var rotationLerpProgress = mainLerpProgress * this.Info_.FromDefaultToEventPointLerpCurve.RotationCurve.Evaluate(lerpProgress);

                    // Each frame lerps from the current value rather than a fixed start, so steps
                    // compound: a factor of 0.5 on two frames covers 75% of the gap.
                    playerCamera_.CameraController.ActiveMotor.MaxDistance = Mathf.Lerp(playerCamera_.CameraController.ActiveMotor.MaxDistance, this.Info_.PointCameraViewDistance, pinchLerpProgress);
                    if (this.Info_.UseRotation)
                    {
                        playerCamera_.CameraController.transform.rotation = Quaternion.Lerp(playerCamera_.CameraController.transform.rotation, this.Info_.PointCameraRotation, rotationLerpProgress);
                    }
                    var offset = playerCamera_.CameraController.AnchorOffset;
                    if (this.Info_.UseEventPointPositionAsTarget)
                    {
                        var anchorPos = playerCamera_.CameraController.Anchor.transform.position;
                        // AbDistance scales the pull toward this point; 0.13 with the point 10
                        // units away targets an offset 1.3 units toward it.
                        var abOffset = (this.transform.position - anchorPos) * this.Info_.AbDistance;
                        abOffset.y = playerCamera_.CameraController.AnchorOffset.y;
                        offset = Vector3.Lerp(offset, abOffset, offsetLerpProgress);
                    }
                    else
                    {
                        offset = Vector3.Lerp(offset, this.Info_.PointCameraOffect, offsetLerpProgress);
                    }
                    playerCamera_.CameraController.AnchorOffset = offset;


                }
                //カメラの提供演出開始
                else
                {
                    // The hold phase lasts ForceEndTime seconds.
                    this.endTime_ = Time.time + this.Info_.ForceEndTime;
                    this.Info_.ChangeState(CameraEventPointInfo.EventPointState.OnEventing);
                }

                break;

            case CameraEventPointInfo.EventPointState.OnEventing:
                if ( Time.time > endTime_)
                {
                    this.startTime_ = Time.time;
                    // After the hold, the blend back always gets a window of 2.5 seconds.
                    this.endTime_ = startTime_ + 2.5f;
                    this.Info_.ChangeState(CameraEventPointInfo.EventPointState.OnEndEvent);
                }
                break;

            case CameraEventPointInfo.EventPointState.OnEndEvent:
                // Trigger-type points never blend back here; they end only in OnTriggerExit.
                if (this.Info_.EventType != CameraEventPointInfo.EventPointType.Trigger)
                {
                    if (Time.time <= endTime_)
                    {
                        blendToDefault();
                    }
                    else
                    {
                        endPointEvent();
                    }
                }
                break;
        }
    }
    void blendToDefault()
    {
        // Uses the same timing scheme as the OnStart lerp, measured from the start of the
        // blend-back window.
        var lerpProgress = (Time.time - startTime_) + Time.deltaTime;
        var mainLerpProgress = this.Info_.FromEventToDefaultLerpCurve.MainCurve.Evaluate(lerpProgress);
        var offsetLerpProgress = mainLerpProgress * this.Info_.FromEventToDefaultLerpCurve.OffsetCurve.Evaluate(lerpProgress);
        var pinchLerpProgress = mainLerpProgress * this.Info_.FromEventToDefaultLerpCurve.PinchCurve.Evaluate(lerpProgress);
        var rotationLerpProgress = mainLerpProgress * this.Info_.FromEventToDefaultLerpCurve.RotationCurve.Evaluate(lerpProgress);

        // The offset always returns to defaultOffset_, whichever target mode was used.
        var offset = playerCamera_.CameraController.AnchorOffset;   
        offset = Vector3.Lerp(offset, defaultOffset_, offsetLerpProgress);

        playerCamera_.CameraController.AnchorOffset = offset;
        
        playerCamera_.CameraController.ActiveMotor.MaxDistance = Mathf.Lerp(playerCamera_.CameraController.ActiveMotor.MaxDistance, defaultViewDistance_, pinchLerpProgress);
        //カメラの回転
        if (this.Info_.UseRotation)
        {
            playerCamera_.CameraController.transform.rotation = Quaternion.Lerp(playerCamera_.CameraController.transform.rotation, this.defaultRotation_, rotationLerpProgress);
        }
    }

    /// <summary>
    /// After End, Update does nothing until PlayEvent starts the event again.
    /// </summary>
    private void endPointEvent()
    {
        checkIsNeedResetAnchorToDefault();
        playerCamera_.EndCameraEvent();
        isBackToCenter_ = false;
        this.Info_.ChangeState(CameraEventPointInfo.EventPointState.End);
        playTimeCheck();

    }
    private void playTimeCheck()
    {
        // A negative count means unlimited plays. Example: 2 becomes 1 after the first finish, and
        // 0 after the second, which destroys the object.
        if (this.Info_.playTimes < 0) return;

        this.Info_.playTimes--;
        if (this.Info_.playTimes == 0)
        {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Rotation is captured only when UseRotation is set, and blendToDefault only restores rotation
    /// in that same case.
    /// </summary>
    private void checkIsNeedReplaceAnchorWhenEventing()
    {
        if (this.Info_.UseRotation)
        {
            this.defaultRotation_ = playerCamera_.CameraController.transform.rotation;
        }
        this.defaultOffset_ = playerCamera_.CameraController.AnchorOffset;
        this.defaultViewDistance_ = playerCamera_.CameraController.ActiveMotor.MaxDistance;
    }

    private void checkIsNeedResetAnchorToDefault()
    {
    }
    /// <summary>
    /// Restores the settings from the Awake copy, including playTimes and Idle state, then replays
    /// the event.
    /// </summary>
    public void ResetEvent()
    {
        this.Info_ = defaultInfo_.Clone();
        defaultEventAnchor_ = null;
        this.PlayEvent();

    }
    /// <summary>
    /// defaultInfo_ now refers to the component itself, not a copy. While Info_ is still that same
    /// component, setting Idle here also stops the running event in Update.
    /// </summary>
    public void ReplaceCurrentToDefault()
    {
        defaultInfo_ = this.GetComponent<CameraEventPointInfo>();
        defaultInfo_.ChangeState(CameraEventPointInfo.EventPointState.Idle);
    }
}
