using Cfs;

namespace Game {
  public class FileInfo {
    public string Path;//Readのキー
    public Hash128 Hash;//バンドルアセットを区別するためのキー
    public FileType FileType;//ファイルタイプ bundle or file
    public string PackFilePath;//ファイルが所属しているPackファイル名
    public int Position;//ファイルの配置オフセット
    public int Size;//生ファイルのサイズ

    /// <summary>
    /// Raw and Packed both count as blocks. IsFile is true only for File.
    /// </summary>
    public bool IsBlock => FileType == FileType.Raw || FileType == FileType.Packed;
    public bool IsFile => FileType == FileType.File;

  }
}
