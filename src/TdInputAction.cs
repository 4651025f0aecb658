/*
 * Receives Input System callbacks and turns them into actions on the base input class. OnMove
 * caches the left stick value, and the other handlers read it as a direction, so attack, jump and
 * dash follow the last move input. Most handlers act only on the started phase. Guard and dash
 * also react to cancel, and OnMove forwards both performed and cancel values. TdInputSystem finds
 * these handlers by name through reflection.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class TdInputAction : BaseActionInput
{
    private Vector2 leftStick_ = Vector2.zero;
    private Vector2 rightStick_ = Vector2.zero;
    private double startTime_ = 0d;

    QuabetroDirection.Directions leftDirection => QuabetroDirection.PadToDirection(leftStick_);
    QuabetroDirection.Directions rightDirection => QuabetroDirection.PadToDirection(rightStick_);

    /// <summary>
    /// AiActionInput.DisableAttack を反転する
    /// </summary>
    public void OnAiActive(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            AiActionInput.DisableAttack = !AiActionInput.DisableAttack;
            Debug.Log($"AiActionInput.DisableAttack: {AiActionInput.DisableAttack}");
        }
    }

    public void OnAttack(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            LightAttack(leftDirection);
        }
    }

    public void OnGuard(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            GuardStart();
        }
        else if (context.canceled)
        {
            GuardEnd();
        }
    }

    public void OnJump(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            Jump(leftDirection);
        }
    }

    public void OnMove(InputAction.CallbackContext context)
    {
        // The stick is cached in every phase. A cancel delivers zero, so release stops movement
        // and returns leftDirection to center.
        leftStick_ = context.ReadValue<Vector2>();
        if (context.performed || context.canceled)
        {
            Move(leftStick_);
        }
    }

    public void OnRestart(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            SceneManager.LoadScene("GameScene");
        }
    }

    public void OnDash(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            // The press time is kept so that release can tell a tap from a hold.
            startTime_ = context.startTime;
            // With no stick input, a press rolls at once in the facing direction; otherwise it
            // starts a run.
            if (leftDirection == QuabetroDirection.Directions.Center)
            {
                var dir = QuabetroDirection.GetDirection(Vector3.forward, figureViewModel_.Forward);
                RollingMove(dir);
            }
            else
            {
                Run(true);
            }
        }
        else if (context.canceled)
        {
            // A release within DashAvoidanceThreshold seconds rolls toward the stick, or toward
            // the facing direction if the stick is centered. For example, with a 0.2 threshold, a
            // press at 10.0 and release at 10.15 gives 0.15, which rolls; a later release stops
            // the run. A quick tap with the stick centered therefore rolls on both press and
            // release.
            if (context.time - startTime_ <= Game.G.Player.DashAvoidanceThreshold)
            {
                var dir = leftDirection;
                if (dir == QuabetroDirection.Directions.Center)
                {
                    dir = QuabetroDirection.GetDirection(Vector3.forward, figureViewModel_.Forward);
                }

                RollingMove(dir);
            }
            else
            {
                Run(false);
            }
        }
    }

    public void OnProvocation(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            HeavyAttack(leftDirection);
        }
    }

    public void OnPickAndThrow(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            Debug.LogError("持つ投げるは未実装");
        }
    }

    public void OnTackle(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            Tackle();
        }
    }

    public void OnSummon(InputAction.CallbackContext context)
    {
        // Read before the phase check. The direction at press picks the summon id, 1 for front
        // through 4 for left, and a centered stick summons nothing.
        Vector2 move = context.ReadValue<Vector2>();
        if (context.started)
        {
            var defaultSummonId = 0;
            switch (QuabetroDirection.PadToDirection(move))
            {
                case QuabetroDirection.Directions.Front:
                    Summon(defaultSummonId + 1);
                    break;
                case QuabetroDirection.Directions.Right:
                    Summon(defaultSummonId + 2);
                    break;
                case QuabetroDirection.Directions.Back:
                    Summon(defaultSummonId + 3);
                    break;
                case QuabetroDirection.Directions.Left:
                    Summon(defaultSummonId + 4);
                    break;
            }
        }
    }
}
