/*
 * The view side of a placed figure: transform, model, colliders with HitColliders keyed by string,
 * rigidbody and template, plus calls that apply a skill hit directly and switch its hurt collider
 * on or off.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ワールドに置かれたフィギュアの見た目側
/// </summary>
public interface IFigureBase
{
    Transform Transform { get; }
    int FigureId { get; }
    GameObject Figure { get; }
    Collider BodyCollider { get; }
    Dictionary<string, Collider> HitColliders { get; }
    Master.FigureTemplate FigureTemplate { get; }
    Transform ModelCenter { get; }
    Rigidbody Rigidbody { get; }
    bool IsPlayer { get; }
    bool IsSameFigureId(int figureId);
    void DirectHitSkill(SkillEntity.Info skillInfo);
    void EnableHurtCollider();
    void DisableHurtCollider();
}
