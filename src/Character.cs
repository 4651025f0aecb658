/*
 * Sets up a spawned character figure. It puts its body collider on the character layer, takes over
 * the figure's Animator settings, initializes its subscribing components and calls Born on the
 * view model. When the view model reports that it left the world, it hands the game object to
 * Toybox.Release.
 */
using System;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.AI;

public class Character : FigureBase, ICharacter
{
    /// <summary>
    /// Looks under WeaponRoot first, then RightWeaponRoot, and caches the first child's Weapon;
    /// null for a figure without a weapon root or weapon.
    /// </summary>
    public Weapon Weapon {
        get {
            // Only a found Weapon is cached; while it stays null, the child search runs again on
            // each access.
            if (weapon_ == null) {
                var weaponRoot = Figure.transform.Find("WeaponRoot");
                if (weaponRoot == null) {
                    weaponRoot = Figure.transform.Find("RightWeaponRoot");
                }
                if (weaponRoot == null || weaponRoot.childCount == 0) {
                    return null;
                }
                weapon_ = weaponRoot.GetChild(0).gameObject.GetComponent<Weapon>();
            }

            return weapon_;
        }
    }

    public const string CharacterTag = "Character";
    private Weapon weapon_;
    public Animator Animator { get; private set; }
    
    public static string CharacterLayer = "Character";
    
    public NavMeshAgent NavMeshAgent { get; private set; }
    
    public void InitByCharacter()
    {
        BodyCollider.gameObject.SetLayer(CharacterLayer);

        if (!IsPlayer) {
            NavMeshAgent = GetComponent<NavMeshAgent>();
            // For non-player characters, the agent neither moves nor rotates the transform and has
            // zero speed, so the agent itself never moves the character.
            NavMeshAgent.updatePosition = false;
            NavMeshAgent.updateRotation = false;
            NavMeshAgent.speed = 0;
            NavMeshAgent.angularSpeed = 0;
        }

        var animator = Figure.GetComponent<Animator>();
        
        Animator = GetComponent<Animator>();
        // The figure's controller and avatar are copied onto this object's Animator before the
        // figure's own Animator is destroyed, leaving one Animator using root motion.
        Animator.runtimeAnimatorController = animator.runtimeAnimatorController;
        Animator.avatar = animator.avatar;
        Animator.applyRootMotion = true;
        
        Destroy(animator);

        tag = CharacterTag;
        foreach (var sbs in GetComponents<ISubscribeComponent>())
        {
            if (sbs is FigureCommandResponseHandler handler)
            {
                handler.Init();
            }
            sbs.SetupSubscribe();
        }

        figureViewModel_.Born(this);

        // AddTo disposes the subscription when this game object is destroyed.
        figureViewModel_.OnLeaveFromWorld.Subscribe(_ =>
        {
            leaveFromWorld();
        }).AddTo(gameObject);
    }

    void leaveFromWorld()
    {
        Toybox.Release(gameObject);
    }
}
