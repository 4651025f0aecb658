/*
 * Holds one input-action record as a protobuf message: four strings (id, action name, action type,
 * callback) and a repeated Bindings list under fields 1 to 5. MergeFrom reads them tag by tag into
 * a fresh instance from ParseFrom. WriteTo and CalcSerializedSize skip the same empty or null
 * fields, so the size matches the bytes written.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using System.Collections.Generic;
using System.IO;
using Master;
using pb = global::Google.ProtocolBuffers;
namespace Master {
public sealed class InputAction : Message {
  public InputAction() { }
  private static readonly InputAction defaultInstance = new InputAction();
  public static InputAction CreateInstance() {
    InputAction result = new InputAction();
    result.Finish();
    return result;
  }
  public static InputAction CreateEmpty() {
    return new InputAction();
  }
  public static InputAction DefaultInstance { get { return defaultInstance; } }
  public override void Init() {
  }
  public override void Finish() {
  }

  #region Properties
  public string Id = "";
  public string ActionName = "";
  public string ActionType = "";
  public string Callback = "";
  /// <summary>
  /// CalcSerializedSize counts every element as its own field-5 record, empty strings included.
  /// </summary>
  public List<string> Bindings = new List<string>();
  #endregion
  public static InputAction ParseFrom(byte[] data) {
      InputAction builder = CreateInstance();
      builder.MergeFrom(data);
      return builder;
    }

  public static InputAction ParseFrom(Stream input) {
      InputAction builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  public static InputAction ParseFrom(CodedInputStream input) {
      InputAction builder = CreateInstance();
      builder.MergeFrom(input);
      return builder;
    }

  #region General Methods
  public override void MergeFrom(CodedInputStream input) {
      uint tag;
      // Tags 10, 18, 26, 34 and 42 are fields 1 to 5 shifted left by 3 with wire type 2
      // (length-delimited).
      while (input.ReadTag(out tag)) {
        switch (tag) {
          // Tag 0 is rejected; an end-group tag ends this message and other unknown tags are
          // skipped.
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
          case 10: {
            input.ReadString(ref Id);
            break;
          }
          case 18: {
            input.ReadString(ref ActionName);
            break;
          }
          case 26: {
            input.ReadString(ref ActionType);
            break;
          }
          case 34: {
            input.ReadString(ref Callback);
            break;
          }
          case 42: {
            // A null list is replaced before reading; existing entries stay, so a second merge
            // appends to them.
            if (Bindings == null) Bindings = new List<string>();
            input.ReadStringArray(tag, Bindings);
            break;
          }
        }
      }
    }
  #endregion

  #region Serialize
  public override void WriteTo(pb::CodedOutputStream output) {
      if (Id != "") {
        output.WriteString(1, Id);
      }
      if (ActionName != "") {
        output.WriteString(2, ActionName);
      }
      if (ActionType != "") {
        output.WriteString(3, ActionType);
      }
      if (Callback != "") {
        output.WriteString(4, Callback);
      }
      // A null list writes nothing; an empty list also adds nothing to the size.
      if (Bindings != null) {
        output.WriteStringArray(5, Bindings);
      }
    }

  public override int SerializedSize { get { return CalcSerializedSize(); } }

  private int CalcSerializedSize() {
      int size = 0;
      if (Id != "") {
        size += pb::CodedOutputStream.ComputeStringSize(1, Id);
      }
      if (ActionName != "") {
        size += pb::CodedOutputStream.ComputeStringSize(2, ActionName);
      }
      if (ActionType != "") {
        size += pb::CodedOutputStream.ComputeStringSize(3, ActionType);
      }
      if (Callback != "") {
        size += pb::CodedOutputStream.ComputeStringSize(4, Callback);
      }
      if (Bindings != null) {
        // E.g. bindings "ab" and "" cost 4 + 2 = 6 bytes: each has a tag byte and a length byte
        // before its text.
        foreach(string element in Bindings) {
          size += pb::CodedOutputStream.ComputeStringSize(5, element);
        }
      }
      return size;
    }
  #endregion
}
}
