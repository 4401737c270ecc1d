using System;
using Tests.Ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tests.Library
{
    // The library panels and the prefabs they instantiate, with only the children the code finds by name.
    public static class LibraryUi
    {
        // Creates the missing parts of path under root (each a RectTransform) and adds types to the last one.
        public static GameObject Node(Transform root, string path, params Type[] types)
        {
            Transform t = root;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Find(part);
                if (next == null)
                {
                    next = new GameObject(part).AddComponent<RectTransform>();
                    next.SetParent(t, false);
                }
                t = next;
            }
            foreach (Type type in types) t.gameObject.AddComponent(type);
            return t.gameObject;
        }

        static GameObject Prefab(string name, Action<Transform> children, params Type[] types)
        {
            GameObject go = EngineHost.CreatePrefab(name);
            RectTransform rt = go.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(100f, 100f);
            children(go.transform);
            foreach (Type type in types) go.AddComponent(type);
            EngineHost.RegisterResource("UIPrefabs/" + name, go);
            return go;
        }

        // Under a canvas: the waiting panel and the prefabs of the lists; the engine and canvas are fresh.
        public static Transform Canvas()
        {
            Transform canvas = UiHost.Canvas();
            Node(canvas, "LoadingWaitPanel/RotateImage");
            FindUIObject.loadingWait = Node(canvas, "LoadingWaitPanel/Node/RotateImage_Left").transform.parent.parent.gameObject.AddComponent<LoadingWait>();
            GameObject progress = Node(canvas, "loadingProgress/ProgressBackGrond/ShowText/LoadingRate", typeof(Text)).transform.parent.parent.parent.gameObject;
            Node(progress.transform, "ProgressBackGrond/ShowText/Name", typeof(Text));
            Node(progress.transform, "ProgressBackGrond/ShowSlider/Slider", typeof(Slider));
            progress.AddComponent<BoxCollider2D>();
            FindUIObject.loadingProgress = progress.AddComponent<LoadingProgress>();
            progress.SetActive(false);
            FindUIObject.topPanelManage = Node(canvas, "TopPanel", typeof(TopFuctionPanelManage)).GetComponent<TopFuctionPanelManage>();
            FindUIObject.topPanelManage.gameObject.SetActive(false);
            BubbleTipMessage tip = Node(canvas, "BubbleTip", typeof(BubbleTipMessage)).GetComponent<BubbleTipMessage>();
            tip.backImage = Node(tip.transform, "Back", typeof(Image)).GetComponent<Image>();
            tip.showText = Node(tip.transform, "Back/Text", typeof(Text)).GetComponent<Text>();
            FindUIObject.topPanelManage.bubbleTipShow = tip;
            Prefab("PagingItem", t => { Node(t, "Background", typeof(Image)); Node(t, "Label", typeof(Text)); }, typeof(Toggle), typeof(PagingItem));
            Prefab("CaseMenuItem", t => Node(t, "Text", typeof(Text)), typeof(Toggle), typeof(CaseMenuItem));
            Prefab("CaseItem", Item, typeof(Image), typeof(CaseItem));
            Prefab("HallItem", Item, typeof(Image), typeof(ShowHallItem));
            Prefab("OneMenuItem", t => Node(t, "Text", typeof(Text)), typeof(Image), typeof(Button), typeof(OneMenuItem));
            Prefab("ScendMenuItem", t => Node(t, "Text", typeof(Text)), typeof(Image), typeof(SecondMenuItem));
            Prefab("ShowImageItem", t =>
            {
                Node(t, "ShowImage", typeof(Image));
                Node(t, "ShowImage/SourceItem", typeof(Image));
                Node(t, "ShowImage/MaskImage/text", typeof(Text));
                Node(t, "ShowImage/MaskImage/Image", typeof(Image));
                Node(t, "ShowImage/CollectButton", typeof(Image), typeof(Button));
                Node(t, "LoadingBack/LoadSuccess");
                Node(t, "LoadingBack/Slider", typeof(Slider));
                Node(t, "TextShow/Name", typeof(Text));
            }, typeof(Image), typeof(ShowImageItem));
            return canvas;
        }

        // CaseItem and ShowHallItem hold the same children.
        static void Item(Transform t)
        {
            Node(t, "ShowImage", typeof(Image));
            Node(t, "ShowImage/SourceImage", typeof(Image));
            Node(t, "ShowImage/MaskImage/Text", typeof(Text));
            Node(t, "ShowImage/MaskImage/Image", typeof(Image));
            Node(t, "LoadingBack/Slider", typeof(Slider));
            Node(t, "LoadingBack/Loading");
            Node(t, "ShowText/Name", typeof(Text));
            Node(t, "ShowText/Describe", typeof(Text));
        }

        // The click the EventSystem sends (the stand-in does no layout, so list items overlap on screen).
        public static void Click(Component c, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = button;
            ExecuteEvents.Execute(c.gameObject, data, ExecuteEvents.pointerClickHandler);
            EngineHost.RunFrames(1);
        }

        // A PagingManage's children on panel (not yet initialised).
        public static void Paging(Transform panel)
        {
            Node(panel, "PagingNode/LeftButton", typeof(Image), typeof(Button));
            Node(panel, "PagingNode/LeftButton/Text", typeof(Text));
            Node(panel, "PagingNode/RightButton", typeof(Image), typeof(Button));
            Node(panel, "PagingNode/RightButton/Text", typeof(Text));
            Node(panel, "PagingNode/PagingGroup/Viewport/Content", typeof(GridLayoutGroup), typeof(ToggleGroup));
            panel.gameObject.AddComponent<PagingManage>();
        }

        public static Transform Content(Component paging)
        {
            return paging.transform.Find("PagingNode/PagingGroup/Viewport/Content");
        }

        // A list's viewport content with its grid (ShowImageManage, CaseItemManage and ShowHallManage size it from the grid).
        public static void Grid(Transform root, string path)
        {
            GridLayoutGroup grid = Node(root, path, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(100f, 120f);
            ((RectTransform)grid.transform).sizeDelta = new Vector2(450f, 0f);
        }
    }
}
