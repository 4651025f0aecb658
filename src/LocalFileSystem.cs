/*
 * Serves files from a local directory through the game's file system interface. The constructor
 * scans the whole tree once, hashing each file with MD5 and recording forward-slash relative
 * paths. Later calls search that list and read from the full path on disk, so files added after
 * construction are not seen.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Game;
using FileInfo = Game.FileInfo;

public class LocalFileSystem : IFileSystem
{
    public string LocalFilePath { get; private set; }
    
    private List<FileInfo> files_ = new List<FileInfo>();

    public LocalFileSystem(string localFilePath)
    {
        LocalFilePath = localFilePath;

        foreach (var f in Directory.GetFiles(LocalFilePath, "*", SearchOption.AllDirectories))
        {
            var bytes = File.ReadAllBytes(f);
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(bytes);
                files_.Add(new FileInfo 
                {
                    Path = Path.GetRelativePath(LocalFilePath, f).Replace('\\','/'),
                    Hash = new Cfs.Hash128(hash, 0, 16),
                    FileType = FileType.File,
                    PackFilePath = Path.GetFullPath(f),
                    Position = 0,
                    Size = bytes.Length,
                });
            }
        }
    }

    public IEnumerable<string> GetFiles()
    {
        return files_.Select(f => f.Path);
    }

    public FileInfo GetFileInfo(string path)
    {
        return files_.Find(f => f.Path == path);
    }

    public byte[] ReadAllBytes(string path)
    {
        var fi = files_.Find(f => f.Path == path);
        return File.ReadAllBytes(fi.PackFilePath);
    }

    public Stream OpenRead(string path)
    {
        var fi = files_.Find(f => f.Path == path);
        return File.OpenRead(fi.PackFilePath);
    }

    public bool Exists(string path)
    {
        // Checks the scanned list, not the disk.
        return files_.Exists(f => f.Path == path);
    }
}
