using System;
using System.Collections.Generic;
using System.IO;

namespace Game
{
    /// <summary>
    /// Read-only file access over paths; GetFiles lists them, the rest take one path.
    /// </summary>
    public interface IFileSystem
    {
        /// <summary>
        /// すべてのファイルを取得
        /// </summary>
        IEnumerable<string> GetFiles();
        /// <summary>
        /// ファイル情報を取得
        /// </summary>
        FileInfo GetFileInfo(string path);
        /// <summary>
        /// ストリームを取得
        /// </summary>
        [Obsolete("Use FileReader")]
        Stream OpenRead(string path);
        /// <summary>
        /// すべてのバイトを読み込み
        /// </summary>
        byte[] ReadAllBytes(string path);
        /// <summary>
        /// 存在
        /// </summary>
        bool Exists(string path);
    }
}
