using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Game;

/// <summary>
/// Makes the served content from MasterData: `dotnet run --project content -- OUT_DIR`.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        WriteMaster(Directory.CreateDirectory(args[0]).FullName);
    }

    /// <summary>
    /// Writes each master table as one .pb file under dir.
    /// </summary>
    public static void WriteMaster(string dir)
    {
        foreach (var (name, rows) in MasterData.Tables())
        {
            using var stream = File.Create(Path.Combine(dir, name));
            PbFile.WritePbList(stream, rows.ToList());
        }
    }

    /// <summary>
    /// Writes a .tp pack: 'T','P', version 1, an unused int32, the count, then per file its name
    /// length, UTF-8 name, absolute offset, size and MD5, then the file bodies.
    /// </summary>
    public static void WritePack(string path, IDictionary<string, byte[]> files)
    {
        var header = 2 + 1 + 4 + 4 + files.Keys.Sum(n => 1 + Encoding.UTF8.GetByteCount(n) + 4 + 4 + 16);
        using var writer = new BinaryWriter(File.Create(path));
        writer.Write((byte)'T'); writer.Write((byte)'P'); writer.Write((byte)1); writer.Write(0); writer.Write(files.Count);
        var offset = header;
        foreach (var (name, data) in files)
        {
            var bytes = Encoding.UTF8.GetBytes(name);
            writer.Write((byte)bytes.Length); writer.Write(bytes); writer.Write(offset); writer.Write(data.Length); writer.Write(MD5.HashData(data));
            offset += data.Length;
        }
        foreach (var data in files.Values) writer.Write(data);
    }
}
