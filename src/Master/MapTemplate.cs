/*
 * Holds an int Id plus Name and Prefab strings as a protobuf message. ParseFrom fills a fresh
 * instance via MergeFrom, and WriteTo and CalcSerializedSize skip a zero Id or an empty string the
 * same way.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using System.IO;
using Master;
using pb = global::Google.ProtocolBuffers;
namespace Master {
public sealed class MapTemplate : Message {
  public MapTemplate() { }
  private static readonly MapTemplate defaultInstance = new MapTemplate();
  /// <summary>
  /// Finish is empty, so CreateInstance and CreateEmpty currently give identical instances.
  /// </summary>
  public static MapTemplate CreateInstance() {
    MapTemplate result = new MapTemplate();
    result.Finish();
    return result;
  }
  public static MapTemplate CreateEmpty() {
    return new MapTemplate();
  }
  public static MapTemplate DefaultInstance { get { return defaultInstance; } }
  public override void Init() {
  }
  public override void Finish() {
  }

  #region Properties
  public int Id = 0;
  public string Name = "";
  public string Prefab = "";
  #endregion
  public static MapTemplate ParseFrom(byte[] data) {
      MapTemplate builder = CreateInstance();
      builder.MergeFrom(data);
      return builder;
    }

  public static MapTemplate ParseFrom(Stream input) {
      MapTemplate builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  public static MapTemplate ParseFrom(CodedInputStream input) {
      MapTemplate builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  #region General Methods
  public override void MergeFrom(CodedInputStream input) {
      uint tag;
      // Tag 8 is the Id varint, and tags 18 and 26 are the length-delimited Name and Prefab. Tag 0
      // throws, end-group returns, and others are skipped.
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
          case 18: {
            input.ReadString(ref Name);
            break;
          }
          case 26: {
            input.ReadString(ref Prefab);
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
      // Strings are compared with ""; an empty Name or Prefab is not written and reads back as its
      // "" initializer.
      if (Name != "") {
        output.WriteString(2, Name);
      }
      if (Prefab != "") {
        output.WriteString(3, Prefab);
      }
    }

  public override int SerializedSize { get { return CalcSerializedSize(); } }

  private int CalcSerializedSize() {
      int size = 0;
      // E.g. Id 7, Name "Town" and an empty Prefab give 2 + 6 = 8 bytes: tag and value for Id,
      // then tag, length and four bytes for Name.
      if (Id != 0) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Id);
      }
      if (Name != "") {
        size += pb::CodedOutputStream.ComputeStringSize(2, Name);
      }
      if (Prefab != "") {
        size += pb::CodedOutputStream.ComputeStringSize(3, Prefab);
      }
      return size;
    }
  #endregion
}
}
