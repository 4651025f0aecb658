// Stand-in for the engine's own program (host): placeholder ActionSkill, effect and field-UI prefabs.
using System.Collections.Generic;
using Game;
using Master;
using UnityEngine;
using UnityEngine.Animations;
using Scope = Master.HitBoxInfo.Types.Scope;
using Shape = Master.HitBoxInfo.Types.Shape;

public static partial class Prefabs
{
    /// <summary>
    /// "ActionSkill/&lt;shape&gt;" for each hit-box shape (label "ActionSkill"), the effects the skill
    /// events name ("Effect/&lt;name&gt;") and the figures' ground shadow "FieldUi/CharacterShadow".
    /// </summary>
    static partial void registerSkills()
    {
        // A slash wave: its particles outlast the box, and their stop ends the skill.
        Add("ActionSkill/Straight", go =>
        {
            actionSkill(go, Scope.Straight, new QuabetroVector3(3f, 1f, 1f), 2, 10);
            var wave = particles(Child(go, "Wave"), 0.6f, 0.3f);
            wave.AddComponent<ParticleStopActionRegister>();
        }, "ActionSkill");
        Add("ActionSkill/Rotate", go => actionSkill(go, Scope.Rotate, new QuabetroVector3(2.5f, 1f, 0.5f), 2, 12, -150f, -30f), "ActionSkill");
        Add("ActionSkill/RotateAround", go => actionSkill(go, Scope.RotateAround, new QuabetroVector3(2f, 1f, 0.5f), 0, 36), "ActionSkill");
        Add("ActionSkill/Around", go =>
        {
            actionSkill(go, Scope.Around, new QuabetroVector3(5f, 1f, 5f), 0, 20).Shape = Shape.Sphere;
            aura(Child(go, "Aura"));
        }, "ActionSkill");
        Add("ActionSkill/ShockWave", shockWave, "ActionSkill");
        Add("ActionSkill/RandomInRange", randomInRange, "ActionSkill");

        Add("Effect/Aura", go => aura(go));
        Add("Effect/Spark", go => destroyAfter(particles(go, 0.3f, 0.2f), 0.5f));
        Add("FieldUi/CharacterShadow", go => go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Shadow" });
    }

    static HitBoxInfo actionSkill(GameObject go, Scope scope, QuabetroVector3 scale, int startup, int active, float startAngle = 0f, float endAngle = 0f)
    {
        var info = new HitBoxInfo
        {
            Scope = scope, Scale = scale, StartupFrame = startup, ActiveFrame = active, StartAngle = startAngle, EndAngle = endAngle,
        };
        go.AddComponent<ActionSkill>().HitBoxInfo = info;
        return info;
    }

    /// <summary>
    /// A one-shot particle system: emits once for `duration` seconds, each particle living `lifetime`.
    /// </summary>
    static GameObject particles(GameObject go, float duration, float lifetime)
    {
        var main = go.AddComponent<ParticleSystem>().main;
        main.loop = false;
        main.duration = duration;
        main.startLifetime = lifetime;
        main.maxParticles = 20;
        return go;
    }

    static GameObject destroyAfter(GameObject go, float seconds)
    {
        var destroy = go.AddComponent<SimpleEffecterDestroy>();
        destroy.useParticleDuration = true;
        destroy.ForceDestoryTime = seconds;
        return go;
    }

    /// <summary>
    /// Particles emitted from the shape of a skinned mesh (SkinnerMashToMesh): the hidden particle
    /// template and the body it follows.
    /// </summary>
    static void aura(GameObject go)
    {
        var skinner = go.AddComponent<SkinnerMashToMesh>();
        var template = particles(Child(go, "AuraParticle"), 1f, 0.5f).GetComponent<ParticleSystem>();
        var shape = template.shape;
        shape.shapeType = ParticleSystemShapeType.SkinnedMeshRenderer;
        skinner.Particle = template;
        var body = Child(go, "AuraBody").AddComponent<SkinnedMeshRenderer>();
        var corners = new Vector3[8];
        for (var i = 0; i < 8; i++) corners[i] = new Vector3((i & 1) * 0.8f - 0.4f, (i & 2) * 1f, (i & 4) * 0.1f - 0.2f);
        body.sharedMesh = new Mesh { name = "AuraBody", vertices = corners };
        skinner.SkinnedMeshs = new List<SkinnedMeshRenderer> { body };
    }

    /// <summary>
    /// ShockWave: its hidden "ParticleCollision" template, a ring of particles (a disc turned flat)
    /// that spread radially and test the hurt boxes given to their trigger, with the wave sprite.
    /// </summary>
    static void shockWave(GameObject go)
    {
        actionSkill(go, Scope.ShockWave, new QuabetroVector3(1f, 5f, 1f), 0, 30);
        var wave = Child(go, "ParticleCollision", typeof(ParticleSystem), typeof(SkillEntity), typeof(ParticleCollision));
        wave.SetActive(false);
        wave.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        var ps = wave.GetComponent<ParticleSystem>();
        var main = ps.main;
        main.loop = false;
        main.duration = 1f;
        main.startLifetime = 2f;
        main.playOnAwake = false;
        var emission = ps.emission;
        emission.rateOverTime = 0f;
        var shape = ps.shape;
        shape.shapeType = ParticleSystemShapeType.Circle;
        shape.radius = 0.1f;
        var velocity = ps.velocityOverLifetime;
        velocity.enabled = true;
        var trigger = ps.trigger;
        trigger.enabled = true;
        var sprite = Child(wave, "WaveSprite", typeof(SpriteRenderer));
        sprite.SetActive(false);
    }

    /// <summary>
    /// RandomInRange: a CollisionObjectManager on the root drawing falling blocks (hidden
    /// templates) above a circle round the caster, each with a hit effect and a shadow.
    /// </summary>
    static void randomInRange(GameObject go)
    {
        var info = actionSkill(go, Scope.RandomInRange, new QuabetroVector3(1f, 6f, 1f), 0, 1);
        info.Shape = Shape.Cylinder;
        info.Origin = new QuabetroVector3(0f, 3f, 0f);
        info.Count = 3;
        var manager = go.AddComponent<CollisionObjectManager>();
        manager.Lots = new List<CollisionObject> { block(go, "Rock", new Vector3(0.6f, 0.6f, 0.6f)), block(go, "Log", new Vector3(1.2f, 0.4f, 0.4f)) };

        var hit = destroyAfter(particles(Child(go, "HitEffect"), 0.3f, 0.2f), 1f);
        hit.SetActive(false);
        manager.HitEffect = hit;

        var shadow = Child(go, "Shadow", typeof(SpriteRenderer), typeof(PositionConstraint), typeof(ObjectShadow));
        shadow.SetActive(false);
        var constraint = shadow.GetComponent<PositionConstraint>();
        constraint.translationAxis = Axis.X | Axis.Z;
        constraint.AddSource(new ConstraintSource { sourceTransform = go.transform, weight = 1f });
        constraint.constraintActive = true;
        var objectShadow = shadow.GetComponent<ObjectShadow>();
        objectShadow.Shadow = shadow.GetComponent<SpriteRenderer>();
        objectShadow.Constraint = constraint;
        manager.ObjectShadow = objectShadow;
    }

    /// <summary>
    /// A hidden block template: a cube mesh of that size with a trigger box and its CollisionObject.
    /// </summary>
    static CollisionObject block(GameObject parent, string name, Vector3 size)
    {
        var block = GameObject.CreatePrimitive(PrimitiveType.Cube);
        block.name = name;
        block.transform.SetParent(parent.transform, false);
        block.transform.localScale = size;
        block.GetComponent<BoxCollider>().isTrigger = true;
        block.SetActive(false);
        var collisionObject = block.AddComponent<CollisionObject>();
        collisionObject.MeshRenderer = block.GetComponent<MeshRenderer>();
        return collisionObject;
    }
}
