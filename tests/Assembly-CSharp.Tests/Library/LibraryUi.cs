using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests.Library
{
    // What the library tests send to the panels that the editor's set-up builds.
    public static class LibraryUi
    {
        // The click the EventSystem sends (the stand-in does no layout, so list items overlap on screen).
        public static void Click(Component c)
        {
            // The event goes straight to the item instead of through a raycast, so overlapping
            // items cannot take each other's click.
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            EngineHost.RunFrames(1);
        }

        // A library item clicked to download it, then clicked again to load it behind the progress bar.
        public static void Choose(Component item, RequestDataItem data)
        {
            Click(item);
            Assert.True(EngineHost.RunUntil(() => data.downstate == RDThingState.HasDown, 2000), "download did not end");
            // Two frames after HasDown before the second click, which must find the item
            // downloaded.
            EngineHost.RunFrames(2);
            Click(item);
            // The bar must first show and then hide; a bar that never showed would also be hidden.
            Assert.True(EngineHost.RunUntil(() => FindUIObject.loadingProgress.gameObject.activeSelf, 600), "no progress bar");
            Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingProgress.gameObject.activeSelf, 3000), "progress bar stayed");
        }

        // 开始 > 新建方案 and the hall library's first hall: a new case, opened in case editing (LoadingProgress).
        public static void NewCase()
        {
            Tests.Ui.UiHost.MenuEntry("Start", "CreateCase");
            ShowHallItem hall = null;
            // Assigning inside the predicate keeps the item found on the frame the wait ends.
            Assert.True(EngineHost.RunUntil(() => (hall = FindUIObject.showHallManage.GetComponentInChildren<ShowHallItem>()) != null, 2000), "no halls");
            Choose(hall, hall.rDHallItem);
        }

        public static Transform Content(Component paging)
        {
            return paging.transform.Find("PagingNode/PagingGroup/Viewport/Content");
        }
    }
}
