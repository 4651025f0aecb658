/*
 * Defines five protocol-buffer message classes: a menu entry, a figure template with stats and
 * part ids, knockback settings, body-part damage settings and an avatar, each holding public
 * fields preset to defaults. Each class reads itself through MergeFrom, which loops over wire
 * tags, stores the fields it knows and skips the rest. The static ParseFrom overloads build a
 * fresh instance with CreateInstance and then merge input into it. WriteTo emits only fields that
 * differ from their defaults, and SerializedSize recomputes the byte count under the same
 * conditions, so the two must change together. FigureTemplate also resolves its AvatarId and
 * DriverParam into related records through lookups on Game.G.
 */
using pb = global::Google.ProtocolBuffers;
namespace Master {
/// <summary>
/// Message with three string fields numbered 1, 2 and 4; no field 3 is defined, so an incoming
/// field 3 falls to the default case and is skipped.
/// </summary>
public sealed class DebugMenuInfo : pb::Message {
  /// <summary>
  /// Every string field starts as the empty string, which WriteTo treats as unset and leaves out,
  /// so an empty value and an absent one read back the same.
  /// </summary>
  public string Name = "";
  public string Action = "";
  public string Shortcut = "";

  public DebugMenuInfo() {}

  /// <summary>
  /// Builds an instance and runs Finish on it; Finish has an empty body here, so the result equals
  /// CreateEmpty's, but every ParseFrom goes through this path.
  /// </summary>
  public static DebugMenuInfo CreateInstance() {
    DebugMenuInfo instance = new DebugMenuInfo();
    instance.Finish();
    return instance;
  }

  /// <summary>
  /// Returns a new instance without calling Finish.
  /// </summary>
  public static DebugMenuInfo CreateEmpty() {
    return new DebugMenuInfo();
  }

  /// <summary>
  /// One shared instance, returned by DefaultInstance on every call; its fields are public, so a
  /// write to them is seen by every caller that reads the default.
  /// </summary>
  private static readonly DebugMenuInfo defaultInstance
    = new DebugMenuInfo();
  public static DebugMenuInfo DefaultInstance {
    get { return defaultInstance; }
  }

  public override void Init() {
  }

  /// <summary>
  /// Empty here; CreateInstance calls Finish before any merge, so code placed here runs on every
  /// parsed instance before its fields are read.
  /// </summary>
  public override void Finish() {
  }
  /// <summary>
  /// A fresh instance from CreateInstance receives the merge, so fields missing from data keep
  /// their declared defaults.
  /// </summary>
  public static DebugMenuInfo ParseFrom(byte[] data) {
    DebugMenuInfo instance = CreateInstance();
    instance.MergeFrom(data);
    return instance;
  }
  public static DebugMenuInfo ParseFrom(global::System.IO.Stream input) {
    DebugMenuInfo instance = CreateInstance();
    instance.MergeFrom(input);
    return instance;
  }
  /// <summary>
  /// With a CodedInputStream the merge stops at end of input or at an end-group tag, so this
  /// overload can also read a message embedded as a group.
  /// </summary>
  public static DebugMenuInfo ParseFrom(pb::CodedInputStream input) {
    DebugMenuInfo instance = CreateInstance();
    instance.MergeFrom(input);
    return instance;
  }

  /// <summary>
  /// A tag packs field number and wire type as number × 8 + type, so 10 is field 1
  /// length-delimited, 18 is field 2 and 34 is field 4. A field seen twice keeps its last value,
  /// and fields absent from the input keep whatever the instance already held, so repeated merges
  /// overlay each other.
  /// </summary>
  public override void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while (input.ReadTag(out tag)) {
      switch(tag) {
        // A zero tag is never a valid key and is rejected rather than read as a field.
        case 0: {
          throw pb::InvalidProtocolBufferException.InvalidTag();
        }
        default: {
          // An end-group tag means this message was embedded as a group, so reading stops and
          // control returns to the enclosing reader; any other unknown tag is skipped according to
          // its wire type, so input carrying extra fields still parses.
          if (pb::WireFormat.IsEndGroupTag(tag)) {
            return;
          }
          input.SkipField();
          break;
        }
        case 10: {
          input.ReadString(ref Name);
          break;
        }
        case 18: {
          input.ReadString(ref Action);
          break;
        }
        case 34: {
          input.ReadString(ref Shortcut);
          break;
        }
      }
    }
  }

  /// <summary>
  /// Writes fields in ascending number order and only when they differ from the default, so an
  /// instance with every field at its default writes zero bytes.
  /// </summary>
  public override void WriteTo(pb::CodedOutputStream output) {
    if (Name != "") {
      output.WriteString(1, Name);
    }
    if (Action != "") {
      output.WriteString(2, Action);
    }
    if (Shortcut != "") {
      output.WriteString(4, Shortcut);
    }
  }

  /// <summary>
  /// Recomputed on every read with no cache, so each call walks all fields again.
  /// </summary>
  public override int SerializedSize {
    get { return CalcSerializedSize(); }
  }

  /// <summary>
  /// Sums tag-plus-value sizes under the same conditions and field numbers as WriteTo; if the two
  /// disagree, the reported size no longer matches the bytes written.
  /// </summary>
  private int CalcSerializedSize() {
    int size = 0;
    if (Name != "") {
      size += pb::CodedOutputStream.ComputeStringSize(1, Name);
    }
    if (Action != "") {
      size += pb::CodedOutputStream.ComputeStringSize(2, Action);
    }
    if (Shortcut != "") {
      size += pb::CodedOutputStream.ComputeStringSize(4, Shortcut);
    }
    return size;
  }
}

/// <summary>
/// Message with 34 fields numbered 1 through 34 in declaration order, ending with two properties
/// that turn stored keys into related records.
/// </summary>
public sealed class FigureTemplate : pb::Message {
  public int Id = 0;
  public string Name = "";
  /// <summary>
  /// Enum fields start at their None member, which WriteTo treats as unset; a figure whose type is
  /// None writes no field 3 at all.
  /// </summary>
  public FigureType FigureType = global::Master.FigureType.NoneFigureType;
  public RaceType RaceType = global::Master.RaceType.NoneRaceType;
  /// <summary>
  /// FigureCustomParamId, DriverParam and OnDeadActionSkillId start empty and are left out of the
  /// output while empty.
  /// </summary>
  public string FigureCustomParamId = "";
  public string DriverParam = "";
  public int AvatarId = 0;
  public int ChanceFrame = 0;
  public int Life = 0;
  public int Health = 0;
  public string OnDeadActionSkillId = "";
  public int HealingPower = 0;
  public int HealingWaitFrame = 0;
  public int HealingFrame = 0;
  public int BaseHate = 0;
  public int HateWaitFrame = 0;
  public int HateDownFrame = 0;
  public int Strength = 0;
  public int Dexterity = 0;
  public int Constitution = 0;
  public int Intelligence = 0;
  public int Wisdom = 0;
  public int Charisma = 0;
  /// <summary>
  /// Movement values are floats and go on the wire as fixed four-byte values, unlike the varint
  /// integers around them.
  /// </summary>
  public float WalkSpeed = 0F;
  public float RunSpeed = 0F;
  public float TurnAroundDegree = 0F;
  public int Weight = 0;
  public int RightHandId = 0;
  public int LeftHandId = 0;
  public int HeadId = 0;
  public int ArmId = 0;
  public int UpperBodyId = 0;
  public int LowerBodyId = 0;
  public int Exp = 0;

  public FigureTemplate() {}

  public static FigureTemplate CreateInstance() {
    FigureTemplate instance = new FigureTemplate();
    instance.Finish();
    return instance;
  }

  public static FigureTemplate CreateEmpty() {
    return new FigureTemplate();
  }

  private static readonly FigureTemplate defaultInstance
    = new FigureTemplate();
  public static FigureTemplate DefaultInstance {
    get { return defaultInstance; }
  }

  public override void Init() {
  }

  public override void Finish() {
  }
  /// <summary>
  /// Fields absent from data stay at their declared defaults, such as FigureType at NoneFigureType
  /// and every integer at 0.
  /// </summary>
  public static FigureTemplate ParseFrom(byte[] data) {
    FigureTemplate instance = CreateInstance();
    instance.MergeFrom(data);
    return instance;
  }
  public static FigureTemplate ParseFrom(global::System.IO.Stream input) {
    FigureTemplate instance = CreateInstance();
    instance.MergeFrom(input);
    return instance;
  }
  public static FigureTemplate ParseFrom(pb::CodedInputStream input) {
    FigureTemplate instance = CreateInstance();
    instance.MergeFrom(input);
    return instance;
  }

  /// <summary>
  /// Integer fields use varint wire type 0 and land on tags that are multiples of 8 (8 is field 1,
  /// 272 is field 34), strings use type 2 (18, 42, 50, 90), and the three floats use fixed 32-bit
  /// type 5, so WalkSpeed's tag is 24 × 8 + 5 = 197. From field 16 on, the tag value reaches 128
  /// and takes two bytes on the wire.
  /// </summary>
  public override void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while (input.ReadTag(out tag)) {
      switch(tag) {
        case 0: {
          throw pb::InvalidProtocolBufferException.InvalidTag();
        }
        default: {
          if (pb::WireFormat.IsEndGroupTag(tag)) {
            return;
          }
          input.SkipField();
          break;
        }
        case 8: {
          input.ReadInt32(ref Id);
          break;
        }
        case 18: {
          input.ReadString(ref Name);
          break;
        }
        case 24: {
          // The field FigureType shares its name with its enum type; this. names the field
          // explicitly, and the enum value is read as a varint into it.
          input.ReadEnum(ref this.FigureType);
          break;
        }
        case 32: {
          input.ReadEnum(ref this.RaceType);
          break;
        }
        case 42: {
          input.ReadString(ref FigureCustomParamId);
          break;
        }
        case 50: {
          input.ReadString(ref DriverParam);
          break;
        }
        case 56: {
          input.ReadInt32(ref AvatarId);
          break;
        }
        case 64: {
          input.ReadInt32(ref ChanceFrame);
          break;
        }
        case 72: {
          input.ReadInt32(ref Life);
          break;
        }
        case 80: {
          input.ReadInt32(ref Health);
          break;
        }
        case 90: {
          input.ReadString(ref OnDeadActionSkillId);
          break;
        }
        case 96: {
          input.ReadInt32(ref HealingPower);
          break;
        }
        case 104: {
          input.ReadInt32(ref HealingWaitFrame);
          break;
        }
        case 112: {
          input.ReadInt32(ref HealingFrame);
          break;
        }
        case 120: {
          input.ReadInt32(ref BaseHate);
          break;
        }
        case 128: {
          input.ReadInt32(ref HateWaitFrame);
          break;
        }
        case 136: {
          input.ReadInt32(ref HateDownFrame);
          break;
        }
        case 144: {
          input.ReadInt32(ref Strength);
          break;
        }
        case 152: {
          input.ReadInt32(ref Dexterity);
          break;
        }
        case 160: {
          input.ReadInt32(ref Constitution);
          break;
        }
        case 168: {
          input.ReadInt32(ref Intelligence);
          break;
        }
        case 176: {
          input.ReadInt32(ref Wisdom);
          break;
        }
        case 184: {
          input.ReadInt32(ref Charisma);
          break;
        }
        // Floats are read as four little-endian bytes, not as varints, which is why this tag ends
        // in wire type 5.
        case 197: {
          input.ReadFloat(ref WalkSpeed);
          break;
        }
        case 205: {
          input.ReadFloat(ref RunSpeed);
          break;
        }
        case 213: {
          input.ReadFloat(ref TurnAroundDegree);
          break;
        }
        case 216: {
          input.ReadInt32(ref Weight);
          break;
        }
        case 224: {
          input.ReadInt32(ref RightHandId);
          break;
        }
        case 232: {
          input.ReadInt32(ref LeftHandId);
          break;
        }
        case 240: {
          input.ReadInt32(ref HeadId);
          break;
        }
        case 248: {
          input.ReadInt32(ref ArmId);
          break;
        }
        case 256: {
          input.ReadInt32(ref UpperBodyId);
          break;
        }
        case 264: {
          input.ReadInt32(ref LowerBodyId);
          break;
        }
        case 272: {
          input.ReadInt32(ref Exp);
          break;
        }
      }
    }
  }

  /// <summary>
  /// Same default-skipping rule as the other classes; a negative int such as Life = -1 is still
  /// written, and under protobuf int32 encoding it takes ten value bytes because it is
  /// sign-extended to 64 bits.
  /// </summary>
  public override void WriteTo(pb::CodedOutputStream output) {
    if (Id != 0) {
      output.WriteInt32(1, Id);
    }
    if (Name != "") {
      output.WriteString(2, Name);
    }
    // Enums are emitted by their integer value; the cast to int is what goes on the wire.
    if (FigureType != global::Master.FigureType.NoneFigureType) {
      output.WriteEnum(3, (int) this.FigureType, this.FigureType);
    }
    if (RaceType != global::Master.RaceType.NoneRaceType) {
      output.WriteEnum(4, (int) this.RaceType, this.RaceType);
    }
    if (FigureCustomParamId != "") {
      output.WriteString(5, FigureCustomParamId);
    }
    if (DriverParam != "") {
      output.WriteString(6, DriverParam);
    }
    if (AvatarId != 0) {
      output.WriteInt32(7, AvatarId);
    }
    if (ChanceFrame != 0) {
      output.WriteInt32(8, ChanceFrame);
    }
    if (Life != 0) {
      output.WriteInt32(9, Life);
    }
    if (Health != 0) {
      output.WriteInt32(10, Health);
    }
    if (OnDeadActionSkillId != "") {
      output.WriteString(11, OnDeadActionSkillId);
    }
    if (HealingPower != 0) {
      output.WriteInt32(12, HealingPower);
    }
    if (HealingWaitFrame != 0) {
      output.WriteInt32(13, HealingWaitFrame);
    }
    if (HealingFrame != 0) {
      output.WriteInt32(14, HealingFrame);
    }
    if (BaseHate != 0) {
      output.WriteInt32(15, BaseHate);
    }
    if (HateWaitFrame != 0) {
      output.WriteInt32(16, HateWaitFrame);
    }
    if (HateDownFrame != 0) {
      output.WriteInt32(17, HateDownFrame);
    }
    if (Strength != 0) {
      output.WriteInt32(18, Strength);
    }
    if (Dexterity != 0) {
      output.WriteInt32(19, Dexterity);
    }
    if (Constitution != 0) {
      output.WriteInt32(20, Constitution);
    }
    if (Intelligence != 0) {
      output.WriteInt32(21, Intelligence);
    }
    if (Wisdom != 0) {
      output.WriteInt32(22, Wisdom);
    }
    if (Charisma != 0) {
      output.WriteInt32(23, Charisma);
    }
    // The float check uses IEEE equality, so -0F compares equal to 0F and is left out, while NaN
    // differs from 0F and is written.
    if (WalkSpeed != 0F) {
      output.WriteFloat(24, WalkSpeed);
    }
    if (RunSpeed != 0F) {
      output.WriteFloat(25, RunSpeed);
    }
    if (TurnAroundDegree != 0F) {
      output.WriteFloat(26, TurnAroundDegree);
    }
    if (Weight != 0) {
      output.WriteInt32(27, Weight);
    }
    if (RightHandId != 0) {
      output.WriteInt32(28, RightHandId);
    }
    if (LeftHandId != 0) {
      output.WriteInt32(29, LeftHandId);
    }
    if (HeadId != 0) {
      output.WriteInt32(30, HeadId);
    }
    if (ArmId != 0) {
      output.WriteInt32(31, ArmId);
    }
    if (UpperBodyId != 0) {
      output.WriteInt32(32, UpperBodyId);
    }
    if (LowerBodyId != 0) {
      output.WriteInt32(33, LowerBodyId);
    }
    if (Exp != 0) {
      output.WriteInt32(34, Exp);
    }
  }

  public override int SerializedSize {
    get { return CalcSerializedSize(); }
  }

  /// <summary>
  /// Mirrors WriteTo field for field. Example: with only Id = 5 and WalkSpeed = 1.5F set, Id costs
  /// one tag byte plus one value byte, and WalkSpeed costs two tag bytes plus four value bytes,
  /// giving 8.
  /// </summary>
  private int CalcSerializedSize() {
    int size = 0;
    if (Id != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(1, Id);
    }
    if (Name != "") {
      size += pb::CodedOutputStream.ComputeStringSize(2, Name);
    }
    if (FigureType != global::Master.FigureType.NoneFigureType) {
      size += pb::CodedOutputStream.ComputeEnumSize(3, (int) this.FigureType);
    }
    if (RaceType != global::Master.RaceType.NoneRaceType) {
      size += pb::CodedOutputStream.ComputeEnumSize(4, (int) this.RaceType);
    }
    if (FigureCustomParamId != "") {
      size += pb::CodedOutputStream.ComputeStringSize(5, FigureCustomParamId);
    }
    if (DriverParam != "") {
      size += pb::CodedOutputStream.ComputeStringSize(6, DriverParam);
    }
    if (AvatarId != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(7, AvatarId);
    }
    if (ChanceFrame != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(8, ChanceFrame);
    }
    if (Life != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(9, Life);
    }
    if (Health != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(10, Health);
    }
    if (OnDeadActionSkillId != "") {
      size += pb::CodedOutputStream.ComputeStringSize(11, OnDeadActionSkillId);
    }
    if (HealingPower != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(12, HealingPower);
    }
    if (HealingWaitFrame != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(13, HealingWaitFrame);
    }
    if (HealingFrame != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(14, HealingFrame);
    }
    if (BaseHate != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(15, BaseHate);
    }
    if (HateWaitFrame != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(16, HateWaitFrame);
    }
    if (HateDownFrame != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(17, HateDownFrame);
    }
    if (Strength != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(18, Strength);
    }
    if (Dexterity != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(19, Dexterity);
    }
    if (Constitution != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(20, Constitution);
    }
    if (Intelligence != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(21, Intelligence);
    }
    if (Wisdom != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(22, Wisdom);
    }
    if (Charisma != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(23, Charisma);
    }
    if (WalkSpeed != 0F) {
      size += pb::CodedOutputStream.ComputeFloatSize(24, WalkSpeed);
    }
    if (RunSpeed != 0F) {
      size += pb::CodedOutputStream.ComputeFloatSize(25, RunSpeed);
    }
    if (TurnAroundDegree != 0F) {
      size += pb::CodedOutputStream.ComputeFloatSize(26, TurnAroundDegree);
    }
    if (Weight != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(27, Weight);
    }
    if (RightHandId != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(28, RightHandId);
    }
    if (LeftHandId != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(29, LeftHandId);
    }
    if (HeadId != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(30, HeadId);
    }
    if (ArmId != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(31, ArmId);
    }
    if (UpperBodyId != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(32, UpperBodyId);
    }
    if (LowerBodyId != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(33, LowerBodyId);
    }
    if (Exp != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(34, Exp);
    }
    return size;
  }



  /// <summary>
  /// Looks up the record keyed by AvatarId on each access through Game.G.FindAvatarById; nothing is
  /// cached here, so a changed AvatarId is picked up on the next read.
  /// </summary>
  public Avatar Avatar { get => Game.G.FindAvatarById(AvatarId, true); }
  /// <summary>
  /// DriverParam, a string, is the key for the thinking-pattern lookup, so the same field is both
  /// serialized data and a reference; each access repeats the lookup.
  /// </summary>
  public AiThinkingPatternTable AiThinking { get => Game.G.FindAiThinkingById(DriverParam, true); }
}

/// <summary>
/// Message with seven fields numbered 1 through 7; its status enum is declared in the Game
/// namespace rather than Master and is named by its full global path.
/// </summary>
public sealed class FigureKnockbackInfo : pb::Message {
  public string Id = "";
  public global::Game.KnockbackStatus KnockbackStatus = global::Game.KnockbackStatus.NoneKnockbackStatus;
  public int Threshold = 0;
  public int RecoveryFrame = 0;
  public int StandupFrame = 0;
  public bool IsKnockdown = false;
  public string Animation = "";

  public FigureKnockbackInfo() {}

  public static FigureKnockbackInfo CreateInstance() {
    FigureKnockbackInfo instance = new FigureKnockbackInfo();
    instance.Finish();
    return instance;
  }

  public static FigureKnockbackInfo CreateEmpty() {
    return new FigureKnockbackInfo();
  }

  private static readonly FigureKnockbackInfo defaultInstance
    = new FigureKnockbackInfo();
  public static FigureKnockbackInfo DefaultInstance {
    get { return defaultInstance; }
  }

  public override void Init() {
  }

  public override void Finish() {
  }
  public static FigureKnockbackInfo ParseFrom(byte[] data) {
    FigureKnockbackInfo instance = CreateInstance();
    instance.MergeFrom(data);
    return instance;
  }
  public static FigureKnockbackInfo ParseFrom(global::System.IO.Stream input) {
    FigureKnockbackInfo instance = CreateInstance();
    instance.MergeFrom(input);
    return instance;
  }
  public static FigureKnockbackInfo ParseFrom(pb::CodedInputStream input) {
    FigureKnockbackInfo instance = CreateInstance();
    instance.MergeFrom(input);
    return instance;
  }

  /// <summary>
  /// Tag 16 is field 2 as a varint enum, 48 is field 6 as a varint bool and 58 is field 7
  /// length-delimited; the id here is a string under tag 10, unlike FigureTemplate's integer id.
  /// </summary>
  public override void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while (input.ReadTag(out tag)) {
      switch(tag) {
        case 0: {
          throw pb::InvalidProtocolBufferException.InvalidTag();
        }
        default: {
          if (pb::WireFormat.IsEndGroupTag(tag)) {
            return;
          }
          input.SkipField();
          break;
        }
        case 10: {
          input.ReadString(ref Id);
          break;
        }
        case 16: {
          input.ReadEnum(ref KnockbackStatus);
          break;
        }
        case 24: {
          input.ReadInt32(ref Threshold);
          break;
        }
        case 32: {
          input.ReadInt32(ref RecoveryFrame);
          break;
        }
        case 40: {
          input.ReadInt32(ref StandupFrame);
          break;
        }
        case 48: {
          input.ReadBool(ref IsKnockdown);
          break;
        }
        case 58: {
          input.ReadString(ref Animation);
          break;
        }
      }
    }
  }

  public override void WriteTo(pb::CodedOutputStream output) {
    if (Id != "") {
      output.WriteString(1, Id);
    }
    if (KnockbackStatus != global::Game.KnockbackStatus.NoneKnockbackStatus) {
      output.WriteEnum(2, (int) KnockbackStatus, KnockbackStatus);
    }
    if (Threshold != 0) {
      output.WriteInt32(3, Threshold);
    }
    if (RecoveryFrame != 0) {
      output.WriteInt32(4, RecoveryFrame);
    }
    if (StandupFrame != 0) {
      output.WriteInt32(5, StandupFrame);
    }
    // A bool is written only when true, so false and absent are indistinguishable after a round
    // trip; when written it takes one tag byte and one value byte.
    if (IsKnockdown != false) {
      output.WriteBool(6, IsKnockdown);
    }
    if (Animation != "") {
      output.WriteString(7, Animation);
    }
  }

  public override int SerializedSize {
    get { return CalcSerializedSize(); }
  }

  /// <summary>
  /// Example: Id = "a" costs one tag byte, one length byte and one UTF-8 byte, 3 in all, and
  /// IsKnockdown = true adds 2, for 5.
  /// </summary>
  private int CalcSerializedSize() {
    int size = 0;
    if (Id != "") {
      size += pb::CodedOutputStream.ComputeStringSize(1, Id);
    }
    if (KnockbackStatus != global::Game.KnockbackStatus.NoneKnockbackStatus) {
      size += pb::CodedOutputStream.ComputeEnumSize(2, (int) KnockbackStatus);
    }
    if (Threshold != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(3, Threshold);
    }
    if (RecoveryFrame != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(4, RecoveryFrame);
    }
    if (StandupFrame != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(5, StandupFrame);
    }
    if (IsKnockdown != false) {
      size += pb::CodedOutputStream.ComputeBoolSize(6, IsKnockdown);
    }
    if (Animation != "") {
      size += pb::CodedOutputStream.ComputeStringSize(7, Animation);
    }
    return size;
  }
}

/// <summary>
/// Message with four fields numbered 1 to 4: three strings and the float DamageRate.
/// </summary>
public sealed class FigureBodyPartsInfo : pb::Message {
  public string Id = "";
  public string BodyParts = "";
  public float DamageRate = 0F;
  public string ActionSkillId = "";

  public FigureBodyPartsInfo() {}

  public static FigureBodyPartsInfo CreateInstance() {
    FigureBodyPartsInfo instance = new FigureBodyPartsInfo();
    instance.Finish();
    return instance;
  }

  public static FigureBodyPartsInfo CreateEmpty() {
    return new FigureBodyPartsInfo();
  }

  private static readonly FigureBodyPartsInfo defaultInstance
    = new FigureBodyPartsInfo();
  public static FigureBodyPartsInfo DefaultInstance {
    get { return defaultInstance; }
  }

  public override void Init() {
  }

  public override void Finish() {
  }
  public static FigureBodyPartsInfo ParseFrom(byte[] data) {
    FigureBodyPartsInfo instance = CreateInstance();
    instance.MergeFrom(data);
    return instance;
  }
  public static FigureBodyPartsInfo ParseFrom(global::System.IO.Stream input) {
    FigureBodyPartsInfo instance = CreateInstance();
    instance.MergeFrom(input);
    return instance;
  }
  public static FigureBodyPartsInfo ParseFrom(pb::CodedInputStream input) {
    FigureBodyPartsInfo instance = CreateInstance();
    instance.MergeFrom(input);
    return instance;
  }

  public override void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while (input.ReadTag(out tag)) {
      switch(tag) {
        case 0: {
          throw pb::InvalidProtocolBufferException.InvalidTag();
        }
        default: {
          if (pb::WireFormat.IsEndGroupTag(tag)) {
            return;
          }
          input.SkipField();
          break;
        }
        case 10: {
          input.ReadString(ref Id);
          break;
        }
        case 18: {
          input.ReadString(ref BodyParts);
          break;
        }
        // Tag 29 is field 3 with wire type 5, since 3 × 8 + 5 = 29, so DamageRate is read as a
        // fixed four-byte float.
        case 29: {
          input.ReadFloat(ref DamageRate);
          break;
        }
        case 34: {
          input.ReadString(ref ActionSkillId);
          break;
        }
      }
    }
  }

  public override void WriteTo(pb::CodedOutputStream output) {
    if (Id != "") {
      output.WriteString(1, Id);
    }
    if (BodyParts != "") {
      output.WriteString(2, BodyParts);
    }
    // A DamageRate of 0F is not written, so a reader sees the same 0F default whether the rate was
    // set to zero or never set.
    if (DamageRate != 0F) {
      output.WriteFloat(3, DamageRate);
    }
    if (ActionSkillId != "") {
      output.WriteString(4, ActionSkillId);
    }
  }

  public override int SerializedSize {
    get { return CalcSerializedSize(); }
  }

  /// <summary>
  /// Example: DamageRate = 0.5F alone gives one tag byte plus four value bytes, 5 in all.
  /// </summary>
  private int CalcSerializedSize() {
    int size = 0;
    if (Id != "") {
      size += pb::CodedOutputStream.ComputeStringSize(1, Id);
    }
    if (BodyParts != "") {
      size += pb::CodedOutputStream.ComputeStringSize(2, BodyParts);
    }
    if (DamageRate != 0F) {
      size += pb::CodedOutputStream.ComputeFloatSize(3, DamageRate);
    }
    if (ActionSkillId != "") {
      size += pb::CodedOutputStream.ComputeStringSize(4, ActionSkillId);
    }
    return size;
  }
}

/// <summary>
/// Message with an integer Id (field 1) and two strings (fields 2 and 3); FigureTemplate.Avatar
/// returns a record of this type, looked up by its AvatarId.
/// </summary>
public sealed class Avatar : pb::Message {
  public int Id = 0;
  public string Prefab = "";
  public string ChanceAnimation = "";

  public Avatar() {}

  public static Avatar CreateInstance() {
    Avatar instance = new Avatar();
    instance.Finish();
    return instance;
  }

  public static Avatar CreateEmpty() {
    return new Avatar();
  }

  private static readonly Avatar defaultInstance
    = new Avatar();
  public static Avatar DefaultInstance {
    get { return defaultInstance; }
  }

  public override void Init() {
  }

  public override void Finish() {
  }
  public static Avatar ParseFrom(byte[] data) {
    Avatar instance = CreateInstance();
    instance.MergeFrom(data);
    return instance;
  }
  public static Avatar ParseFrom(global::System.IO.Stream input) {
    Avatar instance = CreateInstance();
    instance.MergeFrom(input);
    return instance;
  }
  public static Avatar ParseFrom(pb::CodedInputStream input) {
    Avatar instance = CreateInstance();
    instance.MergeFrom(input);
    return instance;
  }

  /// <summary>
  /// Tag 8 is field 1 as a varint, while 18 and 26 are fields 2 and 3, both length-delimited.
  /// </summary>
  public override void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while (input.ReadTag(out tag)) {
      switch(tag) {
        case 0: {
          throw pb::InvalidProtocolBufferException.InvalidTag();
        }
        default: {
          if (pb::WireFormat.IsEndGroupTag(tag)) {
            return;
          }
          input.SkipField();
          break;
        }
        case 8: {
          input.ReadInt32(ref Id);
          break;
        }
        case 18: {
          input.ReadString(ref Prefab);
          break;
        }
        case 26: {
          input.ReadString(ref ChanceAnimation);
          break;
        }
      }
    }
  }

  /// <summary>
  /// An Id of 0 is not written, so an avatar whose id is 0 serializes without its key and reads
  /// back with Id at the same default.
  /// </summary>
  public override void WriteTo(pb::CodedOutputStream output) {
    if (Id != 0) {
      output.WriteInt32(1, Id);
    }
    if (Prefab != "") {
      output.WriteString(2, Prefab);
    }
    if (ChanceAnimation != "") {
      output.WriteString(3, ChanceAnimation);
    }
  }

  public override int SerializedSize {
    get { return CalcSerializedSize(); }
  }

  /// <summary>
  /// Example: Id = 300 costs one tag byte plus two varint bytes (300 needs more than seven bits), 3
  /// in all, before any string sizes are added.
  /// </summary>
  private int CalcSerializedSize() {
    int size = 0;
    if (Id != 0) {
      size += pb::CodedOutputStream.ComputeInt32Size(1, Id);
    }
    if (Prefab != "") {
      size += pb::CodedOutputStream.ComputeStringSize(2, Prefab);
    }
    if (ChanceAnimation != "") {
      size += pb::CodedOutputStream.ComputeStringSize(3, ChanceAnimation);
    }
    return size;
  }
}
}
