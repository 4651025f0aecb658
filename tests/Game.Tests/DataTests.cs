/*
 * Tests for the game's data layer: local, pack and union file systems, the size-limited entry
 * stream, master tables loaded into the static G, and the protocol buffer messages. Tests that
 * change shared state (G.FileSystem or the master files on disk) restore it in a finally block and
 * call TestData.Load again, so later tests see the usual tables. The message tests build a
 * populated instance of each message type by reflection with fill and value, serialise it with
 * write, and compare bytes. PieceFileSystem and PieceStream wrap a file system so every read
 * returns at most 100 bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Game;
using Google.ProtocolBuffers;
using Xunit;

/// <summary>
/// B6 file systems, B7 master data, B8 messages.
/// </summary>
public class DataTests
{
    [Fact]
    public void FileSystemsReadThroughPackLocalAndUnionInOrder()
    {
        // A fresh temp directory per run holds both a local tree and a pack, so runs don't see
        // each other's files.
        var dir = Directory.CreateTempSubdirectory("fs").FullName;
        Directory.CreateDirectory(Path.Combine(dir, "local/sub"));
        File.WriteAllText(Path.Combine(dir, "local/sub/a.txt"), "local a");
        File.WriteAllText(Path.Combine(dir, "local/b.txt"), "local b");
        var packPath = Path.Combine(dir, "p.tp");
        // "sub/a.txt" is in both the local tree and the pack, with different text, so the union's
        // member order decides which copy is read; "c.txt" is only in the pack and "b.txt" only
        // local.
        Program.WritePack(packPath, new Dictionary<string, byte[]> { ["sub/a.txt"] = Encoding.UTF8.GetBytes("pack a"), ["c.txt"] = Encoding.UTF8.GetBytes("pack c") });

        var local = new LocalFileSystem(Path.Combine(dir, "local"));
        var pack = new PackFileSystem(packPath);
        // A pack can be opened from its path or from its bytes in memory; both are read below.
        var memoryPack = new PackFileSystem(File.ReadAllBytes(packPath));
        Assert.Equal("pack c", memoryPack.ReadAllText("c.txt"));
        Assert.Equal("pack a", Encoding.UTF8.GetString(pack.ReadAllBytes("sub/a.txt")));
        // Pack entries report FileType.Packed, while local ones report FileType.File.
        Assert.Equal(FileType.Packed, pack.GetFileInfo("c.txt").FileType);

        var union = new UnionFileSystem(new IFileSystem[] { local, pack });
        // The overlapping path is listed once; OrderBy keeps the check from depending on the order
        // the union enumerates in.
        Assert.Equal(new[] { "b.txt", "c.txt", "sub/a.txt" }, union.GetFiles().OrderBy(f => f));
        // The first member that holds a path wins: with local first this reads "local a", and with
        // the order reversed the pack's "pack a" is read.
        Assert.Equal("local a", union.ReadAllText("sub/a.txt"));
        Assert.Equal("pack c", union.ReadAllText("c.txt"));
        // GetFileInfo also comes from the first member holding the path, so here it reports the
        // local file's type.
        Assert.Equal(FileType.File, union.GetFileInfo("sub/a.txt").FileType);
        Assert.Equal("pack a", new UnionFileSystem(new IFileSystem[] { pack, local }).ReadAllText("sub/a.txt"));
        // A missing path gives null info and false from Exists, but OpenRead throws
        // FileNotFoundException instead of returning null.
        Assert.Null(union.GetFileInfo("none.txt"));
        Assert.False(union.Exists("none.txt"));
        Assert.Throws<FileNotFoundException>(() => union.OpenRead("none.txt"));

        // A local file stays readable while the game has it open.
        using (local.OpenRead("b.txt"))
        using (local.OpenRead("b.txt")) { }

        // ReadAllText closes the stream it opened.
        var pieces = new PieceFileSystem(local);
        // ReadAllText reaches the file through OpenRead, which records the stream in Opened; the
        // text is served 100 bytes a read.
        Assert.Equal("local b", pieces.ReadAllText("b.txt"));
        Assert.False(pieces.Opened.CanRead);
    }

    [Fact]
    public void LimitedInputStreamStopsAtItsSize()
    {
        // Ten bytes are available, but the stream is limited to four.
        var proxied = new MemoryStream(Encoding.UTF8.GetBytes("0123456789"));
        var stream = new LimitedInputStream(proxied, 4);
        var buf = new byte[10];
        // The first read asks for 10 and gets 4; the next returns 0, the end of the entry,
        // although the proxied stream still has 6 bytes.
        Assert.Equal(4, stream.Read(buf, 0, 10));
        Assert.Equal(0, stream.Read(buf, 0, 10));
        Assert.Equal("0123", Encoding.UTF8.GetString(buf, 0, 4));
        // Closing the entry closes the pack handle opened for it.
        stream.Dispose();
        // A disposed MemoryStream reports CanRead false, so this shows the proxied stream was
        // closed along with the limited one.
        Assert.False(proxied.CanRead);
    }

    [Fact]
    public void MasterTablesLoadFromFilesAndFindRows()
    {
        // Fills G's tables from the test master files.
        TestData.Load();
        Assert.Equal("Swordsman", G.FindFigureById(MasterData.PlayerId).Name);
        Assert.Equal("Plain", G.FindMapTemplateById(1).Prefab);
        Assert.Equal(10, G.Player.ParryFrame);
        Assert.Equal(Game.KnockbackStatus.Heavy, G.FindFigureKnockbackInfoByIdAndStatus("Default", Game.KnockbackStatus.Heavy).KnockbackStatus);
        // The lookup returns a list of chains; index 1 of the first chain is the second skill,
        // SwordLight2.
        Assert.Equal("SwordLight2", G.FindActionStyleByIdAndActionType("Sword", "LightAttack")[0].GetActionSkill(1).Id);
        // A known style with no rows for that action type yields an empty list, whereas an unknown
        // style id throws below.
        Assert.Empty(G.FindActionStyleByIdAndActionType("Sword", "HeavyAttack"));
        Assert.Equal(new[] { "DefaultSwordActionMap" }, G.GetAllActionMaps());
        // The direction conversions are checked both ways between the master and QuabetroDirection
        // enums.
        Assert.Equal(Master.Directions.BackLeft, G.QuabetroDirectionToMasterDirection(QuabetroDirection.Directions.BackLeft));
        Assert.Equal(QuabetroDirection.Directions.FrontRight, G.MasterDirectionToQuabetroDirection(Master.Directions.FrontRight));

        // With false as the second argument a missing id yields null; the default form throws
        // Exception.
        Assert.Null(G.FindFigureById(1, false));
        Assert.Throws<Exception>(() => G.FindFigureById(1));
        Assert.Throws<Exception>(() => G.FindActionStyleByIdAndActionType("None", "LightAttack"));
        // "Orc" has no Medium knockback row, so this lookup throws.
        Assert.Throws<Exception>(() => G.FindFigureKnockbackInfoByIdAndStatus("Orc", Game.KnockbackStatus.Medium));
    }

    [Fact]
    public void MasterTablesLoadWholeFromStreamsThatReadInPieces()
    {
        TestData.Load();
        // Row counts of three tables are kept as a tuple, so the reload through pieces can be
        // compared whole.
        var counts = (G.Figures.Count, G.ActionSkills.Count, G.DebugMenuInfos.Count);
        var fileSystem = G.FileSystem;
        try
        {
            // Every stream the loader opens now returns at most 100 bytes a read, so the loader
            // has to keep reading until the end to get each file whole.
            G.FileSystem = new UnionFileSystem(new IFileSystem[] { new PieceFileSystem(fileSystem) });
            G.LoadAll();
            Assert.Equal(counts, (G.Figures.Count, G.ActionSkills.Count, G.DebugMenuInfos.Count));
            Assert.Equal("Swordsman", G.FindFigureById(MasterData.PlayerId).Name);
        }
        finally
        {
            // G is static and shared by every test, so the file system is put back and the tables
            // reloaded even when an assert fails.
            G.FileSystem = fileSystem;
            TestData.Load();
        }
    }

    [Fact]
    public void ActionStyleChainEndsAtItsEmptyEntry()
    {
        TestData.Load();
        var chain = G.FindActionStyleByIdAndActionType("Sword", "LightAttack")[0];
        // The chain is unfinished at index 2 and finished from index 3 on.
        Assert.False(chain.IsFinish(2));
        Assert.True(chain.IsFinish(3));
        // Past the chain the last skill repeats.
        Assert.Equal("SwordLight3", chain.GetActionSkill(3).Id);
    }

    [Fact]
    public void DuplicateIdsAndBasicRuleRowCountsFailTheLoad()
    {
        TestData.Load();
        var figures = Path.Combine(TestData.MasterDir, "Master_FigureTemplate.pb");
        var world = Path.Combine(TestData.MasterDir, "BasicRule_World.pb");
        // The original bytes are kept so the finally block can restore both files.
        var figureBytes = File.ReadAllBytes(figures);
        var worldBytes = File.ReadAllBytes(world);
        try
        {
            // Writing the file's bytes twice repeats every figure row, so each Id appears twice
            // and the load throws ArgumentException.
            File.WriteAllBytes(figures, figureBytes.Concat(figureBytes).ToArray());
            Assert.Throws<ArgumentException>(G.LoadAll);
            File.WriteAllBytes(figures, figureBytes);
            // World is a BasicRule table; doubling its rows makes the load throw
            // IndexOutOfRangeException.
            File.WriteAllBytes(world, worldBytes.Concat(worldBytes).ToArray());
            Assert.Throws<IndexOutOfRangeException>(G.LoadAll);
            // A single empty row is one all-default World row.
            File.WriteAllBytes(world, new byte[] { 0 });
            G.LoadAll();
            Assert.Equal(0, G.World.InvincibleFrameOfDamage);
        }
        finally
        {
            File.WriteAllBytes(figures, figureBytes);
            File.WriteAllBytes(world, worldBytes);
            TestData.Load();
        }
    }

    [Fact]
    public void EveryMessageParsesWhatItWrote()
    {
        // Every concrete Message subclass in the game's assembly is checked, so new message types
        // are covered without editing the test.
        var types = typeof(G).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Message)) && !t.IsAbstract).ToList();
        // The lower bound fails the test if type discovery finds too few types, instead of passing
        // over an empty list.
        Assert.True(types.Count >= 57);
        foreach (var type in types)
        {
            var message = fill(type, 0);
            var bytes = write(message);
            // SerializedSize must match the number of bytes WriteTo produced.
            Assert.True(bytes.Length == message.SerializedSize, type.Name);
            var parsed = (Message)Activator.CreateInstance(type);
            // The parsed copy is written again and must match byte for byte, so every field set by
            // fill is kept through MergeFrom.
            parsed.MergeFrom(bytes);
            Assert.True(bytes.SequenceEqual(write(parsed)), type.Name);
        }
    }

    [Fact]
    public void WireFormatRejectsBrokenInput()
    {
        var figure = new Master.FigureTemplate { Id = 5, Name = "x" };
        var bytes = write(figure);
        // A message cut one byte short must be rejected.
        Assert.ThrowsAny<InvalidProtocolBufferException>(() => new Master.FigureTemplate().MergeFrom(bytes.Take(bytes.Length - 1).ToArray()));
        // Passed straight to MergeFrom as one message, a single zero byte is rejected, even though
        // the loader accepted it as a World file above.
        Assert.ThrowsAny<InvalidProtocolBufferException>(() => new BasicRule.World().MergeFrom(new byte[] { 0 }));
        // Unknown fields are skipped.
        var withUnknown = new byte[] { 0xF8, 0x7F, 1, 0x08, 7 };
        var world = new BasicRule.World();
        world.MergeFrom(withUnknown);
        Assert.Equal(7, world.MapYAngle);
    }

    /// <summary>
    /// A file system over another whose streams return at most 100 bytes a read, as a network or
    /// unpacking stream may; Opened is the last stream it gave out.
    /// </summary>
    class PieceFileSystem : IFileSystem
    {
        /// <summary>
        /// The wrapped file system; every member except OpenRead passes straight through to it.
        /// </summary>
        readonly IFileSystem inner;
        public Stream Opened;
        public PieceFileSystem(IFileSystem inner) { this.inner = inner; }
        public IEnumerable<string> GetFiles() => inner.GetFiles();
        public Game.FileInfo GetFileInfo(string path) => inner.GetFileInfo(path);
        /// <summary>
        /// Reads the whole file from the inner system, then serves it from memory in pieces; Opened
        /// keeps the latest stream so a test can check it was closed.
        /// </summary>
        public Stream OpenRead(string path) => Opened = new PieceStream(inner.ReadAllBytes(path));
        public byte[] ReadAllBytes(string path) => inner.ReadAllBytes(path);
        public bool Exists(string path) => inner.Exists(path);
    }

    class PieceStream : MemoryStream
    {
        public PieceStream(byte[] bytes) : base(bytes) { }
        /// <summary>
        /// Caps each read at 100 bytes: a 250-byte file takes three reads, of 100, 100 and 50, then
        /// a read of 0 at the end.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 100));
    }

    static byte[] write(Message message)
    {
        var stream = new MemoryStream();
        var output = CodedOutputStream.CreateInstance(stream);
        message.WriteTo(output);
        // CodedOutputStream buffers its output; without Flush the MemoryStream could miss the last
        // bytes.
        output.Flush();
        return stream.ToArray();
    }

    static object value(Type type, int depth)
    {
        // Each sample differs from the type's default, so a field left out when writing or parsing
        // changes the bytes: -3 is negative, the last enum value is taken and the string is
        // non-empty.
        if (type == typeof(int)) return -3;
        if (type == typeof(float)) return 1.5f;
        if (type == typeof(bool)) return true;
        if (type == typeof(string)) return "s";
        if (type.IsEnum) return Enum.GetValues(type).Cast<object>().Last();
        // Nested messages are filled down to depth 3; deeper ones stay empty, which ends the
        // recursion for message types that contain themselves.
        if (type.IsSubclassOf(typeof(Message))) return depth < 3 ? fill(type, depth + 1) : Activator.CreateInstance(type);
        // For any other type, null tells fill to leave the field as it is.
        return null;
    }

    static Message fill(Type type, int depth)
    {
        var message = (Message)Activator.CreateInstance(type);
        // Only public, non-static, writable fields are filled; readonly ones are skipped.
        foreach (var field in type.GetFields().Where(f => !f.IsStatic && !f.IsInitOnly))
        {
            if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(field.FieldType);
                var item = value(field.FieldType.GetGenericArguments()[0], depth);
                // Lists of an element type value can't build are left unset.
                if (item == null) continue;
                list.Add(item);
                // Each list gets two items; for lists of strings the second is empty, so both a
                // non-empty and an empty element go through the round trip.
                list.Add(field.FieldType.GetGenericArguments()[0] == typeof(string) ? "" : item);
                field.SetValue(message, list);
            }
            else if (value(field.FieldType, depth) is { } v)
            {
                field.SetValue(message, v);
            }
        }
        return message;
    }
}
