namespace Command {
  /// <summary>
  /// Carries two figure ids as protobuf fields 1 and 2. Every message class here follows the same
  /// pattern: public fields hold the values, MergeFrom reads tagged fields into them, and WriteTo
  /// and CalcSerializedSize emit only fields that differ from their defaults. WriteTo and
  /// CalcSerializedSize must test the same conditions, or the declared size will not match the
  /// bytes written.
  /// </summary>
  public sealed class UpdateTargetResponse : Google.ProtocolBuffers.Message {
    /// <summary>
    /// Field 1. Zero is the default and is never written, so a reader cannot tell an explicit 0
    /// from an absent value.
    /// </summary>
    public int FigureId = 0;
    public int TargetFigureId = 0;
    public UpdateTargetResponse() { }
    /// <summary>
    /// Shared object returned by DefaultInstance. Its fields are public and mutable, so any change
    /// made through it is seen by every caller of DefaultInstance.
    /// </summary>
    private static readonly UpdateTargetResponse defaultInstance = new UpdateTargetResponse();

    /// <summary>
    /// Builds a fresh instance and runs Finish. Finish has an empty body here, so the result equals
    /// what CreateEmpty returns.
    /// </summary>
    public static UpdateTargetResponse CreateInstance() {
      var builder = new UpdateTargetResponse();
      builder.Finish();
      return builder;
    }
    /// <summary>
    /// Returns a new instance without calling Finish.
    /// </summary>
    public static UpdateTargetResponse CreateEmpty() { return new UpdateTargetResponse(); }

    public static UpdateTargetResponse DefaultInstance { get { return defaultInstance; } }

    /// <summary>
    /// Both hooks are empty, so no field needs preparing before or after a parse.
    /// </summary>
    public override void Init() { }
    public override void Finish() { }

    /// <summary>
    /// Each ParseFrom overload fills a fresh instance. Fields missing from the input therefore stay
    /// at their defaults instead of inheriting values from an earlier message.
    /// </summary>
    public static UpdateTargetResponse ParseFrom(byte[] data) {
      var instance = CreateInstance();
      instance.MergeFrom(data);
      return instance;
    }

    public static UpdateTargetResponse ParseFrom(global::System.IO.Stream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public static UpdateTargetResponse ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    /// <summary>
    /// Reads tags until ReadTag stops yielding one. A tag is the field number shifted left by 3
    /// plus the wire type: 8 is field 1 as a varint (1&lt;&lt;3|0), and 16 is field 2 as a varint
    /// (2&lt;&lt;3|0).
    /// </summary>
    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
        switch (tag) {
          // Tag 0 would mean field number 0, which protobuf does not allow, so the input is
          // rejected.
          case 0: throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
          default: {
            // An end-group tag marks the end of an enclosing group, so reading stops here. Any
            // other unknown tag is skipped and its data is not kept, so re-serializing drops it.
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) return;
            input.SkipField();
            break;
          }
          case 8: {
            // ReadInt32 writes into the field by reference, so a repeated tag 8 replaces the
            // earlier value and the last one wins.
            input.ReadInt32(ref FigureId);
            break;
          }
          case 16: {
            input.ReadInt32(ref TargetFigureId);
            break;
          }
        }
      }
    }


    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      // Zero ids are left out, so an instance with nothing set serializes to zero bytes.
      if (FigureId != 0) { output.WriteInt32(1, FigureId); }
      if (TargetFigureId != 0) { output.WriteInt32(2, TargetFigureId); }
    }

    /// <summary>
    /// Recomputed on every read with nothing cached, so the value follows later changes to the
    /// public fields.
    /// </summary>
    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }

    /// <summary>
    /// Sums tag and value sizes for each written field. For FigureId = 300 it counts one tag byte
    /// and a two-byte varint, giving 3. For FigureId = -1 it gives 11, because int32 negatives are
    /// sign-extended to ten varint bytes.
    /// </summary>
    private int CalcSerializedSize() {
      int size = 0;
      if (FigureId != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(1, FigureId); }
      if (TargetFigureId != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(2, TargetFigureId); }
      return size;
    }
  }

}

namespace Command {
  /// <summary>
  /// Seven fields, numbered 1 to 7 in declaration order: two ids, a skill id string, three vectors
  /// and the HitParts string.
  /// </summary>
  public sealed class TakeDamageCommand : Google.ProtocolBuffers.Message {
    public int OwnerFigureId = 0;
    public int TargetFigureId = 0;
    public string ActionSkillId = "";
    /// <summary>
    /// The three vector fields start as new objects rather than null, so they are serialized unless
    /// a caller sets them to null.
    /// </summary>
    public Game.QuabetroVector3 InvokerForward = new Game.QuabetroVector3();
    public Game.QuabetroVector3 OpponentPosition = new Game.QuabetroVector3();
    public Game.QuabetroVector3 InvokerPosition = new Game.QuabetroVector3();
    public string HitParts = "";
    public TakeDamageCommand() { }
    private static readonly TakeDamageCommand defaultInstance = new TakeDamageCommand();

    public static TakeDamageCommand CreateInstance() {
      var builder = new TakeDamageCommand();
      builder.Finish();
      return builder;
    }
    public static TakeDamageCommand CreateEmpty() { return new TakeDamageCommand(); }

    public static TakeDamageCommand DefaultInstance { get { return defaultInstance; } }

    public override void Init() { }
    public override void Finish() { }

    public static TakeDamageCommand ParseFrom(byte[] data) {
      var instance = CreateInstance();
      instance.MergeFrom(data);
      return instance;
    }

    public static TakeDamageCommand ParseFrom(global::System.IO.Stream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public static TakeDamageCommand ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    /// <summary>
    /// Tags are the field number times 8 plus the wire type. 26 is field 3 with wire type 2
    /// (length-delimited string, 3*8+2). 34, 42 and 50 are fields 4 to 6 as nested messages, and 58
    /// is field 7 as a string.
    /// </summary>
    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
        switch (tag) {
          case 0: throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
          default: {
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) return;
            input.SkipField();
            break;
          }
          case 8: {
            input.ReadInt32(ref OwnerFigureId);
            break;
          }
          case 16: {
            input.ReadInt32(ref TargetFigureId);
            break;
          }
          case 26: {
            // A repeated field 3 replaces the earlier string rather than appending to it.
            input.ReadString(ref ActionSkillId);
            break;
          }
          case 34: {
            // ReadMessage is given the object already held in the field, so the vector is read
            // into that existing instance rather than replacing it.
            input.ReadMessage(InvokerForward);
            break;
          }
          case 42: {
            input.ReadMessage(OpponentPosition);
            break;
          }
          case 50: {
            input.ReadMessage(InvokerPosition);
            break;
          }
          case 58: {
            input.ReadString(ref HitParts);
            break;
          }
        }
      }
    }


    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      if (OwnerFigureId != 0) { output.WriteInt32(1, OwnerFigureId); }
      if (TargetFigureId != 0) { output.WriteInt32(2, TargetFigureId); }
      // Only the exact empty string is skipped; any other value, including null, passes this
      // check.
      if (ActionSkillId != "") { output.WriteString(3, ActionSkillId); }
      // Message fields are tested only for null, not for default contents. A vector left at its
      // initial value still costs at least a tag byte and a length byte, which is 2 bytes if it
      // serializes to nothing.
      if (InvokerForward != null) { output.WriteMessage(4, InvokerForward); }
      if (OpponentPosition != null) { output.WriteMessage(5, OpponentPosition); }
      if (InvokerPosition != null) { output.WriteMessage(6, InvokerPosition); }
      // HitParts goes out last, as field 7, after the three vectors.
      if (HitParts != "") { output.WriteString(7, HitParts); }
    }

    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }

    private int CalcSerializedSize() {
      int size = 0;
      // These conditions mirror WriteTo line for line. Changing one without the other makes
      // SerializedSize disagree with the bytes written.
      if (OwnerFigureId != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(1, OwnerFigureId); }
      if (TargetFigureId != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(2, TargetFigureId); }
      if (ActionSkillId != "") { size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(3, ActionSkillId); }
      // ComputeMessageSize counts the tag, the length prefix and the nested message's size,
      // matching the length-delimited form that WriteMessage emits.
      if (InvokerForward != null) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeMessageSize(4, InvokerForward); }
      if (OpponentPosition != null) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeMessageSize(5, OpponentPosition); }
      if (InvokerPosition != null) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeMessageSize(6, InvokerPosition); }
      if (HitParts != "") { size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(7, HitParts); }
      return size;
    }
  }

}

namespace Command {
  /// <summary>
  /// Holds the result of a damage request: the owner id, the damage amount, a rate and a reaction
  /// status, plus three derived flags that are not serialized.
  /// </summary>
  public sealed class TakeDamageResponse : Google.ProtocolBuffers.Message {
    public int OwnerFigureId = 0;
    public int Damage = 0;
    /// <summary>
    /// Field 3 is a float sent as fixed32. When present it takes 5 bytes: one tag byte (29) and
    /// four value bytes.
    /// </summary>
    public float DamageRate = 0f;
    /// <summary>
    /// Defaults to NoneFigureStatus, which is the value WriteTo omits.
    /// </summary>
    public global::Game.FigureStatus ReactionStatus = global::Game.FigureStatus.NoneFigureStatus;
    public TakeDamageResponse() { }
    private static readonly TakeDamageResponse defaultInstance = new TakeDamageResponse();

    public static TakeDamageResponse CreateInstance() {
      var builder = new TakeDamageResponse();
      builder.Finish();
      return builder;
    }
    public static TakeDamageResponse CreateEmpty() { return new TakeDamageResponse(); }

    public static TakeDamageResponse DefaultInstance { get { return defaultInstance; } }

    public override void Init() { }
    public override void Finish() { }

    public static TakeDamageResponse ParseFrom(byte[] data) {
      var instance = CreateInstance();
      instance.MergeFrom(data);
      return instance;
    }

    public static TakeDamageResponse ParseFrom(global::System.IO.Stream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public static TakeDamageResponse ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
        switch (tag) {
          case 0: throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
          default: {
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) return;
            input.SkipField();
            break;
          }
          case 8: {
            input.ReadInt32(ref OwnerFigureId);
            break;
          }
          case 16: {
            // The wire allows negative damage; Damaged below treats any value not above zero as no
            // damage.
            input.ReadInt32(ref Damage);
            break;
          }
          // 29 is field 3 with wire type 5 (3*8+5), the 32-bit fixed form used for float.
          case 29: {
            input.ReadFloat(ref DamageRate);
            break;
          }
          // 32 is field 4 as a varint (4*8+0), and the enum's number is read into ReactionStatus.
          case 32: {
            input.ReadEnum(ref ReactionStatus);
            break;
          }
        }
      }
    }


    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      if (OwnerFigureId != 0) { output.WriteInt32(1, OwnerFigureId); }
      if (Damage != 0) { output.WriteInt32(2, Damage); }
      // Compared with != 0F, so both 0 and -0 are omitted. NaN is not equal to zero, so it is
      // written.
      if (DamageRate != 0F) { output.WriteFloat(3, DamageRate); }
      // Written as its integer value under the varint tag 32.
      if (ReactionStatus != global::Game.FigureStatus.NoneFigureStatus) { output.WriteEnum(4, (int) ReactionStatus, ReactionStatus); }
    }

    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }

    /// <summary>
    /// Both flags read ReactionStatus as it stands. IsParry is true only for Perfect and IsBlocking
    /// only for Blocking, so None or any other status leaves both false.
    /// </summary>
    public bool IsParry => ReactionStatus == global::Game.FigureStatus.Perfect;
    public bool IsBlocking => ReactionStatus == global::Game.FigureStatus.Blocking;

    /// <summary>
    /// True only for strictly positive damage, so 0 or a negative value gives false. It ignores
    /// ReactionStatus, so Damage = 5 with Blocking reports both Damaged and IsBlocking.
    /// </summary>
    public bool Damaged => Damage > 0;

    private int CalcSerializedSize() {
      int size = 0;
      if (OwnerFigureId != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(1, OwnerFigureId); }
      if (Damage != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(2, Damage); }
      if (DamageRate != 0F) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(3, DamageRate); }
      // ComputeEnumSize takes the same integer value that WriteTo writes, keeping size and output
      // in step.
      if (ReactionStatus != global::Game.FigureStatus.NoneFigureStatus) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeEnumSize(4, (int) ReactionStatus); }
      return size;
    }
  }

}

namespace Command {
  /// <summary>
  /// Pairs a hit figure and a target figure with a skill id. Its wire layout matches the first
  /// three fields of TakeDamageCommand: tags 8, 16 and 26.
  /// </summary>
  public sealed class OnHitSkillCommand : Google.ProtocolBuffers.Message {
    public int HitFigureId = 0;
    public int TargetFigureId = 0;
    public string ActionSkillId = "";
    public OnHitSkillCommand() { }
    private static readonly OnHitSkillCommand defaultInstance = new OnHitSkillCommand();

    public static OnHitSkillCommand CreateInstance() {
      var builder = new OnHitSkillCommand();
      builder.Finish();
      return builder;
    }
    public static OnHitSkillCommand CreateEmpty() { return new OnHitSkillCommand(); }

    public static OnHitSkillCommand DefaultInstance { get { return defaultInstance; } }

    public override void Init() { }
    public override void Finish() { }

    public static OnHitSkillCommand ParseFrom(byte[] data) {
      var instance = CreateInstance();
      instance.MergeFrom(data);
      return instance;
    }

    public static OnHitSkillCommand ParseFrom(global::System.IO.Stream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public static OnHitSkillCommand ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    /// <summary>
    /// Example: the bytes 08 05 10 07 read as field 1 = 5 (tag 8) and then field 2 = 7 (tag 16). A
    /// field numbered above 3 would fall to the default branch and be skipped.
    /// </summary>
    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
        switch (tag) {
          case 0: throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
          default: {
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) return;
            input.SkipField();
            break;
          }
          case 8: {
            input.ReadInt32(ref HitFigureId);
            break;
          }
          case 16: {
            input.ReadInt32(ref TargetFigureId);
            break;
          }
          case 26: {
            input.ReadString(ref ActionSkillId);
            break;
          }
        }
      }
    }


    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      if (HitFigureId != 0) { output.WriteInt32(1, HitFigureId); }
      if (TargetFigureId != 0) { output.WriteInt32(2, TargetFigureId); }
      if (ActionSkillId != "") { output.WriteString(3, ActionSkillId); }
    }

    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }

    private int CalcSerializedSize() {
      int size = 0;
      if (HitFigureId != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(1, HitFigureId); }
      if (TargetFigureId != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(2, TargetFigureId); }
      // A string costs its tag byte, a varint length and its UTF-8 bytes, so ActionSkillId = "abc"
      // adds 1 + 1 + 3 = 5.
      if (ActionSkillId != "") { size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(3, ActionSkillId); }
      return size;
    }
  }

}

namespace Command {
  /// <summary>
  /// Timing in frames plus a float strength. Fields 1 and 2 are int32 varints, and field 3 is a
  /// fixed32 float under tag 29.
  /// </summary>
  public sealed class CameraShakeCommand : Google.ProtocolBuffers.Message {
    /// <summary>
    /// Frame counts are plain int32 values with no range check here; a negative count serializes as
    /// a ten-byte varint.
    /// </summary>
    public int DurationFrame = 0;
    public int DelayFrame = 0;
    public float ShakePower = 0f;
    public CameraShakeCommand() { }
    private static readonly CameraShakeCommand defaultInstance = new CameraShakeCommand();

    public static CameraShakeCommand CreateInstance() {
      var builder = new CameraShakeCommand();
      builder.Finish();
      return builder;
    }
    public static CameraShakeCommand CreateEmpty() { return new CameraShakeCommand(); }

    public static CameraShakeCommand DefaultInstance { get { return defaultInstance; } }

    public override void Init() { }
    public override void Finish() { }

    public static CameraShakeCommand ParseFrom(byte[] data) {
      var instance = CreateInstance();
      instance.MergeFrom(data);
      return instance;
    }

    public static CameraShakeCommand ParseFrom(global::System.IO.Stream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public static CameraShakeCommand ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
        switch (tag) {
          case 0: throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
          default: {
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) return;
            input.SkipField();
            break;
          }
          case 8: {
            input.ReadInt32(ref DurationFrame);
            break;
          }
          case 16: {
            input.ReadInt32(ref DelayFrame);
            break;
          }
          case 29: {
            input.ReadFloat(ref ShakePower);
            break;
          }
        }
      }
    }


    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      if (DurationFrame != 0) { output.WriteInt32(1, DurationFrame); }
      if (DelayFrame != 0) { output.WriteInt32(2, DelayFrame); }
      // Example: DurationFrame = 30, DelayFrame = 0 and ShakePower = 0.5 write tag 8 with 30 (2
      // bytes), skip field 2, then write tag 29 with four float bytes (5 bytes). That is 7 bytes
      // in total, which CalcSerializedSize also returns.
      if (ShakePower != 0F) { output.WriteFloat(3, ShakePower); }
    }

    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }

    private int CalcSerializedSize() {
      int size = 0;
      if (DurationFrame != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(1, DurationFrame); }
      if (DelayFrame != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(2, DelayFrame); }
      if (ShakePower != 0F) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(3, ShakePower); }
      return size;
    }
  }

}

namespace Command {
  /// <summary>
  /// Unlike the shake and world-time commands, all three fields are int32 varints, so field 3 uses
  /// tag 24 (3*8+0) instead of 29.
  /// </summary>
  public sealed class CameraFocusCommand : Google.ProtocolBuffers.Message {
    public int FocusFigureId = 0;
    public int DurationFrame = 0;
    public int DelayFrame = 0;
    public CameraFocusCommand() { }
    private static readonly CameraFocusCommand defaultInstance = new CameraFocusCommand();

    public static CameraFocusCommand CreateInstance() {
      var builder = new CameraFocusCommand();
      builder.Finish();
      return builder;
    }
    public static CameraFocusCommand CreateEmpty() { return new CameraFocusCommand(); }

    public static CameraFocusCommand DefaultInstance { get { return defaultInstance; } }

    public override void Init() { }
    public override void Finish() { }

    public static CameraFocusCommand ParseFrom(byte[] data) {
      var instance = CreateInstance();
      instance.MergeFrom(data);
      return instance;
    }

    public static CameraFocusCommand ParseFrom(global::System.IO.Stream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public static CameraFocusCommand ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
        switch (tag) {
          case 0: throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
          default: {
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) return;
            input.SkipField();
            break;
          }
          case 8: {
            input.ReadInt32(ref FocusFigureId);
            break;
          }
          case 16: {
            input.ReadInt32(ref DurationFrame);
            break;
          }
          // A field 3 sent as a float (tag 29) does not match this case; it falls to the default
          // branch and is skipped.
          case 24: {
            input.ReadInt32(ref DelayFrame);
            break;
          }
        }
      }
    }


    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      if (FocusFigureId != 0) { output.WriteInt32(1, FocusFigureId); }
      if (DurationFrame != 0) { output.WriteInt32(2, DurationFrame); }
      if (DelayFrame != 0) { output.WriteInt32(3, DelayFrame); }
    }

    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }

    private int CalcSerializedSize() {
      int size = 0;
      if (FocusFigureId != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(1, FocusFigureId); }
      if (DurationFrame != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(2, DurationFrame); }
      // An int32 from 1 to 127 takes one value byte, so all three fields set to small positive
      // values give 6 bytes.
      if (DelayFrame != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(3, DelayFrame); }
      return size;
    }
  }

}

namespace Command {
  /// <summary>
  /// Two figure ids as varint fields 1 and 2, the same wire layout as UpdateTargetResponse, so the
  /// bytes of either parse as the other with the ids in the same-numbered fields.
  /// </summary>
  public sealed class ChangeCameraTargetCommand : Google.ProtocolBuffers.Message {
    public int FollowFigureId = 0;
    public int TargetFigureId = 0;
    public ChangeCameraTargetCommand() { }
    private static readonly ChangeCameraTargetCommand defaultInstance = new ChangeCameraTargetCommand();

    public static ChangeCameraTargetCommand CreateInstance() {
      var builder = new ChangeCameraTargetCommand();
      builder.Finish();
      return builder;
    }
    public static ChangeCameraTargetCommand CreateEmpty() { return new ChangeCameraTargetCommand(); }

    public static ChangeCameraTargetCommand DefaultInstance { get { return defaultInstance; } }

    public override void Init() { }
    public override void Finish() { }

    public static ChangeCameraTargetCommand ParseFrom(byte[] data) {
      var instance = CreateInstance();
      instance.MergeFrom(data);
      return instance;
    }

    public static ChangeCameraTargetCommand ParseFrom(global::System.IO.Stream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public static ChangeCameraTargetCommand ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
        switch (tag) {
          case 0: throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
          default: {
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) return;
            input.SkipField();
            break;
          }
          case 8: {
            input.ReadInt32(ref FollowFigureId);
            break;
          }
          case 16: {
            input.ReadInt32(ref TargetFigureId);
            break;
          }
        }
      }
    }


    /// <summary>
    /// With both ids at zero nothing is written and the message is empty; parsing zero bytes yields
    /// the same all-zero object.
    /// </summary>
    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      if (FollowFigureId != 0) { output.WriteInt32(1, FollowFigureId); }
      if (TargetFigureId != 0) { output.WriteInt32(2, TargetFigureId); }
    }

    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }

    private int CalcSerializedSize() {
      int size = 0;
      if (FollowFigureId != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(1, FollowFigureId); }
      if (TargetFigureId != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(2, TargetFigureId); }
      return size;
    }
  }

}

namespace Command {
  /// <summary>
  /// Frame duration and delay plus a float TimeScale, laid out like CameraShakeCommand with tags 8,
  /// 16 and 29.
  /// </summary>
  public sealed class WorldTimeCommand : Google.ProtocolBuffers.Message {
    public int DurationFrame = 0;
    public int DelayFrame = 0;
    /// <summary>
    /// Defaults to 0 and is omitted when 0, so a receiver cannot tell an absent field from an
    /// explicit 0.
    /// </summary>
    public float TimeScale = 0f;
    public WorldTimeCommand() { }
    private static readonly WorldTimeCommand defaultInstance = new WorldTimeCommand();

    public static WorldTimeCommand CreateInstance() {
      var builder = new WorldTimeCommand();
      builder.Finish();
      return builder;
    }
    public static WorldTimeCommand CreateEmpty() { return new WorldTimeCommand(); }

    public static WorldTimeCommand DefaultInstance { get { return defaultInstance; } }

    public override void Init() { }
    public override void Finish() { }

    public static WorldTimeCommand ParseFrom(byte[] data) {
      var instance = CreateInstance();
      instance.MergeFrom(data);
      return instance;
    }

    public static WorldTimeCommand ParseFrom(global::System.IO.Stream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public static WorldTimeCommand ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
        switch (tag) {
          case 0: throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
          default: {
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) return;
            input.SkipField();
            break;
          }
          case 8: {
            input.ReadInt32(ref DurationFrame);
            break;
          }
          case 16: {
            input.ReadInt32(ref DelayFrame);
            break;
          }
          // Same tag as ShakePower in CameraShakeCommand: field 3 in fixed32 form.
          case 29: {
            input.ReadFloat(ref TimeScale);
            break;
          }
        }
      }
    }


    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      if (DurationFrame != 0) { output.WriteInt32(1, DurationFrame); }
      if (DelayFrame != 0) { output.WriteInt32(2, DelayFrame); }
      if (TimeScale != 0F) { output.WriteFloat(3, TimeScale); }
    }

    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }

    private int CalcSerializedSize() {
      int size = 0;
      if (DurationFrame != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(1, DurationFrame); }
      if (DelayFrame != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(2, DelayFrame); }
      if (TimeScale != 0F) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(3, TimeScale); }
      return size;
    }
  }

}

namespace Command {
  /// <summary>
  /// A figure id plus a KillAll flag. The code treats them as independent fields and sets no rule
  /// on how they combine.
  /// </summary>
  public sealed class ForceKillCommand : Google.ProtocolBuffers.Message {
    public int FigureId = 0;
    /// <summary>
    /// False is the default and is never written.
    /// </summary>
    public bool KillAll = false;
    public ForceKillCommand() { }
    private static readonly ForceKillCommand defaultInstance = new ForceKillCommand();

    public static ForceKillCommand CreateInstance() {
      var builder = new ForceKillCommand();
      builder.Finish();
      return builder;
    }
    public static ForceKillCommand CreateEmpty() { return new ForceKillCommand(); }

    public static ForceKillCommand DefaultInstance { get { return defaultInstance; } }

    public override void Init() { }
    public override void Finish() { }

    public static ForceKillCommand ParseFrom(byte[] data) {
      var instance = CreateInstance();
      instance.MergeFrom(data);
      return instance;
    }

    public static ForceKillCommand ParseFrom(global::System.IO.Stream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public static ForceKillCommand ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      var instance = CreateInstance();
      instance.MergeFrom(input);
      return instance;
    }

    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
        switch (tag) {
          case 0: throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
          default: {
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) return;
            input.SkipField();
            break;
          }
          case 8: {
            input.ReadInt32(ref FigureId);
            break;
          }
          case 16: {
            // 16 is field 2 as a varint, and ReadBool reads that varint into the flag.
            input.ReadBool(ref KillAll);
            break;
          }
        }
      }
    }


    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      if (FigureId != 0) { output.WriteInt32(1, FigureId); }
      // The bool is its own guard, so only true is written.
      if (KillAll) { output.WriteBool(2, KillAll); }
    }

    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }

    private int CalcSerializedSize() {
      int size = 0;
      if (FigureId != 0) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(1, FigureId); }
      // A bool takes one varint byte, so a set flag adds 2 bytes together with its tag.
      if (KillAll) { size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(2, KillAll); }
      return size;
    }
  }

}
