/*
 * Reads a whole IFileSystem file as text; disposing the reader closes the stream.
 */
using Cfs;
using System.IO;

namespace Game {
  public static class IFileSystemExtension {
    public static string ReadAllText(this IFileSystem fs, string path) {
      using (var reader = new StreamReader(fs.OpenRead(path))) {
        return reader.ReadToEnd();
      }
    }
  }
}
