using System;
using System.Collections.Generic;
using System.IO;
using Google.ProtocolBuffers;

namespace Game
{
    /// <summary>
    /// A .pb table file: rows one after another, each a varint byte length followed by the message.
    /// A length of 0 is a row with every field at its default.
    /// </summary>
    public static class PbFile
    {
        public static IEnumerable<T> ReadPbList<T>(Func<T> ctor, byte[] buf, int offset, int count) where T : Message
        {
            var input = CodedInputStream.CreateInstance(buf, offset, count);
            while (!input.IsAtEnd)
            {
                var limit = input.PushLimit((int)input.ReadRawVarint32());
                var row = ctor();
                row.MergeFrom(input);
                input.PopLimit(limit);
                yield return row;
            }
        }

        public static void WritePbList<T>(Stream stream, IEnumerable<T> rows) where T : Message
        {
            var output = CodedOutputStream.CreateInstance(stream);
            foreach (var row in rows)
            {
                output.WriteRawVarint32((uint)row.SerializedSize);
                row.WriteTo(output);
            }
            output.Flush();
        }
    }
}
