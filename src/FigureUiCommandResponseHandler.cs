/*
 * Base for per-figure UI components. The view model arrives by injection; Init creates the message
 * receiver and then calls afterInit; SetupSubscribe is a separate hook for handlers.
 */
using UnityEngine;
using Zenject;


public abstract class FigureUiCommandResponseHandler : MonoBehaviour, ISubscribeComponent
{
    [Inject]
    protected IFigureViewModel figureViewModel_;

    protected AsyncMessageReceiver asyncMessageReceiver_;

    public void Init()
    {
        asyncMessageReceiver_ = new AsyncMessageReceiver(this);
        afterInit();
    }

    public virtual void SetupSubscribe()
    {
    }

    protected virtual void afterInit()
    {
    }
}
