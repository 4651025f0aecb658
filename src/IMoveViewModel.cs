/// <summary>
/// Adds speeds, run, can-move and on-ground flags to ITransformViewModel; UpdateOnGround is its
/// only method.
/// </summary>
public interface IMoveViewModel : ITransformViewModel
{
    public float CurrentMoveSpeed { get; }

    public float MoveSpeed { get; }
    
    public bool IsRun { get; }

    public bool CanMoving { get; }
    
    public bool OnGround { get; }

    public void UpdateOnGround(bool onGround);
}
