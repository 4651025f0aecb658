/*
 * A hand-written protocol buffer message for one map floor section, holding a local Id, the master
 * section ID and the figure IDs placed there. MergeFrom, WriteTo and CalcSerializedSize must agree
 * on field numbers 1, 2 and 3. AddFigureId caps the figure list at the section's FigureNum from
 * master data.
 */
using Google.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;
namespace Game {
  public sealed class MapFloorSectionInfo : Message {
    private static readonly MapFloorSectionInfo defaultInstance = new MapFloorSectionInfo();
    public int Id = 0;
    public int MapFloorSectionId = 0;
    public List<int> FigureIds = new List<int>();
    public MapFloorSectionInfo() { }
    public static MapFloorSectionInfo CreateInstance() {
      var t = new MapFloorSectionInfo();
      t.Finish();
      return t;
    }
    public static MapFloorSectionInfo CreateEmpty() {
      return new MapFloorSectionInfo();
    }
    public static MapFloorSectionInfo DefaultInstance => defaultInstance;
    public override void Init() { }
    public override void Finish() { }

    public static MapFloorSectionInfo ParseFrom(byte[] data) {
      var t = CreateInstance();
      t.MergeFrom(data);
      return t;
    }
    public static MapFloorSectionInfo ParseFrom(Stream input) {
      MapFloorSectionInfo t = CreateInstance();
      t.MergeFrom(input);
      return t;
    }

    public static MapFloorSectionInfo ParseFrom(CodedInputStream input) {
      MapFloorSectionInfo t = CreateInstance();
      t.MergeFrom(input);
      return t;
    }

    public override void MergeFrom(CodedInputStream input) {
      uint tag;
      while (input.ReadTag(out tag)) {
        switch (tag) {
          case 0:
            throw InvalidProtocolBufferException.InvalidTag();
          default:
            // Unknown fields are skipped, and an end-group tag stops reading.
            if (WireFormat.IsEndGroupTag(tag))
              return;
            input.SkipField();
            break;
          case 8: {
              input.ReadInt32(ref Id);
              break;
            }
          case 16: {
              input.ReadInt32(ref MapFloorSectionId);
              break;
            }
          // Field 3 may arrive as single varints (tag 24, wire type 0) or packed and
          // length-delimited (tag 26, wire type 2), and both fill the same list.
          case 24:
          case 26: {
              if (FigureIds == null) FigureIds = new List<int>();
              input.ReadInt32Array(tag, FigureIds);
              break;
            }
        }
      }
    }
    public override void WriteTo(CodedOutputStream output) {
      // Zero values are not written, so on reading they stay at their default of 0.
      if (Id != 0) {
        output.WriteInt32(1, Id);
      }
      if (MapFloorSectionId != 0) {
        output.WriteInt32(2, MapFloorSectionId);
      }
      if (FigureIds != null) {
        output.WriteInt32Array(3, FigureIds);
      }
    }
    public override int SerializedSize {
      get {
        return CalcSerializedSize();
      }
    }
    private int CalcSerializedSize() {
      int size = 0;
      if (Id != 0) {
        size += CodedOutputStream.ComputeInt32Size(1, Id);
      }
      if (MapFloorSectionId != 0) {
        size += CodedOutputStream.ComputeInt32Size(2, MapFloorSectionId);
      }
      if (FigureIds != null) {
        // Counts a tag plus a varint for each figure ID, the unpacked form of field 3.
        foreach (int element in FigureIds)
          size += CodedOutputStream.ComputeInt32Size(3, element);
      }
      return size;
    }

    //フィギュアのIDを追加
    public bool AddFigureId(int figureId) {
      // Example: with FigureNum 3 and two IDs stored, the third is added and true is returned, and
      // a fourth call returns false. Duplicates are not checked, and each call looks up master
      // data again.
      if (FigureIds.Count < FigureNum) {
        FigureIds.Add(figureId);
        return true; //成功
      } else return false; //失敗
    }

    public int FigureNum => G.FindMapFloorSectionById(MapFloorSectionId, true).FigureNum;
  }
}
