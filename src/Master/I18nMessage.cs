/*
 * Holds one text entry (an Id, the text itself, a Tag, a Variant and a LangType) and converts it
 * to and from the protobuf wire format using five fields. ParseFrom creates an instance and fills
 * it through MergeFrom. WriteTo and CalcSerializedSize skip every field still at its default.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace Master {

  #region Messages

  #region I18nMessage
  public sealed class I18nMessage : pb::Message {
    public I18nMessage() { }
    private static readonly I18nMessage defaultInstance = new I18nMessage();

    public override void Init() {
    }
    public override void Finish() {
    }
    public static I18nMessage CreateInstance() {
      I18nMessage message = new I18nMessage();
      message.Finish();
      return message;
    }
    public static I18nMessage CreateEmpty() { return new I18nMessage(); }
    public static I18nMessage DefaultInstance { get { return defaultInstance; } }

    public static I18nMessage ParseFrom(byte[] data) {
      I18nMessage message = CreateInstance();
      message.MergeFrom(data);
      return message;
    }
    public static I18nMessage ParseFrom(pb::CodedInputStream input) {
      I18nMessage message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }
    public static I18nMessage ParseFrom(global::System.IO.Stream input) {
      I18nMessage message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    /// <summary>
    /// All four strings default to "" and are written only when non-empty.
    /// </summary>
    public string Id = "";

    public string Text = "";

    public string Tag = "";

    public string Variant = "";

    /// <summary>
    /// Output checks the numeric value, so a Lang equal to 0 is not written; if field 5 is absent
    /// when reading, Lang keeps its initializer, LangType.Ja.
    /// </summary>
    public LangType Lang = LangType.Ja;

    public override int SerializedSize {
      get { return CalcSerializedSize(); }
    }
      /// <summary>
      /// Example: Id "a" and Text "hi" give (1 + 1 + 1) + (1 + 1 + 2) = 7 bytes.
      /// </summary>
      private int CalcSerializedSize() {
        int size = 0;
        if (Id != "") {
          size += pb::CodedOutputStream.ComputeStringSize(1, Id);
        }
        if (Text != "") {
          size += pb::CodedOutputStream.ComputeStringSize(2, Text);
        }
        if (Tag != "") {
          size += pb::CodedOutputStream.ComputeStringSize(3, Tag);
        }
        if (Variant != "") {
          size += pb::CodedOutputStream.ComputeStringSize(4, Variant);
        }
        if ((int) Lang != 0) {
          size += pb::CodedOutputStream.ComputeEnumSize(5, (int) Lang);
        }
        return size;
      }

    public override void WriteTo(pb::CodedOutputStream output) {
      if (Id != "") {
        output.WriteString(1, Id);
      }
      if (Text != "") {
        output.WriteString(2, Text);
      }
      if (Tag != "") {
        output.WriteString(3, Tag);
      }
      if (Variant != "") {
        output.WriteString(4, Variant);
      }
      if ((int) Lang != 0) {
        output.WriteEnum(5, (int) Lang, Lang);
      }
    }

      /// <summary>
      /// Repeated string fields overwrite earlier values, so the last one in the input wins.
      /// Unknown fields are skipped, and tag 0 is rejected.
      /// </summary>
      public override void MergeFrom(pb::CodedInputStream input) {
      uint tag = 0;
      while (input.ReadTag(ref tag)) {
        switch(tag) {
          case 0: {
            throw pb::InvalidProtocolBufferException.InvalidTag();
          }
          default: {
            if (pb::WireFormat.IsEndGroupTag(tag)) {
              return;
            }
            input.SkipField();
            break;
          }
          case 10: {
            input.ReadString(ref Id);
            break;
          }
          case 18: {
            input.ReadString(ref Text);
            break;
          }
          case 26: {
            input.ReadString(ref Tag);
            break;
          }
          // 34 = field 4 << 3 | 2 (length-delimited), and 40 below = field 5 << 3 | 0 (varint
          // enum).
          case 34: {
            input.ReadString(ref Variant);
            break;
          }
          case 40: {
            input.ReadEnum(ref Lang);
            break;
          }
        }
      }
      }
  }
  #endregion

  #endregion

}

#endregion Designer generated code
