using UnityEngine;
using UnityEngine.EventSystems;

namespace Tests.Ui
{
    // Builds UI as a prefab would hold it, under a screen-space canvas, and drives it with the mouse as the host does
    // (Input state plus frames, so the EventSystem raycasts and delivers the events).
    public static class UiHost
    {
        /// <summary>
        /// The EventSystem is needed for raycasts and pointer events to reach the UI. The frame
        /// lets both objects start before any input is driven.
        /// </summary>
        public static Transform Canvas()
        {
            TestHost.Init();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            EngineHost.RunFrames(1);
            return canvas.transform;
        }

        // A child at anchoredPosition pos (from the parent's centre) with size; T added when given.
        public static RectTransform Rect(string name, Transform parent, Vector2 pos, Vector2 size)
        {
            GameObject go = new GameObject(name);
            RectTransform rt = go.AddComponent<RectTransform>();
            // With worldPositionStays false, pos and size stay local values under the parent and
            // are not recomputed to keep a world placement.
            rt.SetParent(parent, false);
            rt.anchoredPosition = pos;
            rt.sizeDelta = size;
            return rt;
        }
        public static T Add<T>(string name, Transform parent, Vector2 pos, Vector2 size) where T : Component
        {
            return Rect(name, parent, pos, size).gameObject.AddComponent<T>();
        }

        public static Vector2 Centre(Component c)
        {
            Vector3[] corners = new Vector3[4];
            ((RectTransform)c.transform).GetWorldCorners(corners);
            // Corners come as bottom-left, top-left, top-right, bottom-right, so 0 and 2 are
            // opposite and their midpoint is the centre. Under a screen-space overlay canvas,
            // world units are screen pixels.
            return (corners[0] + corners[2]) * 0.5f;
        }

        public static void MoveTo(Vector2 screen)
        {
            Input.SetMousePosition(screen);
            EngineHost.RunFrames(1);
        }
        public static void Press(bool down)
        {
            Input.SetMouseButton(0, down);
            EngineHost.RunFrames(1);
        }
        public static void Click(Component c)
        {
            MoveTo(Centre(c));
            Press(true);
            Press(false);
        }
        // Press on c, move past the drag threshold (where Unity begins the drag), then move by "by" and release.
        public static void Drag(Component c, Vector2 by)
        {
            // Starts one pixel off centre, then moves 12 px along the drag direction. That is past
            // the EventSystem's default 10 px threshold, so the later moves arrive as drag events.
            Vector2 from = Centre(c) + Vector2.one, start = from + by.normalized * 12f;
            MoveTo(from);
            Press(true);
            MoveTo(start);
            MoveTo(start + by * 0.5f);
            MoveTo(start + by);
            Press(false);
        }
        // An entry of the top menu bar (TextFile/MainMenu): a click opens its menu, a click on the entry runs it.
        public static void MenuEntry(string menu, string entry)
        {
            Transform node = FindUIObject.topPanelManage.transform.Find("MainMenuShow/MainMenuNode/" + menu);
            // The menu node first, then the entry, because the entry sits in the drop list that
            // the first click opens.
            foreach (Transform t in new[] { node, node.Find("DropItemList/BackGround/" + entry) })
            {
                // Sent straight to the object rather than raycast. The position is set so that
                // handlers reading it see the object's centre.
                ExecuteEvents.Execute(t.gameObject, new PointerEventData(EventSystem.current) { position = Centre(t) }, ExecuteEvents.pointerClickHandler);
            }
        }
        public static void Type(string text)
        {
            // The input string is set for one frame only, as typed text would be.
            Input.SetInputString(text);
            EngineHost.RunFrames(1);
        }
    }
}
