namespace Game
{
    /// <summary>
    /// Marker が包んだ文字列。Format は string.Format の結果を新しい TextMarker で返す
    /// </summary>
    public class TextMarker
    {
        public string Text { get; }

        public TextMarker(string text)
        {
            Text = text;
        }

        public TextMarker Format(params object[] args) => new TextMarker(string.Format(Text, args));

        public override string ToString() => Text;
    }
}
