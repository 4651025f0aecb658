/*
 * Checks the enemy AI in two ways. First a scripted host session prints the goblin, and its show
 * lines are parsed for the goblin's ground distance to the player, its yaw and its animator state.
 * Then each task runs on its own: rig builds a lone goblin whose view model is a DispatchProxy
 * fake, and its behavior tree runs a single root. The branch tests advance with Frames and change
 * the fake's Values, statuses or the tree variables between frames. They then read the tree's
 * ExecutionStatus and the calls the fake recorded.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Game;
using Quabetro.BehaviorDesigner;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Rig;
using static Ui;
using Task = BehaviorDesigner.Runtime.Tasks.Task;

/// <summary>
/// G9 through the host: an enemy spawned near the player turns to it, walks into reach and attacks
/// it. Then the tasks' branches on an enemy in a scene of its own with a fake view model.
/// </summary>
[Collection("host")]
public class AiTests
{
    [Fact]
    public void G9TheEnemyTurnsToThePlayerChasesAndHitsIt()
    {
        const string menu = "click DebugCanvas/DebugMenu/MenuPanel/Scroll View/Content/Button:";
        const string bar = "show Hud/ResidentUiSystem/FigureStatusView:1/Health/HealthBar";
        // The script starts the game and waits 100 frames. It works the debug menu with keys f2
        // and f1 between button picks and hides the menu. It then prints the goblin 12 times, 30
        // frames apart, and the player's health bar last.
        var input = "click InitializeScene/Canvas/TitleSelector/StartButton\nframes 100\nclick DebugCanvas/DebugMenu/ShowButton\n" +
            $"key f2 down\nkey f2 up\n{menu}0\nkey f1 down\nkey f1 up\n{menu}2\nclick DebugCanvas/DebugMenu/MenuPanel/HideButton\n" +
            string.Concat(Enumerable.Repeat("frames 30\nshow Goblin(Clone)\n", 12)) + bar;
        var output = HostRun.Run(input);

        // Each match gives x, z, yaw and animator state. The distance is taken in the ground plane
        // from (-4, -6.5); a goblin at (4, -1) gives (8, 5.5), a magnitude of about 9.7.
        var goblin = Regex.Matches(output, @"\[show\] Goblin\(Clone\) active=True position=\(([-\d.]+), [-\d.]+, ([-\d.]+)\) rotation=\([-\d.]+, ([-\d.]+), [-\d.]+\) state=Base Layer\.(\w+)")
            .Select(m => (Distance: new Vector2(F(m, 1) + 4f, F(m, 2) + 6.5f).magnitude, Yaw: F(m, 3), State: m.Groups[4].Value)).ToList();
        // The regex needs active=True, so a goblin missing or inactive in any of the 12 samples
        // breaks the count.
        Assert.Equal(12, goblin.Count);
        // Spawned facing 260 degrees, 9.7 away; the player lies at 235.
        Assert.InRange(goblin[0].Yaw, 230f, 240f);
        // The chase shows as a start beyond 8 that has shrunk by the third sample, 60 frames
        // later.
        Assert.True(goblin[0].Distance > 8f && goblin[0].Distance > goblin[2].Distance);
        Assert.Contains(goblin, g => g.Distance < 2.5f);
        Assert.Contains(goblin, g => g.State == "Attack1");
        // The bar's value must end at 0.95 or below, which is the trace of the goblin's hit.
        Assert.InRange(float.Parse(Regex.Match(output, @"HealthBar active=True .* value=([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture), 0f, 0.95f);
    }

    // ---- The tasks' branches ----

    /// <summary>
    /// A goblin at the origin facing +z running `root` once (its view model fake, targeting figure 2,
    /// a character at `target`), with the tree variables CharacterAi sets and the WorldRule frame counter.
    /// </summary>
    static (BehaviorTree Tree, FakeViewModel Ai) rig(Task root, Vector3 target)
    {
        EmptyScene("AiRig");
        // Time runs at normal speed in each rig, whatever an earlier test left in Time.timeScale.
        Time.timeScale = 1f;
        // The game's frame counter the tasks' timers read.
        AddWorldRule();
        // The proxy turns each interface call into the fake's Invoke. The cast back reaches the
        // fake's Values, Statuses and Calls, which the tests set and read.
        var viewModel = DispatchProxy.Create<IFigureViewModel, FakeViewModel>();
        var fake = (FakeViewModel)(object)viewModel;
        fake.Values["Template"] = G.FindFigureById(MasterData.GoblinId, true);
        fake.Values["IsTargeting"] = true;
        fake.Values["TargetFigureId"] = 2;
        fake.Values["IsNextAction"] = true;
        var (dungeon, other) = TargetDungeon(target);
        other.tag = Character.CharacterTag;

        // The object stays inactive until every private reference is set, so the components' Awake
        // and OnEnable see a fully wired goblin at SetActive(true) below.
        var go = new GameObject("Goblin");
        go.SetActive(false);
        var character = go.AddComponent<Character>();
        var agent = go.AddComponent<NavMeshAgent>();
        // The agent does not move the transform, so the goblin stays at the origin facing +z and
        // its distances to the target stay fixed.
        agent.updatePosition = false;
        typeof(Character).GetProperty("NavMeshAgent").SetValue(character, agent);
        Reflect.Set(character, "figureViewModel_", viewModel);
        var input = go.AddComponent<AiActionInput>();
        input.SetFigureViewModel(viewModel);
        var tree = go.AddComponent<BehaviorTree>();
        // Without a restart, the finished status stays in ExecutionStatus for the asserts.
        tree.RestartWhenComplete = false;
        var ai = go.AddComponent<CharacterAi>();
        foreach (var (field, value) in new (string, object)[] { ("figureViewModel_", viewModel), ("aiThinkingViewModel_", viewModel), ("figureBase_", character), ("dungeon_", dungeon), ("behaviorTree_", tree) })
            Reflect.Set(ai, field, value);
        typeof(CharacterAi).GetProperty("AiActionInput").SetValue(ai, input);
        go.SetActive(true);

        // The asset declares the two shared variables. One holds the CharacterAi under
        // CharacterAi.Name; the other is AttackerId, which the tests set with SetVariableValue
        // before the tasks read it.
        var asset = ScriptableObject.CreateInstance<ExternalBehavior>();
        asset.Variables.Add(new SharedCharacterAi { Name = CharacterAi.Name });
        asset.Variables.Add(new SharedInt { Name = "AttackerId" });
        asset.Root = root;
        tree.ExternalBehavior = asset;
        tree.SetVariableValue(CharacterAi.Name, ai);
        tree.EnableBehavior();
        return (tree, fake);
    }

    /// <summary>
    /// Adds the children in the order given, which is the order a Sequence or Selector runs them.
    /// It returns the parent with its own type so a tree nests in one expression.
    /// </summary>
    static T node<T>(T parent, params Task[] children) where T : ParentTask
    {
        foreach (var child in children) parent.AddChild(child);
        return parent;
    }

    [Fact]
    public void SeekArrivesInReachAndFailsOnTimeoutOrALostTarget()
    {
        // The target is 3 ahead and the arrive distance is 4, so the goblin is already in reach
        // and the first frame succeeds.
        var (tree, _) = rig(new SeekAction { ArriveDistance = 4f }, new Vector3(0f, 0f, 3f));
        Frames(1);
        Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);

        // The fake figure does not move: the chase times out after SeekDurationFrame.
        (tree, _) = rig(new SeekAction { SeekDurationFrame = 30 }, new Vector3(0f, 0f, 10f));
        // Still running at 25 frames and failed by 35, which brackets the 30-frame limit.
        Frames(25);
        Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
        Frames(10);
        Assert.Equal(TaskStatus.Failure, tree.ExecutionStatus);

        // Beyond LostTargetDistance (20), or nothing targeted.
        (tree, _) = rig(new SeekAction(), new Vector3(0f, 0f, 25f));
        Frames(1);
        Assert.Equal(TaskStatus.Failure, tree.ExecutionStatus);
        var ai = default(FakeViewModel);
        (tree, ai) = rig(new EscapeAction { DurationFrame = 30 }, new Vector3(0f, 0f, 3f));
        Frames(5);
        ai.Values["IsTargeting"] = false;
        Frames(1);
        Assert.Equal(TaskStatus.Failure, tree.ExecutionStatus);
    }

    [Fact]
    public void AnAttackWaitingToFaceItsTargetEndsOnACancelOrALostTarget()
    {
        // A local function, so each rig gets a fresh task instance.
        Task attack() => new SequentialAction { ActionSkillDatas = new[] { new ActionSkillData { ActionSkillId = "ClawAttack" } } };
        // The target is 3 ahead, inside the sight sector of a goblin facing +z, so the attack ends
        // within 5 frames.
        var (tree, ai) = rig(attack(), new Vector3(0f, 0f, 3f));
        Frames(5);
        Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);

        // The target stands behind, out of the sight sector: the attack waits until the combo is broken.
        (tree, ai) = rig(attack(), new Vector3(0f, 0f, -3f));
        Frames(10);
        Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
        // The cancel event breaks the wait, and the attack then ends in success, not failure.
        tree.SendEvent("IsActionSkillCancel");
        Frames(5);
        Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);

        (tree, ai) = rig(attack(), new Vector3(0f, 0f, -3f));
        Frames(10);
        // Losing the target while waiting also ends the attack in success.
        ai.Values["IsTargeting"] = false;
        Frames(5);
        Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
    }

    [Fact]
    public void ObserveAndEscapeRunTheirFramesThenTheTargetIsDropped()
    {
        // Observe runs 20 frames and escape 20, then the target is dropped. That is 40 frames in
        // all, so the sequence still runs at 38 and has finished by 42.
        var (tree, ai) = rig(node(new Sequence(), new ObserveAction { ObserveFrame = 20 }, new EscapeAction { DurationFrame = 20 }, new LostTargetAction()),
            new Vector3(0f, 0f, 3f));
        Frames(38);
        Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
        Frames(4);
        Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
        Assert.Contains("ClearTarget", ai.Calls);
        Assert.False((bool)ai.Values["IsTargeting"]);
    }

    [Fact]
    public void StatusSelectorRunsTheChildOfTheFirstActiveStatus()
    {
        // Statuses are checked in list order, and the first active one picks the child at the same
        // index: Knockdown runs ResetTargetAction and Stun runs LostTargetAction.
        Task selector() => node(new FigureStatusSelector { StatusStatus = new List<FigureStatus> { FigureStatus.Knockdown, FigureStatus.Stun } },
            new ResetTargetAction(), new LostTargetAction());
        var (tree, ai) = rig(selector(), Vector3.forward);
        ai.Statuses.Add(FigureStatus.Stun);
        Frames(1);
        Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
        Assert.Equal(new[] { "ClearTarget" }, ai.Calls);

        (tree, ai) = rig(selector(), Vector3.forward);
        // With both statuses active, Knockdown comes first. The reset runs and passes on the
        // attacker id 7 from the tree variable.
        ai.Statuses.Add(FigureStatus.Knockdown);
        ai.Statuses.Add(FigureStatus.Stun);
        tree.SetVariableValue("AttackerId", 7);
        Frames(1);
        Assert.Equal(new[] { "UpdateTargetForOneTime 7" }, ai.Calls);

        // No listed status active: no child runs.
        (tree, ai) = rig(selector(), Vector3.forward);
        Frames(1);
        Assert.Equal(TaskStatus.Failure, tree.ExecutionStatus);
        Assert.Empty(ai.Calls);
    }

    [Fact]
    public void SetTargetSeesAheadOrAroundBySeeMode()
    {
        // The other character stands 5 behind: out of the 120 degree sight, within the 12 around.
        var (tree, ai) = rig(new SetTargetAction { SeeMode = SetTargetAction.SeeModes.SawClosest }, new Vector3(0f, 0f, -5f));
        ai.Values["IsSawTarget"] = true;
        Frames(1);
        // SawClosest passes 0 in both calls, and the task succeeds while the fake still reports a
        // target.
        Assert.Equal(new[] { "IsSawTarget 0", "UpdateSawClosestTarget 0" }, ai.Calls);
        Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);

        (tree, ai) = rig(new SetTargetAction { SeeMode = SetTargetAction.SeeModes.AroundClosest }, new Vector3(0f, 0f, -5f));
        ai.Values["IsSawTarget"] = true;
        // With IsTargeting false after the update, the same lookup ends in failure, so the outcome
        // follows what the view model reports.
        ai.Values["IsTargeting"] = false;
        Frames(1);
        Assert.Equal(new[] { "IsSawTarget 1", "UpdateAroundClosestTarget 1" }, ai.Calls);
        Assert.Equal(TaskStatus.Failure, tree.ExecutionStatus);
    }

    [Fact]
    public void EventsAbortTheRunningBranchAndKeyZeroIsAlphaZero()
    {
        // Two guarded sequences with lower-priority aborts sit above a 600-frame seek on a target
        // 10 away. The seek is therefore the running branch when an event arrives, and the event's
        // branch takes it over.
        Task root() => node(new Selector(),
            node(new Sequence { AbortType = AbortType.LowerPriority }, new HasReceivedEvent { eventName = "IsTakeDamage" }, new ResetTargetAction()),
            node(new Sequence { AbortType = AbortType.LowerPriority }, new HasReceivedEvent { eventName = "key0" }, new LostTargetAction()),
            new SeekAction { SeekDurationFrame = 600 });
        var (tree, ai) = rig(root(), new Vector3(0f, 0f, 10f));
        Frames(5);
        // AttackerId is set before the event so that ResetTargetAction passes on 7.
        tree.SetVariableValue("AttackerId", 7);
        tree.SendEvent("IsTakeDamage");
        Frames(1);
        Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
        Assert.Contains("UpdateTargetForOneTime 7", ai.Calls);

        (tree, ai) = rig(root(), new Vector3(0f, 0f, 10f));
        Frames(5);
        // The debug control figure id is set to 0 before Alpha0 is held for two frames. The key0
        // branch then fires, and its ClearTarget is the only call.
        GameManager.DebugControlFigureId = 0;
        Input.SetKey(KeyCode.Alpha0, true);
        Frames(2);
        Input.SetKey(KeyCode.Alpha0, false);
        Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
        Assert.Equal(new[] { "ClearTarget" }, ai.Calls);
    }

    [Fact]
    public void ObserveRandomDistanceSpreadsOverItsBand()
    {
        // A distance of 5 with a space of 1 gives the band 4 to 6.
        var pattern = new Master.AiThinkingPatternTable { ObserveDistance = 5f, ObserveSpace = 1f };
        var rolls = Enumerable.Range(0, 200).Select(_ => pattern.ObserveRandomDistance).ToList();
        Assert.All(rolls, r => Assert.InRange(r, 4f, 6f));
        // Of 200 rolls, 60 to 140 below 5 is a loose check that both halves of the band are used.
        Assert.InRange(rolls.Count(r => r < 5f), 60, 140);
    }
}
