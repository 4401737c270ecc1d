// Stand-in for UnityEngine.UI.Slider and Scrollbar (Unity UI); written for this project, no Unity code.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // value is clamped to [minValue, maxValue] (rounded with wholeNumbers) and fires onValueChanged when it changes;
    // a press or drag sets it from the pointer's place along the slider's own rect.
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue = 0f, m_MaxValue = 1f, m_Value;
        [SerializeField] bool m_WholeNumbers;
        public Direction direction = Direction.LeftToRight;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }
        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value, true); }
        }
        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        float ClampValue(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            return m_WholeNumbers ? Mathf.Round(v) : v;
        }
        protected virtual void Set(float input, bool sendCallback)
        {
            float v = ClampValue(input);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }

        int Axis { get { return direction == Direction.LeftToRight || direction == Direction.RightToLeft ? 0 : 1; } }
        bool Reversed { get { return direction == Direction.RightToLeft || direction == Direction.TopToBottom; } }

        /// <summary>
        /// Maps the pointer over the slider's own rect and draws no fill or handle; Unity maps it
        /// over the handle's container and, when a press lands on the handle, keeps the grab offset
        /// so the handle does not jump.
        /// </summary>
        void UpdateDrag(PointerEventData eventData, Camera cam)
        {
            RectTransform rt = transform as RectTransform;
            Vector2 local;
            if (rt == null || !RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, cam, out local)) return;
            Rect r = rt.rect;
            if (r.size[Axis] <= 0f) return;
            float n = Mathf.Clamp01((local[Axis] - r.position[Axis]) / r.size[Axis]);
            normalizedValue = Reversed ? 1f - n : n;
        }
        bool MayDrag(PointerEventData eventData) { return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left; }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            base.OnPointerDown(eventData);
            UpdateDrag(eventData, eventData.pressEventCamera);
        }
        public virtual void OnDrag(PointerEventData eventData) { if (MayDrag(eventData)) UpdateDrag(eventData, eventData.pressEventCamera); }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }
    }

    // value is kept in [0, 1] and fires onValueChanged when it changes.
    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        public ScrollEvent onValueChanged = new ScrollEvent();

        /// <summary>
        /// Unlike Unity's Scrollbar, there is no handle, size, numberOfSteps or dragging; only this
        /// value is kept.
        /// </summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
