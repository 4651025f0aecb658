/*
 * Holds the inspector settings and the current phase of one camera event point.
 * CameraEventPointAction reads these values and moves the phase forward through ChangeState, which
 * sets the new state with no checks. Clone copies every setting into a new instance with the state
 * reset to Idle.
 */
using System;
using UnityEngine;

public class CameraEventPointInfo : MonoBehaviour
{
    /// <summary>
    /// AutoPlay starts in Start once a camera is found, Trigger starts on trigger entry and ends on
    /// exit, and ActionByOther starts only when another object calls PlayEvent.
    /// </summary>
    public enum EventPointType
    {
        ActionByOther,
        AutoPlay,
        Trigger
    }
    /// <summary>
    /// Update walks the states in this order: OnStart lerps in, OnEventing holds, OnEndEvent blends
    /// back, and End finishes. It does nothing in Idle or End.
    /// </summary>
    public enum EventPointState
    {
        Idle,
        OnStart,
        OnEventing,
        OnEndEvent,
        End
    }

    [SerializeField]
    private EventPointType eventPointType_ = EventPointType.ActionByOther;
    [SerializeField]
    private EventPointState eventPointState_ = EventPointState.Idle;

    /// <summary>
    /// Each curve is read on elapsed seconds, and each channel's factor is MainCurve times that
    /// channel's own curve.
    /// </summary>
    [System.Serializable]
    public struct LerpCurves
    {
        [Header("全体のカーブ")]
        public AnimationCurve MainCurve;
        [Header("移動のカーブ")]
        public AnimationCurve OffsetCurve;
        [Header("ピンチのカーブ")]
        public AnimationCurve PinchCurve;
        [Header("回転のカーブ")]
        public AnimationCurve RotationCurve;
    }


    [Header("カメラ予定回転数値")]
    public Quaternion PointCameraRotation;
    [Header("カメラずれる程度")]
    public Vector3 PointCameraOffect;
    [Header("カメラ引く距離(マイナスOK)")]
    public float PointCameraViewDistance;
    /// <summary>
    /// A value of 0 makes the camera snap to the targets instead of lerping.
    /// </summary>
    [Header("演出の時間")]
    public float FromDefaultToEventPointLerpDuration = 1.0f;
    [Header("演出時のカーブ組")]
    public LerpCurves FromDefaultToEventPointLerpCurve;
    [Header("元の状態に戻る時のカーブ組")]
    public LerpCurves FromEventToDefaultLerpCurve;
    [Header("カメラの回転を利用するかどうか")]
    public bool UseRotation = false;
    [Header("このプレハブの位置に移動するかどうか")]
    public bool UseEventPointPositionAsTarget = false;

    /// <summary>
    /// Used only with UseEventPointPositionAsTarget during the lerp in: the fraction of the
    /// anchor-to-point vector used as the target offset.
    /// </summary>
    [Header("カメラの寄せる位置（0自分、1相手）")]
    [Range(0.0f, 1.0f)]
    public float AbDistance = 0.13f;

    [Header("演出が終わった後待つ時間")]
    public float ForceEndTime;
    [Header("終了距離（未実装）")]
    public float AutoEndByDistance;
    /// <summary>
    /// Lowered by one each time the event finishes; the object is destroyed at 0, and a negative
    /// value never reaches it.
    /// </summary>
    [Header("使える回数（0になると消滅）未実装")]
    public int playTimes = 1;

    public EventPointType EventType { get { return eventPointType_; } }
    public EventPointState EventState { get { return eventPointState_; } }


    public void ChangeState(EventPointState newState)
    {
        eventPointState_ = newState;
    }

    /// <summary>
    /// The LerpCurves structs are copied, but the AnimationCurve objects inside them are shared
    /// with this instance.
    /// </summary>
    public CameraEventPointInfo Clone()
    {
        var p = new CameraEventPointInfo();
        p.eventPointType_ = this.eventPointType_;
        p.eventPointState_ = EventPointState.Idle;
        p.PointCameraRotation = this.PointCameraRotation;
        p.PointCameraOffect = this.PointCameraOffect;
        p.PointCameraViewDistance = this.PointCameraViewDistance;
        p.FromDefaultToEventPointLerpDuration = this.FromDefaultToEventPointLerpDuration;
        p.FromDefaultToEventPointLerpCurve = this.FromDefaultToEventPointLerpCurve;
        p.FromEventToDefaultLerpCurve = this.FromEventToDefaultLerpCurve;
        p.UseRotation = this.UseRotation;
        p.UseEventPointPositionAsTarget = this.UseEventPointPositionAsTarget;
        p.AbDistance = this.AbDistance;
        p.ForceEndTime = this.ForceEndTime;
        p.AutoEndByDistance = this.AutoEndByDistance;
        p.playTimes = this.playTimes;
        return p;
    }

}
