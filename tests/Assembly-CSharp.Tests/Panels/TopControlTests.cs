/*
 * The test starts the player's editor, sets the top bar's day and night toggles directly, and
 * checks the WeddingManager light flag, the static ThingObject and LightProperty flags, and each
 * label's colour.
 */
using Tests.Online;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Panels
{
    // ControllFuction's day and night toggles on the top bar as the editor's set-up wires them (LIGHT-1).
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
            // Turning night on turns day off, so only one of the two stays on.
            Assert.False(cf.dayToggle.isOn);
            Assert.True(wm.IsLightOff);
            Assert.True(ThingObject.isLightOff);
            Assert.Equal(Color.white, night.color);
            Assert.NotEqual(Color.white, day.color);
            cf.dayToggle.isOn = true;
            Assert.False(wm.IsLightOff);
            // Going back to day also leaves LightProperty.enableLight false.
            Assert.False(LightProperty.enableLight);
            Assert.NotEqual(Color.white, night.color);
        }

    }
}
