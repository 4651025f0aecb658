/*
 * Tracks a frame window from StartFrame lasting PeriodFrame, with EndFrame as their sum. For a
 * given current frame it reports elapsed, remaining, progress and repeat counts.
 */
using System;

namespace Game {
  public class FrameRecord {
    public int StartFrame { get; private set; }
    public int PeriodFrame { get; private set; }
    public int EndFrame => StartFrame + PeriodFrame;

    public FrameRecord(int startFrame, int periodFrame) {
      Overwrite(startFrame, periodFrame);
    }

    public void Overwrite(int startFrame, int periodFrame) {
      this.StartFrame = startFrame;
      this.PeriodFrame = periodFrame;
      checkOverflow();
    }

    public void UpdateFrame(int startFrame, int periodFrame) {
      // Chains onto the current window if it has not ended. With end 130, a new start of 120
      // becomes 130, while a start of 140 stays 140.
      this.StartFrame = this.EndFrame > startFrame ? EndFrame : startFrame;
      this.PeriodFrame = periodFrame;
      checkOverflow();
    }

    public void Reset() {
      StartFrame = 0;
      PeriodFrame = 0;
    }

    public bool HasElapsedFrame(int currentFrame) => currentFrame >= EndFrame;
    public int RemainingFrame(int currentFrame) => Math.Max(EndFrame - currentFrame, 0);
    public float Progress(int currentFrame) => (float)(currentFrame - StartFrame) / PeriodFrame;
    public int Count(int currentFrame) => PeriodFrame > 0 ? (currentFrame - StartFrame) / PeriodFrame : 0;
    public int ElapsedFrame(int currentFrame) => Math.Max(currentFrame - StartFrame, 0);

    private void checkOverflow() {
      try {
        var _ = checked(this.StartFrame + this.PeriodFrame);
      } catch (OverflowException) {
        // On overflow the period is clamped so that EndFrame equals int.MaxValue.
        PeriodFrame = int.MaxValue - StartFrame;
      }
    }
  }
}
