/*
 * Hate toward a figure template is its BaseHate plus an adjustable amount. Update lowers that
 * amount by one each time the template's HateDownFrame window ends.
 */
using Master;

namespace Game {
  public class HateRecord {
    public int figureTemplateId_;
    private int currentHateValue_;
    private FrameRecord record_;

    FigureTemplate template_ => G.FindFigureById(figureTemplateId_, true);

    public HateRecord(int figureTemplateId) {
      figureTemplateId_ = figureTemplateId;
    }
    public int HateValue => template_.BaseHate + currentHateValue_;

    private void startFrameCount(int currentFrame) {
      if (record_ == null) {
        record_ = new FrameRecord(currentFrame, template_.HateDownFrame);
      } else record_.Overwrite(currentFrame, template_.HateDownFrame);
    }

    public void Set(int value) {
      currentHateValue_ = value;
    }

    public void AddSub(int value) {
      currentHateValue_ += value;
    }

    /// <summary>
    /// The first call only starts the window. A zero or negative amount leaves the window expired,
    /// so a later increase is decremented on the very next call.
    /// </summary>
    public void Update(int currentFrame) {
      if (record_ == null) {
        startFrameCount(currentFrame);
      } else if (record_.HasElapsedFrame(currentFrame)) {
        if (currentHateValue_ > 0) {
          currentHateValue_--;
          startFrameCount(currentFrame);
        }
      }
    }
  }
}
