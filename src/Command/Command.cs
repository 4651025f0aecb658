/*
 * Defines protocol-buffer messages for game event responses and commands: movement, status
 * changes, effects, knockback, attachment, running, chance windows, life loss and the start and
 * end of a killing event. Each message holds plain public fields. Every class runs the same cycle:
 * ParseFrom builds an instance with CreateInstance and fills it through MergeFrom, which maps each
 * wire tag to one field. WriteTo emits a field only when it differs from its declared default, and
 * CalcSerializedSize adds up the same fields under the same conditions so that SerializedSize
 * matches what WriteTo produces. Each class keeps one static DefaultInstance that all callers
 * share.
 */
using System.IO;
using Google.ProtocolBuffers;
using pb = global::Google.ProtocolBuffers;

namespace Command {
  public sealed partial class MoveSkillEventResponse : Google.ProtocolBuffers.Message {
    /// <summary>
    /// Single shared instance returned by DefaultInstance. Every field is public and writable, so a
    /// change made through it is seen by every other user of DefaultInstance.
    /// </summary>
    private static readonly MoveSkillEventResponse defaultInstance = new MoveSkillEventResponse();

    /// <summary>
    /// Factory used by every ParseFrom overload. It runs Finish before returning; Finish is empty
    /// in this class, so the result currently holds the same field values as CreateEmpty.
    /// </summary>
    public static MoveSkillEventResponse CreateInstance ()
    {
      MoveSkillEventResponse result = new MoveSkillEventResponse();
      result.Finish ();
      return result;
    }

    /// <summary>
    /// Returns a new instance without calling Finish, so all fields keep their declared defaults.
    /// </summary>
    public static MoveSkillEventResponse CreateEmpty ()
    {
      return new MoveSkillEventResponse ();
    }
    public static MoveSkillEventResponse DefaultInstance {
      get { return defaultInstance; }
    }

    // int32 MoveFrame
    public int MoveFrame = 0;
    // float MoveDistance
    public float MoveDistance = 0F;
    // Master.Directions Direction
    public Master.Directions Direction = Master.Directions.Center;
    // float HomingDegree
    public float HomingDegree = 0F;
    // Master.CurveType Curve
    public Master.CurveType Curve = Master.CurveType.Straight;
    // float Height
    public float Height = 0F;
    // int32 InputDirectionFlag
    public int InputDirectionFlag = 0;
    // string Animation
    public string Animation = "";
    /// <summary>
    /// Reinterprets the raw InputDirectionFlag integer as a QuabetroDirection.Directions value with
    /// a plain cast. C# does no range check on enum casts, so a flag that matches no named member
    /// comes back as an unnamed enum value instead of failing.
    /// </summary>
    public QuabetroDirection.Directions InputDirection {
      get{ return (QuabetroDirection.Directions)InputDirectionFlag; }
    }

    /// <summary>
    /// True only for a strictly positive HomingDegree. Both 0 and any negative value mean no
    /// tracking, so 0.5 gives true while -10 gives false.
    /// </summary>
    public bool IsTargetTracking {
      get{ return HomingDegree > 0.0f; }
    }
    /// <summary>
    /// Looks only at Direction and never consults InputDirectionFlag, so this can be true while the
    /// flag is still 0.
    /// </summary>
    public bool IsInputDirection {
      get{ return Direction == Master.Directions.InputDirection; }
    }

    static MoveSkillEventResponse() {
    }

    public override void Init()
    {
    }

    public override void Finish ()
    {
    }
    /// <summary>
    /// Each overload starts from a fresh CreateInstance result, so any field absent from the input
    /// keeps its declared default.
    /// </summary>
    public static MoveSkillEventResponse ParseFrom(byte[] data) { MoveSkillEventResponse result = CreateInstance(); result.MergeFrom(data); return result;}
    public static MoveSkillEventResponse ParseFrom(Stream input) { MoveSkillEventResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    public static MoveSkillEventResponse ParseFrom(CodedInputStream input) { MoveSkillEventResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    /// <summary>
    /// Reads tag/value pairs until the stream reports no more tags, assigning each recognised field
    /// by reference. Fields are never cleared first, so on a populated instance only the fields
    /// present in the input are overwritten, and a field number that appears twice keeps the last
    /// value read.
    /// </summary>
    public override void MergeFrom (CodedInputStream input)
    {
      uint tag = 0;
      // ReadTag stores the next tag in tag and returns false at the end of input, which ends the
      // loop normally.
      while (input.ReadTag (ref tag)) {
      switch (tag) {
        // Field number 0 does not exist in the wire format, so a zero tag is reported as a
        // malformed message instead of being skipped.
        case 0: {
              throw InvalidProtocolBufferException.InvalidTag();
            }
        // Any tag not listed below is skipped, so inputs with extra fields can still be read. This
        // includes a known field number arriving with a different wire type, because the switch
        // matches the whole tag. An end-group tag instead stops parsing, which lets this message
        // be read as a group nested inside another message.
        default: {
              if (WireFormat.IsEndGroupTag(tag)) {
                return ;
              }
              input.SkipField();
              break;
            }
        // A tag is (field number << 3) | wire type, so 8 is field 1 as a varint, matching field 1
        // in WriteTo.
        case 8: {
            input.ReadInt32 (ref MoveFrame);
            break;
          }
        // 21 = (2 << 3) | 5: field 2 as a 4-byte fixed32, the encoding protobuf uses for float.
        case 21: {
            input.ReadFloat (ref MoveDistance);
            break;
          }
        // 24 = (3 << 3) | 0: field 3, an enum carried as a varint.
        case 24: {
            input.ReadEnum (ref Direction);
            break;
          }
        // 37 = (4 << 3) | 5: field 4 as a fixed32 float.
        case 37: {
            input.ReadFloat (ref HomingDegree);
            break;
          }
        // 40 = (5 << 3) | 0: field 5, an enum varint.
        case 40: {
            input.ReadEnum (ref Curve);
            break;
          }
        // 53 = (6 << 3) | 5: field 6 as a fixed32 float.
        case 53: {
            input.ReadFloat (ref Height);
            break;
          }
        // 56 = (7 << 3) | 0: field 7, a varint.
        case 56: {
            input.ReadInt32 (ref InputDirectionFlag);
            break;
          }
        // 66 = (8 << 3) | 2: field 8, length-delimited, so the string is read as a byte length
        // followed by its UTF-8 bytes.
        case 66: {
            input.ReadString (ref Animation);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Writes fields in ascending field-number order and skips each one equal to its declared
    /// default, so a freshly created instance serializes to zero bytes. The field numbers here must
    /// stay in step with the tags in MergeFrom and the checks in CalcSerializedSize.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (MoveFrame != 0) {
        output.WriteInt32(1, MoveFrame);
      }
      // In C#, -0F compares equal to 0F, so negative zero is omitted and reads back as 0. NaN
      // compares unequal and is written.
      if (MoveDistance != 0F) {
        output.WriteFloat(2, MoveDistance);
      }
      // Enums are tested through their integer value, so whichever member has the value 0 is the
      // one that is omitted.
      if ((int)Direction != 0) {
        output.WriteEnum(3, (int) Direction, Direction);
      }
      if (HomingDegree != 0F) {
        output.WriteFloat(4, HomingDegree);
      }
      if ((int)Curve != 0) {
        output.WriteEnum(5, (int) Curve, Curve);
      }
      if (Height != 0F) {
        output.WriteFloat(6, Height);
      }
      if (InputDirectionFlag != 0) {
        output.WriteInt32(7, InputDirectionFlag);
      }
      // Uses ordinal string inequality, so only the exact empty string is omitted; a single space
      // is still written.
      if (Animation != "") {
        output.WriteString(8, Animation);
      }
    }
    /// <summary>
    /// Sums the encoded size of each field under exactly the conditions WriteTo uses. MoveFrame 30
    /// costs 1 tag byte plus 1 varint byte = 2. A value of 300 costs 1 + 2 = 3. A value of -1 costs
    /// 1 + 10 = 11, because a negative int32 is sign-extended to a 64-bit varint. Each nonzero
    /// float costs 1 + 4 = 5.
    /// </summary>
    private int CalcSerializedSize()
    {
      int serialized = 0;
      if (MoveFrame != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(1, MoveFrame);
      }
      if (MoveDistance != 0F) {
        serialized += pb::CodedOutputStream.ComputeFloatSize(2, MoveDistance);
      }
      if ((int)Direction != 0) {
        serialized += pb::CodedOutputStream.ComputeEnumSize(3, (int) Direction);
      }
      if (HomingDegree != 0F) {
        serialized += pb::CodedOutputStream.ComputeFloatSize(4, HomingDegree);
      }
      if ((int)Curve != 0) {
        serialized += pb::CodedOutputStream.ComputeEnumSize(5, (int) Curve);
      }
      if (Height != 0F) {
        serialized += pb::CodedOutputStream.ComputeFloatSize(6, Height);
      }
      if (InputDirectionFlag != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(7, InputDirectionFlag);
      }
      if (Animation != "") {
        serialized += pb::CodedOutputStream.ComputeStringSize(8, Animation);
      }
      return serialized;
    }
    /// <summary>
    /// Recomputed on every read rather than cached, so it always reflects the current field values
    /// but repeats the full walk each time.
    /// </summary>
    public override int SerializedSize {
      get{ return CalcSerializedSize(); }
    }
  }

  public sealed partial class SetStatusEventResponse : Google.ProtocolBuffers.Message {
    private static readonly SetStatusEventResponse defaultInstance = new SetStatusEventResponse();

    public static SetStatusEventResponse CreateInstance ()
    {
      SetStatusEventResponse result = new SetStatusEventResponse();
      result.Finish ();
      return result;
    }

    public static SetStatusEventResponse CreateEmpty ()
    {
      return new SetStatusEventResponse ();
    }
    /// <summary>
    /// Returns the same shared object on every call; ParseFrom never starts from it and builds a
    /// new instance instead.
    /// </summary>
    public static SetStatusEventResponse DefaultInstance {
      get { return defaultInstance; }
    }

    // Game.FigureStatus Status
    public Game.FigureStatus Status = Game.FigureStatus.NoneFigureStatus;
    // bool IsActive
    public bool IsActive = false;
    // int32 ActiveFrame
    public int ActiveFrame = 0;
    // int32 Count
    public int Count = 0;

    static SetStatusEventResponse() {
    }

    public override void Init()
    {
    }

    public override void Finish ()
    {
    }
    public static SetStatusEventResponse ParseFrom(byte[] data) { SetStatusEventResponse result = CreateInstance(); result.MergeFrom(data); return result;}
    public static SetStatusEventResponse ParseFrom(Stream input) { SetStatusEventResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    public static SetStatusEventResponse ParseFrom(CodedInputStream input) { SetStatusEventResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    /// <summary>
    /// Uses the same loop as the other messages. Status arrives on tag 8 (field 1), IsActive on 16
    /// (field 2), ActiveFrame on 24 (field 3) and Count on 32 (field 4), all with wire type 0.
    /// </summary>
    public override void MergeFrom (CodedInputStream input)
    {
      uint tag = 0;
      while (input.ReadTag (ref tag)) {
      switch (tag) {
        case 0: {
              throw InvalidProtocolBufferException.InvalidTag();
            }
        default: {
              // Returning here leaves in place any fields already read, so the caller gets the
              // values gathered up to the end-group marker.
              if (WireFormat.IsEndGroupTag(tag)) {
                return ;
              }
              input.SkipField();
              break;
            }
        case 8: {
            input.ReadEnum (ref Status);
            break;
          }
        case 16: {
            input.ReadBool (ref IsActive);
            break;
          }
        case 24: {
            input.ReadInt32 (ref ActiveFrame);
            break;
          }
        case 32: {
            input.ReadInt32 (ref Count);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Status is written only when its integer value is nonzero and IsActive only when true. An
    /// inactive status with zero frames and zero count therefore produces an empty encoding.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if ((int)Status != 0) {
        output.WriteEnum(1, (int) Status, Status);
      }
      if (IsActive != false) {
        output.WriteBool(2, IsActive);
      }
      if (ActiveFrame != 0) {
        output.WriteInt32(3, ActiveFrame);
      }
      if (Count != 0) {
        output.WriteInt32(4, Count);
      }
    }
    /// <summary>
    /// With IsActive true (1 tag byte + 1 value byte = 2), Count 5 (2) and a Status whose integer
    /// value is 1 (2), the total is 6 bytes.
    /// </summary>
    private int CalcSerializedSize()
    {
      int serialized = 0;
      if ((int)Status != 0) {
        serialized += pb::CodedOutputStream.ComputeEnumSize(1, (int) Status);
      }
      if (IsActive != false) {
        serialized += pb::CodedOutputStream.ComputeBoolSize(2, IsActive);
      }
      if (ActiveFrame != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(3, ActiveFrame);
      }
      if (Count != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(4, Count);
      }
      return serialized;
    }
    public override int SerializedSize {
      get{ return CalcSerializedSize(); }
    }
  }

  public sealed partial class EffectEventResponse : Google.ProtocolBuffers.Message {
    private static readonly EffectEventResponse defaultInstance = new EffectEventResponse();

    public static EffectEventResponse CreateInstance ()
    {
      EffectEventResponse result = new EffectEventResponse();
      result.Finish ();
      return result;
    }

    public static EffectEventResponse CreateEmpty ()
    {
      return new EffectEventResponse ();
    }
    public static EffectEventResponse DefaultInstance {
      get { return defaultInstance; }
    }

    // string EffectName
    public string EffectName = "";
    // int32 DelayFrame
    public int DelayFrame = 0;
    // bool SyncAnimation
    public bool SyncAnimation = false;
    // string PartsName
    public string PartsName = "";
    // bool IsStick
    public bool IsStick = false;

    static EffectEventResponse() {
    }

    public override void Init()
    {
    }

    public override void Finish ()
    {
    }
    public static EffectEventResponse ParseFrom(byte[] data) { EffectEventResponse result = CreateInstance(); result.MergeFrom(data); return result;}
    public static EffectEventResponse ParseFrom(Stream input) { EffectEventResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    public static EffectEventResponse ParseFrom(CodedInputStream input) { EffectEventResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    /// <summary>
    /// Both strings are length-delimited: 10 = (1 &lt;&lt; 3) | 2 for EffectName and 34 = (4
    /// &lt;&lt; 3) | 2 for PartsName. DelayFrame and the two bool flags are varints on tags 16, 24
    /// and 40.
    /// </summary>
    public override void MergeFrom (CodedInputStream input)
    {
      uint tag = 0;
      while (input.ReadTag (ref tag)) {
      switch (tag) {
        case 0: {
              throw InvalidProtocolBufferException.InvalidTag();
            }
        default: {
              if (WireFormat.IsEndGroupTag(tag)) {
                return ;
              }
              input.SkipField();
              break;
            }
        case 10: {
            input.ReadString (ref EffectName);
            break;
          }
        case 16: {
            input.ReadInt32 (ref DelayFrame);
            break;
          }
        case 24: {
            input.ReadBool (ref SyncAnimation);
            break;
          }
        case 34: {
            input.ReadString (ref PartsName);
            break;
          }
        case 40: {
            input.ReadBool (ref IsStick);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Empty names and false flags are omitted, so an effect with only EffectName set writes just
    /// field 1.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (EffectName != "") {
        output.WriteString(1, EffectName);
      }
      if (DelayFrame != 0) {
        output.WriteInt32(2, DelayFrame);
      }
      if (SyncAnimation != false) {
        output.WriteBool(3, SyncAnimation);
      }
      if (PartsName != "") {
        output.WriteString(4, PartsName);
      }
      if (IsStick != false) {
        output.WriteBool(5, IsStick);
      }
    }
    /// <summary>
    /// EffectName "ab" costs 1 tag byte + 1 length byte + 2 UTF-8 bytes = 4. Adding SyncAnimation
    /// true adds 2, for a total of 6. A string's cost follows its UTF-8 byte count, not its
    /// character count.
    /// </summary>
    private int CalcSerializedSize()
    {
      int serialized = 0;
      if (EffectName != "") {
        serialized += pb::CodedOutputStream.ComputeStringSize(1, EffectName);
      }
      if (DelayFrame != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(2, DelayFrame);
      }
      if (SyncAnimation != false) {
        serialized += pb::CodedOutputStream.ComputeBoolSize(3, SyncAnimation);
      }
      if (PartsName != "") {
        serialized += pb::CodedOutputStream.ComputeStringSize(4, PartsName);
      }
      if (IsStick != false) {
        serialized += pb::CodedOutputStream.ComputeBoolSize(5, IsStick);
      }
      return serialized;
    }
    public override int SerializedSize {
      get{ return CalcSerializedSize(); }
    }
  }

  public sealed partial class KnockbackEventResponse : Google.ProtocolBuffers.Message {
    private static readonly KnockbackEventResponse defaultInstance = new KnockbackEventResponse();

    public static KnockbackEventResponse CreateInstance ()
    {
      KnockbackEventResponse result = new KnockbackEventResponse();
      result.Finish ();
      return result;
    }

    public static KnockbackEventResponse CreateEmpty ()
    {
      return new KnockbackEventResponse ();
    }
    public static KnockbackEventResponse DefaultInstance {
      get { return defaultInstance; }
    }

    /// <summary>
    /// Computed again on every read by passing KnockbackInfoId and KnockbackStatus to
    /// Game.G.FindFigureKnockbackInfoByIdAndStatus. Nothing is cached, so changing either field
    /// changes the result of the next read. The property is not part of the wire format.
    /// </summary>
    public Master.FigureKnockbackInfo KnockbackData {
        get{ return Game.G.FindFigureKnockbackInfoByIdAndStatus(this.KnockbackInfoId, this.KnockbackStatus); }
    }
    // Game.QuabetroVector3 AttackerPosition
    public Game.QuabetroVector3 AttackerPosition = new Game.QuabetroVector3();
    // Game.QuabetroVector3 OpponentPosition
    public Game.QuabetroVector3 OpponentPosition = new Game.QuabetroVector3();
    // int32 KnockbackFrame
    public int KnockbackFrame = 0;
    // Game.KnockbackStatus KnockbackStatus
    public Game.KnockbackStatus KnockbackStatus = Game.KnockbackStatus.NoneKnockbackStatus;
    // string KnockbackInfoId
    public string KnockbackInfoId = "";

    static KnockbackEventResponse() {
    }

    public override void Init()
    {
    }

    public override void Finish ()
    {
    }
    public static KnockbackEventResponse ParseFrom(byte[] data) { KnockbackEventResponse result = CreateInstance(); result.MergeFrom(data); return result;}
    public static KnockbackEventResponse ParseFrom(Stream input) { KnockbackEventResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    public static KnockbackEventResponse ParseFrom(CodedInputStream input) { KnockbackEventResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    /// <summary>
    /// Two nested messages arrive first, then the frame count, status and id. Unknown tags are
    /// skipped as in the other messages.
    /// </summary>
    public override void MergeFrom (CodedInputStream input)
    {
      uint tag = 0;
      while (input.ReadTag (ref tag)) {
      switch (tag) {
        case 0: {
              throw InvalidProtocolBufferException.InvalidTag();
            }
        default: {
              if (WireFormat.IsEndGroupTag(tag)) {
                return ;
              }
              input.SkipField();
              break;
            }
        // 10 = (1 << 3) | 2: a nested message. ReadMessage fills the QuabetroVector3 already held
        // in AttackerPosition instead of assigning a new one, so it relies on the field
        // initializer having created that object.
        case 10: {
            input.ReadMessage(AttackerPosition);
            break;
          }
        // 18 = (2 << 3) | 2: read the same way into the existing OpponentPosition object.
        case 18: {
            input.ReadMessage(OpponentPosition);
            break;
          }
        case 24: {
            input.ReadInt32 (ref KnockbackFrame);
            break;
          }
        case 32: {
            input.ReadEnum (ref KnockbackStatus);
            break;
          }
        // 42 = (5 << 3) | 2: the id string that KnockbackData uses for its lookup.
        case 42: {
            input.ReadString (ref KnockbackInfoId);
            break;
          }
        }
      }
    }

    /// <summary>
    /// The position messages are checked only for null, not for default contents. Both are created
    /// by their initializers, so fields 1 and 2 are written even when the vectors hold default
    /// values.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (AttackerPosition != null) {
        output.WriteMessage(1, AttackerPosition);
      }
      if (OpponentPosition != null) {
        output.WriteMessage(2, OpponentPosition);
      }
      if (KnockbackFrame != 0) {
        output.WriteInt32(3, KnockbackFrame);
      }
      if ((int)KnockbackStatus != 0) {
        output.WriteEnum(4, (int) KnockbackStatus, KnockbackStatus);
      }
      if (KnockbackInfoId != "") {
        output.WriteString(5, KnockbackInfoId);
      }
    }
    /// <summary>
    /// Each nested position costs its tag byte, a length varint and the vector's own encoded size.
    /// A vector that encodes to 0 bytes still adds 2 here, matching what WriteTo emits.
    /// </summary>
    private int CalcSerializedSize()
    {
      int serialized = 0;
      if (AttackerPosition != null) {
        serialized += pb::CodedOutputStream.ComputeMessageSize(1, AttackerPosition);
      }
      if (OpponentPosition != null) {
        serialized += pb::CodedOutputStream.ComputeMessageSize(2, OpponentPosition);
      }
      if (KnockbackFrame != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(3, KnockbackFrame);
      }
      if ((int)KnockbackStatus != 0) {
        serialized += pb::CodedOutputStream.ComputeEnumSize(4, (int) KnockbackStatus);
      }
      if (KnockbackInfoId != "") {
        serialized += pb::CodedOutputStream.ComputeStringSize(5, KnockbackInfoId);
      }
      return serialized;
    }
    public override int SerializedSize {
      get{ return CalcSerializedSize(); }
    }
  }

  public sealed partial class AttachMoveEventResponse : Google.ProtocolBuffers.Message {
    private static readonly AttachMoveEventResponse defaultInstance = new AttachMoveEventResponse();

    public static AttachMoveEventResponse CreateInstance ()
    {
      AttachMoveEventResponse result = new AttachMoveEventResponse();
      result.Finish ();
      return result;
    }

    public static AttachMoveEventResponse CreateEmpty ()
    {
      return new AttachMoveEventResponse ();
    }
    public static AttachMoveEventResponse DefaultInstance {
      get { return defaultInstance; }
    }

    // int32 AttachFigureId
    public int AttachFigureId = 0;

    static AttachMoveEventResponse() {
    }

    public override void Init()
    {
    }

    public override void Finish ()
    {
    }
    public static AttachMoveEventResponse ParseFrom(byte[] data) { AttachMoveEventResponse result = CreateInstance(); result.MergeFrom(data); return result;}
    public static AttachMoveEventResponse ParseFrom(Stream input) { AttachMoveEventResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    public static AttachMoveEventResponse ParseFrom(CodedInputStream input) { AttachMoveEventResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    /// <summary>
    /// Reads only tag 8 (field 1, varint) into AttachFigureId and skips everything else.
    /// </summary>
    public override void MergeFrom (CodedInputStream input)
    {
      uint tag = 0;
      while (input.ReadTag (ref tag)) {
      switch (tag) {
        case 0: {
              throw InvalidProtocolBufferException.InvalidTag();
            }
        default: {
              if (WireFormat.IsEndGroupTag(tag)) {
                return ;
              }
              input.SkipField();
              break;
            }
        case 8: {
            input.ReadInt32 (ref AttachFigureId);
            break;
          }
        }
      }
    }

    /// <summary>
    /// An AttachFigureId of 0 is not written, so when read back it cannot be told apart from an
    /// absent field.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (AttachFigureId != 0) {
        output.WriteInt32(1, AttachFigureId);
      }
    }
    /// <summary>
    /// Id 1 costs 2 bytes, while id 128 costs 3, because varints carry 7 bits per byte.
    /// </summary>
    private int CalcSerializedSize()
    {
      int serialized = 0;
      if (AttachFigureId != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(1, AttachFigureId);
      }
      return serialized;
    }
    public override int SerializedSize {
      get{ return CalcSerializedSize(); }
    }
  }

  public sealed partial class RunCommand : Google.ProtocolBuffers.Message {
    private static readonly RunCommand defaultInstance = new RunCommand();

    public static RunCommand CreateInstance ()
    {
      RunCommand result = new RunCommand();
      result.Finish ();
      return result;
    }

    public static RunCommand CreateEmpty ()
    {
      return new RunCommand ();
    }
    public static RunCommand DefaultInstance {
      get { return defaultInstance; }
    }

    // bool IsRun
    public bool IsRun = false;

    static RunCommand() {
    }

    public override void Init()
    {
    }

    public override void Finish ()
    {
    }
    public static RunCommand ParseFrom(byte[] data) { RunCommand result = CreateInstance(); result.MergeFrom(data); return result;}
    public static RunCommand ParseFrom(Stream input) { RunCommand result = CreateInstance(); result.MergeFrom(input); return result;}
    public static RunCommand ParseFrom(CodedInputStream input) { RunCommand result = CreateInstance(); result.MergeFrom(input); return result;}
    /// <summary>
    /// Tag 8 carries IsRun as a varint bool on field 1.
    /// </summary>
    public override void MergeFrom (CodedInputStream input)
    {
      uint tag = 0;
      while (input.ReadTag (ref tag)) {
      switch (tag) {
        case 0: {
              throw InvalidProtocolBufferException.InvalidTag();
            }
        default: {
              if (WireFormat.IsEndGroupTag(tag)) {
                return ;
              }
              input.SkipField();
              break;
            }
        case 8: {
            input.ReadBool (ref IsRun);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Only true is written. IsRun false serializes to zero bytes and parses back as false, because
    /// ParseFrom starts from a default instance.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (IsRun != false) {
        output.WriteBool(1, IsRun);
      }
    }
    /// <summary>
    /// The size is 2 when IsRun is true (1 tag byte + 1 value byte), otherwise 0.
    /// </summary>
    private int CalcSerializedSize()
    {
      int serialized = 0;
      if (IsRun != false) {
        serialized += pb::CodedOutputStream.ComputeBoolSize(1, IsRun);
      }
      return serialized;
    }
    public override int SerializedSize {
      get{ return CalcSerializedSize(); }
    }
  }

  public sealed partial class ChanceStartResponse : Google.ProtocolBuffers.Message {
    private static readonly ChanceStartResponse defaultInstance = new ChanceStartResponse();

    public static ChanceStartResponse CreateInstance ()
    {
      ChanceStartResponse result = new ChanceStartResponse();
      result.Finish ();
      return result;
    }

    public static ChanceStartResponse CreateEmpty ()
    {
      return new ChanceStartResponse ();
    }
    public static ChanceStartResponse DefaultInstance {
      get { return defaultInstance; }
    }

    // int32 ChanceFrame
    public int ChanceFrame = 0;

    static ChanceStartResponse() {
    }

    public override void Init()
    {
    }

    public override void Finish ()
    {
    }
    public static ChanceStartResponse ParseFrom(byte[] data) { ChanceStartResponse result = CreateInstance(); result.MergeFrom(data); return result;}
    public static ChanceStartResponse ParseFrom(Stream input) { ChanceStartResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    public static ChanceStartResponse ParseFrom(CodedInputStream input) { ChanceStartResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    /// <summary>
    /// ChanceFrame arrives on tag 8 (field 1, varint); all other tags are skipped.
    /// </summary>
    public override void MergeFrom (CodedInputStream input)
    {
      uint tag = 0;
      while (input.ReadTag (ref tag)) {
      switch (tag) {
        case 0: {
              throw InvalidProtocolBufferException.InvalidTag();
            }
        default: {
              if (WireFormat.IsEndGroupTag(tag)) {
                return ;
              }
              input.SkipField();
              break;
            }
        case 8: {
            input.ReadInt32 (ref ChanceFrame);
            break;
          }
        }
      }
    }

    /// <summary>
    /// A ChanceFrame of 0 is omitted. A negative value is still written and costs 11 bytes under
    /// CalcSerializedSize.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (ChanceFrame != 0) {
        output.WriteInt32(1, ChanceFrame);
      }
    }
    private int CalcSerializedSize()
    {
      int serialized = 0;
      // A ChanceFrame of 60 fits one varint byte, giving 2 bytes in all.
      if (ChanceFrame != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(1, ChanceFrame);
      }
      return serialized;
    }
    public override int SerializedSize {
      get{ return CalcSerializedSize(); }
    }
  }

  public sealed partial class LoseLifeResponse : Google.ProtocolBuffers.Message {
    private static readonly LoseLifeResponse defaultInstance = new LoseLifeResponse();

    public static LoseLifeResponse CreateInstance ()
    {
      LoseLifeResponse result = new LoseLifeResponse();
      result.Finish ();
      return result;
    }

    public static LoseLifeResponse CreateEmpty ()
    {
      return new LoseLifeResponse ();
    }
    public static LoseLifeResponse DefaultInstance {
      get { return defaultInstance; }
    }

    // int32 LoseLifeNum
    public int LoseLifeNum = 0;

    static LoseLifeResponse() {
    }

    public override void Init()
    {
    }

    public override void Finish ()
    {
    }
    public static LoseLifeResponse ParseFrom(byte[] data) { LoseLifeResponse result = CreateInstance(); result.MergeFrom(data); return result;}
    public static LoseLifeResponse ParseFrom(Stream input) { LoseLifeResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    public static LoseLifeResponse ParseFrom(CodedInputStream input) { LoseLifeResponse result = CreateInstance(); result.MergeFrom(input); return result;}
    /// <summary>
    /// LoseLifeNum arrives on tag 8 (field 1, varint). Since fields are never reset, a second tag 8
    /// in the same input replaces the first value rather than adding to it.
    /// </summary>
    public override void MergeFrom (CodedInputStream input)
    {
      uint tag = 0;
      while (input.ReadTag (ref tag)) {
      switch (tag) {
        case 0: {
              throw InvalidProtocolBufferException.InvalidTag();
            }
        default: {
              if (WireFormat.IsEndGroupTag(tag)) {
                return ;
              }
              input.SkipField();
              break;
            }
        case 8: {
            input.ReadInt32 (ref LoseLifeNum);
            break;
          }
        }
      }
    }

    /// <summary>
    /// A LoseLifeNum of 0 writes nothing, so the encoded message is empty.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (LoseLifeNum != 0) {
        output.WriteInt32(1, LoseLifeNum);
      }
    }
    private int CalcSerializedSize()
    {
      int serialized = 0;
      // LoseLifeNum 1 costs 2 bytes; a negative count costs 11.
      if (LoseLifeNum != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(1, LoseLifeNum);
      }
      return serialized;
    }
    public override int SerializedSize {
      get{ return CalcSerializedSize(); }
    }
  }

  public sealed partial class KillingEventStartCommand : Google.ProtocolBuffers.Message {
    private static readonly KillingEventStartCommand defaultInstance = new KillingEventStartCommand();

    public static KillingEventStartCommand CreateInstance ()
    {
      KillingEventStartCommand result = new KillingEventStartCommand();
      result.Finish ();
      return result;
    }

    public static KillingEventStartCommand CreateEmpty ()
    {
      return new KillingEventStartCommand ();
    }
    public static KillingEventStartCommand DefaultInstance {
      get { return defaultInstance; }
    }

    // int32 OwnerFigureId
    public int OwnerFigureId = 0;
    // int32 TargetFigureId
    public int TargetFigureId = 0;

    static KillingEventStartCommand() {
    }

    public override void Init()
    {
    }

    public override void Finish ()
    {
    }
    public static KillingEventStartCommand ParseFrom(byte[] data) { KillingEventStartCommand result = CreateInstance(); result.MergeFrom(data); return result;}
    public static KillingEventStartCommand ParseFrom(Stream input) { KillingEventStartCommand result = CreateInstance(); result.MergeFrom(input); return result;}
    public static KillingEventStartCommand ParseFrom(CodedInputStream input) { KillingEventStartCommand result = CreateInstance(); result.MergeFrom(input); return result;}
    /// <summary>
    /// OwnerFigureId arrives on tag 8 (field 1) and TargetFigureId on tag 16 (field 2), both
    /// varints. This is the same layout as KillingEventEndCommand, so bytes from one parse into the
    /// other without error.
    /// </summary>
    public override void MergeFrom (CodedInputStream input)
    {
      uint tag = 0;
      while (input.ReadTag (ref tag)) {
      switch (tag) {
        case 0: {
              throw InvalidProtocolBufferException.InvalidTag();
            }
        default: {
              if (WireFormat.IsEndGroupTag(tag)) {
                return ;
              }
              input.SkipField();
              break;
            }
        case 8: {
            input.ReadInt32 (ref OwnerFigureId);
            break;
          }
        case 16: {
            input.ReadInt32 (ref TargetFigureId);
            break;
          }
        }
      }
    }

    /// <summary>
    /// A figure id of 0 is omitted, so an encoding with only TargetFigureId set starts directly
    /// with tag 16.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (OwnerFigureId != 0) {
        output.WriteInt32(1, OwnerFigureId);
      }
      if (TargetFigureId != 0) {
        output.WriteInt32(2, TargetFigureId);
      }
    }
    /// <summary>
    /// Owner 3 and target 200 give 2 + 3 = 5 bytes.
    /// </summary>
    private int CalcSerializedSize()
    {
      int serialized = 0;
      if (OwnerFigureId != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(1, OwnerFigureId);
      }
      if (TargetFigureId != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(2, TargetFigureId);
      }
      return serialized;
    }
    public override int SerializedSize {
      get{ return CalcSerializedSize(); }
    }
  }

  public sealed partial class KillingEventEndCommand : Google.ProtocolBuffers.Message {
    private static readonly KillingEventEndCommand defaultInstance = new KillingEventEndCommand();

    public static KillingEventEndCommand CreateInstance ()
    {
      KillingEventEndCommand result = new KillingEventEndCommand();
      result.Finish ();
      return result;
    }

    public static KillingEventEndCommand CreateEmpty ()
    {
      return new KillingEventEndCommand ();
    }
    public static KillingEventEndCommand DefaultInstance {
      get { return defaultInstance; }
    }

    // int32 OwnerFigureId
    public int OwnerFigureId = 0;
    // int32 TargetFigureId
    public int TargetFigureId = 0;

    static KillingEventEndCommand() {
    }

    public override void Init()
    {
    }

    public override void Finish ()
    {
    }
    public static KillingEventEndCommand ParseFrom(byte[] data) { KillingEventEndCommand result = CreateInstance(); result.MergeFrom(data); return result;}
    public static KillingEventEndCommand ParseFrom(Stream input) { KillingEventEndCommand result = CreateInstance(); result.MergeFrom(input); return result;}
    public static KillingEventEndCommand ParseFrom(CodedInputStream input) { KillingEventEndCommand result = CreateInstance(); result.MergeFrom(input); return result;}
    /// <summary>
    /// The field layout is identical to KillingEventStartCommand, and nothing on the wire names the
    /// message type. Only the class the receiver parses into tells a start from an end.
    /// </summary>
    public override void MergeFrom (CodedInputStream input)
    {
      uint tag = 0;
      while (input.ReadTag (ref tag)) {
      switch (tag) {
        case 0: {
              throw InvalidProtocolBufferException.InvalidTag();
            }
        default: {
              if (WireFormat.IsEndGroupTag(tag)) {
                return ;
              }
              input.SkipField();
              break;
            }
        case 8: {
            input.ReadInt32 (ref OwnerFigureId);
            break;
          }
        case 16: {
            input.ReadInt32 (ref TargetFigureId);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Writes the owner before the target. Either id equal to 0 is left out.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (OwnerFigureId != 0) {
        output.WriteInt32(1, OwnerFigureId);
      }
      if (TargetFigureId != 0) {
        output.WriteInt32(2, TargetFigureId);
      }
    }
    /// <summary>
    /// Mirrors WriteTo. Two ids below 128 each cost 2 bytes, for 4 in total.
    /// </summary>
    private int CalcSerializedSize()
    {
      int serialized = 0;
      if (OwnerFigureId != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(1, OwnerFigureId);
      }
      if (TargetFigureId != 0) {
        serialized += pb::CodedOutputStream.ComputeInt32Size(2, TargetFigureId);
      }
      return serialized;
    }
    public override int SerializedSize {
      get{ return CalcSerializedSize(); }
    }
  }
}
