/*
 * Defines three protocol-buffer messages, Knockback, Player and World, each a flat set of public
 * numeric fields with a hand-written encoder and decoder. Parsing creates a fresh instance and
 * merges input into it, and MergeFrom dispatches on the raw wire tag, which is the field number
 * shifted left by three plus the wire type. WriteTo leaves out fields equal to zero.
 * CalcSerializedSize tests the same conditions, so the size it reports matches what WriteTo emits.
 * The parse and write paths are independent, so a new field needs a case in MergeFrom, a branch in
 * WriteTo and a matching branch in CalcSerializedSize.
 */
namespace BasicRule {
}
#region Messages
namespace BasicRule {
  /// <summary>
  /// Five float fields, numbered 1 to 5 on the wire in declaration order, each starting at 0.
  /// </summary>
  public sealed class Knockback : Google.ProtocolBuffers.Message {
    public float Constant = 0;
    public float BasePower = 0;
    public float PowerReduceMultiplier = 0;
    public float PowerReduceThreshold = 0;
    public float GuardMultiplier = 0;

    public Knockback () {
    }

    /// <summary>
    /// Runs Finish, which is empty in this class, so the result matches CreateEmpty.
    /// </summary>
    public static Knockback CreateInstance() {
      Knockback message = new Knockback();
      message.Finish();
      return message;
    }

    public static Knockback CreateEmpty() {
      return new BasicRule.Knockback();
    }

    /// <summary>
    /// One instance shared by every caller of DefaultInstance; its fields are public and can be
    /// written.
    /// </summary>
    private static readonly Knockback defaultInstance = new Knockback();

    public static Knockback DefaultInstance {
      get {
        return defaultInstance;
      }
    }

    public override void Init() {
    }

    public override void Finish() {
    }

    // Parsing logic
    public static Knockback ParseFrom(byte[] data) {
      // Starts from a new all-zero instance, so fields absent from the data stay 0.
      Knockback message = CreateInstance();
      message.MergeFrom(data);
      return message;
    }

    public static Knockback ParseFrom(global::System.IO.Stream input) {
      Knockback message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    public static Knockback ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      Knockback message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    /// <summary>
    /// Reads tags until ReadTag returns false. Values are written over the current ones, so a field
    /// that appears twice ends with the last value read.
    /// </summary>
    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag;
      int fieldNumber;
      while (input.ReadTag(out tag)) {
      switch(tag) {

          // Unknown tags are skipped and parsing continues; an end-group tag returns at once,
          // which ends this message when it is embedded as a group.
          default: {
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) {
              return;
            }
            input.SkipField();
            break;
          }
          // 13 = field 1 << 3 (8) + wire type 5 (fixed 32-bit float).
          case 13: {
            input.ReadFloat(ref Constant);
            break;
          }
          // 21 = field 2 << 3 (16) + 5; the cases below follow the same pattern, 29, 37 and 45 for
          // fields 3 to 5.
          case 21: {
            input.ReadFloat(ref BasePower);
            break;
          }
          case 29: {
            input.ReadFloat(ref PowerReduceMultiplier);
            break;
          }
          case 37: {
            input.ReadFloat(ref PowerReduceThreshold);
            break;
          }
          case 45: {
            input.ReadFloat(ref GuardMultiplier);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Zero fields are not written, and a reader that starts from zero defaults restores them.
    /// Since -0f == 0F, negative zero is also left out, while NaN is written.
    /// </summary>
    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      if(Constant != 0F) {
        output.WriteFloat(1, Constant);
      }
      if(BasePower != 0F) {
        output.WriteFloat(2, BasePower);
      }
      if(PowerReduceMultiplier != 0F) {
        output.WriteFloat(3, PowerReduceMultiplier);
      }
      if(PowerReduceThreshold != 0F) {
        output.WriteFloat(4, PowerReduceThreshold);
      }
      if(GuardMultiplier != 0F) {
        output.WriteFloat(5, GuardMultiplier);
      }
    }

    /// <summary>
    /// Each float field numbered below 16 costs one tag byte plus four data bytes. For example,
    /// Constant = 1.5 with every other field zero gives 5.
    /// </summary>
    private int CalcSerializedSize() {
      int size = 0;
      if(Constant != 0F) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(1, Constant);
      }
      if(BasePower != 0F) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(2, BasePower);
      }
      if(PowerReduceMultiplier != 0F) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(3, PowerReduceMultiplier);
      }
      if(PowerReduceThreshold != 0F) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(4, PowerReduceThreshold);
      }
      if(GuardMultiplier != 0F) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(5, GuardMultiplier);
      }
      return size;
    }
    /// <summary>
    /// Recomputed on every read; nothing is cached.
    /// </summary>
    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }
  }
  /// <summary>
  /// Six fields: five floats and one int32, ParryFrame, which is field 2 and varint-encoded.
  /// </summary>
  public sealed class Player : Google.ProtocolBuffers.Message {
    public float VelocityMultiplier = 0;
    public int ParryFrame = 0;
    public float StepMoveMultiplier = 0;
    public float GuardMoveMultiplier = 0;
    public float ShadowScaleMaximumHeight = 0;
    public float DashAvoidanceThreshold = 0;

    public Player () {
    }

    public static Player CreateInstance() {
      Player message = new Player();
      message.Finish();
      return message;
    }

    public static Player CreateEmpty() {
      return new BasicRule.Player();
    }

    private static readonly Player defaultInstance = new Player();

    public static Player DefaultInstance {
      get {
        return defaultInstance;
      }
    }

    public override void Init() {
    }

    public override void Finish() {
    }

    // Parsing logic
    public static Player ParseFrom(byte[] data) {
      Player message = CreateInstance();
      message.MergeFrom(data);
      return message;
    }

    public static Player ParseFrom(global::System.IO.Stream input) {
      Player message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    public static Player ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      Player message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag;
      int fieldNumber;
      while (input.ReadTag(out tag)) {
      switch(tag) {

          default: {
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) {
              return;
            }
            input.SkipField();
            break;
          }
          case 13: {
            input.ReadFloat(ref VelocityMultiplier);
            break;
          }
          // 16 = field 2 << 3 + wire type 0 (varint), matching ReadInt32.
          case 16: {
            input.ReadInt32(ref ParryFrame);
            break;
          }
          case 29: {
            input.ReadFloat(ref StepMoveMultiplier);
            break;
          }
          case 37: {
            input.ReadFloat(ref GuardMoveMultiplier);
            break;
          }
          case 45: {
            input.ReadFloat(ref ShadowScaleMaximumHeight);
            break;
          }
          // 53 = field 6 << 3 (48) + 5, a float.
          case 53: {
            input.ReadFloat(ref DashAvoidanceThreshold);
            break;
          }
        }
      }
    }

    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      if(VelocityMultiplier != 0F) {
        output.WriteFloat(1, VelocityMultiplier);
      }
      // Protocol buffers write a negative int32 as a ten-byte varint, so negative values cost far
      // more than small positive ones.
      if(ParryFrame != 0) {
        output.WriteInt32(2, ParryFrame);
      }
      if(StepMoveMultiplier != 0F) {
        output.WriteFloat(3, StepMoveMultiplier);
      }
      if(GuardMoveMultiplier != 0F) {
        output.WriteFloat(4, GuardMoveMultiplier);
      }
      if(ShadowScaleMaximumHeight != 0F) {
        output.WriteFloat(5, ShadowScaleMaximumHeight);
      }
      if(DashAvoidanceThreshold != 0F) {
        output.WriteFloat(6, DashAvoidanceThreshold);
      }
    }

    private int CalcSerializedSize() {
      int size = 0;
      if(VelocityMultiplier != 0F) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(1, VelocityMultiplier);
      }
      // Example: ParryFrame = 30 gives a one-byte tag plus a one-byte varint, so 2.
      if(ParryFrame != 0) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(2, ParryFrame);
      }
      if(StepMoveMultiplier != 0F) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(3, StepMoveMultiplier);
      }
      if(GuardMoveMultiplier != 0F) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(4, GuardMoveMultiplier);
      }
      if(ShadowScaleMaximumHeight != 0F) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(5, ShadowScaleMaximumHeight);
      }
      if(DashAvoidanceThreshold != 0F) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(6, DashAvoidanceThreshold);
      }
      return size;
    }
    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }
  }
  /// <summary>
  /// Two int32 fields, both varint-encoded, with field numbers 1 and 2.
  /// </summary>
  public sealed class World : Google.ProtocolBuffers.Message {
    public int MapYAngle = 0;
    public int InvincibleFrameOfDamage = 0;

    public World () {
    }

    public static World CreateInstance() {
      World message = new World();
      message.Finish();
      return message;
    }

    public static World CreateEmpty() {
      return new BasicRule.World();
    }

    private static readonly World defaultInstance = new World();

    public static World DefaultInstance {
      get {
        return defaultInstance;
      }
    }

    public override void Init() {
    }

    public override void Finish() {
    }

    // Parsing logic
    public static World ParseFrom(byte[] data) {
      World message = CreateInstance();
      message.MergeFrom(data);
      return message;
    }

    public static World ParseFrom(global::System.IO.Stream input) {
      World message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    public static World ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      World message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    public override void MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
      uint tag;
      int fieldNumber;
      while (input.ReadTag(out tag)) {
      switch(tag) {

          default: {
            if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) {
              return;
            }
            input.SkipField();
            break;
          }
          // 8 = field 1 << 3 + wire type 0 (varint).
          case 8: {
            input.ReadInt32(ref MapYAngle);
            break;
          }
          case 16: {
            input.ReadInt32(ref InvincibleFrameOfDamage);
            break;
          }
        }
      }
    }

    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      if(MapYAngle != 0) {
        output.WriteInt32(1, MapYAngle);
      }
      if(InvincibleFrameOfDamage != 0) {
        output.WriteInt32(2, InvincibleFrameOfDamage);
      }
    }

    private int CalcSerializedSize() {
      int size = 0;
      // Example: MapYAngle = 90 takes 1 + 1 = 2 bytes, and 180 takes 1 + 2 = 3 bytes because
      // values above 127 need a second varint byte.
      if(MapYAngle != 0) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(1, MapYAngle);
      }
      if(InvincibleFrameOfDamage != 0) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(2, InvincibleFrameOfDamage);
      }
      return size;
    }
    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }
  }
}
#endregion
