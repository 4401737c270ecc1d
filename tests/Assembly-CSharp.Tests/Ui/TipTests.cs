using Tests.Edit;
using Tests.Online;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // UI-5, UI-10, UI-15: the editor's tip bubble, right-click menu and tooltip, sized from the font's advances
    // (the stand-in's font: half the size for Latin and digits, the size for Chinese).
    public class TipTests : IClassFixture<ServerFixture>
    {
        public TipTests(ServerFixture server)
        {
            server.Begin();
        }

        /// <summary>
        /// Control goes down before the key and up after it, so the frame that sees the key also
        /// sees Control held. The last frame lets the release register before the next press.
        /// </summary>
        static void CtrlKey(KeyCode key)
        {
            Input.SetKey(KeyCode.LeftControl, true);
            Input.SetKey(key, true);
            EngineHost.RunFrames(1);
            Input.SetKey(key, false);
            Input.SetKey(KeyCode.LeftControl, false);
            EngineHost.RunFrames(1);
        }

        // Ctrl+Z with nothing to undo tips so in the bubble, which hides 3 s after the last tip.
        [Fact]
        public void BubbleFitsItsTextAndHidesThreeSecondsAfterTheLastTip()
        {
            EditorUi.Player();
            // Undo until it returns false: the list must be empty so that Ctrl+Z has nothing to
            // undo and tips instead.
            while (UndoManager.Instance.Undo()) { }                           // the undo list outlives the tests before
            BubbleTipMessage bubble = FindUIObject.topPanelManage.bubbleTipShow;
            Assert.False(bubble.backImage.gameObject.activeSelf);

            CtrlKey(KeyCode.Z);
            Assert.True(bubble.backImage.gameObject.activeSelf);
            Assert.Equal("无法撤销", bubble.showText.text);
            // Each of the four Chinese characters advances the font size. The bubble is the text
            // width minus the text rect's sizeDelta, e.g. size 20 and sizeDelta -16 give 80 + 16 =
            // 96.
            Assert.Equal(4 * bubble.showText.fontSize - bubble.showText.rectTransform.sizeDelta.x, bubble.backImage.rectTransform.sizeDelta.x);
            Assert.Equal(4 * bubble.showText.fontSize, bubble.showText.rectTransform.rect.width);   // the text fits in the bubble
            // The second tip comes 120 frames after the first. The bubble must still show 270
            // frames after the first tip and hide within 190 frames of the second, so each tip
            // restarts the hide timer.
            EngineHost.RunFrames(120);
            CtrlKey(KeyCode.Z);
            EngineHost.RunFrames(150);
            Assert.True(bubble.backImage.gameObject.activeSelf);
            EngineHost.RunFrames(40);
            Assert.False(bubble.backImage.gameObject.activeSelf);
        }

        // The right-click menu of a library thing (one entry) opens at the pointer, one entry high. The tooltip fits its
        // label plus its spacing.
        [Fact]
        public void MenuAndTooltipFitTheirLabels()
        {
            EditorUi.Player();
            MouseRightMenu menu = FindUIObject.mouseRightMenu;
            // "EditorThing" is the entry row. "EditorThing1" is a second row that must stay hidden
            // for a one-entry menu.
            RectTransform panel = menu.GetRectTrans(), entry = (RectTransform)panel.Find("EditorThing");
            VerticalLayoutGroup layout = panel.GetComponent<VerticalLayoutGroup>();
            Transform left = Object.FindObjectOfType<LeftPanelFuctionManage>().transform;
            left.Find("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").GetComponent<Toggle>().isOn = true;
            // Waits up to 2000 frames for the library grid to fill and for the loading overlay to
            // close, so that the click reaches the item.
            Assert.True(EngineHost.RunUntil(() => left.Find("ViewPort/MenuAndImagePanel/ShowImagePanel/Viewport/Content").childCount > 0 && !FindUIObject.loadingWait.gameObject.activeSelf, 2000));
            ShowImageItem item = left.Find("ViewPort/MenuAndImagePanel/ShowImagePanel/Viewport/Content").GetChild(0).GetComponent<ShowImageItem>();
            Tests.Library.LibraryUi.Click(item);
            // The thing's download must have finished before the right click.
            Assert.True(EngineHost.RunUntil(() => item.thingItem.downstate == RDThingState.HasDown, 2000));
            // Button 1 is the right button.
            EditorUi.Click(UiHost.Centre(item), 1);
            Assert.True(menu.gameObject.activeSelf);
            Assert.Equal((Vector3)UiHost.Centre(item), panel.position);
            Assert.False(panel.Find("EditorThing1").gameObject.activeSelf);
            // One row plus the vertical padding and one spacing, less 1. For example, a 30 high
            // row, 8 + 8 padding and spacing 4 give 49.
            Assert.Equal(entry.rect.height + layout.padding.vertical + layout.spacing - 1, panel.sizeDelta.y);

            TipLableMessage tip = FindUIObject.tipLable;
            Text text = tip.GetComponentInChildren<Text>(true);
            tip.ShowPlane(new Vector3(400, 300, 0), "删除点 A1");
            float before = ((RectTransform)tip.transform).sizeDelta.x;
            // "A12" adds one digit to "A1". A digit advances half the font size, so size 14 widens
            // the tip by 7, checked to three decimals.
            tip.ShowPlane(new Vector3(400, 300, 0), "删除点 A12");
            Assert.Equal(new Vector3(400, 300, 0), tip.transform.position);
            Assert.Equal(text.fontSize / 2, ((RectTransform)tip.transform).sizeDelta.x - before, 3);
        }
    }
}
