/*
 * Stores a two-float vector as a protocol buffer message with fixed 32-bit fields, and adds
 * conversion to Unity's Vector2 and a zero check.
 */
using System;
using Google.ProtocolBuffers;
using pb = global::Google.ProtocolBuffers;
using UnityEngine;

namespace Game {
  [Serializable]
  public sealed class QuabetroVector2 : Google.ProtocolBuffers.Message {
    private static readonly QuabetroVector2 defaultInstance = new QuabetroVector2();
    public QuabetroVector2() {
    }

    public static QuabetroVector2 CreateInstance() {
      QuabetroVector2 m = new QuabetroVector2();
      m.Finish();
      return m;
    }

    public static QuabetroVector2 CreateEmpty() {
      return new QuabetroVector2();
    }

    public static QuabetroVector2 DefaultInstance {
      get { return defaultInstance; }
    }

    public override void Init() {
    }

    public override void Finish() {
    }

    /// <summary>
    /// X and Y are public and mutable, and a value of 0 is not serialized. Since -0f equals 0f in
    /// C#, negative zero also goes unwritten and reads back as 0.
    /// </summary>
    public float X = 0F;

    public float Y = 0F;

    public static QuabetroVector2 ParseFrom(byte[] data) {
      QuabetroVector2 message = CreateInstance();
      message.MergeFrom(data);
      return message;
    }

    public static QuabetroVector2 ParseFrom(System.IO.Stream input) {
      QuabetroVector2 message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    public static QuabetroVector2 ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      QuabetroVector2 message = CreateInstance();
      message.MergeFrom(input);
      return message;
    }

    /// <summary>
    /// Tags 13 and 21 are fields 1 and 2 with wire type 5, the fixed 32-bit form used for floats.
    /// End of input or an end-group tag stops the loop, tag 0 throws, and other tags are skipped.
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
                case 13: {
                    input.ReadFloat(ref X);
                    break;
                }
                case 21: {
                    input.ReadFloat(ref Y);
                    break;
                }
            }
        }
    }

    public override void WriteTo(pb::CodedOutputStream output) {
      if (X != 0F) {
        output.WriteFloat(1, X);
      }
      if (Y != 0F) {
        output.WriteFloat(2, Y);
      }
    }

    public override int SerializedSize {
      get { return CalcSerializedSize();
      }
    }

    /// <summary>
    /// Each non-zero component adds 5 bytes, one tag byte and four value bytes, so (1, 2) measures
    /// 10 and (0, 2) measures 5.
    /// </summary>
    private int CalcSerializedSize() {
      int size = 0;
      if (X != 0F) {
        size += pb::CodedOutputStream.ComputeFloatSize(1, X);
      }
      if (Y != 0F) {
        size += pb::CodedOutputStream.ComputeFloatSize(2, Y);
      }
      return size;
    }

    public Vector2 ToUnity() => new Vector2(X, Y);
    /// <summary>
    /// Sets the fields directly; the parameterless constructor leaves both at 0.
    /// </summary>
    public QuabetroVector2(float x, float y) {
            X = x;
            Y = y;
        }

        /// <summary>
        /// The comparison is exact, so a tiny non-zero value such as 1e-7 counts as non-zero.
        /// </summary>
        public bool IsZero => X == 0f && Y == 0f;

        /// <summary>
        /// Unlike QuabetroVector3.Zero, this returns a fresh instance on every access, so callers may
        /// modify it freely.
        /// </summary>
        public static QuabetroVector2 Zero => new QuabetroVector2(0f, 0f);
  }
}
