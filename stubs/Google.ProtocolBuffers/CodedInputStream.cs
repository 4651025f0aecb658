// Stand-in for the Google.ProtocolBuffers runtime's Message, CodedInputStream, WireFormat and exceptions (plain .NET).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Google.ProtocolBuffers
{
    /// <summary>Base of every generated message: the subclass reads, writes and sizes its own fields.</summary>
    public abstract class Message
    {
        protected Message() { }

        public abstract void Init();
        public abstract void Finish();
        public abstract void MergeFrom(CodedInputStream input);
        public abstract void WriteTo(CodedOutputStream output);
        public abstract int SerializedSize { get; }

        public void MergeFrom(byte[] data) => MergeWhole(CodedInputStream.CreateInstance(data));

        public void MergeFrom(Stream input) => MergeWhole(CodedInputStream.CreateInstance(input));

        private void MergeWhole(CodedInputStream input)
        {
            MergeFrom(input);
            input.CheckLastTagWas(0);
        }
    }

    /// <summary>Tag layout: (field number &lt;&lt; 3) | wire type.</summary>
    public static class WireFormat
    {
        public enum WireType : uint
        {
            Varint = 0, Fixed64 = 1, LengthDelimited = 2, StartGroup = 3, EndGroup = 4, Fixed32 = 5,
        }

        public static WireType GetTagWireType(uint tag) => (WireType)(tag & 7);
        public static int GetTagFieldNumber(uint tag) => (int)(tag >> 3);
        public static uint MakeTag(int fieldNumber, WireType type) => ((uint)fieldNumber << 3) | (uint)type;
        public static bool IsEndGroupTag(uint tag) => GetTagWireType(tag) == WireType.EndGroup;
    }

    public class InvalidProtocolBufferException : IOException
    {
        public InvalidProtocolBufferException(string message) : base(message) { }

        public static InvalidProtocolBufferException InvalidTag() =>
            new("Protocol message contained an invalid tag (zero).");
        public static InvalidProtocolBufferException TruncatedMessage() =>
            new("While parsing a protocol message, the input ended unexpectedly in the middle of a field.");
        public static InvalidProtocolBufferException MalformedVarint() =>
            new("CodedInputStream encountered a malformed varint.");
        public static InvalidProtocolBufferException NegativeSize() =>
            new("CodedInputStream encountered an embedded string or message which claimed to have negative size.");
        public static InvalidProtocolBufferException InvalidWireType() =>
            new("Protocol message tag had invalid wire type.");
        public static InvalidProtocolBufferException InvalidEndTag() =>
            new("Protocol message end-group tag did not match expected tag.");
    }

    /// <summary>
    /// Reads the protobuf wire format from an in-memory buffer (a stream is read whole first).
    /// Limits are absolute positions in the buffer; reads past the current limit throw, ReadTag
    /// returns false there.
    /// </summary>
    public sealed class CodedInputStream
    {
        private readonly byte[] buf_;
        private readonly int end_;
        private int pos_;
        private int limit_ = int.MaxValue;
        private uint lastTag_;

        private CodedInputStream(byte[] buffer, int offset, int length)
        {
            if (offset < 0 || length < 0 || offset + length > buffer.Length)
                throw new ArgumentOutOfRangeException(nameof(length));
            buf_ = buffer;
            pos_ = offset;
            end_ = offset + length;
        }

        public static CodedInputStream CreateInstance(byte[] buffer) => new(buffer, 0, buffer.Length);

        public static CodedInputStream CreateInstance(byte[] buffer, int offset, int length) =>
            new(buffer, offset, length);

        public static CodedInputStream CreateInstance(Stream input)
        {
            // Unlike the protobuf runtime's CodedInputStream, which reads a stream in buffered
            // chunks as parsing goes and enforces a total size limit (64 MB by default), this stub
            // copies the whole stream into memory first and sets no size limit.
            var copy = new MemoryStream();
            input.CopyTo(copy);
            return new CodedInputStream(copy.GetBuffer(), 0, (int)copy.Length);
        }

        private int Limit => limit_ < end_ ? limit_ : end_;

        /// <summary>True at the end of the data or at the current pushed limit.</summary>
        public bool IsAtEnd => pos_ >= Limit;

        /// <summary>Limits reads to the next byteLimit bytes; returns the old limit for PopLimit.</summary>
        public int PushLimit(int byteLimit)
        {
            if (byteLimit < 0)
                throw InvalidProtocolBufferException.NegativeSize();
            if (byteLimit > Limit - pos_)
                throw InvalidProtocolBufferException.TruncatedMessage();
            int old = limit_;
            limit_ = pos_ + byteLimit;
            return old;
        }

        public void PopLimit(int oldLimit) => limit_ = oldLimit;

        internal void CheckLastTagWas(uint value)
        {
            if (lastTag_ != value)
                throw InvalidProtocolBufferException.InvalidEndTag();
        }

        /// <summary>Reads the next whole tag; false (tag 0) at the end of data or at the limit.</summary>
        public bool ReadTag(out uint tag)
        {
            if (IsAtEnd)
            {
                lastTag_ = tag = 0;
                return false;
            }
            lastTag_ = tag = ReadRawVarint32();
            if (WireFormat.GetTagFieldNumber(tag) == 0)
                throw InvalidProtocolBufferException.InvalidTag();
            return true;
        }

        /// <summary>The ref form some messages call (`uint tag = 0; while (input.ReadTag(ref tag))`).</summary>
        public bool ReadTag(ref uint tag, int unused = 0) => ReadTag(out tag);

        /// <summary>Skips the field whose tag was read last.</summary>
        public void SkipField()
        {
            switch (WireFormat.GetTagWireType(lastTag_))
            {
                case WireFormat.WireType.Varint: ReadRawVarint64(); break;
                case WireFormat.WireType.Fixed64: SkipBytes(8); break;
                case WireFormat.WireType.LengthDelimited: SkipBytes(ReadLength()); break;
                case WireFormat.WireType.Fixed32: SkipBytes(4); break;
                case WireFormat.WireType.EndGroup: break;
                case WireFormat.WireType.StartGroup:
                    int field = WireFormat.GetTagFieldNumber(lastTag_);
                    while (true)
                    {
                        if (!ReadTag(out uint tag))
                            throw InvalidProtocolBufferException.TruncatedMessage();
                        if (WireFormat.IsEndGroupTag(tag))
                        {
                            if (WireFormat.GetTagFieldNumber(tag) != field)
                                throw InvalidProtocolBufferException.InvalidEndTag();
                            break;
                        }
                        SkipField();
                    }
                    break;
                default: throw InvalidProtocolBufferException.InvalidWireType();
            }
        }

        public void ReadInt32(ref int value) => value = (int)ReadRawVarint64();

        public void ReadFloat(ref float value) => value = BitConverter.UInt32BitsToSingle(ReadFixed32());

        public void ReadBool(ref bool value) => value = ReadRawVarint64() != 0;

        public void ReadString(ref string value)
        {
            int length = ReadLength();
            EnsureAvailable(length);
            value = Encoding.UTF8.GetString(buf_, pos_, length);
            pos_ += length;
        }

        public void ReadEnum<T>(ref T value) where T : struct, Enum =>
            value = (T)Enum.ToObject(typeof(T), (int)ReadRawVarint64());

        /// <summary>Merges one length-delimited message into the given instance.</summary>
        public void ReadMessage(Message message)
        {
            // The protobuf runtime counts nesting depth here and throws once embedded messages go
            // past its recursion limit (64 by default); this stub has no depth limit.
            int old = PushLimit(ReadLength());
            message.MergeFrom(this);
            CheckLastTagWas(0);
            PopLimit(old);
        }

        /// <summary>Reads one occurrence of a repeated message field (called once per tag).</summary>
        public void ReadMessageArray<T>(uint tag, ICollection<T> list, Func<T> factory) where T : Message
        {
            RequireLengthDelimited(tag);
            T message = factory();
            ReadMessage(message);
            list.Add(message);
        }

        /// <summary>Reads one occurrence of a repeated string field (called once per tag).</summary>
        public void ReadStringArray(uint tag, ICollection<string> list)
        {
            RequireLengthDelimited(tag);
            string value = null;
            ReadString(ref value);
            list.Add(value);
        }

        /// <summary>Reads a repeated int32 field: a packed run (wire type 2) or one unpacked varint.</summary>
        public void ReadInt32Array(uint tag, ICollection<int> list)
        {
            if (WireFormat.GetTagWireType(tag) != WireFormat.WireType.LengthDelimited)
            {
                list.Add((int)ReadRawVarint64());
                return;
            }
            int old = PushLimit(ReadLength());
            while (!IsAtEnd)
                list.Add((int)ReadRawVarint64());
            PopLimit(old);
        }

        public byte ReadRawByte()
        {
            if (pos_ >= Limit)
                throw InvalidProtocolBufferException.TruncatedMessage();
            return buf_[pos_++];
        }

        /// <summary>Reads a varint of up to 10 bytes and keeps its low 32 bits.</summary>
        public uint ReadRawVarint32() => (uint)ReadRawVarint64();

        private ulong ReadRawVarint64()
        {
            ulong result = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                byte b = ReadRawByte();
                result |= (ulong)(b & 0x7F) << shift;
                if (b < 0x80)
                    return result;
            }
            throw InvalidProtocolBufferException.MalformedVarint();
        }

        /// <summary>Reads a little-endian 32-bit value.</summary>
        public uint ReadFixed32()
        {
            EnsureAvailable(4);
            uint value = BinaryPrimitives.ReadUInt32LittleEndian(buf_.AsSpan(pos_, 4));
            pos_ += 4;
            return value;
        }

        private int ReadLength()
        {
            int length = (int)ReadRawVarint32();
            if (length < 0)
                throw InvalidProtocolBufferException.NegativeSize();
            return length;
        }

        private void EnsureAvailable(int count)
        {
            if (count > Limit - pos_)
                throw InvalidProtocolBufferException.TruncatedMessage();
        }

        private void SkipBytes(int count)
        {
            EnsureAvailable(count);
            pos_ += count;
        }

        private static void RequireLengthDelimited(uint tag)
        {
            if (WireFormat.GetTagWireType(tag) != WireFormat.WireType.LengthDelimited)
                throw InvalidProtocolBufferException.InvalidWireType();
        }
    }
}

// The generated files import these namespaces; nothing in them is used.
namespace Google.ProtocolBuffers.Collections
{
    public static class CollectionsPlaceholder { }
}

namespace Google.ProtocolBuffers.Descriptors
{
    public static class DescriptorsPlaceholder { }
}
