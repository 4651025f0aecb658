/*
 * Active once its window has ended, unless Reset came after it.
 */
namespace Game.Statuses {
  public class Charge : FigureStatusBase {
    public override bool IsActive(int currentFrame, int count) {
      return completed(currentFrame);
    }
  }
}
