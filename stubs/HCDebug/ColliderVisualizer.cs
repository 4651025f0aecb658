// Stand-in for HC.Debug's ColliderVisualizer, plain .NET, no engine: keeps the settings and the shown state.
using UnityEngine;

namespace HC.Debug
{
    /// <summary>Marks a collider as visualised; nothing is drawn, IsVisible tells whether it would be.</summary>
    public class ColliderVisualizer : MonoBehaviour
    {
        public enum VisualizerColorType { Red, Green, Blue, Yellow }

        public VisualizerColorType ColorType { get; private set; }
        public string Message { get; private set; }
        public int FontSize { get; private set; }
        public bool IsVisible { get; private set; }

        public void Initialize(VisualizerColorType color, string message, int fontSize)
        {
            ColorType = color;
            Message = message;
            FontSize = fontSize;
            IsVisible = true;
        }

        public void Visible() => IsVisible = true;
        public void Invisible() => IsVisible = false;
    }
}
