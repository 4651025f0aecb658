/*
 * Turns hits by skill objects into take-damage commands. Trigger contacts report straight away.
 * Particle collisions first pass a list, so each particle object deals damage only once, and the
 * list is emptied when every entry passes IsNull. Both paths check the "ActionSkill" tag and read
 * skill data from the hit object's ISkillEntity.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Zenject;


public class FigureDamageReceiver : MonoBehaviour
{
    private List<GameObject> hitParticles_ = new List<GameObject>();

    [Inject]
    protected IDamageHandleViewModel damageHandleViewModel_;


    public void OnCollisionFromParticle(GameObject particle, Component hurtComponent)
    {
        // All is true on an empty list too, so clearing then does no harm.
        if (hitParticles_.All(v => v.IsNull())) {
            hitParticles_.Clear();
        }

        // Find returns the match or null, and the Unity object converts to bool, so a particle
        // already listed is ignored.
        if (hitParticles_.Find(v => v == particle)) {
            return;
        }

        hitParticles_.Add(particle);

        onHitSkill(particle, hurtComponent);
    }



    private void OnTriggerEnter(Collider collider)
    {
        onHitSkill(collider.gameObject);
    }

    private void onHitSkill(GameObject hitObject, Component hurtComponent = null)
    {
        bool isDamaged = hitObject.CompareTag("ActionSkill");

        if (!isDamaged) {
            return;
        }

        var skillEntity = hitObject.GetComponent<ISkillEntity>();
        var skillInfo = skillEntity.SkillInfo;

        string hurtColliderName = string.Empty;

        // On the particle path, the reported component names the hit part. Otherwise, the skill
        // entity supplies the collider name.
        if (hurtComponent != null) {
            hurtColliderName = hurtComponent.name;
        } else {
            hurtColliderName = skillEntity.HurtColliderName;
        }

        // HitParts receives the collider name with every occurrence of
        // FigureBase.HurtColliderSuffix removed.
        damageHandleViewModel_
            .Execute(new Command.TakeDamageCommand {
                OwnerFigureId = skillInfo.OwnerFigureId,
                TargetFigureId = skillInfo.TargetFigureId,
                ActionSkillId = skillInfo.ActionSkillId,
                InvokerForward = skillInfo.SkillParent.forward.ToQuabetro(),
                OpponentPosition = transform.position.ToQuabetro(),
                InvokerPosition = skillInfo.InvokePosition.ToQuabetro(),
                HitParts = hurtColliderName.Replace(FigureBase.HurtColliderSuffix, string.Empty),
            });
    }
}
