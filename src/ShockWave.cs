/*
 * Hit box that drives a particle shock wave. Initialize gets a particle system, from a loaded
 * prefab in test mode or by cloning the ParticleCollision object under the parent. Setup attaches
 * the particle system to the collision object and starts it hidden at high speed. Each active
 * frame, doActive waits until the maximum particle count is reached, then shows the effect at
 * normal speed with a radial speed that matches the hit box growth. Until then it also registers
 * nearby hurt boxes, other than the owner's, as particle trigger colliders. Once started, doActive
 * only grows the sprite.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

using System.Linq;
using System.Collections.Generic;
using Game;

public class ShockWave : HitBox
{
    private static readonly string prefabName = "ShockWave";

    List<Collider> ownerCollisions_ = new List<Collider>();
    ParticleSystem ps_ = null;

    bool started = false;
    SpriteRenderer effect_ = null;
    float pow_;

    //-----------------------------------------
    protected override void initialize(Master.HitBoxInfo param)
    {
        if (isTest_)
        {
            var prefab = Resources.FindObjectsOfTypeAll<GameObject>()
                .Where(v => v.name.Contains(prefabName))
                .FirstOrDefault();

            ps_ = GameObject.Instantiate(prefab).GetComponentInChildren<ParticleSystem>();
        }
        else
        {
            var prefab = transform.parent.GetComponentInChildren<ParticleCollision>(true).gameObject;
            var obj = GameObject.Instantiate(prefab);
            obj.transform.SetParent(transform);

            ps_ = obj.GetComponent<ParticleSystem>();
        }
        effect_ = ps_.GetComponentInChildren<SpriteRenderer>(true);
        // The sprite's scale growth per frame. Example: Scale.Y 3 over ActiveFrame 30 gives 0.1,
        // for a total growth of 3.
        pow_ = param.Scale.Y / param.ActiveFrame;

        setup(param);
    }
    //-------------------
    void setup(Master.HitBoxInfo param)
    {
        // Lets particle hits report through SkillEntity with this hit box's skill info.
        ps_.GetComponent<SkillEntity>().Setup(skillInfo_);

        ownerCollisions_.AddRange(transform.root.GetComponentsInChildren<Collider>(true));

        collision_.transform.localPosition = Vector3.zero;
        ps_.transform.SetParent(collision_.transform);

        var p = param.Origin;
        ps_.transform.localPosition = new Vector3(p.X, p.Y, p.Z);

        ps_.gameObject.SetActive(true);

        // A 100-particle cap at ten times speed fills quickly while the renderer is off; doActive
        // checks this cap to decide when to show the effect.
        var main = ps_.main;
        main.maxParticles = 100;
        main.simulationSpeed = 10.0f;

        ps_.GetComponent<Renderer>().enabled = false;
        ps_.Play();
    }
    //-------------------
    protected override void doActive(Master.HitBoxInfo param)
    {
        if (ps_ == null)
        {
            return;
        }
        else if (started)
        {
            effect_.transform.SetLocalScale(effect_.transform.localScale + new Vector3(pow_,pow_,pow_));
            return;
        }
        else
        {
            if(ps_.particleCount >= ps_.main.maxParticles)
            {
                var main = ps_.main;
                main.simulationSpeed = 1.0f;

                ps_.GetComponent<Renderer>().enabled = true;

                // 広がる速度を補正する
                var powBase = param.Scale.Y - 1.0f;
                // Assumes 60 frames per second. Example: Scale.Y 3 and ActiveFrame 30 give 2 units
                // over 0.5 s, so a radial speed of 4.
                var radialSpeed = powBase / (param.ActiveFrame / 60.0f);
                var velocity = ps_.velocityOverLifetime;
                velocity.radial = radialSpeed;

                effect_.gameObject.SetActive(true);

                started = true;
            }
        }

        // Uses Scale.Y as the radius, the same value the sprite grows by.
        var sphere = Physics.OverlapSphere(transform.position, param.Scale.Y);
        var slot = 0;
        for (int i = 0; i < sphere.Count(); ++i)
        {
            var col = sphere[i];
            // Skips anything that is not a hurt box and the owner's own figure, so the wave does
            // not hit its caster.
            if(!col.CompareTag(FigureBase.HurtBoxTag))continue;
            if(AppUtil.GetFigureId(col.gameObject) == skillInfo_.OwnerFigureId)continue;

            // 衝撃波を食らわせる
            ps_.trigger.SetCollider(slot++, col);
        }
    }
}
