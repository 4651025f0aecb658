/// <summary>
/// マップに置かれたオブジェクト
/// </summary>
public interface IMapObject
{
}
