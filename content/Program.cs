using System;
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
    /// <summary>
    /// The host list: display name and bare tag. The game stores "&lt;CfsTitle&gt;-&lt;tag&gt;" as its Cfs tag;
    /// the first is the tag it falls back to ("&lt;CfsTitle&gt;-master").
    /// </summary>
    public static readonly (string Name, string Tag)[] Hosts = { ("Local", "master"), ("Local staging", "staging") };

    /// <summary>
    /// The debug menu and the messages come only from the Cfs bucket; the other tables also ship in the initial packs,
    /// so a first boot downloads just these.
    /// </summary>
    public static readonly string[] ServerOnly = { "Master_DebugMenuInfo.pb", "Master_I18nMessage.pb" };

    public static void Main(string[] args)
    {
        WriteAll(args[0]);
    }

    /// <summary>
    /// Everything the content server serves, in the layout of the Cfs stand-in (CfsDownloader.cs), for each host tag:
    /// buckets/&lt;tag&gt;-initialpack (the .tp packs of PackDownloadHelper) and buckets/&lt;tag&gt;-&lt;title&gt;-&lt;platform&gt;
    /// (every table file); then host_list_&lt;title&gt;.txt and res/&lt;title&gt;-cfs-fixed.txt.
    /// </summary>
    public static void WriteAll(string outDir)
    {
        var root = Directory.CreateDirectory(outDir).FullName;
        var title = GameSetting.CfsTitle;
        var platform = ResourceCache.PlatformDir().ToLowerInvariant();
        var buckets = Path.Combine(root, "buckets");
        if (Directory.Exists(buckets)) Directory.Delete(buckets, true);

        foreach (var (_, tag) in Hosts)
        {
            var cfsTag = title + "-" + tag;
            var tables = Directory.CreateDirectory(Path.Combine(buckets, cfsTag + "-" + title + "-" + platform, "files")).FullName;
            WriteMaster(tables);
            var packed = Directory.GetFiles(tables).ToDictionary(Path.GetFileName, File.ReadAllBytes);

            var packs = Directory.CreateDirectory(Path.Combine(buckets, cfsTag + "-initialpack", "files")).FullName;
            WritePack(Path.Combine(packs, $"common-{title}-all.tp"),
                packed.Where(f => f.Key.StartsWith("Master_") && !ServerOnly.Contains(f.Key)).ToDictionary());
            WritePack(Path.Combine(packs, $"{platform}-{title}-all.tp"), packed.Where(f => f.Key.StartsWith("BasicRule_")).ToDictionary());
            // The language packs (PackDownloadHelper.GetFileList); the data set has no language assets.
            foreach (var part in new[] { "jp", "us", "zh", "ch", "all" })
                WritePack(Path.Combine(packs, $"{platform}-{title}-additional_{part}.tp"), new Dictionary<string, byte[]>());

            writeManifest(tables);
            writeManifest(packs);
        }

        File.WriteAllLines(Path.Combine(root, $"host_list_{title}.txt"), Hosts.Select(h => h.Name + "," + h.Tag));
        Directory.CreateDirectory(Path.Combine(root, "res"));
        // "<commit id> <tag>" lines, read when GameSetting.CommitId is set and no tag is stored.
        File.WriteAllLines(Path.Combine(root, "res", $"{title}-cfs-fixed.txt"), Hosts.Select(h => h.Tag + " " + title + "-" + h.Tag));
    }

    /// <summary>
    /// The bucket's manifest.txt beside its files folder: "path\tsize\tmd5" per file.
    /// </summary>
    static void writeManifest(string files)
    {
        var lines = Directory.GetFiles(files, "*", SearchOption.AllDirectories).Order().Select(f =>
        {
            var data = File.ReadAllBytes(f);
            return $"{Path.GetRelativePath(files, f).Replace('\\', '/')}\t{data.Length}\t{Convert.ToHexStringLower(MD5.HashData(data))}";
        });
        File.WriteAllLines(Path.Combine(Path.GetDirectoryName(files), "manifest.txt"), lines);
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
