/*
 * Turns action-skill command responses into hit detection. afterInit wraps each of the figure's
 * hit colliders with a SkillEntity and keeps them disabled. onActionSkill arms the listed entities
 * with a shared skillInfo_, and activeSkill enables the template's colliders and launches any
 * projectile prefab. Colliders go off again when the view model reports IsNextAction or the skill
 * is cancelled. The template is looked up by skillInfo_.ActionSkillId on every access, so it
 * follows the latest response.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using HC.Debug;
using UnityEngine;
using Zenject;

public partial class CharacterAction : CharacterCommandResponseHandler
{
    /// <summary>
    /// Read only in afterInit, so it must be set before a character initialises for its colliders
    /// to get visualizers.
    /// </summary>
    public static bool IsVisualize = false;

    Master.ActionSkillTemplate actionSkill => Game.G.FindActionSkillById(skillInfo_.ActionSkillId, true);
    
    [Inject] Toybox toybox_;

    List<GameObject> actionSkillObjects = new List<GameObject>();
    /**
     * キャラクターのColliderの一覧を保存
     */
    Dictionary<string, ColliderInfo> skillColliders_ = new Dictionary<string, ColliderInfo>();
    
    SkillEntity.Info skillInfo_;
    /// <summary>
    /// Starts as a completed task so cancelRangedActionSkill does nothing before the first launch,
    /// while rangedActionSkillCts_ is still null.
    /// </summary>
    UniTask rangedActionSkillTask_ = UniTask.CompletedTask;
    
    /// <summary>
    /// Set by activeSkill and cleared at the end of onActionSkill, so activeSkill runs at most once
    /// per skill response.
    /// </summary>
    bool isSkillActivated_; // スキル発動中フラグ、重複発動対策
    
    System.Threading.CancellationTokenSource rangedActionSkillCts_;

    protected override void afterInit()
    {
        // Dictionary.Add throws if two hit colliders share a key; SkillEntity components are
        // attached here, and later skills only call Setup on them.
        foreach (var (key, collider) in figureBase_.HitColliders)
        {
            ColliderVisualizer visualizer = null;
            if (IsVisualize)
            {
                visualizer = collider.gameObject.AddComponentSingle<ColliderVisualizer>();
                visualizer.Initialize(ColliderVisualizer.VisualizerColorType.Red, string.Empty, 0);
                visualizer.Invisible();
            }
            var skillEntity = collider.gameObject.AddComponentSingle<SkillEntity>();
            skillColliders_.Add(key,
                new ColliderInfo { Collider = collider, SkillEntity = skillEntity, ColliderVisualizer = visualizer });
        }

        disabledSkillColliders();
    }

    protected override void onActionSkill(Command.ActionSkillResponse res)
    {
        if (res.ActionSkill is null) return;

        skillInfo_ = new SkillEntity.Info
        {
            OwnerFigureId = figureBase_.FigureId,
            TargetFigureId = res.TargetFigureId,
            ActionSkillId = res.ActionSkillId,
            SkillParent = transform,
            InvokePosition = transform.position,
            OnHitAction = figureViewModel_.Execute
        };

        if (res.ActionSkill.Colliders.Count > 0)
        {
            foreach (var colliderName in res.ActionSkill.Colliders)
            {
                // Names with no matching collider are skipped silently here, whereas activeSkill
                // logs them.
                if (skillColliders_.TryGetValue(colliderName, out var colliderInfo))
                {
                    colliderInfo.SkillEntity.Setup(skillInfo_);
                }
            }

            // Waits on FixedUpdate until the view model allows the next action, then ends the
            // weapon effect and disables colliders; destroying the object cancels the wait.
            waitActionFinish(this.GetCancellationTokenOnDestroy()).Forget();
        }

        if (string.IsNullOrEmpty(res.ActionSkill.Prefab))
        {
            // A skill without a prefab stops a projectile from an earlier skill that is still
            // loading.
            cancelRangedActionSkill();
        }

        // HitScope[0] must exist when UseHitScope is set. If the target figure is missing, the
        // method returns here and skips both the projectile launch and the flag reset below.
        if (actionSkill.UseHitScope && actionSkill.HitScope[0].Type == Game.ScopeType.Target)
        {
            if (!dungeon_.TryGetFigure(skillInfo_.TargetFigureId, out var figure)) return;
            figure.DirectHitSkill(skillInfo_);
        }

        // A prefab with no animation launches at once; with an animation, activeSkill performs the
        // launch.
        if (!string.IsNullOrEmpty(res.ActionSkill.Prefab) && string.IsNullOrEmpty(res.ActionSkill.Animation))
        {
            rangedActionSkill();
        }

        isSkillActivated_ = false;
    }

    async UniTaskVoid waitActionFinish(System.Threading.CancellationToken cancellationToken)
    {
        await UniTask.WaitUntil(() => figureViewModel_.IsNextAction, timing: PlayerLoopTiming.FixedUpdate,
            cancellationToken: cancellationToken);
        inactiveSkill();
    }

    void rangedActionSkill() // 飛び道具
    {
        if (!string.IsNullOrEmpty(actionSkill.Prefab))
        {
            // Replaces the previous source, so cancelRangedActionSkill only reaches the newest
            // launch; the link to the destroy token also stops it when this object is destroyed.
            rangedActionSkillCts_?.Dispose();
            rangedActionSkillCts_ =
                System.Threading.CancellationTokenSource.CreateLinkedTokenSource(
                    System.Threading.CancellationToken.None, this.GetCancellationTokenOnDestroy());
            rangedActionSkillTask_ = doRangedActionSkill(rangedActionSkillCts_.Token);
        }
    }

    async UniTask doRangedActionSkill(System.Threading.CancellationToken cancellationToken)
    {
        // The pose is captured before the asynchronous load, so the projectile spawns where the
        // character stood at launch, flattened to y = 0.
        var pos = transform.position;
        var rot = transform.rotation;
        pos.y = 0f;

        var skillObject = await toybox_.CreateActionSkill(actionSkill.Prefab);
        cancellationToken.ThrowIfCancellationRequested();
        skillObject.transform.position = pos;
        skillObject.transform.rotation = rot;
        skillObject.transform.localScale = Vector3.one;
        skillObject.gameObject.SetActive(true);
        skillInfo_.SkillParent = skillObject.transform;
        var skillComponent = skillObject.transform.GetComponentInChildren<ActionSkill>();
        skillComponent.Execute(skillInfo_);
    }

    protected override void onActionSkillCancel()
    {
        cancelRangedActionSkill();
        disabledSkillColliders();
    }

    void cancelRangedActionSkill()
    {
        if (rangedActionSkillTask_.Status != UniTaskStatus.Succeeded) rangedActionSkillCts_.Cancel();
    }

    void disabledSkillColliders()
    {
        foreach (var (_, skillColliderInfo) in skillColliders_)
        {
            skillColliderInfo.Collider.enabled = false;
            skillColliderInfo.VisualizerInvisible();
        }
    }

    void activeSkill()
    {
        // A second call for the same response does nothing, so colliders and the projectile are
        // not started twice.
        if (isSkillActivated_) return;

        if (actionSkill.UseWeaponEffect)
            character_.Weapon?.EffectStart(character_.ModelCenter);

        // Uses the template's collider list, not the response's, to choose what to enable.
        foreach (string colliderName in actionSkill.Colliders)
        {
            if (skillColliders_.TryGetValue(colliderName, out var skillColliderInfo))
            {
                skillColliderInfo.Collider.enabled = true;
                skillColliderInfo.VisualizerVisible();
            }
            else
            {
                Debug.LogError("SkillCollider見つかりません: " + colliderName);
            }
        }

        rangedActionSkill();

        isSkillActivated_ = true;
    }

    void inactiveSkill()
    {
        character_.Weapon?.EffectEnd();
        disabledSkillColliders();
    }

    void activeWeaponEffect()
    {
        if (actionSkill.UseWeaponEffect) character_.Weapon?.EffectStart(character_.ModelCenter);
    }

    void inactiveWeaponEffect()
    {
        character_.Weapon?.EffectEnd();
    }
}

public partial class CharacterAction
{
    /// <summary>
    /// Stored by value in skillColliders_; copies share the same Collider, SkillEntity and
    /// visualizer objects, and ColliderVisualizer stays null when IsVisualize was off.
    /// </summary>
    struct ColliderInfo
    {
        public Collider Collider;
        public SkillEntity SkillEntity;
        public ColliderVisualizer ColliderVisualizer;

        public void VisualizerInvisible()
        {
            ColliderVisualizer?.Invisible();
        }
        
        public void VisualizerVisible()
        {
            ColliderVisualizer?.Visible();
        }
    }
}
