/*
 * Moves the character's Rigidbody by summing velocity contributions into velocity_, writing the
 * total once per FixedUpdate and then clearing it. Input speed and gravity are added in
 * FixedUpdate, while move-skill curves and knockback add per-frame distances from async handlers
 * that resume on fixed updates. isMoveSkillEvent_ suspends gravity during jump arcs. Collisions
 * with ground-tagged objects maintain the view model's OnGround flag, and root motion from the
 * Animator is written straight onto the transform.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using SceneElement.Map;
using UnityEngine;
using UnityEngine.AI;

public partial class CharacterMover : CharacterCommandResponseHandler
{
    public static bool LineRender = false;

    Vector3 velocity_; // 速度
    Vector3 updateVelocity_;
    Vector3 inputVelocity_;

    Rigidbody charaRigidbody => character_.Rigidbody;
    NavMeshAgent charaNavMeshAgent => character_.NavMeshAgent;

    private void FixedUpdate()
    {
        // AI操作, カメラ操作.
        if (figureViewModel_.CanMoving)
        {
            inputVelocity_ = figureViewModel_.Velocity * figureViewModel_.CurrentMoveSpeed;
            updateVelocity_ = inputVelocity_ * Game.G.Player.VelocityMultiplier;
        }
        else
        {
            inputVelocity_ = Vector3.zero;
            updateVelocity_ = Vector3.zero;
        }

        // 移動アクションなどの実行時は重力を影響を受けない.
        if (!isMoveSkillEvent_ && !figureViewModel_.OnGround)
        {
            //無効なった場合は、重力influence.
            updateVelocity_.y += Physics.gravity.y;
        }

        //回転処理
        if (figureViewModel_.CanMoving)
        {
            // While targeting and not running, the character turns toward the target by at most
            // TurnAroundDegree per step; otherwise it faces its input direction.
            if (figureViewModel_.IsTargeting && !figureViewModel_.IsRun)
            {
                rotateTowardsByTarget();
            }
            else
            {
                transform.LookAt(transform.position + inputVelocity_);
            }
        }

        // 加速度を算出する(単位時間の距離※Rigidbody.velocityに渡す値).
        Accelerate(updateVelocity_);

        // Move clears velocity_ after writing it, so nothing carries over between steps: gravity
        // is added once per step, giving a constant fall speed of Physics.gravity.y rather than an
        // accumulating one.
        Move();

        // Physics has not yet simulated this step, so the view model receives the pose from before
        // this move.
        figureViewModel_.UpdatePosition(transform.position);
        figureViewModel_.UpdateForward(transform.forward);
    }

    /// <summary>
    /// Defining this callback stops the Animator applying root motion itself; its root pose is
    /// written onto the transform on each animator update.
    /// </summary>
    void OnAnimatorMove()
    {
        transform.position = character_.Animator.rootPosition;
        transform.rotation = character_.Animator.rootRotation;
    }

    void OnCollisionStay(Collision collision)
    {
        // Only flips the flag when not already grounded. Leaving any ground collider clears it,
        // even while touching another, until the next stay callback sets it again.
        if (!figureViewModel_.OnGround && collision.gameObject.CompareTag(Map.GroundTag))
        {
            figureViewModel_.UpdateOnGround(true);
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag(Map.GroundTag))
        {
            figureViewModel_.UpdateOnGround(false);
        }
    }

    void Accelerate(Vector3 accelerationVelocity)
    {
        velocity_ += accelerationVelocity;
    }

    void AccelerateByDistance(Vector3 distanceVelocity)
    {
        // Converts distance per fixed frame to velocity; e.g. 0.1 per frame at a rate of 50 gives
        // 5 units per second.
        velocity_ += distanceVelocity * GameSetting.FixedFrameRate;
    }

    void Move()
    {
        charaRigidbody.velocity = velocity_;

        if (!character_.IsPlayer)
        {
            charaNavMeshAgent.nextPosition = transform.position; //navMeshに新しい位置を伝える
        }

        velocity_ = Vector3.zero; // 速度をリセット.
    }

    void updateRotation(Quaternion quaternion)
    {
        charaRigidbody.MoveRotation(quaternion);
    }

    void rotateTowardsByTarget(float homingDegree = 0f)
    {
        if (figureViewModel_.IsTargeting)
        {
            var dir = targetFigureBase_.Transform.position - transform.position;
            dir.y = 0; // 回転はy軸固定

            // A positive homingDegree overrides the template's turn rate; a zero direction is
            // skipped because LookRotation needs a non-zero vector.
            var turnAroundDegree = homingDegree > 0f
                ? homingDegree
                : character_.FigureTemplate.TurnAroundDegree;

            if (dir != Vector3.zero)
            {
                Quaternion quaternion =
                    Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), turnAroundDegree);
                updateRotation(quaternion);
            }
        }
    }
}

public partial class CharacterMover
{
    /// <summary>
    /// Set only during jump arcs (Height &gt; 0), suppressing gravity in FixedUpdate; cleared on
    /// completion and on cancellation.
    /// </summary>
    bool isMoveSkillEvent_;

    protected override async UniTask onMoveSkillEvent(Command.MoveSkillEventResponse res,
        CancellationToken cancellationToken)
    {
        if (res.MoveFrame == 0) return;

        int startFrame = WorldRule.Frame;
        int moveFrame = res.MoveFrame;

        // 移動方向
        Vector3 direction = res.Direction is Master.Directions.InputDirection
            ? QuabetroDirection.DirectionToVector3(res.InputDirection, Vector3.forward)
            : QuabetroDirection.DirectionToVector3(Game.G.MasterDirectionToQuabetroDirection(res.Direction), transform.forward);

        // カーブターゲット方向
        Vector3 directionRight = Quaternion.LookRotation(direction) * Vector3.right;
        Vector3 directionTop = Quaternion.LookRotation(direction) * Vector3.up;

        // endDirection is the facing applied at the start and end of the move: the move direction
        // when straight, a sideways vector for curves.
        Vector3 endDirection = direction;
        switch (res.Curve)
        {
            case Master.CurveType.Straight:
                endDirection = direction;
                break;
            case Master.CurveType.LeftCurve:
                endDirection = directionRight;
                break;
            case Master.CurveType.RightCurve:
                endDirection = -directionRight;
                break;
        }

        //ベジェ曲線
        Vector3 startPos, endPos, middle;
        List<Vector3> bezierPoints;
        {
            startPos = transform.position;
            endPos = startPos + direction * res.MoveDistance;

            middle = (startPos + endPos) / 2f;
            bezierPoints = new List<Vector3>();

            // Curves offset the midpoint sideways by MoveDistance × StepMoveMultiplier; e.g.
            // distance 4 with multiplier 0.5 puts the control point 2 units left or right.
            float multiplier = res.MoveDistance * Game.G.Player.StepMoveMultiplier;

            switch (res.Curve)
            {
                case Master.CurveType.LeftCurve:
                    Vector3 middleLeft = middle + directionRight * -multiplier;
                    bezierPoints = new List<Vector3> {startPos, middleLeft, endPos};
                    break;
                case Master.CurveType.RightCurve:
                    Vector3 middleRight = middle + directionRight * multiplier;
                    bezierPoints = new List<Vector3> {startPos, middleRight, endPos};
                    break;
                case Master.CurveType.Straight:
                    bezierPoints = new List<Vector3> {startPos, endPos};
                    break;
            }
        }

        // A height replaces any curve with a vertical arc through the raised midpoint.
        if (res.Height > 0)
        {
            Vector3 middleTop = middle + directionTop * res.Height;
            bezierPoints = new List<Vector3> {startPos, middleTop, endPos};
            isMoveSkillEvent_ = true;
        }

        if (LineRender)
        {
            BezierCurve.RenderLine(gameObject, bezierPoints, moveFrame + 1);
        }

        // && binds tighter than ||: the facing changes for a non-centre input direction when
        // IsInputDirection is set, or for any non-centre master direction.
        if (res.IsInputDirection && res.InputDirection != QuabetroDirection.Directions.Center ||
            res.Direction != Master.Directions.Center)
        {
            updateRotation(Quaternion.LookRotation(endDirection, Vector3.up));
        }

        List<Vector3> curvePositions = BezierCurve.GetPoints(bezierPoints, moveFrame + 1);

        while (WorldRule.Frame - startFrame < moveFrame)
        {
            // The step is the elapsed frame count tested above; WorldRule may count this fixed
            // step before the await returns.
            int step = WorldRule.Frame - startFrame;
            await UniTask.WaitForFixedUpdate();
            
            // Clears the flag before throwing so gravity resumes after a cancelled jump.
            if (cancellationToken.IsCancellationRequested)
            {
                isMoveSkillEvent_ = false;
            }

            cancellationToken.ThrowIfCancellationRequested();

            var delta = curvePositions[step + 1] - curvePositions[step];

            //エフェクトターゲット追尾
            if (res.IsTargetTracking)
            {
                // Tracking keeps the curve's vertical change but replaces horizontal motion with
                // an even share along the new facing; e.g. distance 6 over 30 frames is 0.2 per
                // frame.
                rotateTowardsByTarget(res.HomingDegree);
                var trackDelta = transform.forward * (res.MoveDistance / moveFrame);
                delta.x = trackDelta.x;
                delta.z = trackDelta.z;
            }

            AccelerateByDistance(delta);
        }

        isMoveSkillEvent_ = false;
        if (res.Direction is not Master.Directions.InputDirection)
        {
            if (res.IsTargetTracking == false)
            {
                updateRotation(Quaternion.LookRotation(endDirection, Vector3.up));
            }
        }
    }

    protected override UniTask onAttachMoveEvent(Command.AttachMoveEventResponse res,
        CancellationToken cancellationToken)
    {
        // Only logs the attached figure's position; no movement is applied.
        if (dungeon_.TryGetFigure(res.AttachFigureId, out var attachFigure))
        {
            Logger.Log($"{attachFigure.Transform.position}");
        }

        return UniTask.CompletedTask;
    }

    protected override async UniTask onKnockbackEvent(Command.KnockbackEventResponse res,
        CancellationToken cancellationToken)
    {
        var velocity = figureViewModel_.UpdateKnockbackVelocity();
        int startFrame = WorldRule.Frame;
        // Adds the view model's knockback velocity, treated as a per-frame distance, once per
        // fixed update until KnockbackFrame frames have passed.
        while (startFrame + res.KnockbackFrame > WorldRule.Frame)
        {
            await UniTask.WaitForFixedUpdate();
            cancellationToken.ThrowIfCancellationRequested();
            velocity = figureViewModel_.UpdateKnockbackVelocity();

            AccelerateByDistance(velocity);
        }
    }
}
