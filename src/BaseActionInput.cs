/*
 * Each input method wraps the player's request in a protobuf command and pushes it into a
 * per-instance Subject. SetFigureViewModel subscribes the view model's Execute to that Subject. A
 * command pushed before that subscription exists reaches nobody and is lost. Move is the
 * exception: it calls the view model directly. Subclasses can block queued commands by overriding
 * allowAction_.
 */
using UnityEngine;
using System;
using System.Linq;
using UniRx;

/// <summary>
/// Turns input calls into command messages and feeds them through one queue to the character's view
/// model.
/// </summary>
public class BaseActionInput : MonoBehaviour
{
    /// <summary>
    /// Static, so one switch covers every instance; log writes only while it is true.
    /// </summary>
    public static bool LogEnabled = false;

    /// <summary>
    /// Each command passes through ThrottleFrame(0), so when several arrive together a later one
    /// can replace an earlier one before delivery.
    /// </summary>
    private Subject<Google.ProtocolBuffers.Message> executeCommandQueue_
        = new Subject<Google.ProtocolBuffers.Message>();

    /// <summary>
    /// Stays null until SetFigureViewModel runs, so Move throws if called earlier.
    /// </summary>
    protected IFigureViewModel figureViewModel_ = null;

    public void SetFigureViewModel(IFigureViewModel characterViewModel)
    {
        // Call once per input; each call adds another subscription, so calling twice delivers
        // every command twice.
        figureViewModel_ = characterViewModel;

        // キャラクター本体へのコマンドを流しこむ
        executeCommandQueue_
            .AsObservable()
            .ThrottleFrame(0)
            .Where(_ => allowAction_)
            .Subscribe(figureViewModel_.Execute);
    }

    /// <summary>
    /// Checked for each command at delivery time, after throttling, not when the command was
    /// pushed.
    /// </summary>
    protected virtual bool allowAction_ { get { return true; } }


    /// <summary>
    /// Weapon actions carry their name as ActionType text, so the receiver matches on that string.
    /// The direction enum goes in as its integer value.
    /// </summary>
    public void LightAttack(QuabetroDirection.Directions direction)
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "LightAttack",
            InputDirectionFlag = (int)direction,
        });
    }

    public void MediumAttack(QuabetroDirection.Directions direction)
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "MediumAttack",
            InputDirectionFlag = (int)direction,
        });
    }
    
    public void HeavyAttack(QuabetroDirection.Directions direction)
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "HeavyAttack",
            InputDirectionFlag = (int)direction,
        });
    }

    /// <summary>
    /// The step attacks set no InputDirectionFlag, so the message keeps that field's default.
    /// </summary>
    public void FrontStepAttack()
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "FrontStepAttack",
        });
    }

    public void RightStepAttack()
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "RightStepAttack",
        });
    }

    public void LeftStepAttack()
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "LeftStepAttack",
        });
    }

    public void BackStepAttack()
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "BackStepAttack",
        });
    }

    public void ChargeStart(QuabetroDirection.Directions direction)
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "ChargeStart",
            InputDirectionFlag = (int)direction,
        });
    }

    public void ChargeEnd(QuabetroDirection.Directions direction)
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "ChargeEnd",
            InputDirectionFlag = (int)direction,
        });
    }

    public void GuardStart()
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "GuardStart",
        });
    }

    public void GuardEnd()
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "GuardEnd",
        });
    }

    /// <summary>
    /// The action name sent is "GuardParry", not "Parry".
    /// </summary>
    public void Parry(QuabetroDirection.Directions direction)
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "GuardParry",
            InputDirectionFlag = (int)direction,
        });
    }

    public void StepMove(QuabetroDirection.Directions direction)
    {
        // 移動モードコマンド
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "StepMove",
            InputDirectionFlag = (int)direction,
        });
    }

    public void RollingMove(QuabetroDirection.Directions direction)
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "RollingMove",
            InputDirectionFlag = (int)direction,
        });
    }


    /// <summary>
    /// Direction defaults to Center, so a skill used without a direction carries that flag.
    /// </summary>
    public void UseActionSkill(string actionSkillId, QuabetroDirection.Directions direction = QuabetroDirection.Directions.Center, bool forceAction = false)
    {
        executeCommandQueue_.OnNext(new Command.ActionSkillCommand()
        {
            ActionSkillId = actionSkillId,
            InputDirectionFlag = (int)direction,
            ForceAction = forceAction,
        });
    }

    /// <summary>
    /// Same as UseActionSkill but with ForceAction set to true.
    /// </summary>
    public void UseActionSkillByForce(string actionSkillId, QuabetroDirection.Directions direction = QuabetroDirection.Directions.Center)
    {
        UseActionSkill(actionSkillId, direction, true);
    }

    /// <summary>
    /// The vector's y is passed as the z movement axis.
    /// </summary>
    public void Move(Vector2 vec)
    {
        Move(vec.x, vec.y);
    }

    /// <summary>
    /// Bypasses the command queue and the allowAction_ gate, and is applied immediately; it needs
    /// SetFigureViewModel to have run first.
    /// </summary>
    public void Move(float x, float z)
    {
        figureViewModel_.UpdateVelocity(x, z);
    }

    public void Tackle()
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = "Tackle",
        });
    }

    /// <summary>
    /// The index becomes part of the action name, e.g. 2 gives "Summon2".
    /// </summary>
    public void Summon(int index)
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand()
        {
            ActionType = string.Format("Summon{0}", index),
        });
    }

    /// <summary>
    /// Sent as a RunCommand carrying a bool instead of a WeaponActionCommand, but through the same
    /// queue and gate.
    /// </summary>
    public void Run(bool isRun)
    {
        executeCommandQueue_.OnNext(new Command.RunCommand() { IsRun = isRun });
    }

    public void Jump(QuabetroDirection.Directions direction)
    {
        executeCommandQueue_.OnNext(new Command.WeaponActionCommand() { ActionType = "Jump", InputDirectionFlag = (int)direction });
    }

    private void log(object message)
    {
        if (!LogEnabled) return;

        Debug.Log(message);
    }
}
