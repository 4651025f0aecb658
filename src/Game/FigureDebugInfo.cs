/*
 * Plain public fields with no logic: four frame numbers, a chain count and a float progress.
 */
namespace Game {
  public class FigureDebugInfo {
    public int EndFrameByAction;
    public int EndFrameByActionRecovery;
    public int EndFrameByNextActionStart;
    public int RemainingActionFrame;
    public int ChainCount;
    public float Progress;
  }
}
