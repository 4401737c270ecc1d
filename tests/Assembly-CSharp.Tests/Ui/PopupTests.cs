using Tests.Online;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // UI-15: the Client_Legacy tooltip UITipLable, on the material tab's feature switches (a thing opened for editing):
    // it fits the property's name and shows beside the mouse while the mouse is over the switch.
    public class PopupTests : IClassFixture<ServerFixture>
    {
        public PopupTests(ServerFixture server)
        {
            server.Begin();
        }

        [Fact]
        public void TooltipShowsBesideTheMouseWhileItHoversAndFitsItsLabel()
        {
            ShowMaterialPreview preview = Tests.Props.MaterialPanelTests.Open(true);
            // A press and a release over separate calls put the thing down.
            UiHost.MoveTo(new Vector2(960, 300));                               // put the thing down where the mouse is
            UiHost.Press(true);
            UiHost.Press(false);
            Transform content = preview.transform.Find("ShowMatProperty/UseShow/Viewport/Content");
            RectTransform item = (RectTransform)content.Find("use_Emiss");
            RectTransform tip = (RectTransform)item.Find("Tip");
            Text text = tip.Find("backGround/Text").GetComponent<Text>();
            // Hidden until the mouse is over the switch.
            Assert.False(tip.gameObject.activeSelf);
            Assert.NotEqual("", text.text);
            // the name's characters at the font size, the text's left offset and 10
            Assert.Equal(text.text.Length * text.fontSize + text.rectTransform.offsetMin.x + 10, tip.sizeDelta.x);
            Assert.Equal(text.text.Length * text.fontSize, text.rectTransform.rect.width);   // the text fits in the tooltip

            Vector2 over = UiHost.Centre(item);
            // Moves off first, so the next move enters the switch.
            UiHost.MoveTo(new Vector2(900, 900));
            UiHost.MoveTo(over);
            EngineHost.RunFrames(1);
            Assert.True(tip.gameObject.activeSelf);
            // The tip's right edge sits 5 px left of the mouse: x = over.x - width - 5.
            Assert.Equal(new Vector3(over.x - tip.rect.width - 5, over.y, 0), tip.position);
            UiHost.MoveTo(new Vector2(900, 900));
            Assert.False(tip.gameObject.activeSelf);
        }
    }
}
