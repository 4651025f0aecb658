/*
 * Lets a Behavior Designer tree react to the figure. Command responses and target updates become
 * tree events, and Init loads the tree asset, seeds its variables and then enables it. The
 * debug-controlled figure also sends number-key events.
 */
using BehaviorDesigner.Runtime;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.AI;
using Zenject;

[RequireComponent(typeof(BehaviorTree))]
[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(AiActionInput))]
public class CharacterAi : CharacterCommandResponseHandler
{
    /// <summary>
    /// Tree variable name under which Init stores this component.
    /// </summary>
    public const string Name = "InitCharacterAi";
    public IAiThinkingViewModel AiThinkingViewModel => aiThinkingViewModel_;
    public Master.AiThinkingPatternTable AiThinking => figureBase_.FigureTemplate.AiThinking;
    public NavMeshAgent NavMeshAgent => character_.NavMeshAgent;
    public AiActionInput AiActionInput { get; private set; }
    [Inject] IAiThinkingViewModel aiThinkingViewModel_;
    [Inject] Toybox toybox_;

    BehaviorTree behaviorTree_;
    public IFigureBase Target => targetFigureBase_;


    protected override void afterInit()
    {
        behaviorTree_ = GetComponent<BehaviorTree>();
        // The subscription ends with this GameObject.
        figureViewModel_.OnUpdateTarget.Subscribe(onUpdateTarget).AddTo(gameObject);
    }

    private void onUpdateTarget(Command.UpdateTargetResponse res)
    {
        behaviorTree_.SendEvent("IsUpdateTarget");
    }

    protected override void onActionSkillCancel()
    {
        behaviorTree_.SendEvent("IsActionSkillCancel");
    }

    protected override void onChanceStart(Command.ChanceStartResponse res)
    {
        behaviorTree_.SendEvent("IsChanceStart");
    }

    protected override void onTakeDamage(Command.TakeDamageResponse res)
    {
        behaviorTree_.SendEvent("IsTakeDamage");
        // Records who hit this figure for the tree to read.
        behaviorTree_.SetVariableValue("AttackerId", res.OwnerFigureId);
    }

    public async UniTaskVoid Init(string treeName)
    {
        AiActionInput = GetComponent<AiActionInput>();
        // The tree stays disabled until the asset has loaded; the variables below are written
        // before EnableBehavior so the tree starts with them.
        behaviorTree_.ExternalBehavior = await toybox_.LoadBehaviorTree(treeName);
        behaviorTree_.SetVariableValue(CharacterAi.Name, this);
        behaviorTree_.SetVariableValue("InitCloseDistance", AiThinkingViewModel.AiThinking.CloseDistance);
        behaviorTree_.SetVariableValue("InitAttackableDistance", AiThinkingViewModel.AiThinking.AttackableDistance);
        behaviorTree_.SetVariableValue("InitLostTargetDistance", AiThinkingViewModel.AiThinking.LostTargetDistance);
        behaviorTree_.SetVariableValue("InitWalkToTargetDistance", AiThinkingViewModel.AiThinking.WalkToTargetDistance);
        behaviorTree_.EnableBehavior();
    }

    public void ResetSelfTree()
    {
        // Disabling then enabling restarts the tree.
        behaviorTree_.DisableBehavior();
        behaviorTree_.EnableBehavior();
        Debug.LogWarning("Reset Tree");
    }

    void Update()
    {
        if (!character_.IsSameFigureId(GameManager.DebugControlFigureId)) return;

        const int start = (int)KeyCode.Alpha1;
        for (int i = 0; i < 10; i++)
        {
            // Maps i 0–8 to Alpha1–Alpha9 and i = 9 to Alpha0, and Enum.Parse of the numeric
            // string yields that KeyCode; e.g. i = 3 sends "key4", i = 9 sends "key0".
            var key = i < 9 ? start + i : (int)KeyCode.Alpha0;
            if (Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), key.ToString())))
            {
                behaviorTree_.SendEvent($"key{(i + 1 < 10 ? i + 1 : 0)}");
            }
        }
    }
}

[System.Serializable]
public class SharedCharacterAi : SharedVariable<CharacterAi>
{
    /// <summary>
    /// Wraps a CharacterAi in a new shared variable so it can be assigned where a SharedCharacterAi
    /// is expected.
    /// </summary>
    public static implicit operator SharedCharacterAi(CharacterAi value) { return new SharedCharacterAi {mValue = value}; }
}
