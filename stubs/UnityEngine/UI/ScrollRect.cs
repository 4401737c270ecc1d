// Stand-in for UnityEngine.UI.ScrollRect (Unity UI); written for this project, no Unity code.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Keeps its content; dragging moves the content along the allowed axes and fires onValueChanged.
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public float scrollSensitivity = 1f;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 m_PointerStart, m_ContentStart;

        void Move(Vector2 position)
        {
            if (!horizontal) position.x = content.anchoredPosition.x;
            if (!vertical) position.y = content.anchoredPosition.y;
            if (position == content.anchoredPosition) return;
            content.anchoredPosition = position;
            // Passes the content's anchoredPosition, where Unity passes the normalized scroll
            // position; there is no inertia, elasticity or clamping to the viewport either.
            onValueChanged.Invoke(position);
        }
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (content == null || eventData.button != PointerEventData.InputButton.Left) return;
            m_PointerStart = eventData.position;
            m_ContentStart = content.anchoredPosition;
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null || eventData.button != PointerEventData.InputButton.Left) return;
            Move(m_ContentStart + (eventData.position - m_PointerStart));
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData data)
        {
            if (content == null) return;
            Vector2 d = data.scrollDelta;
            d.y *= -1f;
            Move(content.anchoredPosition - d * scrollSensitivity);
        }
    }
}
