using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Panels
{
    // UI-1 the top menu bar from TextFile/MainMenu, UI-2 its entries by mode, UI-3 the title and user name,
    // and the Quit entry (DropItemList).
    public class MenuBarTests
    {
        static Transform Menu(string name)
        {
            return FindUIObject.topPanelManage.transform.Find("MainMenuShow/MainMenuNode/" + name);
        }
        static GameObject List(string name)
        {
            return Menu(name).Find("DropItemList").gameObject;
        }
        static Button Entry(string menu, string name)
        {
            return List(menu).transform.Find("BackGround/" + name).GetComponent<Button>();
        }
        static void ClickAway()
        {
            UiHost.MoveTo(new Vector2(900, 300));
            UiHost.Press(true);
            UiHost.Press(false);
        }

        [Fact]
        public void MenusComeFromTheXmlOpenOnClickFollowTheHoverAndCloseOnAClickOutside()
        {
            MySettings.SetUser("小王", true);
            Transform canvas = UiHost.Canvas();
            PanelHost.Manager();
            TopFuctionPanelManage top = PanelHost.TopPanel(canvas);
            Transform node = top.transform.Find("MainMenuShow/MainMenuNode");
            Assert.Equal(5, node.childCount);
            Assert.Equal("Start", node.GetChild(0).name);
            Assert.Equal("开始", Menu("Start").Find("Text").GetComponent<Text>().text);
            Assert.Equal(64, ((RectTransform)Menu("Start")).rect.width);      // two characters of 14 and 18 on each side
            Assert.Equal(7, List("Start").transform.Find("BackGround").childCount);
            Assert.Equal(5, TopFuctionPanelManage.dicAllMenuItem["Start"].Count);
            Assert.Equal("方案另存为", Entry("Start", "SaveNewCase").transform.Find("Text").GetComponent<Text>().text);
            // list: widest entry (5 x 14 + 20 + padding 20), five entries of 30, two lines of 2, padding 10 and 5 more
            Assert.Equal(new Vector2(110, 5 * 30 + 2 * 2 + 10 + 5), ((RectTransform)List("Start").transform).sizeDelta);
            Assert.Equal(10 + 5 * 64, ((RectTransform)node).sizeDelta.x);
            Assert.Equal(-700 + 10 + 5 * 64, ((RectTransform)top.transform.Find("MainMenuShow/SnycIphone")).anchoredPosition.x);
            Assert.Equal("用户名：小王", top.transform.Find("MainMenuShow/UserInfo/Text").GetComponent<Text>().text);
            Assert.False(List("Start").activeSelf);

            UiHost.Click(Menu("Start"));
            Assert.True(List("Start").activeSelf);
            UiHost.MoveTo(UiHost.Centre(Menu("Editor")));
            Assert.True(List("Editor").activeSelf);
            Assert.False(List("Start").activeSelf);
            UiHost.MoveTo(UiHost.Centre(Entry("Editor", "Rotate")));
            Assert.True(List("Editor").activeSelf);
            ClickAway();
            Assert.False(List("Editor").activeSelf);
            Assert.False(Menu("Editor").GetComponent<Toggle>().isOn);
            UiHost.MoveTo(UiHost.Centre(Menu("Manage")));
            Assert.False(List("Manage").activeSelf);
        }

        [Fact]
        public void EntriesAreEnabledByModeWhenTheirMenuOpens()
        {
            MySettings.SetUser("小王", true);
            Transform canvas = UiHost.Canvas();
            WeddingManager wm = PanelHost.Manager();
            PanelHost.TopPanel(canvas);
            FindUIObject.isShowCaseHallCloseBut = true;
            SelectThing.GetCurrSelectList().Clear();
            foreach (string menu in new[] { "Start", "Source", "Editor", "Manage", "Help" })
            {
                UiHost.Click(Menu(menu));
            }
            Assert.False(Entry("Start", "SaveCase").interactable);                 // thing mode: no case to save
            Assert.Equal(new Color(0.8f, 0.8f, 0.8f, 1), Entry("Start", "SaveCase").transform.Find("Text").GetComponent<Text>().color);
            Assert.True(Entry("Start", "OpenCase").interactable);
            Assert.False(Entry("Source", "SaveThing").interactable);                // nothing placed yet
            Assert.False(Entry("Editor", "Move").interactable);                     // nothing selected
            Assert.False(Entry("Manage", "ChangeHall").interactable);
            Assert.True(Entry("Help", "ClientShortCut").interactable);

            wm.SwitchAreaMode(true);
            UiHost.Click(Menu("Start"));
            UiHost.Click(Menu("Manage"));
            Assert.True(Entry("Start", "SaveCase").interactable);
            Assert.Equal(Color.black, Entry("Start", "SaveCase").transform.Find("Text").GetComponent<Text>().color);
            Assert.True(Entry("Manage", "ChangeCase").interactable);
        }

        [Fact]
        public void WithoutTheThingRightTheSourceMenuAndTheTitleAreLeftOut()
        {
            MySettings.SetUser("访客", false);
            Transform canvas = UiHost.Canvas();
            PanelHost.Manager();
            TopFuctionPanelManage top = PanelHost.TopPanel(canvas);
            Assert.Equal(4, top.transform.Find("MainMenuShow/MainMenuNode").childCount);
            Assert.Null(Menu("Source"));
            Assert.False(top.transform.Find("MainMenuShow/SceneShowText").gameObject.activeSelf);
            MySettings.SetUser("小王", true);
        }

        [Fact]
        public void TitleNamesTheThingCaseOrHallBeingEdited()
        {
            MySettings.SetUser("小王", true);
            Transform canvas = UiHost.Canvas();
            WeddingManager wm = PanelHost.Manager();
            TopFuctionPanelManage top = PanelHost.TopPanel(canvas);
            Text title = top.transform.Find("MainMenuShow/SceneShowText/Label").GetComponent<Text>();
            FindUIObject.isShowCaseHallCloseBut = true;
            top.SetCaseOrThingName();
            Assert.Equal("未命名素材", title.text);
            wm.SwitchAreaMode(true);
            top.SetCaseOrThingName();
            Assert.Equal("未命名方案", title.text);
            wm.EditCaseItem.name = "草坪婚礼";
            top.SetCaseOrThingName();
            Assert.Equal("草坪婚礼", title.text);
            Assert.True(title.transform.parent.gameObject.activeSelf);

            FindUIObject.isShowCaseHallCloseBut = false;
            top.SetCaseOrThingName();
            Assert.False(title.transform.parent.gameObject.activeSelf);
            FindUIObject.isShowCaseHallCloseBut = true;
        }

        [Fact]
        public void QuitAsksAndQuitsOnConfirm()
        {
            MySettings.SetUser("小王", true);
            FindUIObject.messageTipShow = MessageTipShowTests.Build();
            PanelHost.Manager();
            PanelHost.TopPanel(FindUIObject.messageTipShow.transform.parent);
            FindUIObject.messageTipShow.transform.SetAsLastSibling();
            FindUIObject.messageTipShow.HidePanel();

            UiHost.Click(Menu("Start"));
            UiHost.Click(Entry("Start", "Quit"));
            Assert.Equal("确定退出客户端", FindUIObject.messageTipShow.contentText.text);
            Assert.False(EngineHost.QuitRequested);
            UiHost.Click(FindUIObject.messageTipShow.leftButton);
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
