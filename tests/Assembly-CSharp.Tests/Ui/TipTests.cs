using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // UI-5, UI-10, UI-15: tip bubble, right-click menu and tooltip, sized from the font's advances
    // (the stand-in's font: half the size for Latin and digits, the size for Chinese).
    public class TipTests
    {
        [Fact]
        public void BubbleFitsItsTextAndHidesThreeSecondsAfterTheLastTip()
        {
            Transform canvas = UiHost.Canvas();
            BubbleTipMessage bubble = UiHost.Add<BubbleTipMessage>("BubbleTip", canvas, Vector2.zero, new Vector2(10, 10));
            bubble.backImage = UiHost.Add<Image>("Back", bubble.transform, Vector2.zero, new Vector2(100, 30));
            bubble.showText = UiHost.Add<Text>("Text", bubble.backImage.transform, Vector2.zero, new Vector2(-20, 0));
            EngineHost.RunFrames(1);
            Assert.False(bubble.backImage.gameObject.activeSelf);

            bubble.SetLableAndState("已保存");
            Assert.Equal(new Vector2(3 * 14 + 20, 30), bubble.backImage.rectTransform.sizeDelta);
            EngineHost.RunFrames(120);
            bubble.SetLableAndState("已保存2");
            Assert.Equal(3 * 14 + 7 + 20, bubble.backImage.rectTransform.sizeDelta.x);
            EngineHost.RunFrames(150);
            Assert.True(bubble.backImage.gameObject.activeSelf);
            EngineHost.RunFrames(40);
            Assert.False(bubble.backImage.gameObject.activeSelf);
        }

        static MouseRightMenu BuildMenu(Transform canvas)
        {
            RectTransform panel = UiHost.Rect("MouseRightTipMenu", canvas, Vector2.zero, new Vector2(100, 80));
            panel.gameObject.SetActive(false);
            VerticalLayoutGroup layout = panel.gameObject.AddComponent<VerticalLayoutGroup>();
            layout.padding = new RectOffset(5, 5, 4, 6);
            layout.spacing = 2;
            foreach (string name in new[] { "EditorThing", "EditorThing1" })
            {
                Button b = UiHost.Add<Button>(name, panel, Vector2.zero, new Vector2(90, 30));
                b.gameObject.AddComponent<Image>();
                UiHost.Add<Text>("Text", b.transform, Vector2.zero, new Vector2(-10, 0)).color = Color.black;
            }
            MouseRightMenu menu = panel.gameObject.AddComponent<MouseRightMenu>();
            menu.disableTextColor = Color.gray;
            panel.gameObject.SetActive(true);
            return menu;
        }

        [Fact]
        public void RightMenuOpensAtTheMouseSizedToItsEntries()
        {
            MouseRightMenu menu = BuildMenu(UiHost.Canvas());
            RectTransform panel = menu.GetRectTrans();
            Button edit = panel.Find("EditorThing").GetComponent<Button>();
            Button paste = panel.Find("EditorThing1").GetComponent<Button>();
            int edits = 0, pastes = 0;
            UiHost.MoveTo(new Vector2(300, 200));

            menu.ShowMenuPanel(() => edits++);
            Assert.Equal(new Vector3(300, 200, 0), panel.position);
            Assert.False(paste.gameObject.activeSelf);
            Assert.Equal(new Vector2(100, 30 + 4 + 6 + 2 - 1), panel.sizeDelta);
            UiHost.Click(edit);
            Assert.Equal(1, edits);

            // 编辑物件并保存 = 7 Chinese characters: 98 + 10 padding + 40 + 10 = 158 > 100
            menu.ShowMenuPanel(() => edits++, "编辑物件并保存", () => pastes++, "粘贴");
            Assert.True(paste.gameObject.activeSelf);
            Assert.Equal(new Vector2(158, 30 + 30 + 4 + 6 + 2), panel.sizeDelta);
            menu.OpenAndDisableButton(false);
            UiHost.Click(paste);
            Assert.Equal(0, pastes);
            Assert.Equal(Color.gray, paste.GetComponentInChildren<Text>().color);
            menu.OpenAndDisableButton(true);
            UiHost.Click(paste);
            Assert.Equal(1, pastes);
            Assert.Equal(Color.black, paste.GetComponentInChildren<Text>().color);
        }

        [Fact]
        public void TooltipFitsItsLabel()
        {
            Transform canvas = UiHost.Canvas();
            RectTransform back = UiHost.Rect("TipLable", canvas, Vector2.zero, new Vector2(50, 30));
            UiHost.Add<Text>("Text", back, Vector2.zero, new Vector2(-10, 0));
            TipLableMessage tip = back.gameObject.AddComponent<TipLableMessage>();
            tip.HidePlane();

            tip.ShowPlane(new Vector3(400, 300, 0), "删除点 A1");
            Assert.True(tip.gameObject.activeSelf);
            Assert.Equal(new Vector3(400, 300, 0), back.position);
            // 3 Chinese, a space and 2 Latin: 42 + 3 * 7, plus 10 padding and 28 space
            Assert.Equal(new Vector2(42 + 21 + 10 + 28, 30), back.sizeDelta);
        }
    }
}
