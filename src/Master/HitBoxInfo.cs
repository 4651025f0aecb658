/*
 * Describes one hit box (movement scope, shape, scale and origin vectors, startup and active frame
 * counts, start and end angles, a gravity flag and a count) and converts it to and from the
 * protobuf wire format. ParseFrom goes through CreateInstance and MergeFrom, and WriteTo and
 * CalcSerializedSize must agree field by field. Scale and Origin are nested messages that start as
 * non-null objects, so they are always written. ToString gives a readable multi-line dump of part
 * of the state.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace Master {

  #region Messages

  #region HitBoxInfo
  /// <summary>
  /// Marks the type for .NET runtime serialization, which is separate from the protobuf path below.
  /// </summary>
  [global::System.SerializableAttribute()]
  public sealed class HitBoxInfo : pb::Message {
    public HitBoxInfo() { }
    private static readonly HitBoxInfo defaultInstance = new HitBoxInfo();
    #region Nested types
    public static class Types {
      /// <summary>
      /// Straight, with value 0, is the default and is not written; any other scope adds a one-byte
      /// tag and a one-byte value.
      /// </summary>
      public enum Scope {
        Straight = 0,
        Rotate = 1,
        RotateAround = 2,
        Around = 3,
        ShockWave = 4,
        RandomInRange = 5,
      }

      /// <summary>
      /// Fixed, with value 0, is the default Shape and is omitted from the output.
      /// </summary>
      public enum Shape {
        Fixed = 0,
        Cylinder = 1,
        Sphere = 2,
      }

    }
    #endregion

    public override void Init() {
    }
    public override void Finish() {
    }
    public static HitBoxInfo CreateInstance() {
      HitBoxInfo message = new HitBoxInfo();
      message.Finish();
      return message;
    }
    public static HitBoxInfo CreateEmpty() { return new HitBoxInfo(); }
    public static HitBoxInfo DefaultInstance { get { return defaultInstance; } }

    public static HitBoxInfo ParseFrom(byte[] data) {
      HitBoxInfo message = CreateInstance();
      message.MergeFrom(data);
      return message;
    }
    public static HitBoxInfo ParseFrom(pb::CodedInputStream input) {
      HitBoxInfo message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }
    public static HitBoxInfo ParseFrom(global::System.IO.Stream input) {
      HitBoxInfo message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    public Types.Scope Scope = Types.Scope.Straight;

    /// <summary>
    /// Both vectors are created up front and only a null check guards their output, so they are
    /// written even when they hold zero values; ComputeMessageSize counts their tag, length prefix
    /// and contents.
    /// </summary>
    public Game.QuabetroVector3 Scale = new Game.QuabetroVector3();
    public Game.QuabetroVector3 Origin = new Game.QuabetroVector3();

    /// <summary>
    /// Frame counts are varint int32s and are omitted when 0.
    /// </summary>
    public int StartupFrame = 0;

    public int ActiveFrame = 0;

    /// <summary>
    /// Angles are fixed32 floats, written only when != 0F, so an angle of 0 and an absent angle
    /// read back the same.
    /// </summary>
    public float StartAngle = 0F;

    public float EndAngle = 0F;

    public Types.Shape Shape = Types.Shape.Fixed;

    /// <summary>
    /// Only true is written, as tag 72 plus one byte.
    /// </summary>
    public bool Gravity = false;

    public int Count = 0;

    public override int SerializedSize {
      get { return CalcSerializedSize(); }
    }
      /// <summary>
      /// Example: Scope Rotate and StartupFrame 10 add 2 + 2 bytes, plus whatever the two
      /// always-present vectors take.
      /// </summary>
      private int CalcSerializedSize() {
        int size = 0;
        if (Scope != Types.Scope.Straight) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Scope);
        }
        if (Scale != null) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Scale);
        }
        if (Origin != null) {
          size += pb::CodedOutputStream.ComputeMessageSize(3, Origin);
        }
        if (StartupFrame != 0) {
          size += pb::CodedOutputStream.ComputeInt32Size(4, StartupFrame);
        }
        if (ActiveFrame != 0) {
          size += pb::CodedOutputStream.ComputeInt32Size(5, ActiveFrame);
        }
        if (StartAngle != 0F) {
          size += pb::CodedOutputStream.ComputeFloatSize(6, StartAngle);
        }
        if (EndAngle != 0F) {
          size += pb::CodedOutputStream.ComputeFloatSize(7, EndAngle);
        }
        if (Shape != Types.Shape.Fixed) {
          size += pb::CodedOutputStream.ComputeEnumSize(8, (int) Shape);
        }
        if (Gravity != false) {
          size += pb::CodedOutputStream.ComputeBoolSize(9, Gravity);
        }
        if (Count != 0) {
          size += pb::CodedOutputStream.ComputeInt32Size(10, Count);
        }
        return size;
      }

    public override void WriteTo(pb::CodedOutputStream output) {
      if (Scope != Types.Scope.Straight) {
        // The numeric value is what gets encoded; the enum itself is passed along beside it.
        output.WriteEnum(1, (int) Scope, Scope);
      }
      if (Scale != null) {
        output.WriteMessage(2, Scale);
      }
      if (Origin != null) {
        output.WriteMessage(3, Origin);
      }
      if (StartupFrame != 0) {
        output.WriteInt32(4, StartupFrame);
      }
      if (ActiveFrame != 0) {
        output.WriteInt32(5, ActiveFrame);
      }
      if (StartAngle != 0F) {
        output.WriteFloat(6, StartAngle);
      }
      if (EndAngle != 0F) {
        output.WriteFloat(7, EndAngle);
      }
      if (Shape != Types.Shape.Fixed) {
        output.WriteEnum(8, (int) Shape, Shape);
      }
      if (Gravity != false) {
        output.WriteBool(9, Gravity);
      }
      if (Count != 0) {
        output.WriteInt32(10, Count);
      }
    }

      /// <summary>
      /// Scalars and enums overwrite earlier values. Unknown tags are skipped, and an end-group tag
      /// returns at once.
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
          case 8: {
            input.ReadEnum(ref Scope);
            break;
          }
          case 18: {
            // The current Scale object is passed in, so decoded data goes into whatever vector the
            // field refers to, not into a new one.
            input.ReadMessage(Scale);
            break;
          }
          case 26: {
            input.ReadMessage(Origin);
            break;
          }
          case 32: {
            input.ReadInt32(ref StartupFrame);
            break;
          }
          case 40: {
            input.ReadInt32(ref ActiveFrame);
            break;
          }
          // 53 and 61 are fields 6 and 7 with wire type 5 (fixed32), the encoding WriteFloat uses.
          case 53: {
            input.ReadFloat(ref StartAngle);
            break;
          }
          case 61: {
            input.ReadFloat(ref EndAngle);
            break;
          }
          // 64 = field 8 << 3 | 0; Shape is read as a varint enum.
          case 64: {
            input.ReadEnum(ref Shape);
            break;
          }
          case 72: {
            input.ReadBool(ref Gravity);
            break;
          }
          case 80: {
            input.ReadInt32(ref Count);
            break;
          }
        }
      }
      }

    /// <summary>
    /// Origin is listed before Scale; Shape, Gravity and Count do not appear in this text.
    /// </summary>
    public override string ToString() {
      global::System.Text.StringBuilder builder = new global::System.Text.StringBuilder();
      builder.AppendLine(string.Format("Scope: {0}", Scope));
      builder.AppendLine(string.Format("Origin: {0}", Origin));
      builder.AppendLine(string.Format("Scale: {0}", Scale));
      builder.AppendLine(string.Format("startup: {0}", StartupFrame));
      builder.AppendLine(string.Format("active: {0}", ActiveFrame));
      builder.AppendLine(string.Format("startAngle: {0}", StartAngle));
      builder.AppendLine(string.Format("endAngle: {0}", EndAngle));
      return builder.ToString();
    }
  }
  #endregion

  #endregion

}

#endregion Designer generated code
