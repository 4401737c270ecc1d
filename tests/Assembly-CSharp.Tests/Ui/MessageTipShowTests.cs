using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // UI-4: the message dialog with one or two buttons.
    public class MessageTipShowTests
    {
        internal static MessageTipShow Build()
        {
            Transform canvas = UiHost.Canvas();
            MessageTipShow tip = UiHost.Add<MessageTipShow>("MessageTipShow", canvas, Vector2.zero, new Vector2(460, 200));
            tip.backRect = UiHost.Add<Image>("Back", tip.transform, Vector2.zero, new Vector2(460, 200)).rectTransform;
            tip.topShowText = UiHost.Add<Text>("Title", tip.backRect, new Vector2(0, 80), new Vector2(200, 30));
            tip.contentText = UiHost.Add<Text>("Content", tip.backRect, Vector2.zero, new Vector2(400, 80));
            tip.leftButton = UiHost.Add<Button>("Left", tip.backRect, new Vector2(0, -70), new Vector2(100, 40));
            tip.rightButton = UiHost.Add<Button>("Right", tip.backRect, new Vector2(0, -70), new Vector2(100, 40));
            tip.leftButText = UiHost.Add<Text>("Text", tip.leftButton.transform, Vector2.zero, new Vector2(100, 40));
            tip.rightButText = UiHost.Add<Text>("Text", tip.rightButton.transform, Vector2.zero, new Vector2(100, 40));
            tip.leftButton.gameObject.AddComponent<Image>();
            tip.rightButton.gameObject.AddComponent<Image>();
            return tip;
        }

        [Fact]
        public void TwoButtonsCallTheirActionsAndTheDefaultRightHides()
        {
            MessageTipShow tip = Build();
            string called = "";
            tip.ShowButnAndAddEvent(() => called += "L", true, () => called += "R");
            tip.SetShowLable("删除该物件？");
            Assert.Equal(new Vector2(-65, 0), tip.leftButton.GetComponent<RectTransform>().anchoredPosition);
            Assert.Equal("确定", tip.leftButText.text);
            Assert.Equal("取消", tip.rightButText.text);
            Assert.Equal("提示", tip.topShowText.text);

            UiHost.Click(tip.leftButton);
            UiHost.Click(tip.rightButton);
            Assert.Equal("LR", called);
            Assert.True(tip.gameObject.activeSelf);

            tip.ShowButnAndAddEvent(() => called += "2", true);
            UiHost.Click(tip.rightButton);
            Assert.False(tip.gameObject.activeSelf);
            Assert.Equal("LR", called);
        }

        [Fact]
        public void OneButtonIsCentredAndNoActionShowsNone()
        {
            MessageTipShow tip = Build();
            int calls = 0;
            tip.ShowButnAndAddEvent(() => calls++, false, null, 300f, 150f);
            Assert.False(tip.rightButton.gameObject.activeSelf);
            Assert.Equal(Vector2.zero, tip.leftButton.GetComponent<RectTransform>().anchoredPosition);
            Assert.Equal(new Vector2(300, 150), tip.backRect.sizeDelta);
            UiHost.Click(tip.leftButton);
            Assert.Equal(1, calls);

            tip.ShowButnAndAddEvent(null, true);
            Assert.False(tip.leftButton.gameObject.activeSelf);
            Assert.False(tip.rightButton.gameObject.activeSelf);
        }
    }
}
