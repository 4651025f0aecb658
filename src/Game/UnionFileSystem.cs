using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Game
{
    /// <summary>
    /// One file system over an ordered list of others. GetFiles is their union; a lookup takes the
    /// first member, in list order, that has the file.
    /// </summary>
    public class UnionFileSystem : IFileSystem
    {
        public IEnumerable<IFileSystem> FileSystems => fileSystems_;

        private readonly IFileSystem[] fileSystems_;

        public UnionFileSystem(IFileSystem[] fileSystems)
        {
            fileSystems_ = fileSystems;
        }

        public IEnumerable<string> GetFiles()
        {
            return fileSystems_.SelectMany(fs => fs.GetFiles()).Distinct();
        }

        public FileInfo GetFileInfo(string path)
        {
            return fileSystems_.FirstOrDefault(fs => fs.Exists(path))?.GetFileInfo(path);
        }

        public Stream OpenRead(string path)
        {
            return find(path).OpenRead(path);
        }

        public byte[] ReadAllBytes(string path)
        {
            return find(path).ReadAllBytes(path);
        }

        public bool Exists(string path)
        {
            return fileSystems_.Any(fs => fs.Exists(path));
        }

        private IFileSystem find(string path)
        {
            return fileSystems_.FirstOrDefault(fs => fs.Exists(path)) ?? throw new FileNotFoundException("file not found", path);
        }
    }
}
