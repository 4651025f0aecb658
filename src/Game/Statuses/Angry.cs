/*
 * Active while the count is at least the count requested.
 */
namespace Game.Statuses {
  public class Angry : FigureStatusBase {
    public override bool IsActive(int currentFrame, int count) {
      return HasCount(count);
    }
  }
}
