/*
 * Starts the main scene signed in as a given user and checks the top menu bar, reaching its
 * objects through paths under topPanelManage. Menu finds a menu node, List finds its DropItemList
 * and Entry finds a button under the list's BackGround. Send runs one pointer handler on an object
 * at the mouse position, and Open sends a press and then a click and runs a frame. The tests cover
 * the bar's build and sizes, entries enabled by mode, the title, the quit dialog and the shortcut
 * panel, with UiHost used where real pointer presses are needed.
 */
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Panels
{
    // UI-1 the top menu bar from TextFile/MainMenu, UI-2 its entries by mode, UI-3 the title and user name,
    // the Quit entry (DropItemList) and Help's shortcut panel (UI-8), in the editor as the player starts it.
    public class MenuBarTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        public MenuBarTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
        }

        // the editor as the player starts it for the user (password as the name)
        static WeddingManager Start(string user)
        {
            // Sign-in uses the name as the password. The close-button flag is set so the title is
            // shown, and 120 frames let the scene build its menus before they are read.
            Player.RegisterScenes();
            Assert.True(Player.SignIn("editor", user, user));
            FindUIObject.isShowCaseHallCloseBut = true;
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            return WeddingManager.Instance;
        }

        static Transform Menu(string name)
        {
            // Returns null when the menu is absent, which the guest test relies on.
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
        static void Send<T>(Component c, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
        {
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current) { position = Input.mousePosition }, handler);
        }
        // A press and a click on a menu, as the EventSystem sends them.
        static void Open(string name)
        {
            Send<IPointerDownHandler>(Menu(name), ExecuteEvents.pointerDownHandler);
            Send<IPointerClickHandler>(Menu(name), ExecuteEvents.pointerClickHandler);
            EngineHost.RunFrames(1);
        }

        [Fact]
        public void MenusComeFromTheXmlOpenOnClickFollowTheHoverAndCloseOnAPressOutside()
        {
            Start("demo");
            // The menus' parent, whose child count is the number of menus built.
            Transform node = Menu("Start").parent;
            Assert.Equal(5, node.childCount);
            Assert.Equal("Start", node.GetChild(0).name);
            Assert.Equal("开始", Menu("Start").Find("Text").GetComponent<Text>().text);
            Assert.Equal(64, ((RectTransform)Menu("Start")).rect.width);      // two characters of 14 and 18 on each side
            // BackGround holds the five entries and the two divider lines, seven children in all.
            Assert.Equal(7, List("Start").transform.Find("BackGround").childCount);
            // dicAllMenuItem counts only the five entries, not the lines.
            Assert.Equal(5, TopFuctionPanelManage.dicAllMenuItem["Start"].Count);
            Assert.Equal("方案另存为", Entry("Start", "SaveNewCase").transform.Find("Text").GetComponent<Text>().text);
            // list: widest entry (5 x 14 + 20 + padding 20), five entries of 30, two lines of 2, padding 10 and 5 more
            Assert.Equal(new Vector2(110, 5 * 30 + 2 * 2 + 10 + 5), ((RectTransform)List("Start").transform).sizeDelta);
            // Ten plus five menus of 64 gives 330.
            Assert.Equal(10 + 5 * 64, ((RectTransform)node).sizeDelta.x);
            Assert.Equal("用户名：演示账号", FindUIObject.topPanelManage.transform.Find("MainMenuShow/UserInfo/Text").GetComponent<Text>().text);
            Assert.False(List("Start").activeSelf);

            Open("Start");
            Assert.True(List("Start").activeSelf);
            // Hovering over another menu while one is open moves the open list to it.
            Send<IPointerEnterHandler>(Menu("Editor"), ExecuteEvents.pointerEnterHandler);
            Assert.True(List("Editor").activeSelf);                          // one menu open at a time
            Assert.False(List("Start").activeSelf);
            // a press on an open list's own entry keeps it open for the entry's click
            UiHost.MoveTo(UiHost.Centre(Entry("Editor", "Rotate")));
            UiHost.Press(true);
            Assert.True(List("Editor").activeSelf);
            UiHost.Press(false);
            UiHost.MoveTo(new Vector2(100, 900));                             // a press elsewhere closes it
            UiHost.Press(true);
            UiHost.Press(false);
            Assert.False(List("Editor").activeSelf);
            // The menu's Toggle is switched off together with its list.
            Assert.False(Menu("Editor").GetComponent<Toggle>().isOn);
            // With no menu open, hovering opens nothing.
            Send<IPointerEnterHandler>(Menu("Manage"), ExecuteEvents.pointerEnterHandler);
            Assert.False(List("Manage").activeSelf);
        }

        [Fact]
        public void EntriesAreEnabledByModeWhenTheirMenuOpens()
        {
            WeddingManager wm = Start("demo");
            // Emptying the selection makes the editing entries disabled.
            SelectThing.GetCurrSelectList().Clear();
            // Entries are evaluated when their menu opens, so each menu is opened before its
            // entries are read.
            foreach (string menu in new[] { "Start", "Source", "Editor", "Manage", "Help" })
            {
                Open(menu);
            }
            Assert.False(Entry("Start", "SaveCase").interactable);                 // thing mode: no case to save
            // Disabled entries have grey text at 0.8; enabled ones turn black.
            Assert.Equal(new Color(0.8f, 0.8f, 0.8f, 1), Entry("Start", "SaveCase").transform.Find("Text").GetComponent<Text>().color);
            Assert.True(Entry("Start", "OpenCase").interactable);
            Assert.False(Entry("Source", "SaveThing").interactable);                // nothing placed yet
            Assert.False(Entry("Editor", "Move").interactable);                     // nothing selected
            Assert.False(Entry("Manage", "ChangeHall").interactable);
            Assert.True(Entry("Help", "ClientShortCut").interactable);

            // Case mode, as the title test shows by its default name, enables saving and changing
            // the case.
            wm.SwitchAreaMode(true);
            Open("Start");
            Open("Manage");
            Assert.True(Entry("Start", "SaveCase").interactable);
            Assert.Equal(Color.black, Entry("Start", "SaveCase").transform.Find("Text").GetComponent<Text>().color);
            Assert.True(Entry("Manage", "ChangeCase").interactable);
        }

        [Fact]
        public void WithoutTheThingRightTheSourceMenuAndTheTitleAreLeftOut()
        {
            // User 2 is replaced with a guest record that has public 0 and lacks the thing right,
            // which leaves four menus.
            m_Server.Put("users", 2, "{\"id\":2,\"name\":\"guest\",\"password\":\"guest\",\"nick\":\"访客\",\"phone\":\"\",\"public\":0}");
            Start("guest");
            Assert.Equal(4, Menu("Start").parent.childCount);
            Assert.Null(Menu("Source"));
            Assert.False(FindUIObject.topPanelManage.transform.Find("MainMenuShow/SceneShowText").gameObject.activeSelf);
        }

        [Fact]
        public void TitleNamesTheThingCaseOrHallBeingEdited()
        {
            WeddingManager wm = Start("demo");
            TopFuctionPanelManage top = FindUIObject.topPanelManage;
            Text title = top.transform.Find("MainMenuShow/SceneShowText/Label").GetComponent<Text>();
            // The title changes only when SetCaseOrThingName is called, so each change is followed
            // by a call.
            top.SetCaseOrThingName();
            Assert.Equal("未命名素材", title.text);
            wm.SwitchAreaMode(true);
            top.SetCaseOrThingName();
            Assert.Equal("未命名方案", title.text);
            wm.EditCaseItem.name = "草坪婚礼";
            top.SetCaseOrThingName();
            Assert.Equal("草坪婚礼", title.text);
            Assert.True(title.transform.parent.gameObject.activeSelf);

            // The flag is static, so it is set back to true at the end for the other tests.
            FindUIObject.isShowCaseHallCloseBut = false;
            top.SetCaseOrThingName();
            Assert.False(title.transform.parent.gameObject.activeSelf);
            FindUIObject.isShowCaseHallCloseBut = true;
        }

        // UI-4: the message dialog with two buttons, the right one hiding it
        [Fact]
        public void QuitAsksAndQuitsOnConfirm()
        {
            Start("demo");
            Open("Start");
            Send<IPointerClickHandler>(Entry("Start", "Quit"), ExecuteEvents.pointerClickHandler);
            Assert.Equal("确定退出客户端", FindUIObject.messageTipShow.contentText.text);
            // The left button sits 65 to the left of centre when both buttons are shown.
            Assert.Equal(new Vector2(-65, 0), FindUIObject.messageTipShow.leftButton.GetComponent<RectTransform>().anchoredPosition);
            Send<IPointerClickHandler>(FindUIObject.messageTipShow.rightButton, ExecuteEvents.pointerClickHandler);   // 取消 hides it (UI-4)
            Assert.False(FindUIObject.messageTipShow.gameObject.activeSelf);
            Assert.False(EngineHost.QuitRequested);
            // The dialog is opened again and its left button confirms, which asks the engine to
            // quit.
            Send<IPointerClickHandler>(Entry("Start", "Quit"), ExecuteEvents.pointerClickHandler);
            Send<IPointerClickHandler>(FindUIObject.messageTipShow.leftButton, ExecuteEvents.pointerClickHandler);
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void ShortcutPanelStopsThePlanEditorWhileShown()
        {
            Start("demo");
            GameObject panel = FindUIObject.shortCutManage.backGround;
            // The panel stays hidden until Help's ClientShortCut entry is clicked.
            Assert.False(panel.activeSelf);
            Open("Help");
            Send<IPointerClickHandler>(Entry("Help", "ClientShortCut"), ExecuteEvents.pointerClickHandler);
            Assert.True(panel.activeSelf);
            // The plan editor's controller is disabled while the panel is shown.
            Assert.False(FindUIObject.operationControll.enabled);
            // another top-bar control hides it
            FindUIObject.topPanelManage.transform.Find("MainMenuShow/SnycIphone").GetComponent<Button>().onClick.Invoke();
            Assert.False(panel.activeSelf);
            Assert.True(FindUIObject.operationControll.enabled);
        }
    }
}
