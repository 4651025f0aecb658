/*
 * TryCreate takes a spawn origin and skill info and returns a bool outcome.
 */
using UnityEngine;

/// <summary>
/// 落下物の抽選と生成
/// </summary>
public interface ICollisionObjectManager
{
    float MaxHeight { get; }
    bool TryCreate(Vector3 origin, SkillEntity.Info skillInfo);
}
