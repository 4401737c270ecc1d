using Tests.Edit;
using Tests.Online;
using UnityEngine;
using Xunit;

namespace Tests.Ui
{
    // UI-4: the editor's message dialog with one or two buttons (its two-button path runs in the loading and plan tests).
    public class MessageTipShowTests : IClassFixture<ServerFixture>
    {
        public MessageTipShowTests(ServerFixture server)
        {
            server.Begin();
        }

        [Fact]
        public void RightButtonHidesByDefaultOneButtonIsCentredAndNoActionShowsNone()
        {
            EditorUi.Player();
            MessageTipShow tip = FindUIObject.messageTipShow;
            string called = "";
            tip.ShowButnAndAddEvent(() => called += "L", true);
            tip.SetShowLable("删除该物件？");
            Assert.Equal(new Vector2(-65, 0), tip.leftButton.GetComponent<RectTransform>().anchoredPosition);
            Assert.Equal("确定", tip.leftButText.text);
            Assert.Equal("取消", tip.rightButText.text);
            Assert.Equal("提示", tip.topShowText.text);
            tip.rightButton.onClick.Invoke();
            Assert.False(tip.gameObject.activeSelf);
            Assert.Equal("", called);

            tip.ShowButnAndAddEvent(() => called += "1", false, null, 300f, 150f);
            Assert.False(tip.rightButton.gameObject.activeSelf);
            Assert.Equal(Vector2.zero, tip.leftButton.GetComponent<RectTransform>().anchoredPosition);
            Assert.Equal(new Vector2(300, 150), tip.backRect.sizeDelta);
            tip.leftButton.onClick.Invoke();
            Assert.Equal("1", called);

            tip.ShowButnAndAddEvent(null, true);
            Assert.False(tip.leftButton.gameObject.activeSelf);
            Assert.False(tip.rightButton.gameObject.activeSelf);
        }
    }
}
