// Stand-in for the Cfs content file set: a downloaded bucket's manifest and its files under a local root.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Cfs
{
    /// <summary>One manifest entry: the file's path in the bucket, its size and MD5.</summary>
    public class FileInfo
    {
        public string Filename { get; set; }
        public int OrigSize { get; set; }
        public Hash128 OrigHash { get; set; }
    }

    /// <summary>The files of one tag, by path.</summary>
    public class Bucket
    {
        public string Tag { get; }
        public Dictionary<string, FileInfo> Files { get; } = new Dictionary<string, FileInfo>();

        public Bucket(string tag) { Tag = tag; }

        /// <summary>Reads manifest lines "path\tsize\tmd5hex"; blank lines are skipped.</summary>
        public static Bucket Parse(string tag, string manifest)
        {
            var bucket = new Bucket(tag);
            foreach (var raw in manifest.Split('\n'))
            {
                var line = raw.TrimEnd('\r');
                if (line.Trim() == "") continue;
                var cols = line.Split('\t');
                if (cols.Length != 3) throw new FormatException("bad Cfs manifest line for " + tag + ": " + line);
                bucket.Files[cols[0]] = new FileInfo
                {
                    Filename = cols[0],
                    OrigSize = int.Parse(cols[1], CultureInfo.InvariantCulture),
                    OrigHash = Hash128.Parse(cols[2]),
                };
            }
            return bucket;
        }
    }

    /// <summary>
    /// A bucket whose files live under a local root as &lt;root&gt;/&lt;path&gt;. Exists and the
    /// readers see only the files that are present and match the manifest (downloaded or already
    /// current), not the ones the download filters skipped.
    /// </summary>
    public class Cfs
    {
        readonly HashSet<string> present_ = new HashSet<string>();

        public string LocalRoot { get; }
        public Bucket Bucket { get; }

        public Cfs(string localRoot, Bucket bucket)
        {
            LocalRoot = localRoot;
            Bucket = bucket;
        }

        public string LocalPathFromFile(string path)
        {
            if (!Bucket.Files.ContainsKey(path)) throw new FileNotFoundException("file " + path + " is not in Cfs bucket " + Bucket.Tag, path);
            return System.IO.Path.Combine(LocalRoot, path);
        }

        public bool Exists(string path) => present_.Contains(path);

        public byte[] GetBytes(string path) => System.IO.File.ReadAllBytes(presentPath(path));

        public Stream GetStream(string path) => System.IO.File.OpenRead(presentPath(path));

        /// <summary>True (and marked present) when the local copy has the manifest's size and MD5.</summary>
        internal bool CheckLocal(FileInfo info)
        {
            var local = LocalPathFromFile(info.Filename);
            if (!System.IO.File.Exists(local) || new System.IO.FileInfo(local).Length != info.OrigSize) return false;
            if (Hash128.OfFile(local) != info.OrigHash) return false;
            present_.Add(info.Filename);
            return true;
        }

        internal void MarkPresent(string path) => present_.Add(path);

        string presentPath(string path)
        {
            if (!Exists(path)) throw new FileNotFoundException("file " + path + " is not present in Cfs bucket " + Bucket.Tag, path);
            return LocalPathFromFile(path);
        }
    }
}
