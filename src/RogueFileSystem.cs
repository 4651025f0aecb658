/*
 * Holds the global UnionFileSystem, and Init replaces it with one built over the given file
 * systems.
 */
using Game;

public class RogueFileSystem
{
    static public UnionFileSystem Instance { get; private set; }

    static public void Init(IFileSystem[] packs)
    {
        Instance = new UnionFileSystem(packs);
    }
}
