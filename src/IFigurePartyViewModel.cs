/// <summary>
/// 同じパーティーか判定する
/// </summary>
public interface IFigurePartyViewModel
{
    bool IsSameParty(int figureId);
}
