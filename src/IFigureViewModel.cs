/// <summary>
/// フィギュア1体のビューモデル
/// </summary>
public interface IFigureViewModel : IAiThinkingViewModel, IMoveViewModel, IDamageHandleViewModel, IKillingEventViewModel, IFigureStatusViewModel, IFigureBaseViewModel
{
}
