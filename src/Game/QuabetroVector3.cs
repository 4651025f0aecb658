/*
 * Stores a three-float vector as a protocol buffer message, with constructors and conversions for
 * Unity and System.Numerics vectors, length helpers and arithmetic operators. Length calculations
 * go through System.Numerics.Vector3. Each operator returns a new instance and leaves its operands
 * unchanged.
 */
using System;
using Google.ProtocolBuffers;
using pb = global::Google.ProtocolBuffers;
using UnityEngine;

namespace Game {
    [Serializable]
    public sealed class QuabetroVector3 : Google.ProtocolBuffers.Message {
        private static readonly QuabetroVector3 defaultInstance = new QuabetroVector3();
        public QuabetroVector3() {
        }

        public static QuabetroVector3 CreateInstance() {
            QuabetroVector3 m = new QuabetroVector3();
            m.Finish();
            return m;
        }

        public static QuabetroVector3 CreateEmpty() {
            return new QuabetroVector3();
        }

        public static QuabetroVector3 DefaultInstance {
            get { return defaultInstance; }
        }

        public override void Init() {
        }

        public override void Finish() {
        }

        public float X = 0F;

        public float Y = 0F;

        public float Z = 0F;

        /// <summary>
        /// One instance is shared by every reader of Zero. Its fields are public and writable, so a
        /// change made through it is seen everywhere Zero is used.
        /// </summary>
        public static QuabetroVector3 Zero = new QuabetroVector3(0.0f, 0.0f, 0.0f);

        public static QuabetroVector3 ParseFrom(byte[] data) {
            QuabetroVector3 message = CreateInstance();
            message.MergeFrom(data);
            return message;
        }

        public static QuabetroVector3 ParseFrom(System.IO.Stream input) {
            QuabetroVector3 message = CreateInstance();
            message.MergeFrom(input);
            return message;
        }

        public static QuabetroVector3 ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
            QuabetroVector3 message = CreateInstance();
            message.MergeFrom(input);
            return message;
        }

        /// <summary>
        /// Tags 13, 21 and 29 are fields 1 to 3 with wire type 5 for 32-bit floats. Reading ends at
        /// end of input or an end-group tag, tag 0 throws, and other tags are skipped. A repeated
        /// field keeps its last value.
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
                    case 29: {
                        input.ReadFloat(ref Z);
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

            if (Z != 0F) {
                output.WriteFloat(3, Z);
            }
        }

        public override int SerializedSize {
            get { return CalcSerializedSize(); }
        }

        /// <summary>
        /// Each non-zero component costs 5 bytes, so (1, 0, 3) measures 10 and a full vector 15.
        /// The checks mirror WriteTo so that the size matches the written bytes.
        /// </summary>
        private int CalcSerializedSize() {
            int size = 0;
            if (X != 0F) {
                size += pb::CodedOutputStream.ComputeFloatSize(1, X);
            }

            if (Y != 0F) {
                size += pb::CodedOutputStream.ComputeFloatSize(2, Y);
            }

            if (Z != 0F) {
                size += pb::CodedOutputStream.ComputeFloatSize(3, Z);
            }

            return size;
        }

        public Vector3 ToUnity() => new Vector3(X, Y, Z);
        /// <summary>
        /// The text comes from Unity's Vector3 formatting rather than from the raw floats.
        /// </summary>
        public override string ToString() => ToUnity().ToString();
        /// <summary>
        /// Copies the three floats into a System.Numerics vector so the length helpers can use its
        /// math.
        /// </summary>
        private System.Numerics.Vector3 toSystemVector3() => new System.Numerics.Vector3(X, Y, Z);

        public QuabetroVector3(Vector3 vector) {
            X = vector.x;
            Y = vector.y;
            Z = vector.z;
        }

        public QuabetroVector3(float x, float y, float z) {
            X = x;
            Y = y;
            Z = z;
        }

        public QuabetroVector3(System.Numerics.Vector3 vector) {
            X = vector.X;
            Y = vector.Y;
            Z = vector.Z;
        }

        /// <summary>
        /// The squared length skips the square root: (3, 4, 0) gives 25 here and 5 from magnitude.
        /// </summary>
        public float sqrMagnitude => toSystemVector3().LengthSquared();
        public float magnitude => toSystemVector3().Length();
        /// <summary>
        /// Returns a new unit-length vector. A zero vector divides by a length of 0 and yields NaN
        /// components.
        /// </summary>
        public QuabetroVector3 normalize => new QuabetroVector3(System.Numerics.Vector3.Normalize(toSystemVector3()));
        public bool IsZero => X == 0f && Y == 0f && Z == 0f;
        /// <summary>
        /// The operators build their results with the parameterless constructor and an object
        /// initializer. Scalar multiplication accepts the float on either side, so 2 * v equals v *
        /// 2.
        /// </summary>
        public static QuabetroVector3 operator +(QuabetroVector3 a, QuabetroVector3 b) => new QuabetroVector3() { X = a.X + b.X, Y = a.Y + b.Y, Z = a.Z + b.Z };
        public static QuabetroVector3 operator -(QuabetroVector3 a, QuabetroVector3 b) => new QuabetroVector3() { X = a.X - b.X, Y = a.Y - b.Y, Z = a.Z - b.Z };
        public static QuabetroVector3 operator *(QuabetroVector3 a, float b) => new QuabetroVector3() { X = a.X * b, Y = a.Y * b, Z = a.Z * b };
        public static QuabetroVector3 operator *(float a, QuabetroVector3 b) => new QuabetroVector3() { X = b.X * a, Y = b.Y * a, Z = b.Z * a };
    }
}
