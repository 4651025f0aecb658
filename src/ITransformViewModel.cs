/*
 * Pairs position, velocity and forward with update methods; UpdateVelocity takes only x and z.
 */
using UnityEngine;

public interface ITransformViewModel
{
    public Vector3 Position { get; }

    public void UpdatePosition(Vector3 position);

    public Vector3 Velocity { get; }

    public void UpdateVelocity(float x, float z);

    public Vector3 Forward { get; }

    public void UpdateForward(Vector3 forward);
}
