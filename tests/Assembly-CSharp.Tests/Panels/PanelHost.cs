using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace Tests.Panels
{
    // The editor's top bar as FindUIObject.InitFindObject finds it under the Canvas ("TopPanel"), the menu prefabs it
    // loads, and the WeddingManager (with the "Player" its Start looks for) that the menus and handlers ask for the mode.
    static class PanelHost
    {
        public static WeddingManager Manager()
        {
            GameObject player = new GameObject("Player");
            player.tag = "Player";
            player.transform.SetParent(new GameObject("PlayerRoot").transform);
            player.AddComponent<MovePath>();
            WeddingManager wm = WeddingManager.CreateSingleton();
            EngineHost.RunUntil(() => wm.EditCaseItem != null, 60);     // its Start loads the default hall first
            return wm;
        }

        public static Toggle Toggle(string name, Transform parent, Vector2 pos)
        {
            Toggle t = UiHost.Add<Image>(name, parent, pos, new Vector2(60, 30)).gameObject.AddComponent<Toggle>();
            UiHost.Add<Text>("Label", t.transform, Vector2.zero, new Vector2(60, 30)).color = Color.gray;
            return t;
        }

        public static TopFuctionPanelManage TopPanel(Transform canvas)
        {
            Prefabs();
            RectTransform top = UiHost.Rect("TopPanel", canvas, new Vector2(0, 500), new Vector2(1920, 80));
            RectTransform show = UiHost.Rect("MainMenuShow", top, Vector2.zero, new Vector2(1920, 80));
            UiHost.Add<Text>("Label", UiHost.Rect("SceneShowText", show, new Vector2(300, 0), new Vector2(300, 40)), Vector2.zero, new Vector2(300, 40));
            RectTransform node = UiHost.Rect("MainMenuNode", show, new Vector2(-700, 0), new Vector2(0, 40));
            node.gameObject.AddComponent<HorizontalLayoutGroup>().padding = new RectOffset(10, 0, 0, 0);
            node.gameObject.AddComponent<ToggleGroup>().allowSwitchOff = true;
            UiHost.Add<Image>("SnycIphone", show, new Vector2(0, 0), new Vector2(80, 40)).gameObject.AddComponent<Button>();
            UiHost.Add<Text>("Text", UiHost.Rect("UserInfo", show, new Vector2(800, 0), new Vector2(200, 40)), Vector2.zero, new Vector2(200, 40));

            ControllFuction cf = UiHost.Rect("ControllFuction", top, new Vector2(0, -80), new Vector2(1920, 60)).gameObject.AddComponent<ControllFuction>();
            cf.dayToggle = Toggle("Day", cf.transform, new Vector2(300, 0));
            cf.nightToggle = Toggle("Night", cf.transform, new Vector2(380, 0));
            ToggleGroup light = cf.gameObject.AddComponent<ToggleGroup>();
            cf.dayToggle.group = light;
            cf.nightToggle.group = light;
            cf.dayToggle.isOn = true;
            cf.moveToggle = Toggle("Move", cf.transform, new Vector2(-300, 0));
            cf.show2DCopyImageBut = UiHost.Add<Button>("ShowCopy", cf.transform, new Vector2(600, 0), new Vector2(60, 30));
            cf.show2DCopyText = UiHost.Add<Text>("Text", cf.show2DCopyImageBut.transform, Vector2.zero, new Vector2(60, 30));

            BubbleTipMessage bubble = UiHost.Add<BubbleTipMessage>("BubbleTipShow", top, new Vector2(0, -200), new Vector2(10, 10));
            bubble.backImage = UiHost.Add<Image>("Back", bubble.transform, Vector2.zero, new Vector2(100, 30));
            bubble.showText = UiHost.Add<Text>("Text", bubble.backImage.transform, Vector2.zero, new Vector2(-20, 0));

            FindUIObject.topPanelManage = top.gameObject.AddComponent<TopFuctionPanelManage>();
            FindUIObject.topPanelManage.InitData();
            // what the layout groups would do: the menus side by side, each list's entries one under another
            float x = -node.rect.width / 2 + 10;
            foreach (Transform item in node)
            {
                RectTransform rt = (RectTransform)item;
                rt.anchoredPosition = new Vector2(x + rt.rect.width / 2, 0);
                x += rt.rect.width;
                RectTransform list = (RectTransform)item.Find("DropItemList");
                list.anchoredPosition = new Vector2(0, -20 - list.rect.height / 2);
                float y = list.rect.height / 2 - 5;
                foreach (Transform entry in list.Find("BackGround"))
                {
                    float h = ((RectTransform)entry).rect.height;
                    ((RectTransform)entry).anchoredPosition = new Vector2(0, y - h / 2);
                    y -= h;
                }
            }
            EngineHost.RunFrames(1);
            return FindUIObject.topPanelManage;
        }

        static void Prefabs()
        {
            GameObject item = UiHost.Add<Image>("MainMenuItem", null, Vector2.zero, new Vector2(60, 40)).gameObject;
            item.AddComponent<MainMenuItem>();
            UiHost.Add<Text>("Text", item.transform, Vector2.zero, Vector2.zero);
            GameObject list = UiHost.Add<Image>("DropItemList", item.transform, Vector2.zero, Vector2.zero).gameObject;
            list.AddComponent<DropItemList>();
            UiHost.Rect("BackGround", list.transform, Vector2.zero, Vector2.zero).gameObject.AddComponent<VerticalLayoutGroup>().padding = new RectOffset(10, 10, 5, 5);
            EngineHost.RegisterResource("UIPrefabs/MainMenuItem", item);

            GameObject entry = UiHost.Add<Image>("DropListItem", null, Vector2.zero, new Vector2(120, 30)).gameObject;
            entry.AddComponent<Button>();
            entry.AddComponent<DropItem>();
            UiHost.Add<Text>("Text", entry.transform, Vector2.zero, Vector2.zero).color = Color.black;
            EngineHost.RegisterResource("UIPrefabs/DropListItem", entry);
            GameObject line = UiHost.Rect("DropListLine", null, Vector2.zero, new Vector2(120, 2)).gameObject;
            EngineHost.RegisterResource("UIPrefabs/DropListLine", line);
        }
    }
}
