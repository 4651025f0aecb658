namespace Game
{
    /// <summary>
    /// ファイルの種類
    /// </summary>
    public enum FileType
    {
        // Asset
        File,
        // Package
        Packed,
        // Stream
        Stream,
        // Raw block
        Raw
    }
}
