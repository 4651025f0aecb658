/*
 * A protocol buffer message for one map instance: its local Id, its master MapId and a list of
 * floor section records. FindOrNewByMapFloorSection returns the record for a master section or
 * appends one with the next local Id. LottyForFigureId draws a figure ID by weight from a marker
 * lot table, using the field's shared random generator, so Field.CreateInstance must run first.
 */
using Google.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Game {
  public sealed class MapModel : Message {
    private static readonly MapModel defaultInstance = new MapModel();
    public int Id = 0;
    public int MapId = 0;
    public List<MapFloorSectionInfo> MapFloorSectionInfos = new List<MapFloorSectionInfo>();
    /// <summary>
    /// Next local floor section Id. It is not serialized; parsing sets it past the parsed sections' Ids.
    /// </summary>
    private int incrementMapFloorSectionId_ = 1;
    public MapModel() { }
    public static MapModel CreateInstance() {
      var t = new MapModel();
      t.Finish();
      return t;
    }
    public static MapModel CreateEmpty() {
      return new MapModel();
    }
    public static MapModel DefaultInstance => defaultInstance;
    public override void Init() { }
    public override void Finish() { }

    public static MapModel ParseFrom(byte[] data) {
      var t = CreateInstance();
      t.MergeFrom(data);
      return t;
    }
    public static MapModel ParseFrom(Stream input) {
      MapModel t = CreateInstance();
      t.MergeFrom(input);
      return t;
    }

    public static MapModel ParseFrom(CodedInputStream input) {
      MapModel t = CreateInstance();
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
            if (WireFormat.IsEndGroupTag(tag))
              return;
            input.SkipField();
            break;
          case 8: {
              input.ReadInt32(ref Id);
              break;
            }
          case 16: {
              input.ReadInt32(ref MapId);
              break;
            }
          case 26: {
              if (MapFloorSectionInfos == null) MapFloorSectionInfos = new List<MapFloorSectionInfo>();
              // Example: parsed section Ids 1, 4 and 2 with the counter at 1 leave it at 5, so the
              // next new section gets Id 5.
              input.ReadMessageArray(tag, MapFloorSectionInfos, MapFloorSectionInfo.CreateInstance);
              // A parsed section's Id is not handed out again.
              incrementMapFloorSectionId_ = System.Math.Max(incrementMapFloorSectionId_, MapFloorSectionInfos.Max(v => v.Id) + 1);
              break;
            }
        }
      }
    }
    public override void WriteTo(CodedOutputStream output) {
      // Fields equal to 0 are omitted, so they read back as 0.
      if (Id != 0) {
        output.WriteInt32(1, Id);
      }
      if (MapId != 0) {
        output.WriteInt32(2, MapId);
      }
      if (MapFloorSectionInfos != null) {
        output.WriteMessageArray(3, MapFloorSectionInfos);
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
      if (MapId != 0) {
        size += CodedOutputStream.ComputeInt32Size(2, MapId);
      }
      if (MapFloorSectionInfos != null) {
        // Each section counts its tag, its length prefix and its own serialized size.
        foreach (MapFloorSectionInfo element in MapFloorSectionInfos)
          size += CodedOutputStream.ComputeMessageSize(3, element);
      }
      return size;
    }
    /// <summary>
    /// Replaces the section list and drops any existing records, but leaves the local Id counter
    /// unchanged.
    /// </summary>
    public void Init(int id, int mapId) {
      Id = id;
      MapId = mapId;
      MapFloorSectionInfos = new List<MapFloorSectionInfo>();
    }
    /// <summary>
    /// Linear search by master section ID where the first match wins; otherwise a record with an
    /// empty figure list is appended.
    /// </summary>
    public MapFloorSectionInfo FindOrNewByMapFloorSection(int mapFloorSectionId) {
      foreach (var info in MapFloorSectionInfos) {
        if (info.MapFloorSectionId == mapFloorSectionId) {
          return info;
        }
      }
      var newInfo = new MapFloorSectionInfo() { Id = incrementMapFloorSectionId_++, MapFloorSectionId = mapFloorSectionId, FigureIds = new List<int>() };
      MapFloorSectionInfos.Add(newInfo);
      return newInfo;
    }

    //MapMarkerLotTableからランダムにフィギュアを抽出する関数
    public int LottyForFigureId(int markerId) {
      var markers = G.FindMapMarkerLotTableById(markerId, true);
      var weightSums = new List<int>(); //ウェイトの合計額を追加していくリスト
      var totalWeight = 0; //ウェイトの合計
      //ウェイト合計の算出
      foreach (var info in markers) {
        totalWeight += info.Weight;
        weightSums.Add(totalWeight);
      }
      var totalWeight2 = markers.Sum(v => v.Weight); //ウェイト合計2
      // The returned index is used directly on markers, so it must be below their count.
      var lotNo = Field.Rand.ListLots(ref weightSums, ref totalWeight2); //ListLotsでリストの配列番号を抽選
      var figureId = markers[lotNo].FigureId; //抽選結果
      return figureId; //抽選結果を返す
    }
  }
}
