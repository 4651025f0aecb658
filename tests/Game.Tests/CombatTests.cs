using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Command;
using Game;
using Master;
using UniRx;
using UnityEngine;
using UnityEngine.Animations;
using Xunit;
using static Rig;
using static Ui;
using Scope = Master.HitBoxInfo.Types.Scope;

/// <summary>
/// Combat through the host as a user plays it: G6 action skills, G7 hits, G8 damage rules and the
/// killing event, G15 effects. Then the rule branches of the view model, the hit boxes and the
/// effects on their own.
/// </summary>
[Collection("host")]
public class CombatTests
{
    const string Goblin = "Goblin(Clone)";
    const string GoblinBar = "Hud/ResidentUiSystem/FigureStatusView:2/Health/HealthBar";
    const string PlayerBar = "Hud/ResidentUiSystem/FigureStatusView:1/Health/HealthBar";
    const string Swing = "key j down\nkey j up\n";

    /// <summary>Then a goblin (figure 2, 9.7 m away); enemy attacks off (key i); the menu at its root.</summary>
    static readonly string Spawned = SpawnPlayer + Pick(0, 2) + Back + Back + "key i down\nkey i up\n";

    /// <summary>The goblin walks up to the player and stays there.</summary>
    const string Close = "frames 240\n";

    /// <summary>The values of one field of the `show` lines of a path, in order.</summary>
    static List<string> shown(string output, string path, string field) =>
        Regex.Matches(output, Regex.Escape($"[show] {path} ") + @".*?\b" + field + @"=(\([^)]*\)|Base Layer\.\S*|\S*)").Select(m => m.Groups[1].Value).ToList();

    static float number(string value) => float.Parse(value, CultureInfo.InvariantCulture);

    static float[] vector(string value) => value.Trim('(', ')').Split(", ").Select(number).ToArray();

    static float distance(string a, string b)
    {
        var (p, q) = (vector(a), vector(b));
        return MathF.Sqrt(MathF.Pow(p[0] - q[0], 2) + MathF.Pow(p[2] - q[2], 2));
    }

    /// <summary>
    /// The light-attack chain runs SwordLight1-3 with their events: each swing steps the player
    /// forward (MoveSkill), the hits play the Damage SE (PlaySe) and knock the goblin away (Knockback).
    /// </summary>
    [Fact]
    public void G6TheLightAttackChainRunsItsSkillsAndTheirEvents()
    {
        var output = HostRun.Run(Spawned + Hide + Close + $"show {Player}\nshow {Goblin}\n" + Swing + "frames 16\n" + Swing + "frames 16\n" + Swing +
            "frames 3\nshow AudioSystem/SeChannel0\nframes 16\n" + $"show {Player}\nshow {Goblin}\n");
        Assert.Equal(new[] { "SwordLight1", "SwordLight2", "SwordLight3" }, Regex.Matches(output, @": Action: (\w+)").Select(m => m.Groups[1].Value));
        var at = shown(output, Player, "position");
        Assert.InRange(distance(at[0], at[1]), 0.6f, 1.2f);
        Assert.Equal("Damage", shown(output, "AudioSystem/SeChannel0", "clip").Single());
        var goblin = shown(output, Goblin, "position");
        Assert.True(distance(at[1], goblin[1]) > distance(at[0], goblin[0]) + 0.3f, string.Join(" ", at.Concat(goblin)));
        Assert.DoesNotContain("[Exception]", output);
    }

    /// <summary>
    /// A swing at the goblin 9.7 m away misses; once it stands in front, the swing damages it and
    /// knocks it back.
    /// </summary>
    [Fact]
    public void G7ASwingHitsAnEnemyInReachAndMissesOneOutOfReach()
    {
        var output = HostRun.Run(Spawned + Hide + Swing + $"frames 30\nshow {GoblinBar}\n" + Close + $"show {Player}\nshow {Goblin}\n" +
            Swing + $"frames 10\nshow {Goblin}\nframes 4\nshow {Goblin}\nframes 4\nshow {Goblin}\nshow {GoblinBar}\n");
        var bar = shown(output, GoblinBar, "value");
        Assert.Equal("1", bar[0]);
        Assert.InRange(number(bar[1]), 0.5f, 0.9f);
        var goblin = shown(output, Goblin, "position");
        var player = shown(output, Player, "position").Single();
        Assert.True(goblin.Skip(1).Max(g => distance(player, g)) > distance(player, goblin[0]) + 0.3f, string.Join(" ", goblin));
    }

    /// <summary>
    /// The Ogre's counter trigger smites the player who tackles into it (Rushing); the player who
    /// walks into it is not hit.
    /// </summary>
    [Fact]
    public void G7TheCounterTriggerSmitesOnlyAPlayerRushingIntoIt()
    {
        // Figure > SpawnEnemy > Ogre, enemy attacks off: it walks up to the player, who faces it.
        var approach = SpawnPlayer + Pick(0, 4) + Back + Back + "key i down\nkey i up\n" + Hide + "frames 225\n";
        var rushed = HostRun.Run(approach + $"key l down\nkey l up\nframes 40\nshow {PlayerBar}");
        var walked = HostRun.Run(approach + $"stick 0.82 0.57\nframes 30\nstick 0 0\nshow {PlayerBar}\nshow {Player}\nshow Ogre(Clone)");
        Assert.Equal("0.8", shown(rushed, PlayerBar, "value").Single());
        Assert.Equal("1", shown(walked, PlayerBar, "value").Single());
        Assert.InRange(distance(shown(walked, Player, "position").Single(), shown(walked, "Ogre(Clone)", "position").Single()), 0f, 1.2f);
        Assert.DoesNotContain("[Exception]", rushed + walked);
    }

    /// <summary>
    /// The goblin's Smite (a hit on its target) costs the player health; guarding blocks it; a
    /// guard just before the hit parries it. The player's Smites bring the goblin to chance time,
    /// the next one starts the killing event, whose end takes its only life: it dies and is released.
    /// </summary>
    [Fact]
    public void G8GuardAndParryChangeTheHitAndTheKillingEventTakesTheLastLife()
    {
        const string smite = "click " + Menu + "Scroll View/Content/Button:20\n";
        const string playerSmite = "click " + Menu + "Scroll View/Content/Button:14\nframes 30\n";
        var output = HostRun.Run(Spawned + Close + Pick(2, 2, 1) + smite + $"frames 30\nshow {PlayerBar}\n" +
            "key k down\nframes 20\n" + smite + $"frames 2\nshow {Player}\nframes 28\nshow {PlayerBar}\nkey k up\nframes 30\n" +
            "key k down\n" + smite + $"frames 2\nshow {Player}\nframes 28\nshow {PlayerBar}\nkey k up\nframes 30\n" +
            Back + Back + Pick(0) + playerSmite + playerSmite + "show Hud/ResidentUiSystem/FigureStatusView:2/Chance/ChanceMarker\n" +
            playerSmite + "show GiantKilling(Clone)\nframes 100\n" + $"show {Goblin}\nframes 70\nshow {Goblin}\nshow GiantKilling(Clone)\n");
        Assert.Equal(new[] { "0.8", "0.8", "0.8" }, shown(output, PlayerBar, "value"));
        Assert.Equal(new[] { "Base Layer.Block", "Base Layer.Parry" }, shown(output, Player, "state"));
        Assert.Equal("True", shown(output, "Hud/ResidentUiSystem/FigureStatusView:2/Chance/ChanceMarker", "active").Single());
        Assert.Equal("True", shown(output, "GiantKilling(Clone)", "active").Single());
        Assert.Equal("Base Layer.HeavyKnockbackEnd", shown(output, Goblin, "state").Single());
        Assert.Contains($"show {Goblin}: no object", output);
        Assert.Contains("show GiantKilling(Clone): no object", output);
    }

    /// <summary>
    /// The swing draws a slash trail that fades out and goes; the shadow follows the player; a
    /// skill of each hit-box shape runs and ends (the straight one when its particles stop, the
    /// aura spreading particles over a skinned mesh, the falling blocks breaking with their
    /// effects).
    /// </summary>
    [Fact]
    public void G15EffectsFollowTheSwingAndEverySkillShapeRunsAndEnds()
    {
        var shapes = string.Concat(Enumerable.Range(0, 6).Select(i => Pick(i) + "frames 20\ntree\nframes 100\n"));
        var output = HostRun.Run(SpawnPlayer + Back + Pick(2, 1) + shapes + "frames 200\ntree\n" + Hide + Swing +
            $"frames 8\ntree slash\nshow {Player}\nshow Dungeon/FieldUiRoot/CharacterShadow(Clone)\nframes 20\nshow OldSlash\nframes 20\nshow OldSlash\n");
        Assert.Contains("\nslash\n", output);
        Assert.Contains("[show] OldSlash active=True", output);
        Assert.Contains("show OldSlash: no object", output);
        var player = vector(shown(output, Player, "position").Single());
        var shadow = vector(shown(output, "Dungeon/FieldUiRoot/CharacterShadow(Clone)", "position").Single());
        Assert.Equal((player[0], 0.05f, player[2]), (shadow[0], shadow[1], shadow[2]));
        foreach (var shape in new[] { "ShockWave", "Straight", "Rotate", "RotateAround", "Around", "RandomInRange" })
        {
            Assert.Contains($"\n{shape}(Clone)\n", output);
        }
        Assert.Contains("    AuraParticle(Clone)\n", output);
        Assert.Matches(@": hit: (Rock|Log)\(Clone\) -> ", output);
        // Afterwards no skill object, effect, block or shadow is left: only the player and the map.
        var last = output.Substring(output.LastIndexOf("\nDebugCanvas\n", StringComparison.Ordinal)).Split('\n').TakeWhile(l => !l.Contains(": "));
        Assert.Empty(last.Where(l => l.EndsWith("(Clone)") && !l.StartsWith(' ')).Except(new[] { Player, "Plain(Clone)" }));
        Assert.DoesNotContain("[Exception]", output);
    }

    // ---- The view model's rules (no scene): the world of DungeonSystem with figure view models ----

    /// <summary>The player (1, party 1), a goblin (2), an orc (3) and a second goblin (4) of the goblin's party.</summary>
    static (DungeonSystem Dungeon, FigureViewModel[] Figures) world()
    {
        TestData.Load();
        var dungeon = new DungeonSystem();
        dungeon.Init();
        var figures = new[] { (MasterData.PlayerId, 1, 1), (MasterData.GoblinId, 2, 0), (MasterData.OrcId, 3, 0), (MasterData.GoblinId, 2, 0) }
            .Select(f => new FigureViewModel(Field.Instance.CreateFigure(f.Item1, f.Item2, f.Item3), dungeon)).ToArray();
        return (dungeon, figures);
    }

    static void at(int frame) => typeof(WorldRule).GetProperty("Frame").SetValue(null, frame);

    static TakeDamageCommand hit(int owner, string skill) => new TakeDamageCommand
    {
        OwnerFigureId = owner, ActionSkillId = skill, InvokerForward = new QuabetroVector3(0f, 0f, 1f),
        InvokerPosition = new QuabetroVector3(0f, 0f, 0f), OpponentPosition = new QuabetroVector3(0f, 0f, 1f),
    };

    [Fact]
    public void InChanceTimeOnlyAPlayersHitStartsTheKillingEventWhoseEndTakesALife()
    {
        var (dungeon, figures) = world();
        var goblin = figures[1];
        var seen = new List<string>();
        dungeon.OnKillingEventStart.Subscribe(c => seen.Add($"start {c.OwnerFigureId}>{c.TargetFigureId}"));
        goblin.OnTakeDamage.Subscribe(r => seen.Add($"damage {r.Damage}"));
        goblin.OnChanceStart.Subscribe(r => seen.Add($"chance {r.ChanceFrame}"));
        goblin.OnLoseLife.Subscribe(r => seen.Add($"life -{r.LoseLifeNum}"));
        goblin.OnDead.Subscribe(_ => seen.Add("dead"));

        at(100);
        goblin.Execute(hit(1, "SwordLight3"));
        at(200);
        goblin.Execute(hit(1, "SwordLight3"));
        // The orc's hit still lands in chance time; the player's starts the event instead.
        at(300);
        goblin.Execute(hit(3, "SwordLight3"));
        at(400);
        goblin.Execute(hit(1, "SwordLight3"));
        // During the event the figure takes no command.
        goblin.Execute(hit(3, "SwordLight3"));
        dungeon.Execute(new KillingEventEndCommand { OwnerFigureId = 1, TargetFigureId = 2 });
        Assert.Equal(new[] { "damage 30", "damage 30", "chance 180", "damage 20", "chance 180", "start 1>2", "dead", "life -1" }, seen);
        Assert.False(goblin.IsActiveStatus(Game.FigureStatus.Chance));
        Assert.Equal(0, goblin.Life);
    }

    [Fact]
    public void AChanceThatTheKillingEventEndedNeitherRevivesNorEndsAgainWhenItsTimeRunsOut()
    {
        var (dungeon, figures) = world();
        var orc = figures[2];
        var ends = 0;
        orc.OnChanceEnd.Subscribe(_ => ends++);
        // Four hits bring the orc (two lives) to chance time, the fifth starts the killing event.
        for (var i = 1; i <= 5; i++)
        {
            at(100 * i);
            orc.Execute(hit(1, "SwordLight3"));
        }
        dungeon.Execute(new KillingEventEndCommand { OwnerFigureId = 1, TargetFigureId = 3 });
        at(600);
        orc.Execute(hit(1, "SwordLight3"));
        Assert.Equal((1, 1, 90), (orc.Life, ends, orc.StatusInfo.Health));
        // The chance's 180 frames run out: the hit taken since stays, and the chance does not end twice.
        Frames(200);
        Assert.Equal((1, 90), (ends, orc.StatusInfo.Health));
    }

    [Fact]
    public void OnlyAKnockbackAboveLightCancelsTheActionAndItsVelocityDecays()
    {
        var (_, figures) = world();
        var goblin = figures[1];
        var knockbacks = new List<Game.KnockbackStatus>();
        var cancels = 0;
        goblin.OnKnockbackEvent.Subscribe(r => knockbacks.Add(r.KnockbackStatus));
        goblin.OnActionSkillCancel.Subscribe(_ => cancels++);
        at(100);
        goblin.Execute(hit(1, "SwordLight1"));
        Assert.Equal((Game.KnockbackStatus.Light, 0), (knockbacks.Single(), cancels));
        // Power 10 x Constant 0.02 along the push, less a fifth each frame.
        Assert.Equal(0.16f, goblin.UpdateKnockbackVelocity().z, 3);
        Assert.Equal(0.128f, goblin.UpdateKnockbackVelocity().z, 3);
        at(200);
        goblin.Execute(hit(1, "SwordLight3"));
        Assert.Equal((Game.KnockbackStatus.Heavy, 1), (knockbacks.Last(), cancels));
    }

    [Fact]
    public void HateFromThePartyNeverRetargetsAndKillAllSparesThePlayer()
    {
        var (dungeon, figures) = world();
        var goblin = figures[1];
        at(100);
        goblin.Execute(hit(4, "SwordLight1"));
        Assert.False(goblin.IsTargeting);
        at(200);
        goblin.Execute(hit(1, "SwordLight1"));
        Assert.Equal(1, goblin.TargetFigureId);

        var dead = new List<int>();
        foreach (var figure in figures) figure.OnDead.Subscribe(_ => dead.Add(figure.Template.Id));
        dungeon.DebugExecuteByFigureAll(new ForceKillCommand { KillAll = true });
        Assert.Equal(new[] { MasterData.GoblinId, MasterData.OrcId, MasterData.GoblinId }, dead);
        dungeon.DebugForceKillByPlayer(1);
        Assert.Equal(MasterData.PlayerId, dead.Last());
    }

    // ---- Hit boxes and effects in a scene of their own ----

    static void scene()
    {
        Time.timeScale = 1f;
        EmptyScene("CombatRig");
    }

    static T get<T>(object target, string field) => (T)target.GetType().GetField(field, Reflect.Fields).GetValue(target);

    [Fact]
    public void HitBoxesSweepAndGrowOverTheirActiveFramesThenEnd()
    {
        scene();
        var skill = new GameObject("Skill").transform;
        var ended = 0;
        Transform run(HitBoxInfo info)
        {
            HitBox.Execute(skill, info, SkillEntity.EmptyInfo, true);
            var box = skill.GetChild(skill.childCount - 1);
            box.GetComponent<HitBox>().SetOnCompleteAction(() => ended++);
            return box;
        }
        var rotate = run(new HitBoxInfo { Scope = Scope.Rotate, Scale = new QuabetroVector3(2f, 1f, 1f), StartupFrame = 2, ActiveFrame = 9, StartAngle = -90f });
        var around = run(new HitBoxInfo { Scope = Scope.Around, Shape = HitBoxInfo.Types.Shape.Sphere, Scale = new QuabetroVector3(4f, 1f, 4f), ActiveFrame = 8 });
        var straight = run(new HitBoxInfo { Scope = Scope.Straight, Scale = new QuabetroVector3(3f, 1f, 1f), ActiveFrame = 4 });
        Frames(5);
        // Rotate: -90 degrees, then 10 a frame; Around: X and Z grow 0.5 a frame from 0, Y stays 0.
        Assert.Equal(-70f, rotate.localEulerAngles.y - 360f, 2);
        Assert.Equal(new Vector3(1.5f, 0f, 1.5f), around.Find("Collision").localScale);
        Assert.Equal(new Vector3(1f, 0f, 0f), straight.Find("Collision").localPosition);
        Assert.True(straight.Find("Collision").GetComponent<BoxCollider>().isTrigger);
        Assert.Equal(SkillEntity.SkillTag, around.Find("Collision").tag);
        Frames(10);
        Assert.Equal(3, ended);
        Assert.Equal(0, skill.childCount);

        // RotateAround, cast 10 m from the world origin: the box turns where it stands, 10 degrees a frame.
        var far = new GameObject("Far").transform;
        far.position = new Vector3(10f, 0f, 0f);
        HitBox.Execute(far, new HitBoxInfo { Scope = Scope.RotateAround, Scale = new QuabetroVector3(2f, 1f, 1f), ActiveFrame = 36 }, SkillEntity.EmptyInfo, true);
        var orbit = far.GetChild(0);
        Frames(5);
        Assert.Equal(new Vector3(10f, 1.2f, 0f), orbit.position);
        Assert.Equal(30f, orbit.localEulerAngles.y, 2);
    }

    /// <summary>
    /// A shock wave gives its particle trigger the hurt boxes of other figures in its reach, one
    /// after another: not its owner's, not a wall's.
    /// </summary>
    [Fact]
    public void AShockWaveTriggersOnTheHurtBoxesOfOthersInReach()
    {
        scene();
        var skill = new GameObject("Skill");
        var wave = new GameObject("ParticleCollision", typeof(ParticleSystem), typeof(SkillEntity), typeof(ParticleCollision));
        wave.SetActive(false);
        wave.transform.SetParent(skill.transform, false);
        new GameObject("WaveSprite", typeof(SpriteRenderer)).transform.SetParent(wave.transform, false);
        new GameObject("Wall", typeof(BoxCollider)).transform.position = new Vector3(1f, 1f, 0f);
        var owner = new GameObject("Owner", typeof(BoxCollider)) { tag = FigureBase.HurtBoxTag };
        owner.AddComponent<Character>().FigureId = 1;
        var target = new GameObject("Target", typeof(BoxCollider)) { tag = FigureBase.HurtBoxTag };
        target.transform.position = new Vector3(0f, 1f, 2f);
        var info = new SkillEntity.Info { OwnerFigureId = 1 };
        HitBox.Execute(skill.transform, new HitBoxInfo { Scope = Scope.ShockWave, Scale = new QuabetroVector3(1f, 5f, 1f), ActiveFrame = 30 }, info);
        Frames(3);
        var trigger = skill.GetComponentsInChildren<ParticleSystem>(true).Single(p => p.gameObject.activeSelf).trigger;
        Assert.Equal(new Component[] { target.GetComponent<BoxCollider>() }, Enumerable.Range(0, trigger.colliderCount).Select(trigger.GetCollider));
    }

    [Fact]
    public void ATriggerSenderPassesContactsOnButNotThoseOfItsRoot()
    {
        scene();
        var root = new GameObject("Root", typeof(BoxCollider));
        var sender = new GameObject("Sender");
        sender.transform.SetParent(root.transform, false);
        sender.AddComponent<Rigidbody>().isKinematic = true;
        var range = sender.AddComponent<SphereCollider>();
        range.isTrigger = true;
        range.radius = 1f;
        var triggers = sender.AddComponent<TriggerSender>();
        var seen = new List<string>();
        triggers.SetEnterAction(c => seen.Add("enter " + c.name));
        triggers.SetStayAction(c => seen.Add("stay " + c.name));
        triggers.SetExitAction(c => seen.Add("exit " + c.name));
        Frames(2);
        Assert.Empty(seen);
        var other = new GameObject("Other");
        other.transform.position = new Vector3(0.8f, 0f, 0f);
        other.AddComponent<Rigidbody>().useGravity = false;
        other.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        Frames(2);
        other.transform.position = new Vector3(5f, 0f, 0f);
        Frames(1);
        Assert.Equal(new[] { "enter Other", "stay Other", "exit Other" }, seen);
    }

    /// <summary>
    /// A block lying on its side (X angle below 90) gets a shadow turned up by 90 degrees, set on
    /// the ground the ray finds below it; the shadow shrinks with the block's height over that ground.
    /// </summary>
    [Fact]
    public void AnObjectShadowLiesOnTheGroundFoundBelowItsBlock()
    {
        scene();
        var ground = new GameObject("Ground") { tag = Map.GroundTag };
        ground.transform.position = new Vector3(100f, 2f, 0f);
        ground.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
        var block = new GameObject("Block");
        block.transform.position = new Vector3(100f, 6f, 0f);
        var go = new GameObject("Shadow", typeof(SpriteRenderer), typeof(PositionConstraint));
        go.SetActive(false);
        var constraint = go.GetComponent<PositionConstraint>();
        constraint.AddSource(new ConstraintSource { sourceTransform = go.transform, weight = 1f });
        constraint.translationAxis = Axis.X | Axis.Z;
        constraint.constraintActive = true;
        var shadow = go.AddComponent<ObjectShadow>();
        shadow.Constraint = constraint;
        shadow.Activate(block.transform, new Vector3(2f, 2f, 2f));
        Assert.Equal(90f, go.transform.localEulerAngles.x, 2);
        Assert.Equal(3f, go.transform.position.y, 3);
        Frames(1);
        Assert.Equal(100f, go.transform.position.x, 3);
        // Height 6 less the half size 1 and the ground 2: 0.5 + 1/3.
        Assert.Equal(0.8333f, go.transform.localScale.x, 3);
    }

    [Fact]
    public void TheSlashTrailAndTheDamageFlashSetTheirMeshAndMaterials()
    {
        scene();
        var weapon = new GameObject("Weapon");
        var slash = weapon.AddComponent<SlashSpawner>();
        slash.BottomPointer = new GameObject("Bottom").transform;
        slash.TopPointer = new GameObject("Top").transform;
        slash.BottomPointer.SetParent(weapon.transform, false);
        slash.TopPointer.SetParent(weapon.transform, false);
        slash.TopPointer.localPosition = Vector3.up;
        slash.SlashMaterial = new Material(Shader.Find("Slash"));
        slash.SlashMaterial.SetFloat("_AlphaMaskAmoumt", 1f);
        Frames(1);
        slash.StartSlash();
        for (var i = 0; i < 5; i++)
        {
            Frames(1);
            weapon.transform.position += new Vector3(0.2f, 0f, 0f);
        }
        Frames(1);
        var trail = GameObject.Find("slash");
        // Six points recorded, five used: four quads of four corners and two triangles each.
        var mesh = trail.GetComponent<MeshFilter>().mesh;
        Assert.Equal((16, 24), (mesh.vertices.Length, mesh.triangles.Length));
        var material = trail.GetComponent<MeshRenderer>().materials[0];
        Assert.NotSame(slash.SlashMaterial, material);
        slash.EndSlash(0.1f);
        Frames(3);
        Assert.Equal("OldSlash", trail.name);
        Assert.InRange(material.GetFloat("_AlphaMaskAmoumt"), 0.01f, 0.99f);
        Frames(5);
        Assert.True(trail == null);

        var figure = new GameObject("Figure");
        figure.SetActive(false);
        var character = figure.AddComponent<Character>();
        character.Figure = new GameObject("Model", typeof(MeshRenderer));
        character.Figure.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        var flash = figure.AddComponent<FigureDamageEffect>();
        flash.DamageMaterial = new Material(Shader.Find("Flash")) { name = "Damage" };
        flash.CriticalDamageMaterial = new Material(Shader.Find("Flash")) { name = "Critical" };
        var viewModel = DispatchProxy.Create<IFigureViewModel, FakeViewModel>();
        var damage = new Subject<TakeDamageResponse>();
        ((FakeViewModel)(object)viewModel).Values["OnTakeDamage"] = damage;
        typeof(FigureUiCommandResponseHandler).GetField("figureViewModel_", Reflect.Fields).SetValue(flash, viewModel);
        typeof(FigureCommandResponseHandler).GetField("figureBase_", Reflect.Fields).SetValue(flash, character);
        figure.SetActive(true);
        flash.Init();
        flash.SetupSubscribe();
        damage.OnNext(new TakeDamageResponse { Damage = 30, DamageRate = 2f });
        var renderer = character.Figure.GetComponent<MeshRenderer>();
        Assert.Equal("Critical", renderer.materials[1].name);
        Frames(2);
        Assert.Equal(0.75f, renderer.materials[1].GetFloat("_RimFade"));
        Frames(15);
        Assert.Single(renderer.materials);
    }

    [Fact]
    public void TheAuraTakesTheShapeOfItsBodyEachFrameAndLetsTheLastShapeGo()
    {
        scene();
        var aura = new GameObject("Aura");
        var skinner = aura.AddComponent<SkinnerMashToMesh>();
        skinner.Particle = new GameObject("Particle", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        skinner.Particle.transform.SetParent(aura.transform, false);
        var body = new GameObject("Body").AddComponent<SkinnedMeshRenderer>();
        body.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right } };
        skinner.SkinnedMeshs.Add(body);
        Frames(2);
        var clone = aura.GetComponentsInChildren<ParticleSystem>().Single();
        var shape = clone.shape.mesh;
        Assert.Equal(3, shape.vertices.Length);
        Frames(2);
        Assert.NotSame(shape, clone.shape.mesh);
        Assert.True(shape == null);
    }

    [Fact]
    public void TheKillingCameraBlursAndATimedEffectGoesAfterItsLongestParticles()
    {
        scene();
        var camera = new GameObject("Camera", typeof(Camera));
        var blur = camera.AddComponent<CustomMotionBlur>();
        blur.MotionBlurShader = Shader.Find("Blur");
        blur.Mask = new Texture2D(4, 4);
        blur.SampleCount = 6;
        Frames(2);
        var material = get<Material>(blur, "material_");
        Assert.Equal((6f, 0.5f, 1f), (material.GetFloat("_SampleCount"), material.GetFloat("_Strength"), material.GetFloat("_MaskPower")));
        Assert.Same(blur.Mask, material.GetTexture("_Mask"));

        var effect = new GameObject("Effect");
        var main = effect.AddComponent<ParticleSystem>().main;
        main.duration = 2f;
        var sub = new GameObject("Sub").AddComponent<ParticleSystem>();
        var subMain = sub.main;
        subMain.duration = 1.5f;
        var subEmitters = effect.GetComponent<ParticleSystem>().subEmitters;
        subEmitters.enabled = true;
        subEmitters.AddSubEmitter(sub, ParticleSystemSubEmitterType.Death, ParticleSystemSubEmitterProperties.InheritNothing);
        var destroy = effect.AddComponent<SimpleEffecterDestroy>();
        destroy.useParticleDuration = true;
        destroy.ForceDestoryTime = 1f;
        // 2 s and its death sub-emitter's 1.5 s after it: 3.5 s, longer than the fixed 1 s.
        Frames(205);
        Assert.True(effect != null);
        Frames(10);
        Assert.True(effect == null);
    }
}
