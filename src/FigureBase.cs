/*
 * The base of figure views. Dungeon gives each figure its FigureId, and its view model arrives by
 * injection. It exposes the body, centre and named skill colliders. A hit without a collider is
 * turned into a TakeDamageCommand sent through the view model. Hurt colliders are found by tag and
 * switched on or off together.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

/// <summary>
/// フィギュアの見た目側の基底。Dungeon が生成して FigureId を設定する
/// </summary>
public abstract class FigureBase : MonoBehaviour, IFigureBase
{
    /// <summary>
    /// 被弾判定のコライダーのタグ
    /// </summary>
    public const string HurtBoxTag = "HurtBox";

    /// <summary>
    /// 被弾コライダー名の末尾。残りが部位名になる ("Head_Hurt" → "Head")
    /// </summary>
    public const string HurtColliderSuffix = "_Hurt";

    [Inject]
    protected IFigureViewModel figureViewModel_;

    /// <summary>
    /// モデル
    /// </summary>
    [field: SerializeField]
    public GameObject Figure { get; set; }

    [SerializeField]
    private Collider bodyCollider_;

    [SerializeField]
    private Transform modelCenter_;

    /// <summary>
    /// スキルの当たり判定に使うコライダー。名前がスキルデータの Colliders と対応する
    /// </summary>
    [SerializeField]
    private List<Collider> hitColliders_ = new List<Collider>();

    public int FigureId { get; set; }
    public Transform Transform => transform;
    public Collider BodyCollider => bodyCollider_;
    public Transform ModelCenter => modelCenter_;
    /// <summary>
    /// A new dictionary is built on every access, keyed by collider name. Two colliders with the
    /// same name make ToDictionary throw.
    /// </summary>
    public Dictionary<string, Collider> HitColliders => hitColliders_.ToDictionary(c => c.name);
    /// <summary>
    /// GetComponent is called on every access and returns null when no Rigidbody is attached.
    /// </summary>
    public Rigidbody Rigidbody => GetComponent<Rigidbody>();
    /// <summary>
    /// Both properties read the injected view model, so they work only after injection.
    /// </summary>
    public Master.FigureTemplate FigureTemplate => figureViewModel_.Template;
    public bool IsPlayer => figureViewModel_.IsPlayer;

    public bool IsSameFigureId(int figureId) => figureId == FigureId;

    /// <summary>
    /// コライダーを介さずにスキルが当たった時、このフィギュアへのダメージにする
    /// </summary>
    public void DirectHitSkill(SkillEntity.Info skillInfo)
    {
        // The target id is taken from skillInfo, not from this figure's FigureId. All positions
        // are converted to the Quabetro vector type.
        figureViewModel_.Execute(new Command.TakeDamageCommand
        {
            OwnerFigureId = skillInfo.OwnerFigureId,
            TargetFigureId = skillInfo.TargetFigureId,
            ActionSkillId = skillInfo.ActionSkillId,
            InvokerForward = skillInfo.SkillParent.forward.ToQuabetro(),
            OpponentPosition = transform.position.ToQuabetro(),
            InvokerPosition = skillInfo.InvokePosition.ToQuabetro(),
        });
    }

    public void EnableHurtCollider() => setHurtCollider(true);

    public void DisableHurtCollider() => setHurtCollider(false);

    private void setHurtCollider(bool enabled)
    {
        // Inactive children are searched too, so colliders on disabled objects are toggled. Only
        // colliders tagged HurtBox are affected.
        foreach (var collider in GetComponentsInChildren<Collider>(true).Where(c => c.CompareTag(HurtBoxTag)))
        {
            collider.enabled = enabled;
        }
    }
}
