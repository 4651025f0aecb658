/*
 * Describes one event entry: an event type, start and active frames, float parameters, direction,
 * curve, status and knockback choices, names, ids, a base parameter with its rate or fixed mode,
 * several three-state flags, an expression type and a count. It converts to and from protobuf
 * using fields 1 to 24. ParseFrom builds an instance through CreateInstance and MergeFrom. WriteTo
 * and CalcSerializedSize check the same default for each field and must stay in step. Fields 16
 * and above need two-byte tags on the wire.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace Master {

  #region Messages

  #region SkillEventCode
  public sealed class SkillEventCode : pb::Message {
    public SkillEventCode() { }
    private static readonly SkillEventCode defaultInstance = new SkillEventCode();
    #region Nested types
    public static class Types {
      /// <summary>
      /// NoneKnockbackPattern, with value 0, is the unset state and is never written.
      /// </summary>
      public enum KnockbackPattern {
        NoneKnockbackPattern = 0,
        AttackerOpposite = 1,
        AttackerForward = 2,
        InputDirection = 3,
        FixedDirection = 4,
      }

      /// <summary>
      /// A three-state flag. NoneBoolParam (0) is omitted, while True (1) and False (2) are both
      /// written, so an explicit False survives a round trip and differs from an unset value.
      /// </summary>
      public enum BoolParam {
        NoneBoolParam = 0,
        True = 1,
        False = 2,
      }

      /// <summary>
      /// NoneExprType (0) is omitted; Set and AddSub are written as varints 1 and 2.
      /// </summary>
      public enum ExprType {
        NoneExprType = 0,
        Set = 1,
        AddSub = 2,
      }

      /// <summary>
      /// Rate is 0, so it is the default and is not written; only Fixed puts field 17 on the wire.
      /// </summary>
      public enum ParamType {
        Rate = 0,
        Fixed = 1,
      }

    }
    #endregion

    public override void Init() {
    }
    public override void Finish() {
    }
    public static SkillEventCode CreateInstance() {
      SkillEventCode message = new SkillEventCode();
      message.Finish();
      return message;
    }
    public static SkillEventCode CreateEmpty() { return new SkillEventCode(); }
    public static SkillEventCode DefaultInstance { get { return defaultInstance; } }

    public static SkillEventCode ParseFrom(byte[] data) {
      SkillEventCode message = CreateInstance();
      message.MergeFrom(data);
      return message;
    }
    public static SkillEventCode ParseFrom(pb::CodedInputStream input) {
      SkillEventCode message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }
    public static SkillEventCode ParseFrom(global::System.IO.Stream input) {
      SkillEventCode message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    /// <summary>
    /// Checked through its numeric value: a Type whose value is 0 is dropped, and on read an absent
    /// field leaves NoneSpecialType.
    /// </summary>
    public Game.SkillEventType Type = Game.SkillEventType.NoneSpecialType;

    /// <summary>
    /// Frame values are varint int32s and are omitted when 0; a negative value would take ten value
    /// bytes.
    /// </summary>
    public int StartF = 0;

    public int ActiveF = 0;

    /// <summary>
    /// Power, FVal, Dist, Deg and Height are fixed32 floats written only when != 0F, so each
    /// non-zero one costs exactly 5 bytes (one tag byte plus four data bytes).
    /// </summary>
    public float Power = 0F;

    public float FVal = 0F;

    public float Dist = 0F;

    public float Deg = 0F;

    public float Height = 0F;

    /// <summary>
    /// Dir, Curve, Status and BaseParam are written when their numeric value is non-zero; when a
    /// field is absent, reading leaves the initializer shown here.
    /// </summary>
    public Directions Dir = Directions.Center;

    public CurveType Curve = CurveType.Straight;

    public Game.FigureStatus Status = Game.FigureStatus.NoneFigureStatus;

    public Types.KnockbackPattern KnockbackP = Types.KnockbackPattern.NoneKnockbackPattern;

    public string Name = "";

    /// <summary>
    /// Numeric Id in field 14, separate from the string SkillId in field 15.
    /// </summary>
    public int Id = 0;

    public string SkillId = "";

    public Game.BaseParamType BaseParam = Game.BaseParamType.NoneBaseParamType;

    public Types.ParamType ParamT = Types.ParamType.Rate;

    /// <summary>
    /// IsTarget, IsSync, IsStick and IsParty all use the BoolParam three-state convention.
    /// </summary>
    public Types.BoolParam IsTarget = Types.BoolParam.NoneBoolParam;

    public Types.BoolParam IsSync = Types.BoolParam.NoneBoolParam;

    public Types.BoolParam IsStick = Types.BoolParam.NoneBoolParam;

    public string PartsName = "";

    public Types.ExprType ExprType = Types.ExprType.NoneExprType;

    public int Count = 0;

    public Types.BoolParam IsParty = Types.BoolParam.NoneBoolParam;

    public override int SerializedSize {
      get { return CalcSerializedSize(); }
    }
      /// <summary>
      /// Example: IsTarget True gives ComputeEnumSize(18, 1), which is 2 tag bytes plus 1 value
      /// byte, 3 in all, because 18 &lt;&lt; 3 = 144 is past the one-byte varint limit of 127.
      /// </summary>
      private int CalcSerializedSize() {
        int size = 0;
        if ((int) Type != 0) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Type);
        }
        if (StartF != 0) {
          size += pb::CodedOutputStream.ComputeInt32Size(2, StartF);
        }
        if (ActiveF != 0) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, ActiveF);
        }
        if (Power != 0F) {
          size += pb::CodedOutputStream.ComputeFloatSize(4, Power);
        }
        if (FVal != 0F) {
          size += pb::CodedOutputStream.ComputeFloatSize(5, FVal);
        }
        if (Dist != 0F) {
          size += pb::CodedOutputStream.ComputeFloatSize(6, Dist);
        }
        if (Deg != 0F) {
          size += pb::CodedOutputStream.ComputeFloatSize(7, Deg);
        }
        if (Height != 0F) {
          size += pb::CodedOutputStream.ComputeFloatSize(8, Height);
        }
        if ((int) Dir != 0) {
          size += pb::CodedOutputStream.ComputeEnumSize(9, (int) Dir);
        }
        if ((int) Curve != 0) {
          size += pb::CodedOutputStream.ComputeEnumSize(10, (int) Curve);
        }
        if ((int) Status != 0) {
          size += pb::CodedOutputStream.ComputeEnumSize(11, (int) Status);
        }
        if (KnockbackP != Types.KnockbackPattern.NoneKnockbackPattern) {
          size += pb::CodedOutputStream.ComputeEnumSize(12, (int) KnockbackP);
        }
        if (Name != "") {
          size += pb::CodedOutputStream.ComputeStringSize(13, Name);
        }
        if (Id != 0) {
          size += pb::CodedOutputStream.ComputeInt32Size(14, Id);
        }
        if (SkillId != "") {
          size += pb::CodedOutputStream.ComputeStringSize(15, SkillId);
        }
        if ((int) BaseParam != 0) {
          size += pb::CodedOutputStream.ComputeEnumSize(16, (int) BaseParam);
        }
        if (ParamT != Types.ParamType.Rate) {
          size += pb::CodedOutputStream.ComputeEnumSize(17, (int) ParamT);
        }
        if (IsTarget != Types.BoolParam.NoneBoolParam) {
          size += pb::CodedOutputStream.ComputeEnumSize(18, (int) IsTarget);
        }
        if (IsSync != Types.BoolParam.NoneBoolParam) {
          size += pb::CodedOutputStream.ComputeEnumSize(19, (int) IsSync);
        }
        if (IsStick != Types.BoolParam.NoneBoolParam) {
          size += pb::CodedOutputStream.ComputeEnumSize(20, (int) IsStick);
        }
        if (PartsName != "") {
          size += pb::CodedOutputStream.ComputeStringSize(21, PartsName);
        }
        if (ExprType != Types.ExprType.NoneExprType) {
          size += pb::CodedOutputStream.ComputeEnumSize(22, (int) ExprType);
        }
        if (Count != 0) {
          size += pb::CodedOutputStream.ComputeInt32Size(23, Count);
        }
        if (IsParty != Types.BoolParam.NoneBoolParam) {
          size += pb::CodedOutputStream.ComputeEnumSize(24, (int) IsParty);
        }
        return size;
      }

    /// <summary>
    /// The field order and skip conditions here mirror CalcSerializedSize; changing one without the
    /// other makes the size disagree with the bytes written.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if ((int) Type != 0) {
        output.WriteEnum(1, (int) Type, Type);
      }
      if (StartF != 0) {
        output.WriteInt32(2, StartF);
      }
      if (ActiveF != 0) {
        output.WriteInt32(3, ActiveF);
      }
      if (Power != 0F) {
        output.WriteFloat(4, Power);
      }
      if (FVal != 0F) {
        output.WriteFloat(5, FVal);
      }
      if (Dist != 0F) {
        output.WriteFloat(6, Dist);
      }
      if (Deg != 0F) {
        output.WriteFloat(7, Deg);
      }
      if (Height != 0F) {
        output.WriteFloat(8, Height);
      }
      if ((int) Dir != 0) {
        output.WriteEnum(9, (int) Dir, Dir);
      }
      if ((int) Curve != 0) {
        output.WriteEnum(10, (int) Curve, Curve);
      }
      if ((int) Status != 0) {
        output.WriteEnum(11, (int) Status, Status);
      }
      if (KnockbackP != Types.KnockbackPattern.NoneKnockbackPattern) {
        output.WriteEnum(12, (int) KnockbackP, KnockbackP);
      }
      if (Name != "") {
        output.WriteString(13, Name);
      }
      if (Id != 0) {
        output.WriteInt32(14, Id);
      }
      if (SkillId != "") {
        output.WriteString(15, SkillId);
      }
      if ((int) BaseParam != 0) {
        output.WriteEnum(16, (int) BaseParam, BaseParam);
      }
      if (ParamT != Types.ParamType.Rate) {
        output.WriteEnum(17, (int) ParamT, ParamT);
      }
      if (IsTarget != Types.BoolParam.NoneBoolParam) {
        output.WriteEnum(18, (int) IsTarget, IsTarget);
      }
      if (IsSync != Types.BoolParam.NoneBoolParam) {
        output.WriteEnum(19, (int) IsSync, IsSync);
      }
      if (IsStick != Types.BoolParam.NoneBoolParam) {
        output.WriteEnum(20, (int) IsStick, IsStick);
      }
      if (PartsName != "") {
        output.WriteString(21, PartsName);
      }
      if (ExprType != Types.ExprType.NoneExprType) {
        output.WriteEnum(22, (int) ExprType, ExprType);
      }
      if (Count != 0) {
        output.WriteInt32(23, Count);
      }
      if (IsParty != Types.BoolParam.NoneBoolParam) {
        output.WriteEnum(24, (int) IsParty, IsParty);
      }
    }

      /// <summary>
      /// Each case constant is (field &lt;&lt; 3) | wire type. Scalars overwrite, so the last value
      /// wins. Unknown fields are skipped, and an end-group tag stops the read.
      /// </summary>
      public override void MergeFrom(pb::CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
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
            input.ReadEnum(ref Type);
            break;
          }
          case 16: {
            input.ReadInt32(ref StartF);
            break;
          }
          case 24: {
            input.ReadInt32(ref ActiveF);
            break;
          }
          // 37, 45, 53, 61 and 69 are fields 4 to 8 with wire type 5 (fixed32), matching
          // WriteFloat.
          case 37: {
            input.ReadFloat(ref Power);
            break;
          }
          case 45: {
            input.ReadFloat(ref FVal);
            break;
          }
          case 53: {
            input.ReadFloat(ref Dist);
            break;
          }
          case 61: {
            input.ReadFloat(ref Deg);
            break;
          }
          case 69: {
            input.ReadFloat(ref Height);
            break;
          }
          case 72: {
            input.ReadEnum(ref Dir);
            break;
          }
          case 80: {
            input.ReadEnum(ref Curve);
            break;
          }
          case 88: {
            input.ReadEnum(ref Status);
            break;
          }
          case 96: {
            input.ReadEnum(ref KnockbackP);
            break;
          }
          // 106 = field 13 << 3 | 2; 122 and 170 are the other strings, fields 15 and 21.
          case 106: {
            input.ReadString(ref Name);
            break;
          }
          case 112: {
            input.ReadInt32(ref Id);
            break;
          }
          case 122: {
            input.ReadString(ref SkillId);
            break;
          }
          // 128 = field 16 << 3 | 0, the first tag here that takes two bytes on the wire.
          case 128: {
            input.ReadEnum(ref BaseParam);
            break;
          }
          case 136: {
            input.ReadEnum(ref ParamT);
            break;
          }
          case 144: {
            input.ReadEnum(ref IsTarget);
            break;
          }
          case 152: {
            input.ReadEnum(ref IsSync);
            break;
          }
          case 160: {
            input.ReadEnum(ref IsStick);
            break;
          }
          case 170: {
            input.ReadString(ref PartsName);
            break;
          }
          case 176: {
            input.ReadEnum(ref ExprType);
            break;
          }
          case 184: {
            input.ReadInt32(ref Count);
            break;
          }
          // 192 = field 24 << 3 | 0, the highest field number this message reads.
          case 192: {
            input.ReadEnum(ref IsParty);
            break;
          }
        }
      }
      }
  }
  #endregion

  #endregion

}

#endregion Designer generated code
