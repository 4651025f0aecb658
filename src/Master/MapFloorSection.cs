/*
 * Holds an Id and a FigureNum as a protobuf message of two int32 varint fields. ParseFrom fills a
 * fresh instance via MergeFrom, and WriteTo writes only the non-zero ones.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using System.IO;
using Master;
using pb = global::Google.ProtocolBuffers;
namespace Master {
public sealed class MapFloorSection : Message {
  public MapFloorSection() { }
  private static readonly MapFloorSection defaultInstance = new MapFloorSection();
  public static MapFloorSection CreateInstance() {
    MapFloorSection result = new MapFloorSection();
    result.Finish();
    return result;
  }
  public static MapFloorSection CreateEmpty() {
    return new MapFloorSection();
  }
  public static MapFloorSection DefaultInstance { get { return defaultInstance; } }
  public override void Init() {
  }
  public override void Finish() {
  }

  #region Properties
  /// <summary>
  /// Zero is the unset value for both fields: it is never written, and a parsed instance leaves
  /// them at 0 when absent.
  /// </summary>
  public int Id = 0;
  public int FigureNum = 0;
  #endregion
  public static MapFloorSection ParseFrom(byte[] data) {
      MapFloorSection builder = CreateInstance();
      builder.MergeFrom(data);
      return builder;
    }

  public static MapFloorSection ParseFrom(Stream input) {
      MapFloorSection builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  public static MapFloorSection ParseFrom(CodedInputStream input) {
      MapFloorSection builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  #region General Methods
  public override void MergeFrom(CodedInputStream input) {
      uint tag;
      // Tag 8 is field 1 and tag 16 is field 2, both varints. Tag 0 throws, an end-group tag
      // returns, and unknown tags are skipped.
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
            input.ReadInt32(ref Id);
            break;
          }
          case 16: {
            input.ReadInt32(ref FigureNum);
            break;
          }
        }
      }
    }
  #endregion

  #region Serialize
  public override void WriteTo(pb::CodedOutputStream output) {
      // Negative values are still written, as ten-byte varints after the tag.
      if (Id != 0) {
        output.WriteInt32(1, Id);
      }
      if (FigureNum != 0) {
        output.WriteInt32(2, FigureNum);
      }
    }

  public override int SerializedSize { get { return CalcSerializedSize(); } }

  private int CalcSerializedSize() {
      int size = 0;
      // E.g. Id 5 and FigureNum 300 give 2 + 3 = 5 bytes: one tag byte each, then varints of one
      // and two bytes.
      if (Id != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Id);
      }
      if (FigureNum != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, FigureNum);
      }
      return size;
    }
  #endregion
}
}
