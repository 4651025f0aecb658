/*
 * Holds a ScopeType and a FigureStatus as a protobuf message with two varint enum fields.
 * ParseFrom fills a fresh instance through MergeFrom, and WriteTo writes back only non-zero
 * values.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using System;
using System.IO;
using Master;
using Game;
using pb = global::Google.ProtocolBuffers;
namespace Master {
public sealed class HitScope : Message {
  public HitScope() { }
  private static readonly HitScope defaultInstance = new HitScope();
  public static HitScope CreateInstance() {
    HitScope result = new HitScope();
    result.Finish();
    return result;
  }
  public static HitScope CreateEmpty() {
    return new HitScope();
  }
  public static HitScope DefaultInstance { get { return defaultInstance; } }
  public override void Init() {
  }
  public override void Finish() {
  }

  #region Properties
  /// <summary>
  /// These initializers are what a parsed instance keeps when the input lacks field 1 or 2.
  /// </summary>
  public ScopeType Type = global::Game.ScopeType.HitTarget;
  public FigureStatus Status = global::Game.FigureStatus.NoneFigureStatus;
  #endregion
  public static HitScope ParseFrom(byte[] data) {
      HitScope builder = CreateInstance();
      builder.MergeFrom(data);
      return builder;
    }

  public static HitScope ParseFrom(Stream input) {
      HitScope builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  public static HitScope ParseFrom(CodedInputStream input) {
      HitScope builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  #region General Methods
  public override void MergeFrom(CodedInputStream input) {
      uint tag;
      // Tag 8 is field 1 and tag 16 is field 2, both wire type 0 (varint). Tag 0 is rejected, an
      // end-group tag stops reading, and any other tag is skipped.
      while (input.ReadTag(out tag)) {
        switch (tag) {
          case 0: {
            throw InvalidProtocolBufferException.InvalidTag();
          }
          default: {
            if (WireFormat.IsEndGroupTag(tag)) {
              return;
            } else {
              input.SkipField();
              break;
            }
          }
          case 8: {
              input.ReadEnum(ref Type);
            break;
          }
          case 16: {
              input.ReadEnum(ref Status);
            break;
          }
        }
      }
    }
  #endregion

  #region Serialize
  public override void WriteTo(pb::CodedOutputStream output) {
    // A zero enum value is omitted, so parsing the output restores the initializer rather than
    // zero.
    if ((int) Type != 0) {
      output.WriteEnum(1, (int) Type, Type);
    }
    if ((int) Status != 0) {
      output.WriteEnum(2, (int) Status, Status);
    }
  }

  public override int SerializedSize { get { return CalcSerializedSize(); } }

  private int CalcSerializedSize() {
    int size = 0;
    // Each set enum below 128 costs two bytes, one for the tag and one for the value, so a fully
    // set scope is 4 bytes.
    if ((int) Type != 0) {
      size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Type);
    }
    if ((int) Status != 0) {
      size += pb::CodedOutputStream.ComputeEnumSize(2, (int) Status);
    }
    return size;
  }
  #endregion
}
}
