using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Panels
{
    // ControllFuction's day and night toggles on the top bar (LIGHT-1); the shortcut panel (UI-8).
    public class TopControlTests
    {
        [Fact]
        public void NightAndDayTogglesSwitchTheLightsAndHighlightTheirLabel()
        {
            MySettings.SetUser("小王", true);
            Transform canvas = UiHost.Canvas();
            WeddingManager wm = PanelHost.Manager();
            ControllFuction cf = PanelHost.TopPanel(canvas).controllFuction;
            cf.dayToggle.onValueChanged.AddListener(cf.OnDayChange);          // scene-wired
            cf.nightToggle.onValueChanged.AddListener(cf.OnNightChange);
            Text day = cf.dayToggle.transform.Find("Label").GetComponent<Text>();
            Text night = cf.nightToggle.transform.Find("Label").GetComponent<Text>();
            Assert.Equal(Color.white, day.color);
            Assert.False(wm.IsLightOff);

            UiHost.Click(cf.nightToggle);
            Assert.True(wm.IsLightOff);
            Assert.True(ThingObject.isLightOff);
            Assert.Equal(Color.white, night.color);
            Assert.Equal(Color.gray, day.color);
            UiHost.Click(cf.dayToggle);
            Assert.False(wm.IsLightOff);
            Assert.False(LightProperty.enableLight);
            Assert.Equal(Color.gray, night.color);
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
