/*
 * Subclasses get the view-side figure as a protected field that Zenject fills by injection, with
 * no constructor involved.
 */
using Zenject;

/// <summary>
/// フィギュアのコマンド結果を受ける。FigureUiCommandResponseHandler に見た目側のフィギュアを加えたもの
/// </summary>
public abstract class FigureCommandResponseHandler : FigureUiCommandResponseHandler
{
    [Inject]
    protected IFigureBase figureBase_;
}
