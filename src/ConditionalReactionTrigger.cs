/*
 * Fires an action skill when a figure's hurt box enters this trigger while that figure has the
 * configured status. A target-scoped skill is applied straight to the entering figure; any other
 * skill has its prefab spawned here and executed, with this object's figure id as the owner.
 */
using System;
using Command;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Zenject;

public class ConditionalReactionTrigger : MonoBehaviour
{
    [Inject] private Toybox toybox_;
    [Inject] private Dungeon dungeon_;
    [Inject] private IDungeonSystem dungeonSystem_;
    
    /// <summary>
    /// Looked up again on every access, so a changed ActionSkillId takes effect on the next
    /// trigger.
    /// </summary>
    private Master.ActionSkillTemplate actionSkill
        => Game.G.FindActionSkillById(ActionSkillId, true);

    public string ActionSkillId;
    public Game.FigureStatus CounterStatus;
    
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag(FigureBase.HurtBoxTag))
        {
            var figureId = AppUtil.GetFigureId(collider.gameObject);
            // Entry alone does nothing; the figure must be in CounterStatus at that moment.
            if (dungeonSystem_.IsStatus(figureId, CounterStatus))
            {
                doActionSkill(figureId, collider.transform).Forget();   
            }
        }
    }

    private async UniTaskVoid doActionSkill(int figureId, Transform target)
    {
        var skillInfo = new SkillEntity.Info
        {
            OwnerFigureId = AppUtil.GetFigureId(gameObject),
            TargetFigureId = figureId,
            ActionSkillId = ActionSkillId,
            SkillParent = transform,
            InvokePosition = transform.position,
        };
        
        //スキル発動
        if (actionSkill.UseHitScope && actionSkill.HitScope[0].Type == Game.ScopeType.Target)
        {
            // Only the first hit scope entry decides this branch, and the return means no prefab
            // is spawned, even when the target figure is not found.
            if (dungeon_.TryGetFigure(skillInfo.TargetFigureId, out IFigureBase figure))
            {
                figure.DirectHitSkill(skillInfo);
            }
            return;
        }

        //各ActionSkillごとの初期化
        var obj = await toybox_.CreateActionSkill(actionSkill.Prefab);
        var pos = transform.position;
        // The spawn point is flattened to ground level, so a trigger at (4, 1.5, 2) places the
        // skill at (4, 0, 2).
        pos.y = 0;
        obj.transform.position = pos;
        obj.transform.rotation = transform.rotation;
        obj.transform.localScale = Vector3.one;
        obj.gameObject.SetActive(true);

        var skillComponent = obj.transform.GetComponentInChildren<ActionSkill>();
        skillComponent.Execute(skillInfo);
    }
}
