// Stand-in for UnityEngine.UI's ScrollRect: content and viewport references, scroll position as the content's
// anchoredPosition (content anchored at the top left, as scroll lists are); no dragging, no inertia, no layout.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;

        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        private RectTransform viewRect => viewport != null ? viewport : transform as RectTransform;

        /// <summary>1 at the top, 0 at the bottom.</summary>
        public float verticalNormalizedPosition
        {
            get
            {
                float hidden = content.rect.height - viewRect.rect.height;
                float y = content.anchoredPosition.y;
                if (hidden <= 0f) return y < hidden ? 1f : 0f;
                return 1f - y / hidden;
            }
            set
            {
                float hidden = Mathf.Max(0f, content.rect.height - viewRect.rect.height);
                var p = content.anchoredPosition;
                float y = (1f - Mathf.Clamp01(value)) * hidden;
                if (p.y == y) return;
                content.anchoredPosition = new Vector2(p.x, y);
                // onValueChanged fires at once, inside the setter. Unity's ScrollRect raises it
                // from its LateUpdate after it sees the content has moved.
                onValueChanged.Invoke(normalizedPosition);
            }
        }

        /// <summary>0 at the left, 1 at the right.</summary>
        public float horizontalNormalizedPosition
        {
            get
            {
                float hidden = content.rect.width - viewRect.rect.width;
                float x = -content.anchoredPosition.x;
                if (hidden <= 0f) return x > hidden ? 1f : 0f;
                return x / hidden;
            }
            set
            {
                float hidden = Mathf.Max(0f, content.rect.width - viewRect.rect.width);
                var p = content.anchoredPosition;
                float x = -Mathf.Clamp01(value) * hidden;
                if (p.x == x) return;
                content.anchoredPosition = new Vector2(x, p.y);
                onValueChanged.Invoke(normalizedPosition);
            }
        }

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }
    }
}
