/// <summary>
/// Declares one parameterless method for setting up a component's subscriptions.
/// </summary>
interface ISubscribeComponent
{
    public void SetupSubscribe();
}
