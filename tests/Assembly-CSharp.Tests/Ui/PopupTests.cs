using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // UI-15: the Client_Legacy tooltip UITipLable.
    public class PopupTests
    {
        [Fact]
        public void TooltipShowsBesideTheMouseWhileItHoversAndFitsItsLabel()
        {
            Transform canvas = UiHost.Canvas();
            RectTransform button = UiHost.Add<Image>("Rotate", canvas, Vector2.zero, new Vector2(100, 40)).rectTransform;
            RectTransform tipBack = UiHost.Rect("TipBack", canvas, Vector2.zero, new Vector2(60, 30));
            Text text = UiHost.Add<Text>("Text", UiHost.Rect("backGround", tipBack, Vector2.zero, new Vector2(60, 30)), Vector2.zero, new Vector2(-10, 0));
            UITipLable tip = button.gameObject.AddComponent<UITipLable>();
            tip.backRect = button;
            tip.tipBack = tipBack;
            tip.tipText = "旋转";
            tip.tipShowPositon = TipShowPositon.RightBottom;
            EngineHost.RunFrames(1);
            Assert.Equal("旋转", text.text);
            Assert.False(tipBack.gameObject.activeSelf);

            tip.SetTipBackWidth("旋转物件");
            Assert.Equal(new Vector2(4 * 14 + 5 + 10, 30), tipBack.sizeDelta);    // four characters at the font size, the text's left offset and 10
            Vector2 over = UiHost.Centre(button);
            UiHost.MoveTo(over);
            EngineHost.RunFrames(1);
            Assert.True(tipBack.gameObject.activeSelf);
            Assert.Equal(new Vector3(over.x + 5, over.y - 30, 0), tipBack.position);
            UiHost.MoveTo(over + new Vector2(300, 0));
            Assert.False(tipBack.gameObject.activeSelf);
        }
    }
}
