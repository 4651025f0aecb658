/*
 * Reports the status as active from the base frame check alone, ignoring count.
 */
namespace Game.Statuses
{
    public class Stun: FigureStatusBase
    {
        public override bool IsActive(int currentFrame, int count)
        {
            return active(currentFrame);
        }
    }
}
