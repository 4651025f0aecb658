// Stand-in for UnityEngine.UI's Graphic, Image and Text: they keep what the game sets; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color color_ = Color.white;

        public virtual Color color { get => color_; set => color_ = value; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        private float fillAmount_ = 1f;

        public float fillAmount { get => fillAmount_; set => fillAmount_ = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        private string text_ = "";

        public virtual string text { get => text_; set => text_ = value ?? ""; }
        public int fontSize { get; set; } = 14;
    }

    public class CanvasScaler : UIBehaviour { }

    public abstract class BaseRaycaster : UIBehaviour { }

    public class GraphicRaycaster : BaseRaycaster { }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }

    /// <summary>Alpha and interaction flags for a subtree; Selectable.IsInteractable honours interactable.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public static class RectTransformUtility
    {
        /// <summary>The camera's screen point; without a camera the point's x and y, as for overlay canvases.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
            => cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}
