// Stand-in for UnityEngine.EventSystems.EventSystem with the mouse part of StandaloneInputModule (Unity UI); written for this project, no Unity code.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    // current is the first enabled EventSystem. UI raycasts hit the enabled raycastTarget graphics of the active
    // canvases whose rect (world corners) holds the screen point (CanvasGroup.blocksRaycasts and Mask rects honoured),
    // topmost first: higher canvas sortingOrder, then later in the hierarchy. Each frame the current one turns the
    // host's mouse (Input) into enter/exit, down/up/click, select/deselect, drag and scroll events, as Unity's input module does.
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        GameObject m_CurrentSelected;
        bool m_SelectionGuard;
        public int pixelDragThreshold = 10;
        PointerEventData[] m_Mouse;
        Vector2 m_LastMouse;

        public static EventSystem current
        {
            get
            {
                for (int i = s_Systems.Count - 1; i >= 0; i--) if (s_Systems[i] == null) s_Systems.RemoveAt(i);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
            set
            {
                int i = s_Systems.IndexOf(value);
                if (i < 0) return;
                s_Systems.RemoveAt(i);
                s_Systems.Insert(0, value);
            }
        }

        protected override void OnEnable() { base.OnEnable(); if (!s_Systems.Contains(this)) s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); base.OnDisable(); }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
        public bool alreadySelecting { get { return m_SelectionGuard; } }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            m_SelectionGuard = true;
            if (selected != m_CurrentSelected)
            {
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            m_SelectionGuard = false;
        }

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
        /// <summary>
        /// pointerId is ignored and a fresh raycast is made at the mouse, whereas Unity asks the
        /// input module whether the last event data for that pointer had an object entered.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            var hits = new List<RaycastResult>();
            PointerEventData data = new PointerEventData(this);
            data.position = Input.mousePosition;
            RaycastAll(data, hits);
            return hits.Count > 0;
        }

        /// <summary>
        /// Only canvas graphics are hit: there are no Physics or Physics2D raycasters, and a canvas
        /// needs no GraphicRaycaster. The sort uses only sortingOrder and depth, where Unity also
        /// compares camera depth, sorting layer and distance.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
            {
                if (!canvas.isActiveAndEnabled || !canvas.isRootCanvas) continue;
                canvas.DriveRect();
                int depth = 0;
                Collect(canvas.transform, canvas, canvas.EventCamera, eventData.position, raycastResults, ref depth);
            }
            raycastResults.Sort((a, b) => a.sortingOrder != b.sortingOrder ? b.sortingOrder.CompareTo(a.sortingOrder) : b.depth.CompareTo(a.depth));
            for (int i = 0; i < raycastResults.Count; i++)
            {
                RaycastResult r = raycastResults[i];
                r.index = i;
                raycastResults[i] = r;
            }
        }

        static void Collect(Transform t, Canvas root, Camera cam, Vector2 pos, List<RaycastResult> results, ref int depth)
        {
            if (!t.gameObject.activeInHierarchy) return;
            Canvas c = t.GetComponent<Canvas>();
            if (c != null && !c.enabled) return;
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.enabled && !group.blocksRaycasts) return;
            Mask mask = t.GetComponent<Mask>();
            Graphic g = t.GetComponent<Graphic>();
            if (g != null && g.enabled)
            {
                depth++;
                if (g.raycastTarget && g.Raycast(pos, cam))
                {
                    Vector3 world;
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(g.rectTransform, pos, cam, out world);
                    RaycastResult r = new RaycastResult();
                    r.gameObject = t.gameObject;
                    r.depth = depth;
                    r.sortingOrder = root.sortingOrder;
                    r.screenPosition = pos;
                    r.worldPosition = world;
                    r.eventCamera = cam;
                    r.distance = cam != null ? Vector3.Distance(cam.transform.position, world) : 0f;
                    results.Add(r);
                }
            }
            // Only a Mask limits hits to its rect here; in Unity a RectMask2D does too, and any
            // ICanvasRaycastFilter on the graphic or its parents is asked.
            if (mask != null && mask.enabled && !RectTransformUtility.RectangleContainsScreenPoint(mask.rectTransform, pos, cam)) return;
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), root, cam, pos, results, ref depth);
        }

        // ---- the mouse, as Unity's StandaloneInputModule delivers it: each button (left, right, middle) its own
        // press, release, click and drag, with eventData.button set; enter/exit and scroll go with the left ----
        protected virtual void Update()
        {
            // Only the mouse is read. There are no touches, no keyboard or gamepad move, submit or
            // cancel events, and no updateSelected to the selected object, all of which Unity's
            // StandaloneInputModule also sends.
            if (current != this) return;
            Vector2 pos = Input.mousePosition;
            if (m_Mouse == null)
            {
                m_Mouse = new PointerEventData[3];
                for (int i = 0; i < 3; i++) m_Mouse[i] = new PointerEventData(this) { pointerId = -1 - i, button = (PointerEventData.InputButton)i };
                m_LastMouse = pos;
            }
            Vector2 delta = pos - m_LastMouse;
            m_LastMouse = pos;
            var hits = new List<RaycastResult>();
            for (int i = 0; i < 3; i++)
            {
                PointerEventData p = m_Mouse[i];
                p.Reset();
                p.delta = delta;
                p.position = pos;
                p.scrollDelta = i == 0 ? Input.mouseScrollDelta : Vector2.zero;
                if (i == 0) RaycastAll(p, hits);
                p.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : new RaycastResult();
                GameObject over = p.pointerCurrentRaycast.gameObject;

                if (Input.GetMouseButtonDown(i)) Press(p, over);
                if (Input.GetMouseButtonUp(i)) Release(p, over);
                if (i == 0) HandleEnterExit(p, over);
                Drag(p);
                if (p.scrollDelta.sqrMagnitude > 0f) ExecuteEvents.ExecuteHierarchy(over, p, ExecuteEvents.scrollHandler);
            }
        }

        void Press(PointerEventData p, GameObject over)
        {
            p.eligibleForClick = true;
            p.delta = Vector2.zero;
            p.dragging = false;
            p.useDragThreshold = true;
            p.pressPosition = p.position;
            p.pointerPressRaycast = p.pointerCurrentRaycast;
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != m_CurrentSelected) SetSelectedGameObject(null, p);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, p, ExecuteEvents.pointerDownHandler);
            if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            float time = Time.unscaledTime;
            if (pressed == p.lastPress && time - p.clickTime < 0.3f) ++p.clickCount;
            else p.clickCount = 1;
            p.clickTime = time;
            p.pointerPress = pressed;
            p.rawPointerPress = over;
            p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            if (p.pointerDrag != null) ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.initializePotentialDrag);
        }

        void Release(PointerEventData p, GameObject over)
        {
            ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (p.pointerPress != null && p.pointerPress == clickHandler && p.eligibleForClick)
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerClickHandler);
            p.eligibleForClick = false;
            p.pointerPress = null;
            p.rawPointerPress = null;
            // No drop event is sent when a drag ends, whereas Unity's module first sends a drop up
            // the hierarchy of the object under the pointer.
            if (p.pointerDrag != null && p.dragging) ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.endDragHandler);
            p.dragging = false;
            p.pointerDrag = null;
        }

        static void HandleEnterExit(PointerEventData p, GameObject newEnter)
        {
            if (newEnter != null && p.pointerEnter == newEnter) return;
            Transform common = null;
            if (p.pointerEnter != null && newEnter != null)
                for (Transform a = p.pointerEnter.transform; a != null && common == null; a = a.parent)
                    if (newEnter.transform == a || newEnter.transform.IsChildOf(a)) common = a;
            if (p.pointerEnter != null)
                for (Transform t = p.pointerEnter.transform; t != null && t != common; t = t.parent)
                    ExecuteEvents.Execute(t.gameObject, p, ExecuteEvents.pointerExitHandler);
            p.pointerEnter = newEnter;
            if (newEnter != null)
                for (Transform t = newEnter.transform; t != null && t != common; t = t.parent)
                    ExecuteEvents.Execute(t.gameObject, p, ExecuteEvents.pointerEnterHandler);
        }

        void Drag(PointerEventData p)
        {
            if (p.pointerDrag == null || !p.IsPointerMoving()) return;
            if (!p.dragging && (!p.useDragThreshold || (p.pressPosition - p.position).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold))
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.beginDragHandler);
                p.dragging = true;
            }
            if (!p.dragging) return;
            if (p.pointerPress != p.pointerDrag)
            {
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
                p.eligibleForClick = false;
                p.pointerPress = null;
                p.rawPointerPress = null;
            }
            ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.dragHandler);
        }
    }
}
