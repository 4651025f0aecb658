/// <summary>
/// 当たり判定の形を実行する
/// </summary>
public interface IHitBox
{
    void Execute(Master.HitBoxInfo param, SkillEntity.Info skillInfo, bool isTest);
}
