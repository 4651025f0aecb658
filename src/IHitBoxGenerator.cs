/// <summary>
/// 当たり判定を生成するもの
/// </summary>
public interface IHitBoxGenerator
{
}
