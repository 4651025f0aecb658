/*
 * D and T both wrap the text, unchanged, in a new TextMarker; the two methods differ only in name.
 */
namespace Game
{
    /// <summary>
    /// 表示テキストの目印。D はデバッグ用、T は翻訳対象の文字列を包む
    /// </summary>
    public static class Marker
    {
        public static TextMarker D(string text) => new TextMarker(text);
        public static TextMarker T(string text) => new TextMarker(text);
    }
}
