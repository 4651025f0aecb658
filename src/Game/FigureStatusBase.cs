/*
 * Base for figure statuses. SetInfo supplies the StatusInfo and must come before any other member.
 * SetFrame builds the frame window. Subclasses decide IsActive from the count, from active (window
 * not yet over) or from completed (window over and not reset).
 */
using Master;

namespace Game {
  public abstract class FigureStatusBase {

    private FrameRecord record_;
    private bool reset_;

    protected StatusInfo info_ { get; private set; }

    public void SetInfo(StatusInfo info) => info_ = info;

    public void SetFrame(int currentFrame, int activeFrame) {
      info_.StartFrame = currentFrame;
      info_.ActiveFrame = activeFrame;
      // record_ is null until this first runs, so active, completed and Reset need SetFrame to
      // have been called.
      record_ = new FrameRecord(info_.StartFrame, info_.ActiveFrame);
      reset_ = false;
    }

    public ActionSkillTemplate ReactionSkill => string.IsNullOrEmpty(info_.ReactionSkillId) ? null : G.FindActionSkillById(info_.ReactionSkillId, true);
    public bool HasStatusType(FigureStatus statusType) => statusType == info_.StatusType;
    public void SetReaction(string reactionSkillId) => info_.ReactionSkillId = reactionSkillId;
    public void SetCount(int count = 1) => info_.Count = count;

    public int Count => info_.Count;

    public void AddSubCount(int count = 1) => info_.Count += count;

    public void Reset() {
      info_.Count = 0;
      info_.StartFrame = 0;
      info_.ActiveFrame = 0;
      info_.ReactionSkillId = string.Empty;
      // Leaves a zero window, so active is false; completed stays false until the next SetFrame.
      record_.Reset();
      reset_ = true;
    }

    public bool HasCount(int count = 1) => info_.Count >= count;

    public abstract bool IsActive(int currentFrame, int count);

    protected bool active(int currentFrame) => !record_.HasElapsedFrame(currentFrame);

    /// <summary>
    /// Example: a window starting at frame 100 for 30 frames gives false up to frame 129 and true
    /// from frame 130.
    /// </summary>
    protected bool completed(int currentFrame) => !reset_ && record_.HasElapsedFrame(currentFrame);
  }
}
