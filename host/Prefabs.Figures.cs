// Stand-in for the engine's own program (host): placeholder figure prefabs by address "Figure/<Avatar.Prefab>".
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.AI;

public static partial class Prefabs
{
    static RuntimeAnimatorController figureController_;

    /// <summary>
    /// "Figure/&lt;Avatar.Prefab&gt;" for each Avatar row: the characters Swordsman, Mage, Goblin and
    /// Ogre (each can be a player or an enemy; the Ogre with its counter trigger) and the map object Barrel.
    /// </summary>
    static partial void registerFigures()
    {
        // The project's layer collision matrix: skills (ActionSkill) hit hurt boxes, not the body
        // colliders and target sensors of the Character layer.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer(SkillEntity.SkillLayer), LayerMask.NameToLayer(Character.CharacterLayer));
        addCharacter("Swordsman");
        addCharacter("Mage");
        addCharacter("Goblin");
        addCharacter("Ogre", counterTrigger);
        Add("Figure/Barrel", addBarrel);
    }

    /// <summary>
    /// A character: the root carries the game's figure components, the AI's parts (used when it is
    /// not a player), an Animator (which takes the model's controller), a Rigidbody and the body
    /// collider; under it the model with its Animator, hurt boxes and "WeaponRoot/Weapon",
    /// ModelCenter, the target sensor's trigger and the parts of that character alone.
    /// </summary>
    static void addCharacter(string name, System.Action<GameObject> parts = null)
    {
        Add("Figure/" + name, go =>
        {
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
            var body = go.AddComponent<CapsuleCollider>();
            body.center = new Vector3(0f, 1f, 0f);
            body.radius = 0.4f;
            var figure = go.AddComponent<Character>();
            go.AddComponent<CharacterInstaller>();
            go.AddComponent<CharacterMover>();
            go.AddComponent<CharacterAction>();
            go.AddComponent<CharacterAnimator>();
            go.AddComponent<FigureDamageReceiver>();
            go.AddComponent<FigureShadow>();
            var flash = go.AddComponent<FigureDamageEffect>();
            flash.DamageMaterial = new Material(Shader.Find("Quabetro/RimFlash")) { name = "Damage" };
            flash.ParryMaterial = new Material(Shader.Find("Quabetro/RimFlash")) { name = "Parry" };
            flash.CriticalDamageMaterial = new Material(Shader.Find("Quabetro/RimFlash")) { name = "Critical" };
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<BehaviorTree>();
            go.AddComponent<AiActionInput>();
            go.AddComponent<CharacterAi>();

            var model = figureModel(go, name);
            model.GetComponent<Animator>().runtimeAnimatorController = figureController_ ??= figureController();
            hurtBox(model, "Head", new Vector3(0f, 1.7f, 0f), new Vector3(0.4f, 0.4f, 0.4f));
            hurtBox(model, "Body", new Vector3(0f, 1f, 0f), new Vector3(0.8f, 1.2f, 0.6f));

            var weaponRoot = Child(model, "WeaponRoot");
            weaponRoot.transform.localPosition = new Vector3(0f, 1f, 0.4f);
            var weapon = Child(weaponRoot, "Weapon", typeof(Weapon), typeof(SlashSpawner));
            var blade = weapon.AddComponent<BoxCollider>();
            blade.isTrigger = true;
            blade.center = new Vector3(0f, 0f, 1f);
            blade.size = new Vector3(0.3f, 0.3f, 2f);
            var slash = weapon.GetComponent<SlashSpawner>();
            slash.TopPointer = Child(weapon, "TopPointer").transform;
            slash.TopPointer.localPosition = new Vector3(0f, 0f, 2f);
            slash.BottomPointer = Child(weapon, "BottomPointer").transform;
            slash.BottomPointer.localPosition = new Vector3(0f, 0f, 0.2f);
            slash.SlashMaterial = new Material(Shader.Find("Quabetro/Effects/Weapon/Slash"));
            slash.SlashMaterial.SetFloat("_AlphaMaskAmoumt", 1f);

            var center = Child(go, "ModelCenter");
            center.transform.localPosition = new Vector3(0f, 1f, 0f);

            var sensor = Child(go, "TargetSensor", typeof(FigureTargetSensor));
            sensor.layer = LayerMask.NameToLayer(Character.CharacterLayer);
            var range = sensor.AddComponent<SphereCollider>();
            range.isTrigger = true;
            range.radius = 3f;

            figure.Figure = model;
            setFigureField(figure, "bodyCollider_", body);
            setFigureField(figure, "modelCenter_", center.transform);
            setFigureField(figure, "hitColliders_", new List<Collider> { blade });
            parts?.Invoke(go);
        });
    }

    /// <summary>
    /// A zone around the figure that smites a figure rushing into it (Rushing, from Tackle).
    /// </summary>
    static void counterTrigger(GameObject go)
    {
        var counter = Child(go, "CounterTrigger", typeof(ConditionalReactionTrigger)).GetComponent<ConditionalReactionTrigger>();
        counter.ActionSkillId = "Smite";
        counter.CounterStatus = Game.FigureStatus.Rushing;
        var zone = counter.gameObject.AddComponent<SphereCollider>();
        zone.isTrigger = true;
        zone.center = new Vector3(0f, 1f, 0f);
        zone.radius = 1.5f;
    }

    /// <summary>
    /// A barrel: a MapObject with a kinematic body, one hurt box and a model.
    /// </summary>
    static void addBarrel(GameObject go)
    {
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody>();
        var body = go.AddComponent<BoxCollider>();
        body.center = new Vector3(0f, 0.6f, 0f);
        body.size = new Vector3(1f, 1.2f, 1f);
        var figure = go.AddComponent<Barrel>();
        go.AddComponent<CharacterInstaller>();
        go.AddComponent<FigureDamageReceiver>();
        var model = figureModel(go, "Barrel");
        hurtBox(model, "Body", new Vector3(0f, 0.6f, 0f), new Vector3(1f, 1.2f, 1f));
        var center = Child(go, "ModelCenter");
        center.transform.localPosition = new Vector3(0f, 0.6f, 0f);

        figure.Figure = model;
        setFigureField(figure, "bodyCollider_", body);
        setFigureField(figure, "modelCenter_", center.transform);
    }

    /// <summary>
    /// The model child: its Animator (avatar) and a renderer.
    /// </summary>
    static GameObject figureModel(GameObject go, string name)
    {
        var model = Child(go, "Model", typeof(Animator), typeof(MeshRenderer));
        model.GetComponent<Animator>().avatar = new Avatar { name = name };
        model.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = name };
        return model;
    }

    /// <summary>
    /// A trigger box "&lt;part&gt;_Hurt" tagged as a hurt box; the part names FigureBodyPartsInfo.BodyParts.
    /// </summary>
    static void hurtBox(GameObject model, string part, Vector3 center, Vector3 size)
    {
        var box = Child(model, part + FigureBase.HurtColliderSuffix).AddComponent<BoxCollider>();
        box.tag = FigureBase.HurtBoxTag;
        box.isTrigger = true;
        box.center = center;
        box.size = size;
    }

    /// <summary>
    /// The clips of every state the figure code plays, with the skill animation events on the attacks.
    /// </summary>
    static RuntimeAnimatorController figureController()
    {
        var clips = new List<AnimationClip>
        {
            figureClip("Idle", 1f), figureClip("Guard", 0.3f), figureClip("Parry", 0.4f), figureClip("Block", 0.2f), figureClip("Roll", 0.4f),
            figureClip("Jump", 0.5f), figureClip("JumpStart", 0.5f), figureClip("JumpEnd", 0.3f), figureClip("Tackle", 0.5f), figureClip("Summon", 0.5f), figureClip("Chant", 2f),
            figureClip("Chance", 1f), figureClip("HeadKnockback", 0.4f), figureClip("Slip", 0.5f), figureClip("BlowAwayStandup180", 1f),
            figureClip("LightKnockback", 0.3f),
            figureClip("Attack1", 0.5f, ("activeSkill", 0.1f), ("inactiveSkill", 0.35f)),
            figureClip("Attack2", 0.5f, ("activeSkill", 0.1f), ("inactiveSkill", 0.35f)),
            figureClip("Attack3", 0.7f, ("activeSkill", 0.25f), ("inactiveSkill", 0.5f)),
        };
        foreach (var knockback in new[] { "MediumKnockback", "HeavyKnockback", "BlowAway" })
        {
            clips.Add(figureClip(knockback + "Start", 0.3f));
            clips.Add(figureClip(knockback + "End", 0.5f));
            clips.Add(figureClip(knockback + "Standup", 0.6f));
        }
        return new RuntimeAnimatorController { name = "Figure", animationClips = clips.ToArray() };
    }

    static AnimationClip figureClip(string name, float length, params (string function, float time)[] events)
    {
        var clip = new AnimationClip { name = name, length = length };
        foreach (var (function, time) in events) clip.AddEvent(new AnimationEvent { functionName = function, time = time });
        return clip;
    }

    /// <summary>
    /// Sets a private serialized field as the engine's serializer would.
    /// </summary>
    static void setFigureField(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info == null) continue;
            info.SetValue(target, value);
            return;
        }
        throw new System.MissingFieldException(target.GetType().Name, field);
    }
}
