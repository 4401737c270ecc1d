using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Panels
{
    // ControllFuction's day and night toggles on the top bar as the editor's set-up wires them (LIGHT-1); the shortcut
    // panel (UI-8).
    public class TopControlTests : IClassFixture<ServerFixture>
    {
        public TopControlTests(ServerFixture server)
        {
            server.Begin();
        }

        [Fact]
        public void NightAndDayTogglesSwitchTheLightsAndHighlightTheirLabel()
        {
            WeddingManager wm = Tests.Edit.EditorUi.Player();
            ControllFuction cf = FindUIObject.topPanelManage.controllFuction;
            Text day = cf.dayToggle.transform.Find("Label").GetComponent<Text>();
            Text night = cf.nightToggle.transform.Find("Label").GetComponent<Text>();
            Assert.True(cf.dayToggle.isOn);
            Assert.Equal(Color.white, day.color);
            Assert.False(wm.IsLightOff);

            cf.nightToggle.isOn = true;
            Assert.False(cf.dayToggle.isOn);
            Assert.True(wm.IsLightOff);
            Assert.True(ThingObject.isLightOff);
            Assert.Equal(Color.white, night.color);
            Assert.NotEqual(Color.white, day.color);
            cf.dayToggle.isOn = true;
            Assert.False(wm.IsLightOff);
            Assert.False(LightProperty.enableLight);
            Assert.NotEqual(Color.white, night.color);
        }

        [Fact]
        public void ShortcutPanelStopsThePlanEditorWhileShown()
        {
            Transform canvas = UiHost.Canvas();
            ShortCutManage shortCut = UiHost.Rect("ShortCutPanle", canvas, Vector2.zero, new Vector2(10, 10)).gameObject.AddComponent<ShortCutManage>();
            shortCut.backGround = UiHost.Add<Image>("BackGround", shortCut.transform, Vector2.zero, new Vector2(800, 600)).gameObject;
            FindUIObject.operationControll = new GameObject("OperationControll").AddComponent<OperationControll>();
            shortCut.HidePlane();
            Assert.False(shortCut.backGround.activeSelf);
            shortCut.ShowShortCutPlane();
            Assert.True(shortCut.backGround.activeSelf);
            Assert.False(FindUIObject.operationControll.enabled);
            shortCut.HidePlane();
            Assert.True(FindUIObject.operationControll.enabled);
            Object.DestroyImmediate(FindUIObject.operationControll.gameObject);
        }
    }
}
