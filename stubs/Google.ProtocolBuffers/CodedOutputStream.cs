// Stand-in for the Google.ProtocolBuffers runtime's CodedOutputStream (plain .NET).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Google.ProtocolBuffers
{
    /// <summary>
    /// Writes the protobuf wire format straight to a stream. Repeated fields are written unpacked,
    /// one tag per element; negative int32/enum values take 10 bytes (sign-extended varint).
    /// </summary>
    public sealed class CodedOutputStream
    {
        private readonly Stream stream_;

        private CodedOutputStream(Stream stream) => stream_ = stream;

        public static CodedOutputStream CreateInstance(Stream output) => new(output);

        /// <summary>Writes into the fixed array; running past its end throws.</summary>
        public static CodedOutputStream CreateInstance(byte[] buffer) => new(new MemoryStream(buffer));

        /// <summary>
        /// Only flushes the underlying stream, because every write here goes straight to it. The
        /// library's CodedOutputStream keeps its own buffer and passes it to the stream only on
        /// Flush, so callers there must call Flush before they use the output.
        /// </summary>
        public void Flush() => stream_.Flush();

        public void WriteInt32(int fieldNumber, int value)
        {
            WriteTag(fieldNumber, WireFormat.WireType.Varint);
            WriteInt32NoTag(value);
        }

        public void WriteFloat(int fieldNumber, float value)
        {
            WriteTag(fieldNumber, WireFormat.WireType.Fixed32);
            Span<byte> bytes = stackalloc byte[4];
            BinaryPrimitives.WriteSingleLittleEndian(bytes, value);
            stream_.Write(bytes);
        }

        public void WriteBool(int fieldNumber, bool value)
        {
            WriteTag(fieldNumber, WireFormat.WireType.Varint);
            stream_.WriteByte(value ? (byte)1 : (byte)0);
        }

        public void WriteString(int fieldNumber, string value)
        {
            WriteTag(fieldNumber, WireFormat.WireType.LengthDelimited);
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteRawVarint32((uint)bytes.Length);
            stream_.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Written as its int value; the boxed enum is not needed for that.</summary>
        public void WriteEnum(int fieldNumber, int value, object rawValue) => WriteInt32(fieldNumber, value);

        public void WriteMessage(int fieldNumber, Message value)
        {
            WriteTag(fieldNumber, WireFormat.WireType.LengthDelimited);
            WriteRawVarint32((uint)value.SerializedSize);
            value.WriteTo(this);
        }

        public void WriteStringArray(int fieldNumber, IEnumerable<string> list)
        {
            foreach (string value in list)
                WriteString(fieldNumber, value);
        }

        public void WriteMessageArray<T>(int fieldNumber, IEnumerable<T> list) where T : Message
        {
            foreach (T value in list)
                WriteMessage(fieldNumber, value);
        }

        public void WriteInt32Array(int fieldNumber, IEnumerable<int> list)
        {
            foreach (int value in list)
                WriteInt32(fieldNumber, value);
        }

        public void WriteRawVarint32(uint value) => WriteRawVarint64(value);

        private void WriteRawVarint64(ulong value)
        {
            while (value >= 0x80)
            {
                stream_.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            stream_.WriteByte((byte)value);
        }

        private void WriteInt32NoTag(int value)
        {
            if (value >= 0)
                WriteRawVarint32((uint)value);
            else
                WriteRawVarint64((ulong)(long)value);
        }

        private void WriteTag(int fieldNumber, WireFormat.WireType type) =>
            WriteRawVarint32(WireFormat.MakeTag(fieldNumber, type));

        // Sizes, each including the field's tag.
        public static int ComputeInt32Size(int fieldNumber, int value) =>
            ComputeTagSize(fieldNumber) + (value >= 0 ? ComputeRawVarint32Size((uint)value) : 10);

        public static int ComputeFloatSize(int fieldNumber, float value) => ComputeTagSize(fieldNumber) + 4;

        public static int ComputeBoolSize(int fieldNumber, bool value) => ComputeTagSize(fieldNumber) + 1;

        public static int ComputeStringSize(int fieldNumber, string value)
        {
            int length = Encoding.UTF8.GetByteCount(value);
            return ComputeTagSize(fieldNumber) + ComputeRawVarint32Size((uint)length) + length;
        }

        public static int ComputeEnumSize(int fieldNumber, int value) => ComputeInt32Size(fieldNumber, value);

        public static int ComputeMessageSize(int fieldNumber, Message value)
        {
            int size = value.SerializedSize;
            return ComputeTagSize(fieldNumber) + ComputeRawVarint32Size((uint)size) + size;
        }

        public static int ComputeRawVarint32Size(uint value)
        {
            int size = 1;
            while (value >= 0x80)
            {
                value >>= 7;
                size++;
            }
            return size;
        }

        private static int ComputeTagSize(int fieldNumber) =>
            ComputeRawVarint32Size(WireFormat.MakeTag(fieldNumber, WireFormat.WireType.Varint));
    }
}
