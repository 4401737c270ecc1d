using UnityEngine;
using UnityEngine.EventSystems;

namespace Tests.Library
{
    // What the library tests send to the panels that the editor's set-up builds.
    public static class LibraryUi
    {
        // The click the EventSystem sends (the stand-in does no layout, so list items overlap on screen).
        public static void Click(Component c, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = button;
            ExecuteEvents.Execute(c.gameObject, data, ExecuteEvents.pointerClickHandler);
            EngineHost.RunFrames(1);
        }

        public static Transform Content(Component paging)
        {
            return paging.transform.Find("PagingNode/PagingGroup/Viewport/Content");
        }
    }
}
