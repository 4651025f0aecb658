/*
 * Base for view models that run commands: subclasses publish results with send, and callers filter
 * the one shared stream by message type through getResponseObservable.
 */
using System;
using Google.ProtocolBuffers;
using UniRx;

public abstract class BaseViewModel : ICommandExecuter
{
    private Subject<Message> responseSubject_ = new Subject<Message>();
    protected int frame_ => WorldRule.Frame;

    public abstract void Execute(Message message);

    protected IObservable<T> getResponseObservable<T>() where T : Message
    {
        return responseSubject_.Where(msg => msg is T).Select(msg => msg as T);
    }


    protected void send(Message msg)
    {
        responseSubject_.OnNext(msg);
    }
}
