/*
 * Reads and writes one row of AI distance settings in protobuf wire format. Each ParseFrom
 * overload makes a new instance with CreateInstance and then fills it with MergeFrom, which reads
 * the fields by tag until the input runs out. WriteTo writes only the fields that are not at their
 * default, and CalcSerializedSize has to apply the same tests so the size it reports matches the
 * bytes written. The Observe properties build a distance band from ObserveDistance and
 * ObserveSpace.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using System;
using System.IO;
using Master;
using pb = global::Google.ProtocolBuffers;
namespace Master {
/// <summary>
/// AI distance settings for one thinking pattern, with all distances kept as floats.
/// </summary>
public sealed class AiThinkingPatternTable : Message {
  public AiThinkingPatternTable() { }
  /// <summary>
  /// This one static instance is shared by every caller of DefaultInstance, and its fields are
  /// public, so it must not be changed.
  /// </summary>
  private static readonly AiThinkingPatternTable defaultInstance = new AiThinkingPatternTable();
  /// <summary>
  /// Finish does nothing here, so CreateInstance and CreateEmpty currently give the same result.
  /// </summary>
  public static AiThinkingPatternTable CreateInstance() {
    AiThinkingPatternTable result = new AiThinkingPatternTable();
    result.Finish();
    return result;
  }
  public static AiThinkingPatternTable CreateEmpty() {
    return new AiThinkingPatternTable();
  }
  public static AiThinkingPatternTable DefaultInstance { get { return defaultInstance; } }
  public override void Init() {
  }
  public override void Finish() {
  }

  #region Properties
  /// <summary>
  /// Every field starts at its proto3 default, so a field missing from the input keeps this value.
  /// </summary>
  public string Id = "";
  public string Name = "";
  /// <summary>
  /// Despite its name, this is read and written as a fixed 32-bit float in field 3.
  /// </summary>
  public float SearchType = 0F;
  public float SearchAngle = 0F;
  public float SearchDistance = 0F;
  public float ObserveDistance = 0F;
  public float ObserveSpace = 0F;
  public float LostTargetDistance = 0F;
  public float AttackableDistance = 0F;
  public float CloseDistance = 0F;
  public float WalkToTargetDistance = 0F;

  /// <summary>
  /// Example: with ObserveDistance 5 and ObserveSpace 1, the observe band is 4 to 6.
  /// </summary>
  public float ObserveMaxDistance => ObserveDistance + ObserveSpace;
  /// <summary>
  /// This can drop below zero. For example, ObserveDistance 1 with ObserveSpace 3 gives a minimum
  /// of -2.
  /// </summary>
  public float ObserveMinDistance => ObserveDistance - ObserveSpace;
  /// <summary>
  /// Rolls a value spread evenly from Min to Max, e.g. 4 to 6, from the engine's shared random
  /// generator.
  /// </summary>
  public float ObserveRandomDistance => UnityEngine.Random.Range(ObserveMinDistance, ObserveMaxDistance);
  #endregion
  /// <summary>
  /// Each overload merges into a new instance, so parsed rows never share state.
  /// </summary>
  public static AiThinkingPatternTable ParseFrom(byte[] data) {
      AiThinkingPatternTable builder = CreateInstance();
      builder.MergeFrom(data);
      return builder;
    }

  public static AiThinkingPatternTable ParseFrom(Stream input) {
      AiThinkingPatternTable builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  public static AiThinkingPatternTable ParseFrom(CodedInputStream input) {
      AiThinkingPatternTable builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  #region General Methods
  /// <summary>
  /// The float tags end in 5 because wire type 5 is fixed 32-bit. For example 29 is field 3
  /// (3*8+5).
  /// </summary>
  public override void MergeFrom(CodedInputStream input) {
      uint tag;
      // The loop ends when ReadTag returns false at the end of the input. A tag seen twice
      // overwrites its field, so the last value wins.
      while (input.ReadTag(out tag)) {
        switch (tag) {
          case 0: {
            // Tag zero is never valid on the wire, so it is reported instead of being skipped.
            throw InvalidProtocolBufferException.InvalidTag();
          }
          default: {
            // An end-group tag closes this message when it is read inside a group, so merging
            // stops here.
            if (WireFormat.IsEndGroupTag(tag)) {
              return;
            } else {
              // Unknown fields are skipped and dropped, so writing the row back loses them.
              input.SkipField();
              break;
            }
          }
          case 10: {
            input.ReadString(ref Id);
            break;
          }
          case 18: {
            input.ReadString(ref Name);
            break;
          }
          case 29: {
            input.ReadFloat(ref SearchType);
            break;
          }
          case 37: {
            input.ReadFloat(ref SearchAngle);
            break;
          }
          case 45: {
            input.ReadFloat(ref SearchDistance);
            break;
          }
          case 53: {
            input.ReadFloat(ref ObserveDistance);
            break;
          }
          case 61: {
            input.ReadFloat(ref ObserveSpace);
            break;
          }
          case 69: {
            input.ReadFloat(ref LostTargetDistance);
            break;
          }
          case 77: {
            input.ReadFloat(ref AttackableDistance);
            break;
          }
          case 85: {
            input.ReadFloat(ref CloseDistance);
            break;
          }
          // Field 11 gives 11*8+5 = 93.
          case 93: {
            input.ReadFloat(ref WalkToTargetDistance);
            break;
          }
        }
      }
    }
  #endregion

  #region Serialize
  /// <summary>
  /// A distance of exactly 0 is never written. Reading it back gives 0 again, so the round trip
  /// still holds.
  /// </summary>
  public override void WriteTo(pb::CodedOutputStream output) {
      // Fields are written in field-number order, from 1 to 11.
      if (Id != "") {
        output.WriteString(1, Id);
      }
      if (Name != "") {
        output.WriteString(2, Name);
      }
      // A negative zero compares equal to 0F, so it is not written and reads back as positive
      // zero.
      if (SearchType != 0F) {
        output.WriteFloat(3, SearchType);
      }
      if (SearchAngle != 0F) {
        output.WriteFloat(4, SearchAngle);
      }
      if (SearchDistance != 0F) {
        output.WriteFloat(5, SearchDistance);
      }
      if (ObserveDistance != 0F) {
        output.WriteFloat(6, ObserveDistance);
      }
      if (ObserveSpace != 0F) {
        output.WriteFloat(7, ObserveSpace);
      }
      if (LostTargetDistance != 0F) {
        output.WriteFloat(8, LostTargetDistance);
      }
      if (AttackableDistance != 0F) {
        output.WriteFloat(9, AttackableDistance);
      }
      if (CloseDistance != 0F) {
        output.WriteFloat(10, CloseDistance);
      }
      if (WalkToTargetDistance != 0F) {
        output.WriteFloat(11, WalkToTargetDistance);
      }
    }

  /// <summary>
  /// The size is worked out again on every read, and nothing is cached.
  /// </summary>
  public override int SerializedSize { get { return CalcSerializedSize(); } }

  /// <summary>
  /// Each float counts as its tag byte plus four bytes.
  /// </summary>
  private int CalcSerializedSize() {
      // Each test here must match the one in WriteTo exactly.
      int size = 0;
      if (Id != "") {
        size += pb::CodedOutputStream.ComputeStringSize(1, Id);
      }
      if (Name != "") {
        size += pb::CodedOutputStream.ComputeStringSize(2, Name);
      }
      if (SearchType != 0F) {
        size += pb::CodedOutputStream.ComputeFloatSize(3, SearchType);
      }
      if (SearchAngle != 0F) {
        size += pb::CodedOutputStream.ComputeFloatSize(4, SearchAngle);
      }
      if (SearchDistance != 0F) {
        size += pb::CodedOutputStream.ComputeFloatSize(5, SearchDistance);
      }
      if (ObserveDistance != 0F) {
        size += pb::CodedOutputStream.ComputeFloatSize(6, ObserveDistance);
      }
      if (ObserveSpace != 0F) {
        size += pb::CodedOutputStream.ComputeFloatSize(7, ObserveSpace);
      }
      if (LostTargetDistance != 0F) {
        size += pb::CodedOutputStream.ComputeFloatSize(8, LostTargetDistance);
      }
      if (AttackableDistance != 0F) {
        size += pb::CodedOutputStream.ComputeFloatSize(9, AttackableDistance);
      }
      if (CloseDistance != 0F) {
        size += pb::CodedOutputStream.ComputeFloatSize(10, CloseDistance);
      }
      if (WalkToTargetDistance != 0F) {
        size += pb::CodedOutputStream.ComputeFloatSize(11, WalkToTargetDistance);
      }
      // Example: with only Id "a" and ObserveDistance 5 set, the string field takes 3 bytes (tag,
      // length and one byte) and the float takes 5, for a total of 8.
      return size;
    }
  #endregion
}
}
