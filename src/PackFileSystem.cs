/*
 * Reads a TP pack, one blob holding many files, either from a byte array held in memory or from a
 * file on disk, and serves its entries through IFileSystem. Both constructors parse the header
 * into Files, which maps each name to an offset, size and hash. Later reads use those offsets,
 * either copying from the array or reopening the pack file and wrapping it in a
 * LimitedInputStream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class PackFileSystem : Game.IFileSystem
{
    public Dictionary<string, FileInfo> Files { get; private set;}
    public class FileInfo
    {
        public string Filename;
        public int Position;
        public int Size;
        public Cfs.Hash128 Hash;
    }

    public class RangeInfo
    {
        public string FilePath;
        public int Position;
        public int Size;
    }

    public enum DataType
    {
        Memory,
        File
    }
    /// <summary>
    /// Memory packs keep Data and leave FilePath null. File packs set FilePath and leave Data null.
    /// </summary>
    public DataType Type{ get; private set; }
    public byte[] Data{ get; private set; }
    public string FilePath{ get; private set; }

    public PackFileSystem(byte[] data)
    {
        Type = PackFileSystem.DataType.Memory;
        Data = data;
        using (var stream = new MemoryStream(data))
        {
            parseHeader(stream);
        }
    }

    public PackFileSystem(string path)
    {
        Type = PackFileSystem.DataType.File;
        FilePath = path;
        using (var file = File.OpenRead(path))
        {
            parseHeader(file);
        }
    }

    /// <summary>
    /// Header layout, with integers read little-endian by BinaryReader: the bytes 'T' and 'P', a
    /// version byte that must be 1, a 4-byte field, a 4-byte entry count, then for each entry a
    /// one-byte name length, that many UTF-8 name bytes, a 4-byte offset, a 4-byte size and a
    /// 16-byte hash. A duplicate name makes Files.Add throw ArgumentException.
    /// </summary>
    void parseHeader(Stream s)
    {
        // The reader is not disposed, so only the caller's using block closes the stream.
        var reader = new BinaryReader(s);
        {
            var ch0 = reader.ReadByte();
            var ch1 = reader.ReadByte();
            if (ch0 != 'T' || ch1 != 'P')
            {
                throw new Exception("Invalid TP header");
            }
            var version = reader.ReadByte();
            if (version != 1)
            {
                throw new Exception(string.Format("Invalid version {0}", version));
            }
            var magic = reader.ReadInt32();
            var count = reader.ReadInt32();
            if (count < 0)
            {
                throw new Exception("Invalid file count " + count);
            }
            var buf = new byte[256];
            Files = new Dictionary<string, FileInfo>(count);
            for (var i = 0; i < count; i++)
            {
                var path_size = reader.ReadByte();
                // Fewer bytes than path_size means the header ended partway through a name.
                var read_size = reader.Read(buf, 0, path_size);
                if (read_size != path_size)
                {
                    throw new Exception("Invalid file size");
                }
                var filename = Encoding.UTF8.GetString(buf, 0, path_size);
                var pos      = reader.ReadInt32();
                var size     = reader.ReadInt32();
                const int hashSize = 16;
                var hashBuf = new byte[hashSize];
                reader.Read(hashBuf, 0, hashSize);
                Files.Add(filename, new FileInfo
                {
                    Filename = filename,
                    Position = pos,
                    Size = size,
                    Hash = new Cfs.Hash128(hashBuf, 0, hashSize),
                });
            }
        }
    }

    public IEnumerable<string> GetFiles()
    {
        return Files.Keys;
    }

    /// <summary>
    /// Reports an entry as Packed, with the pack path and the entry's offset, so a caller can read
    /// the slice directly. For memory packs, PackFilePath is null.
    /// </summary>
    public Game.FileInfo GetFileInfo(string path)
    {
        if (Files.TryGetValue(path, out var info))
        {
            return new Game.FileInfo
            {
                Path = info.Filename,
                FileType = Game.FileType.Packed,
                PackFilePath = FilePath,
                Position = info.Position,
                Size = info.Size,
                Hash = info.Hash,
            };
        }
        return null;
    }

    /// <summary>
    /// Memory packs copy the entry into a new MemoryStream. File packs open a new handle on each
    /// call, seek to the entry and cap reads at its size, and disposing the returned stream closes
    /// that handle. Unknown paths return null.
    /// </summary>
    public Stream OpenRead(string path)
    {
        if (Type == DataType.Memory)
        {
            var bytes = ReadAllBytes(path);
            return bytes != null ? new MemoryStream(bytes) : null;
        }

        if (Files.TryGetValue(path, out var info))
        {
            var f = File.OpenRead(FilePath);
            f.Seek(info.Position, SeekOrigin.Begin);
            return new LimitedInputStream(f, info.Size);
        }

        return null;
    }

    /// <summary>
    /// Allocates exactly Size bytes. For example, an entry at Position 100 with Size 20 yields
    /// bytes 100 to 119 of the pack. File packs read through OpenRead. Unknown paths return null.
    /// </summary>
    public byte[] ReadAllBytes(string path)
    {
        FileInfo info;
        if (Files.TryGetValue(path, out info))
        {
            var ret = new byte[info.Size];
            if (Type == DataType.Memory)
            {
                Array.Copy(Data, info.Position, ret, 0, info.Size);
            }
            else
            {
                using(var s = OpenRead(path))
                {
                    s.Read(ret, 0, info.Size);
                }
            }
            return ret;
        }
        return null;
    }

    /// <summary>
    /// Only file packs have a range on disk, so memory packs throw NotSupportedException. Unknown
    /// paths return null.
    /// </summary>
    public RangeInfo GetRange(string path)
    {
        if(Type != DataType.File)
        {
            throw new NotSupportedException();
        }

        FileInfo info;
        if(Files.TryGetValue(path, out info))
        {
            RangeInfo range = new RangeInfo();
            range.FilePath = FilePath;
            range.Position = info.Position;
            range.Size = info.Size;
            return range;
        }
        return null;
    }

    public bool Exists(string path)
    {
        return Files.ContainsKey(path);
    }
}
