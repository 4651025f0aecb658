/*
 * Holds an Id, a Weight and a FigureId as a protobuf message of three int32 varint fields.
 * ParseFrom fills a fresh instance via MergeFrom, and WriteTo and CalcSerializedSize both skip
 * zero fields, so the computed size matches the bytes written.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using System.IO;
using Master;
using pb = global::Google.ProtocolBuffers;
namespace Master {
public sealed class MapMarkerLotTable : Message {
  public MapMarkerLotTable() { }
  /// <summary>
  /// Its fields are public and writable, so changing DefaultInstance changes it for every caller.
  /// </summary>
  private static readonly MapMarkerLotTable defaultInstance = new MapMarkerLotTable();
  public static MapMarkerLotTable CreateInstance() {
    MapMarkerLotTable result = new MapMarkerLotTable();
    result.Finish();
    return result;
  }
  public static MapMarkerLotTable CreateEmpty() {
    return new MapMarkerLotTable();
  }
  public static MapMarkerLotTable DefaultInstance { get { return defaultInstance; } }
  public override void Init() {
  }
  public override void Finish() {
  }

  #region Properties
  public int Id = 0;
  public int Weight = 0;
  public int FigureId = 0;
  #endregion
  public static MapMarkerLotTable ParseFrom(byte[] data) {
      MapMarkerLotTable builder = CreateInstance();
      builder.MergeFrom(data);
      return builder;
    }

  public static MapMarkerLotTable ParseFrom(Stream input) {
      MapMarkerLotTable builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  public static MapMarkerLotTable ParseFrom(CodedInputStream input) {
      MapMarkerLotTable builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  #region General Methods
  public override void MergeFrom(CodedInputStream input) {
      uint tag;
      // Tags 8, 16 and 24 are fields 1 to 3 with wire type 0; a repeated tag overwrites the
      // earlier value.
      while (input.ReadTag(out tag)) {
        switch (tag) {
          // Tag 0 throws; an end-group tag returns, and any other tag is skipped so extra fields
          // do not break parsing.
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
            input.ReadInt32(ref Weight);
            break;
          }
          case 24: {
            input.ReadInt32(ref FigureId);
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
      if (Weight != 0) {
        // A Weight of 0 is left out, so a reader sees the same 0 it starts with.
        output.WriteInt32(2, Weight);
      }
      if (FigureId != 0) {
        output.WriteInt32(3, FigureId);
      }
    }

  public override int SerializedSize { get { return CalcSerializedSize(); } }

  private int CalcSerializedSize() {
      int size = 0;
      // E.g. Id 1, Weight 0 and FigureId 200 give 2 + 0 + 3 = 5 bytes.
      if (Id != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Id);
      }
      if (Weight != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Weight);
      }
      if (FigureId != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, FigureId);
      }
      return size;
    }
  #endregion
}
}
