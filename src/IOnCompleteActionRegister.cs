/*
 * Declares one method that takes a completion callback as an Action.
 */
using System;

public interface IOnCompleteActionRegister
{
    public void SetOnCompleteAction(Action onCompleteAction);
}
