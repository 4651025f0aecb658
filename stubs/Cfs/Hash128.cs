// Stand-in for Cfs's Hash128: a 16-byte content hash (MD5 here) with value equality, plain .NET.
using System;
using System.Buffers.Binary;
using System.Security.Cryptography;

namespace Cfs
{
    public readonly struct Hash128 : IEquatable<Hash128>
    {
        readonly ulong high_;
        readonly ulong low_;

        public Hash128(byte[] bytes, int offset, int count)
        {
            if (count != 16) throw new ArgumentException("a Hash128 is 16 bytes, got " + count, nameof(count));
            high_ = BinaryPrimitives.ReadUInt64BigEndian(bytes.AsSpan(offset, 8));
            low_ = BinaryPrimitives.ReadUInt64BigEndian(bytes.AsSpan(offset + 8, 8));
        }

        /// <summary>From 32 hex digits, as the bucket manifest writes them.</summary>
        public static Hash128 Parse(string hex)
        {
            var bytes = Convert.FromHexString(hex);
            return new Hash128(bytes, 0, bytes.Length);
        }

        public static Hash128 OfBytes(byte[] data) => new Hash128(MD5.HashData(data), 0, 16);

        public static Hash128 OfFile(string path)
        {
            using var stream = System.IO.File.OpenRead(path);
            return new Hash128(MD5.HashData(stream), 0, 16);
        }

        public bool Equals(Hash128 other) => high_ == other.high_ && low_ == other.low_;
        public override bool Equals(object obj) => obj is Hash128 other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(high_, low_);
        public static bool operator ==(Hash128 a, Hash128 b) => a.Equals(b);
        public static bool operator !=(Hash128 a, Hash128 b) => !a.Equals(b);
        public override string ToString() => high_.ToString("x16") + low_.ToString("x16");
    }
}
