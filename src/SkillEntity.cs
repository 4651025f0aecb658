/*
 * Component on a skill object that reports a hit on a hurt box through the OnHitAction callback in
 * its Info. Awake sets the object's tag and layer, and Setup stores the info and clears the
 * recorded hit, so one more hurt box can report.
 */
using System;
using UnityEngine;

public class SkillEntity : MonoBehaviourEx, ISkillEntity
{
    public const string SkillTag = "ActionSkill";
    public const string SkillLayer = "ActionSkill";
    //-----------------------------------------
    public struct Info
    {
        public int OwnerFigureId;
        public int TargetFigureId;

        //スキルに当たった際の
        public Action<Command.OnHitSkillCommand> OnHitAction;

        //ID
        public string ActionSkillId;
        //生成親
        public Transform SkillParent;

        public Vector3 InvokePosition;
    }

    /// <summary>
    /// A default struct: ids of 0, a null callback and a null parent.
    /// </summary>
    public static SkillEntity.Info EmptyInfo
    {
        get { return new SkillEntity.Info(); }
    }

    public Info SkillInfo { get; set; }

    public string HurtColliderName { get; private set; }

    //-----------------------------------------
    void Awake()
    {
        tag = SkillTag;
        gameObject.SetLayer(SkillLayer, true);
    }

    public void Setup(Info skillInfo)
    {
        SkillInfo = skillInfo;
        HurtColliderName = string.Empty;
    }

    private void OnTriggerEnter(Collider other)
    {
        // HurtColliderName serves as the "already hit" flag, so only the first hurt box after
        // Setup reports. It also reports before Setup, since the name is null then.
        if (other.CompareTag(FigureBase.HurtBoxTag) && string.IsNullOrEmpty(HurtColliderName))
        {
            HurtColliderName = other.name;
            // Reporting is skipped if no callback was set.
            SkillInfo.OnHitAction?.Invoke(new Command.OnHitSkillCommand()
            {
                HitFigureId = AppUtil.GetFigureId(other.transform.root),
                TargetFigureId = SkillInfo.TargetFigureId,
                ActionSkillId = SkillInfo.ActionSkillId
            });
        }
    }
}
