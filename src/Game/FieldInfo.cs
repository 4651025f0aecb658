/*
 * Wraps a repeated list of FigureModel messages as protocol buffer field 1, read by MergeFrom and
 * written or measured one element at a time.
 */
using Google.ProtocolBuffers;
using System.Collections.Generic;
using pb = global::Google.ProtocolBuffers;

namespace Game {
  public sealed class FieldInfo : Google.ProtocolBuffers.Message {
    private static readonly FieldInfo defaultInstance = new FieldInfo();
    public FieldInfo() {
    }

    public static FieldInfo CreateInstance() {
      FieldInfo m = new FieldInfo();
      m.Finish();
      return m;
    }

    public static FieldInfo CreateEmpty() {
      return new FieldInfo();
    }

    public static FieldInfo DefaultInstance {
      get { return defaultInstance; }
    }

    public override void Init() {
    }

    public override void Finish() {
    }

    /// <summary>
    /// Starts as an empty list; MergeFrom recreates it if it was set to null, and writing and
    /// sizing skip a null list.
    /// </summary>
    public System.Collections.Generic.List<FigureModel> Figures = new System.Collections.Generic.List<FigureModel>();

    public static FieldInfo ParseFrom(byte[] data) {
      FieldInfo message = CreateInstance();
      message.MergeFrom(data);
      return message;
    }

    public static FieldInfo ParseFrom(System.IO.Stream input) {
      FieldInfo message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    public static FieldInfo ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      FieldInfo message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    /// <summary>
    /// Tag 10 is field 1 with wire type 2, a length-delimited message. ReadMessageArray gets the
    /// existing list and FigureModel.CreateInstance to build each element. End of input or an
    /// end-group tag ends the loop, tag 0 throws, and other tags are skipped.
    /// </summary>
    public override void MergeFrom(pb::CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
            switch (tag) {
                case 0: {
                    throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                    if (pb::WireFormat.IsEndGroupTag(tag)) {
                        return;
                    }
                    
                    input.SkipField();
                    break;
                }
                case 10: {
                    if (Figures == null) Figures = new System.Collections.Generic.List<FigureModel>();
                    input.ReadMessageArray(tag, this.Figures, FigureModel.CreateInstance);
                    break;
                }
            }
        }
    }

    public override void WriteTo(pb::CodedOutputStream output) {
      if (Figures != null) {
        output.WriteMessageArray(1, Figures);
      }
    }

    public override int SerializedSize {
      get { return CalcSerializedSize();
      }
    }

    /// <summary>
    /// Every element counts as its own field 1 entry: one tag byte, a varint length and the
    /// element's own size. A figure of 10 bytes adds 12, and an empty list gives 0.
    /// </summary>
    private int CalcSerializedSize() {
      int size = 0;
      if (Figures != null) {
        foreach (FigureModel element in Figures) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
      }
      return size;
    }
  }
}
