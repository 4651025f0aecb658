/*
 * Active until the frame window from SetFrame runs out.
 */
namespace Game.Statuses {
  public class Invincible : FigureStatusBase {
    public override bool IsActive(int currentFrame, int count) {
      return active(currentFrame);
    }
  }
}
