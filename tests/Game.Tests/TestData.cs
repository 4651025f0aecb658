using System.IO;
using Game;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The content's master tables written as .pb files to a temporary folder and loaded the way the
/// game loads them: G.FileSystem over a LocalFileSystem, then G.LoadAll.
/// </summary>
public static class TestData
{
    public static string MasterDir { get; private set; }

    public static void Load()
    {
        if (MasterDir == null)
        {
            MasterDir = Directory.CreateTempSubdirectory("master").FullName;
            Program.WriteMaster(MasterDir);
            G.FileSystem = new UnionFileSystem(new IFileSystem[] { new LocalFileSystem(MasterDir) });
        }
        G.LoadAll();
    }
}
