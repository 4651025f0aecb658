/*
 * Extends the world figure view with its Animator, NavMeshAgent and Weapon.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// アニメーションと武器を持つフィギュア
/// </summary>
public interface ICharacter : IFigureBase
{
    Animator Animator { get; }
    NavMeshAgent NavMeshAgent { get; }
    Weapon Weapon { get; }
}
