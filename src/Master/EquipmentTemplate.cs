/*
 * Holds one equipment record as a protobuf message: id, name, two enums, attack, defence, weight
 * and an action-style id under fields 1 to 8. ParseFrom starts from a fresh instance and lets
 * MergeFrom fill it tag by tag. WriteTo emits only fields that differ from zero or empty, and
 * CalcSerializedSize counts the same fields so SerializedSize matches the written bytes.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using System.IO;
using Master;
using pb = global::Google.ProtocolBuffers;
namespace Master {
public sealed class EquipmentTemplate : Message {
  public EquipmentTemplate() { }
  /// <summary>
  /// Shared by every DefaultInstance caller; its fields are public and writable, so assigning to
  /// them changes it for all.
  /// </summary>
  private static readonly EquipmentTemplate defaultInstance = new EquipmentTemplate();
  /// <summary>
  /// Finish is empty, so this currently yields the same state as CreateEmpty.
  /// </summary>
  public static EquipmentTemplate CreateInstance() {
    EquipmentTemplate result = new EquipmentTemplate();
    result.Finish();
    return result;
  }
  public static EquipmentTemplate CreateEmpty() {
    return new EquipmentTemplate();
  }
  public static EquipmentTemplate DefaultInstance { get { return defaultInstance; } }
  public override void Init() {
  }
  public override void Finish() {
  }

  #region Properties
  public int Id = 0;
  public string Name = "";
  public EquipmentType EquipmentType = global::Master.EquipmentType.NoneEquipmentType;
  public EquipmentSpecialParam EquipmentSpecialParams = EquipmentSpecialParam.NoneWeaponEquipmentParam;
  public int Attack = 0;
  public int Defence = 0;
  public int Weight = 0;
  public string ActionStyleId = "";
  #endregion
  public static EquipmentTemplate ParseFrom(byte[] data) {
      EquipmentTemplate builder = CreateInstance();
      builder.MergeFrom(data);
      return builder;
    }

  public static EquipmentTemplate ParseFrom(Stream input) {
      EquipmentTemplate builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  public static EquipmentTemplate ParseFrom(CodedInputStream input) {
      EquipmentTemplate builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  #region General Methods
  public override void MergeFrom(CodedInputStream input) {
      uint tag;
      // Tags are field << 3 | wire type: 8, 24, 32, 40, 48 and 56 are varints for fields 1 and 3
      // to 7; 18 and 66 are length-delimited strings for fields 2 and 8. A repeated scalar tag
      // overwrites the earlier value.
      while (input.ReadTag(out tag)) {
        switch (tag) {
          case 0: {
            // Tag 0 names no field and is rejected.
            throw InvalidProtocolBufferException.InvalidTag();
          }
          default: {
            // Ends the message at an end-group tag; any other unknown field is skipped, so data
            // with extra fields still parses.
            if (WireFormat.IsEndGroupTag(tag)) {
              return;
            } else {
              input.SkipField();
              break;
            }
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
              input.ReadEnum(ref this.EquipmentType);
            break;
          }
          case 32: {
            input.ReadEnum(ref EquipmentSpecialParams);
            break;
          }
          case 40: {
            input.ReadInt32(ref Attack);
            break;
          }
          case 48: {
            input.ReadInt32(ref Defence);
            break;
          }
          case 56: {
            input.ReadInt32(ref Weight);
            break;
          }
          case 66: {
            input.ReadString(ref ActionStyleId);
            break;
          }
        }
      }
    }
  #endregion

  #region Serialize
  public override void WriteTo(pb::CodedOutputStream output) {
      if (Id != 0) {
        output.WriteInt32(1, Id);
      }
      if (Name != "") {
        output.WriteString(2, Name);
      }
      // Enums are compared by numeric value; a zero is not written, so the reader keeps its own
      // initializer.
      if ((int) this.EquipmentType != 0) {
        output.WriteEnum(3, (int) this.EquipmentType, this.EquipmentType);
      }
      if ((int) EquipmentSpecialParams != 0) {
        output.WriteEnum(4, (int) EquipmentSpecialParams, EquipmentSpecialParams);
      }
      // Negative int32 values are written as ten-byte varints, plus one tag byte.
      if (Attack != 0) {
        output.WriteInt32(5, Attack);
      }
      if (Defence != 0) {
        output.WriteInt32(6, Defence);
      }
      if (Weight != 0) {
        output.WriteInt32(7, Weight);
      }
      if (ActionStyleId != "") {
        output.WriteString(8, ActionStyleId);
      }
    }

  public override int SerializedSize { get { return CalcSerializedSize(); } }

  private int CalcSerializedSize() {
      int size = 0;
      if (Id != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Id);
      }
      if (Name != "") {
        size += pb::CodedOutputStream.ComputeStringSize(2, Name);
      }
      if ((int) this.EquipmentType != 0) {
        size += pb::CodedOutputStream.ComputeEnumSize(3, (int) this.EquipmentType);
      }
      if ((int) EquipmentSpecialParams != 0) {
        size += pb::CodedOutputStream.ComputeEnumSize(4, (int) EquipmentSpecialParams);
      }
      if (Attack != 0) {
        // E.g. Attack 150 adds 3 bytes: tag 40 in one byte, then 150 as the two-byte varint 0x96
        // 0x01.
        size += pb::CodedOutputStream.ComputeInt32Size(5, Attack);
      }
      if (Defence != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(6, Defence);
      }
      if (Weight != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(7, Weight);
      }
      if (ActionStyleId != "") {
        size += pb::CodedOutputStream.ComputeStringSize(8, ActionStyleId);
      }
      return size;
    }
  #endregion
}
}
