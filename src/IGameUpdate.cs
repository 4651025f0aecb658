/// <summary>
/// 毎フレームの更新を受け取る
/// </summary>
public interface IGameUpdate<TResult, TParam>
{
    TResult UpdateGame(TParam param);
}
