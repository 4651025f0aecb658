/*
 * Protocol buffer message holding a status type enum, three int32 counters and a reaction skill id
 * string. MergeFrom parses the fields by tag, and only non-default values are written.
 */
using Google.ProtocolBuffers;
using pb = global::Google.ProtocolBuffers;

namespace Game {
  public sealed class StatusInfo : Google.ProtocolBuffers.Message {
    private static readonly StatusInfo defaultInstance = new StatusInfo();
    public StatusInfo() {
    }

    public static StatusInfo CreateInstance() {
      StatusInfo m = new StatusInfo();
      m.Finish();
      return m;
    }

    public static StatusInfo CreateEmpty() {
      return new StatusInfo();
    }

    public static StatusInfo DefaultInstance {
      get { return defaultInstance; }
    }

    public override void Init() {
    }

    public override void Finish() {
    }

    /// <summary>
    /// WriteTo omits the enum when its integer value is 0, the ints when they are 0 and the string
    /// when it is empty. A field absent from the input keeps its current value, which after
    /// ParseFrom is this initializer.
    /// </summary>
    public global::Game.FigureStatus StatusType = global::Game.FigureStatus.NoneFigureStatus;

    public int Count = 0;

    public int StartFrame = 0;

    public int ActiveFrame = 0;

    public string ReactionSkillId = "";

    public static StatusInfo ParseFrom(byte[] data) {
      StatusInfo message = CreateInstance();
      message.MergeFrom(data);
      return message;
    }

    public static StatusInfo ParseFrom(System.IO.Stream input) {
      StatusInfo message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    public static StatusInfo ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      StatusInfo message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    /// <summary>
    /// Tags 8 to 32 are fields 1 to 4 as varints, with the enum read by ReadEnum. Tag 42 is field 5
    /// with wire type 2, a length-delimited string. End of input or an end-group tag ends the loop,
    /// tag 0 throws, and other tags are skipped.
    /// </summary>
    public override void MergeFrom(pb::CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
            switch (tag) {
                case 0: {
                    throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                    if (pb::WireFormat.IsEndGroupTag(tag)) {
                        return;
                    }
                    
                    input.SkipField();
                    break;
                }
                case 8: {
                    input.ReadEnum(ref StatusType);
                    break;
                }
                case 16: {
                    input.ReadInt32(ref Count);
                    break;
                }
                case 24: {
                    input.ReadInt32(ref StartFrame);
                    break;
                }
                case 32: {
                    input.ReadInt32(ref ActiveFrame);
                    break;
                }
                case 42: {
                    input.ReadString(ref ReactionSkillId);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The enum is tested and written through its integer value, with the enum itself passed
    /// alongside.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if ((int) StatusType != 0) {
        output.WriteEnum(1, (int) StatusType, StatusType);
      }
      if (Count != 0) {
        output.WriteInt32(2, Count);
      }
      if (StartFrame != 0) {
        output.WriteInt32(3, StartFrame);
      }
      if (ActiveFrame != 0) {
        output.WriteInt32(4, ActiveFrame);
      }
      if (ReactionSkillId != "") {
        output.WriteString(5, ReactionSkillId);
      }
    }

    public override int SerializedSize {
      get { return CalcSerializedSize();
      }
    }

    /// <summary>
    /// These checks must stay identical to WriteTo. A string costs a tag byte, a varint length and
    /// its UTF-8 bytes, so an id of "abc" adds 5 bytes, and a Count of 1 adds 2.
    /// </summary>
    private int CalcSerializedSize() {
      int size = 0;
      if ((int) StatusType != 0) {
        size += pb::CodedOutputStream.ComputeEnumSize(1, (int) StatusType);
      }
      if (Count != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Count);
      }
      if (StartFrame != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, StartFrame);
      }
      if (ActiveFrame != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, ActiveFrame);
      }
      if (ReactionSkillId != "") {
        size += pb::CodedOutputStream.ComputeStringSize(5, ReactionSkillId);
      }
      return size;
    }

  }
}
