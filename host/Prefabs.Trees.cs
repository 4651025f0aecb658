// Stand-in for the engine's own program (host): placeholder behaviour trees by address "AiBehaviorTree/<name>Tree".
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using Quabetro.BehaviorDesigner;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Task = BehaviorDesigner.Runtime.Tasks.Task;

public static partial class Prefabs
{
    /// <summary>
    /// "AiBehaviorTree/&lt;DriverParam&gt;Tree" for each AI name the figure templates give.
    /// </summary>
    static partial void registerTrees()
    {
        foreach (var name in new[] { "Melee" }) Addressables.Register($"AiBehaviorTree/{name}Tree", meleeTree(name, "ClawAttack"));
    }

    /// <summary>
    /// A melee fighter, first matching branch each pass (the tree restarts when it ends):
    /// debug keys key0..key9; hit (IsTakeDamage): break the combo, target the attacker, back off
    /// (longer when knocked down or stunned); IsChanceStart: break the combo and back off; fight: target
    /// the closest opponent in sight, walk into attack reach, attack, observe (sidestep), back off;
    /// IsUpdateTarget (someone was targeted, e.g. by the target sensor, while no fight ran): target the
    /// closest opponent on any side, so the fighter turns to it; patrol: with no opponent in sight,
    /// walk a square of waypoints around where it first patrols. The event branches abort the branches
    /// below them (LowerPriority); the patrol ends itself when an opponent comes into sight (Self).
    /// </summary>
    static ExternalBehavior meleeTree(string name, string attackSkill)
    {
        var tree = ScriptableObject.CreateInstance<ExternalBehavior>();
        tree.name = name + "Tree";
        tree.Variables.Add(new SharedCharacterAi { Name = CharacterAi.Name });
        foreach (var distance in new[] { "InitCloseDistance", "InitAttackableDistance", "InitLostTargetDistance", "InitWalkToTargetDistance" })
            tree.Variables.Add(new SharedFloat { Name = distance });
        tree.Variables.Add(new SharedInt { Name = "AttackerId" });
        tree.Variables.Add(new SharedTransformList { Name = "WayPoints" });
        var close = new SharedFloat { Name = "InitCloseDistance" };

        var root = new Selector();
        for (int key = 0; key < 10; key++) root.AddChild(onEvent("key" + key, keyAction(key, attackSkill, close)));
        root.AddChild(onEvent("IsTakeDamage", new SendAttackBreakedAction(), new ResetTargetAction(),
            node(new Selector(),
                node(new FigureStatusSelector { StatusStatus = new List<Game.FigureStatus> { Game.FigureStatus.Knockdown, Game.FigureStatus.Stun } },
                    new EscapeAction { DurationFrame = 60 }, new ObserveAction { ObserveFrame = 60 }),
                new EscapeAction { DurationFrame = 40 })));
        root.AddChild(onEvent("IsChanceStart", new SendAttackBreakedAction(), new EscapeAction { DurationFrame = 60 }));
        root.AddChild(node(new Sequence(),
            new SetTargetAction { SeeMode = SetTargetAction.SeeModes.SawClosest },
            new SeekAction { SeekDurationFrame = 120, ArriveDistance = new SharedFloat { Name = "InitAttackableDistance" } },
            new SequentialAction { ActionSkillDatas = new[] { new ActionSkillData { ActionSkillId = attackSkill } } },
            new ObserveAction { ObserveFrame = 90 },
            new EscapeAction { DurationFrame = 30 }));
        root.AddChild(onEvent("IsUpdateTarget", new SetTargetAction { SeeMode = SetTargetAction.SeeModes.AroundClosest }));
        root.AddChild(node(new Sequence { AbortType = AbortType.Self },
            new NoOpponentInSight(), new LostTargetAction(), new PlaceWayPoints(),
            new PatrolAction { WayPoints = new SharedTransformList { Name = "WayPoints" }, WayPointPasueDurtion = 1f, ArriveDistance = close }));
        tree.Root = root;
        return tree;
    }

    /// <summary>
    /// The debug keys of the debug-controlled enemy: 1 attack (DebugAttackAction: AI attacks stay
    /// disabled after it until the AiActive key toggles AiActionInput.DisableAttack), 2-5 a step
    /// front/left/right/back, 6 observe, 7 back off, 8 break the combo, 9 drop the target, 0 restart
    /// the tree.
    /// </summary>
    static Task keyAction(int key, string attackSkill, SharedFloat close) => key switch
    {
        1 => new DebugAttackAction { IsForceAttack = true, ActionSkillDatas = new[] { new ActionSkillData { ActionSkillId = attackSkill, ForceFaceToTarget = false } } },
        >= 2 and <= 5 => new MoveToDestinationAction { DestinationDirection = (DestinationDirections)(key - 2), MoveDistance = 3f, ArriveDistance = close },
        6 => new ObserveAction { ObserveFrame = 60 },
        7 => new EscapeAction { DurationFrame = 60 },
        8 => new SendAttackBreakedAction(),
        9 => new LostTargetAction(),
        _ => new RestartSelfBehaviorTree(),
    };

    /// <summary>
    /// A branch run when the tree received the event; it aborts lower branches when the event comes.
    /// </summary>
    static Sequence onEvent(string eventName, params Task[] then) =>
        node(new Sequence { AbortType = AbortType.LowerPriority }, then.Prepend(new HasReceivedEvent { eventName = eventName }).ToArray());

    static T node<T>(T parent, params Task[] children) where T : ParentTask
    {
        foreach (var child in children) parent.AddChild(child);
        return parent;
    }

    /// <summary>
    /// Succeeds while no opponent stands in the AI's sight (SetTargetAction's SawClosest sector).
    /// </summary>
    sealed class NoOpponentInSight : Conditional
    {
        SharedCharacterAi ai_;

        public override void OnAwake() => ai_ = (SharedCharacterAi)Owner.GetVariable(CharacterAi.Name);

        public override TaskStatus OnUpdate()
        {
            var ai = ai_.Value;
            var seen = SetTargetAction.SeenFigures(transform, ai.AiThinking, SetTargetAction.SeeModes.SawClosest);
            return seen.Any(figure => !ai.AiThinkingViewModel.IsSameParty(AppUtil.GetFigureId(figure))) ? TaskStatus.Failure : TaskStatus.Success;
        }
    }

    /// <summary>
    /// Gives the tree's WayPoints, once, a square of four points 3 units around where the figure first
    /// patrols (scene objects, destroyed with the figure).
    /// </summary>
    sealed class PlaceWayPoints : Action
    {
        public override TaskStatus OnUpdate()
        {
            var wayPoints = (SharedTransformList)Owner.GetVariable("WayPoints");
            if (wayPoints.Value.Count > 0) return TaskStatus.Success;
            // On the ground under the figure, which may still be falling from its spawn point.
            var ground = Physics.RaycastAll(transform.position + Vector3.up, Vector3.down, 50f)
                .Where(hit => hit.collider.CompareTag(Map.GroundTag)).Select(hit => hit.point.y).DefaultIfEmpty(transform.position.y).Max();
            var route = new GameObject(gameObject.name + " PatrolRoute");
            gameObject.GetCancellationTokenOnDestroy().Register(() => Object.Destroy(route));
            var points = new List<Transform>();
            foreach (var offset in new[] { Vector3.right, Vector3.forward, Vector3.left, Vector3.back })
            {
                var point = new GameObject("WayPoint" + points.Count).transform;
                point.SetParent(route.transform, false);
                point.position = new Vector3(transform.position.x, ground, transform.position.z) + offset * 3f;
                points.Add(point);
            }
            wayPoints.Value = points;
            return TaskStatus.Success;
        }
    }
}
