/*
 * Active when the count is one or more; the argument is unused.
 */
namespace Game.Statuses {
  public class DenyMove : FigureStatusBase {
    public override bool IsActive(int currentFrame, int count) {
      return HasCount(1);
    }
  }
}
