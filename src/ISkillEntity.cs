/// <summary>
/// Exposes a read-only SkillEntity.Info and the name of a hurt collider.
/// </summary>
public interface ISkillEntity
{
    public SkillEntity.Info SkillInfo { get; }
    public string HurtColliderName { get; }
}
