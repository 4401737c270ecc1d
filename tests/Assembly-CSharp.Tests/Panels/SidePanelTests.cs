/*
 * These tests load the editor scene through its real UI and check what the player sees. Start
 * registers "main" with the demo or the normal set-up, loads it, runs frames and returns the 3D UI
 * root. Click sends a click to the centre of one component. Every test calls Start first, so each
 * one runs on a freshly loaded scene. Slide animations are checked by running a fixed number of
 * frames and then reading RectTransform values.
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
    // The editor (and its demo build) as the player starts it: UI-12 the right panel sliding out and back (the bottom
    // bar following it), UI-9 the quick-operation panel, UI-7 the help panel with its video tutorials, UI-14 and LIGHT-5
    // the bottom toolbar, UI-13 the splitters.
    public class SidePanelTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test but shares one fixture, so Begin
        /// runs before every test.
        /// </summary>
        public SidePanelTests(ServerFixture server)
        {
            server.Begin();
        }

        /// <summary>
        /// Unlike the non-demo set-up (see the test at 116), the demo set-up shows the
        /// QuickOperator nodes.
        /// </summary>
        static Transform Start(bool demo)
        {
            // The cast is needed because a conditional between two method groups has no type on
            // its own; casting one branch gives the other a delegate type to convert to.
            EngineHost.RegisterScene("main", demo ? (System.Action)EditorScene.SetUpDemo : EditorScene.SetUp);
            SceneManager.LoadScene("main");
            // The loaded scene gets 120 frames to run before its UI root is read.
            EngineHost.RunFrames(120);
            return FindUIObject.uI3DRootObj.transform;
        }

        static void Click(Component c)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { position = UiHost.Centre(c) };
            // ExecuteEvents.Execute calls the click handlers of this GameObject only. No raycast
            // is made and the event does not bubble to parents, so the handler must sit on the
            // component's own object.
            ExecuteEvents.Execute(c.gameObject, data, ExecuteEvents.pointerClickHandler);
        }

        [Fact]
        public void RightPanelSlidesOutAndBackWithTheBottomBarAndOpensQuickOperationsAndHelp()
        {
            Transform root = Start(true);
            RectTransform right = (RectTransform)root.Find("RightPanel"), bottom = (RectTransform)root.Find("BottomMiddlePanel");
            Button show = right.Find("RightShowButton/Button").GetComponent<Button>();
            // At start the panel sits at x 0 and its show button is hidden.
            Assert.Equal(0, right.anchoredPosition.x);
            Assert.False(show.gameObject.activeInHierarchy);

            Click(right.Find("ViewPort/TopPanel/ToggleGroup/HideButton/Button"));
            // Forty frames let the slide finish. With precision 1, the value is compared after
            // rounding to one decimal place.
            EngineHost.RunFrames(40);
            Assert.Equal(320, right.anchoredPosition.x, 1);
            // The bottom bar's right edge follows the panel: 0 when the panel is hidden, -320 when
            // it is shown, which is the same distance the panel moves.
            Assert.Equal(0, bottom.offsetMax.x, 1);
            Assert.True(show.gameObject.activeInHierarchy);
            Click(show);
            EngineHost.RunFrames(40);
            Assert.Equal(0, right.anchoredPosition.x, 1);
            Assert.Equal(-320, bottom.offsetMax.x, 1);
            Assert.False(show.gameObject.activeInHierarchy);

            Assert.False(FindUIObject.quickOperatorManange.gameObject.activeSelf);
            Click(right.Find("QuickOperator/CreateNode"));
            Assert.True(FindUIObject.quickOperatorManange.gameObject.activeSelf);
            Click(FindUIObject.quickOperatorManange.transform.Find("ChangeHall"));   // editing a thing: no hall to change, the panel closes
            Assert.False(FindUIObject.quickOperatorManange.gameObject.activeSelf);
            // The panel is opened again because ChangeHall closed it.
            Click(right.Find("QuickOperator/CreateNode"));
            Click(FindUIObject.quickOperatorManange.transform.Find("CreateCase"));   // opens the case library
            Assert.False(FindUIObject.quickOperatorManange.gameObject.activeSelf);
            // The case library counts as open when its BackGround child is active in the
            // hierarchy.
            Assert.True(FindUIObject.casePanelManage.transform.Find("BackGround").gameObject.activeInHierarchy);
            Click(right.Find("QuickOperator/HelpNode"));
            Assert.True(FindUIObject.helpPanelManage.gameObject.activeSelf);
        }

        [Fact]
        public void HelpListsTheTutorialsAndPlaysTheChosenOne()
        {
            Start(true);
            HelpPanelManange help = FindUIObject.helpPanelManage;
            VideoPlayerTeach teach = help.videoPlayerTeach;
            // Before any click there are two tutorials, and the first is selected with its title
            // shown.
            Assert.Equal(2, help.gridList.Count);
            Assert.Equal("新建方案", help.gridList[0].transform.Find("Text").GetComponent<Text>().text);
            Assert.Equal("如何新建婚礼方案", teach.showTitleText.text);
            Assert.Same(help.gridList[0], help.selectItem);
            Click(FindUIObject.uI3DRootObj.transform.Find("RightPanel/QuickOperator/HelpNode"));
            // The clip's length appears only after some frames; the video is loaded but does not
            // play until play is pressed.
            EngineHost.RunFrames(10);
            Assert.Equal("00:10", teach.totalTimeText.text);
            Assert.False(teach.vPlayer.isPlaying);

            Click(help.gridList[1]);
            Assert.Equal("如何摆放素材", teach.showTitleText.text);
            Assert.Equal("从左侧素材库拖动素材到场景中。", teach.showContentText.text);
            Assert.Same(help.gridList[1], help.selectItem);
            // The selected item's label colour differs from the unselected one.
            Assert.NotEqual(help.gridList[0].transform.Find("Text").GetComponent<Text>().color, help.gridList[1].transform.Find("Text").GetComponent<Text>().color);
            EngineHost.RunFrames(10);
            // The total becomes 00:20, the length of the newly chosen clip.
            Assert.Equal("00:20", teach.totalTimeText.text);

            Click(teach.playerMaxButton);                                        // full view and play
            // Full view moves maxShowRect under the help panel; closing at 106 moves it back under
            // the player.
            Assert.Same(help.transform, teach.maxShowRect.parent);
            Assert.True(teach.vPlayer.isPlaying);
            EngineHost.RunFrames(200);                                           // 60 frames a second
            // At 60 frames a second, 200 frames is about 3.3 s, shown as 00:03.
            Assert.Equal("00:03", teach.curTimeText.text);
            Assert.Same(teach.pauseSprite, teach.playerBut.GetComponent<Image>().sprite);
            EngineHost.RunFrames(400);                                           // the bar hides after 6 s without a click
            // The bar has hidden 600 frames (10 s) after play, which is past the 6 s limit.
            Assert.False(teach.bottomRect.gameObject.activeSelf);
            EngineHost.RunFrames(800);                                           // to the end: stopped, play shown again
            // After 1400 frames in all (about 23 s), the 20 s clip has ended.
            Assert.False(teach.vPlayer.isPlaying);
            Assert.Same(teach.playSprite, teach.playerBut.GetComponent<Image>().sprite);
            Click(teach.rawImage);                                               // a click on the picture brings the bar back
            Assert.True(teach.closeButton.gameObject.activeSelf);
            Click(teach.closeButton);
            Assert.Same(teach.transform, teach.maxShowRect.parent);
            Assert.False(teach.closeButton.gameObject.activeSelf);
            // The icon image in the top node closes the help panel.
            Click(help.transform.Find("BackNode/TopNode/Icon/Image"));
            Assert.False(help.gameObject.activeSelf);
        }

        [Fact]
        public void BottomBarPopupsLabelsAndLightIcons()
        {
            Transform content = Start(false).Find("BottomMiddlePanel/ViewPort/Content");
            Assert.False(content.parent.parent.parent.Find("RightPanel/QuickOperator").gameObject.activeSelf);   // not in the editor
            GameObject lamp = Tests.Editor.PropertyRowsTests.Place("PointLight").gameObject;   // a light from the Tool tab
            SphereCollider collider = lamp.GetComponent<SphereCollider>();
            // A placed light is tagged Light and carries a SphereCollider; the light-icon button
            // toggles that collider.
            Assert.Equal("Light", lamp.tag);
            Assert.NotNull(collider);
            Text height = content.Find("HeghtNode/ShowBackGround/Text").GetComponent<Text>();
            Assert.Equal("160厘米", height.text);
            Assert.Equal("200厘米/秒", content.Find("SpeedNode/ShowBackGround/Text").GetComponent<Text>().text);

            // UI-14: the node's toggle opens its popup; its slider sets the label; a press elsewhere closes it
            Assert.False(height.transform.parent.gameObject.activeSelf);
            // Setting Toggle.isOn fires its onValueChanged listeners, so this opens the popup as a
            // click would.
            content.Find("HeghtNode/Toggle").GetComponent<Toggle>().isOn = true;
            Assert.True(height.transform.parent.gameObject.activeSelf);
            Slider slider = content.Find("HeghtNode/ShowBackGround/Slider").GetComponent<Slider>();
            slider.value = 175.6f;
            // A value of 175.6 is shown as 175, so the label drops the fraction instead of
            // rounding.
            Assert.Equal("175厘米", height.text);
            slider.value = 900;                                                  // past the range: its end
            // The slider clamps 900 to its end, and the label shows that end as 300.
            Assert.Equal("300厘米", height.text);
            content.Find("SpeedNode/ShowBackGround/Slider").GetComponent<Slider>().value = 0.25f;
            // The speed label is not the slider value itself: 0.25 shows as 500.
            Assert.Equal("500厘米/秒", content.Find("SpeedNode/ShowBackGround/Text").GetComponent<Text>().text);
            UiHost.MoveTo(UiHost.Centre(slider));                               // a press on the popup keeps it
            UiHost.Press(true);
            UiHost.Press(false);
            Assert.True(height.transform.parent.gameObject.activeSelf);
            // A press at (100, 900), away from the popup, closes it.
            UiHost.MoveTo(new Vector2(100, 900));
            UiHost.Press(true);
            UiHost.Press(false);
            Assert.False(height.transform.parent.gameObject.activeSelf);
            content.Find("SorptionNode/ShowBackGround/Toggle").GetComponent<Toggle>().isOn = true;
            // The toggle sets the static ThingSorption.isSorption, and 146 turns it off again, so
            // the flag is false when the test ends.
            Assert.True(ThingSorption.isSorption);
            content.Find("SorptionNode/ShowBackGround/Toggle").GetComponent<Toggle>().isOn = false;

            Assert.True(BottomMiddlePanelManage.IsShowLightIcon());               // the button offers to show them
            Click(content.Find("ShowLightIcon/Button"));
            // Each click flips the button's label, the LightIcon child and the collider together;
            // a second click reverses them.
            Assert.Equal("隐藏灯光", content.Find("ShowLightIcon/Button/Text").GetComponent<Text>().text);
            Assert.True(lamp.transform.Find("LightIcon").gameObject.activeSelf);
            Assert.True(collider.enabled);
            Click(content.Find("ShowLightIcon/Button"));
            Assert.False(lamp.transform.Find("LightIcon").gameObject.activeSelf);
            Assert.False(collider.enabled);
        }

        // UI-13: the side panels' edges, dragged with the mouse, widen them and narrow the bottom bar (the cursor shows the
        // splitter), and stop them 50 from the screen's edge; the right panel's middle moves the border between the object
        // list and the property panel.
        [Fact]
        public void SplittersResizeThePanels()
        {
            Transform root = Start(false);
            RectTransform left = (RectTransform)root.Find("LeftPanel"), right = (RectTransform)root.Find("RightPanel"), bottom = (RectTransform)root.Find("BottomMiddlePanel");
            UIEdgeDrag leftEdge = root.Find("LeftEdgeDrag").GetComponent<UIEdgeDrag>(), rightEdge = root.Find("RightEdgeDrag").GetComponent<UIEdgeDrag>();
            UiHost.MoveTo(UiHost.Centre(leftEdge));
            // Hovering over the edge sets the cursor to the edge's own texture.
            Assert.Same(leftEdge.textureCurose, Cursor.currentTexture);
            float width = left.rect.width;
            UiHost.Drag(leftEdge, new Vector2(100, 0));
            Assert.Equal(width + 100, left.sizeDelta.x, 1);
            // The bottom bar's left edge sits 5 past the panel's new width (6 - 1).
            Assert.Equal(width + 100 + 6 - 1, bottom.offsetMin.x, 1);
            UiHost.Drag(rightEdge, new Vector2(-100, 0));
            // 420 is 320, the right panel's width, plus the 100 dragged; the bottom bar's right
            // offset is again 5 beyond it.
            Assert.Equal(420, right.sizeDelta.x, 1);
            Assert.Equal(-(420 + 6 - 1), bottom.offsetMax.x, 1);
            // halfway 60 from the screen's edge, then past it
            UiHost.Drag(leftEdge, new Vector2(-2 * (UiHost.Centre(leftEdge).x + 1 - 12 - 60), 0));
            // The drag goes past the limit, so the width stops inside the 50..70 range instead of
            // following the pointer.
            Assert.InRange(left.sizeDelta.x, 50f, 70f);
            UiHost.Drag(rightEdge, new Vector2(2 * (Screen.width - 60 - UiHost.Centre(rightEdge).x - 1 - 12), 0));
            Assert.InRange(right.sizeDelta.x, 50f, 70f);
            RectTransform list = (RectTransform)right.Find("ViewPort/TopPanel"), property = (RectTransform)right.Find("ViewPort/BottomPanel");
            float listHeight = list.rect.height, propertyTop = property.offsetMax.y;
            UiHost.Drag(right.Find("ViewPort/MiddleDrag"), new Vector2(0, -50));
            Assert.Equal(listHeight + 50, list.sizeDelta.y, 1);
            // Dragging the middle down 50 makes the list 50 taller and lowers the property panel's
            // top by the same 50.
            Assert.Equal(propertyTop - 50, property.offsetMax.y, 1);
        }
    }
}
