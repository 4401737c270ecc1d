using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // UI-14, UI-15 (the Client_Legacy tooltip UITipLable) and the colour swatch that follows the HSV picker.
    public class PopupTests
    {
        [Fact]
        public void ToolbarPopupOpensFromItsToggleAndHidesOnAClickOutside()
        {
            Transform canvas = UiHost.Canvas();
            RectTransform bar = UiHost.Rect("HeghtNode", canvas, new Vector2(0, -400), new Vector2(80, 40));
            bar.gameObject.SetActive(false);
            UiHost.Add<Image>("Toggle", bar, Vector2.zero, new Vector2(80, 40)).gameObject.AddComponent<Toggle>();
            GameObject popup = UiHost.Add<Image>("ShowBackGround", bar, new Vector2(0, 120), new Vector2(200, 200)).gameObject;
            bar.gameObject.AddComponent<BottomFuctionShowAndHide>();
            bar.gameObject.SetActive(true);
            Assert.False(popup.activeSelf);

            UiHost.Click(bar.Find("Toggle").GetComponent<Toggle>());
            Assert.True(popup.activeSelf);
            UiHost.Click(popup.GetComponent<Image>());
            Assert.True(popup.activeSelf);
            UiHost.MoveTo(new Vector2(100, 900));
            UiHost.Press(true);
            UiHost.Press(false);
            Assert.False(popup.activeSelf);
        }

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

        [Fact]
        public void SwatchTakesThePickedColourAndItsAlphaOnTheSlider()
        {
            Transform canvas = UiHost.Canvas();
            ColorPicker picker = new GameObject("Picker").AddComponent<ColorPicker>();
            RectTransform swatch = UiHost.Rect("ColorImage", canvas, Vector2.zero, new Vector2(40, 40));
            swatch.gameObject.SetActive(false);
            Slider alpha = UiHost.Add<Slider>("Slider", swatch, Vector2.zero, new Vector2(100, 20));
            swatch.gameObject.AddComponent<ColorImage>().colorPicker = picker;
            swatch.gameObject.SetActive(true);

            picker.CurrentColor = new Color(0.2f, 0.4f, 0.6f, 0.5f);
            Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1f), swatch.GetComponent<Image>().color);
            Assert.Equal(0.5f, alpha.value);

            Object.Destroy(swatch.gameObject);
            EngineHost.RunFrames(1);
            picker.CurrentColor = Color.green;
            Assert.Equal(0.5f, alpha.value);
        }
    }
}
