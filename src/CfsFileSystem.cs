/*
 * Adapts a Cfs store to IFileSystem: it lists and looks up paths in the store's bucket file table,
 * and it passes reads and existence checks to the Cfs object.
 */
using System.Collections.Generic;
using System.IO;
using Game;
using FileInfo = Game.FileInfo;

public class CfsFileSystem : IFileSystem
{
    public Cfs.Cfs Cfs { get; private set; }
    public CfsFileSystem(Cfs.Cfs cfs)
    {
        this.Cfs = cfs;
    }

    public IEnumerable<string> GetFiles()
    {
        return Cfs.Bucket.Files.Keys;
    }

    /// <summary>
    /// A path missing from the bucket returns null. A found path is reported as a standalone File
    /// at its local path, so Position is 0, and it carries the bucket entry's original size and
    /// hash.
    /// </summary>
    public FileInfo GetFileInfo(string path)
    {
        if (Cfs.Bucket.Files.TryGetValue(path, out var info))
        {
            return new FileInfo
            {
                Path = info.Filename,
                FileType = FileType.File,
                PackFilePath = Cfs.LocalPathFromFile(path),
                Position = 0,
                Size = info.OrigSize,
                Hash = info.OrigHash,
            };
        }
        return null;
    }

    public byte[] ReadAllBytes(string path)
    {
        return Cfs.GetBytes(path);
    }

    public Stream OpenRead(string path)
    {
        return Cfs.GetStream(path);
    }

    public bool Exists(string path)
    {
        return Cfs.Exists(path);
    }
}
