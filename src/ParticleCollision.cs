/*
 * Turns particle trigger events into damage. Each particle entering or inside a trigger collider
 * is killed. Entering particles also notify the damage receiver of any hurt-box trigger collider
 * within 0.5 of them. The system's particle cap then drops by the number of particles removed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フレーム毎にParticleのListを取り、衝突判定する
/// </summary>
public class ParticleCollision : MonoBehaviour
{
    List<ParticleSystem.Particle> insideLists_ = new List<ParticleSystem.Particle>();

    List<ParticleSystem.Particle> enterLists_ = new List<ParticleSystem.Particle>();

    SkillEntity skillEntity_;

    ParticleSystem ps_;

    void Start()
    {
        ps_ = GetComponent<ParticleSystem>();
    }

    void OnParticleTrigger()
    {
        if (ps_ == null)
        {
            return;
        }

        int insideCount = ps_.GetTriggerParticles(ParticleSystemTriggerEventType.Inside, insideLists_);
        int enterCount = ps_.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, enterLists_);

        for (int i = 0; i < enterCount; i++)
        {
            var p = enterLists_[i];
            // Particle is a struct, so the modified copy is stored back in the list, and the list
            // is written to the system below.
            p.remainingLifetime = 0;
            enterLists_[i] = p;
            
            // とりあえずOverlapSphere
            foreach (var c in Physics.OverlapSphere(p.position, 0.5f))
            {
                for (var j = 0; j < ps_.trigger.colliderCount; j++)
                {
                    var rawCollider = ps_.trigger.GetCollider(j);
                    // Only colliders registered in this system's trigger module and tagged as hurt
                    // boxes count.
                    if (rawCollider == c && rawCollider.CompareTag(FigureBase.HurtBoxTag))
                    {
                        c.transform.root.GetComponent<FigureDamageReceiver>().OnCollisionFromParticle(gameObject, rawCollider);
                    }
                }
            }
        }

        for (int i = 0; i < insideCount; i++)
        {
            var p = insideLists_[i];
            p.remainingLifetime = 0;
            insideLists_[i] = p;
        }

        ps_.SetTriggerParticles(ParticleSystemTriggerEventType.Enter, enterLists_);
        ps_.SetTriggerParticles(ParticleSystemTriggerEventType.Inside, insideLists_);

        // 上限を下げて終わり
        var main = ps_.main;
        // Example: a cap of 10 with 2 entering particles and 1 inside particle leaves a cap of 7.
        main.maxParticles = main.maxParticles - (enterCount + insideCount);
    }
}
