using UnityEngine;
using Xunit;

namespace Tests.Light
{
    // LIGHT-6/7: in the case scene SceneInfo puts the hotel's light show on the truss lights of MakeScene; lights off plays
    // its clips over every moving-head light (holder turns, each light later by its delay), switching the beam off at
    // intensity 0; lights on stops it.
    public class LightTweenTests : IClassFixture<Tests.Online.ServerFixture>
    {
        // the hotel's sweep made short: the holders turn 60 degrees in 1 s, each light later by up to 0.3 s; intensity 0 at 1.5 s
        const string Clips = "<TweenClips>"
            + "<Clips><TweenType>HodlerYRotate</TweenType><RotateAngle>60</RotateAngle><TweenStartTime>0</TweenStartTime><TweenDuration>1</TweenDuration><DelayRange>0.3</DelayRange><EaseType>InOutSine</EaseType></Clips>"
            + "<Clips><TweenType>LightIntensity</TweenType><LightInstensity>0</LightInstensity><TweenStartTime>1.5</TweenStartTime><TweenDuration>0.1</TweenDuration></Clips>"
            + "</TweenClips>";

        static float HolderY(Transform truss, int i)
        {
            float y = truss.GetChild(i).Find("spotlightHodler").localEulerAngles.y;
            // localEulerAngles.y is in 0..360. Folding it into -180..180 makes a small turn past 0
            // read as, e.g., -2 rather than 358.
            return y > 180 ? y - 360 : y;
        }

        [Fact]
        public void LightsOffPlaysTheHotelsShowOverTheTrussLightsAndLightsOnStopsIt()
        {
            MainPage page = Tests.Viewer.CaseSceneTests.Launcher();
            // Registered before the case opens, so the show loads these short clips instead of the
            // full sweep.
            EngineHost.RegisterResource("LightTween/hotel_01_sweep", new TextAsset(Clips));
            Tests.Library.LibraryUi.Click(page.listPanelTrans.GetChild(0).Find("Button"));
            Tests.Viewer.CaseSceneTests.Opened("case_a");
            Transform truss = GameObject.Find("MakeScene").transform.Find("lefttrusslightAnchor/truss01/beamlight");

            LightManger manager = truss.GetComponent<LightManger>();
            Assert.NotNull(manager);
            LightAnimation[] lights = truss.GetComponentsInChildren<LightAnimation>();
            // HolderY reads children 0 and 1, so the truss must hold exactly these two lights.
            Assert.Equal(2, lights.Length);
            foreach (LightAnimation light in lights)
            {
                light.isEnableColor = true;   // 颜色和亮度片段只对打开了颜色的灯起作用
            }
            // 30 frames with the lights on: the show must not have started, and the holder is at
            // rest.
            EngineHost.RunFrames(30);
            Assert.False(manager.OnIsPlaying());
            Assert.Equal(0f, HolderY(truss, 0), 3);

            Tests.Edit.EditorUi.Click(Vector2.zero, 1);   // lights off
            // Frame counts assume 60 frames a second: 36 frames is 0.6 s. Light 1 trails light 0
            // by its delay, so its holder lags more than 5 degrees.
            EngineHost.RunFrames(36);   // 0.6 s
            Assert.True(manager.OnIsPlaying());
            Assert.True(HolderY(truss, 0) > HolderY(truss, 1) + 5);
            EngineHost.RunFrames(48);   // 1.4 s
            // By 1.4 s both turns are done: the latest ends at 0.3 s delay plus 1 s.
            Assert.Equal(60f, HolderY(truss, 0), 1);
            Assert.Equal(60f, HolderY(truss, 1), 1);
            Assert.True(truss.GetChild(1).Find("spotlightHodler/spotlightTube").GetComponent<rotate>().enabled);
            EngineHost.RunFrames(8);    // 1.53 s: intensity 0 at 1.5 s, then the show loops
            // The loop has restarted, so holder 0 is back near its rest angle.
            Assert.True(HolderY(truss, 0) < 5);
            Transform tube = truss.GetChild(1).Find("spotlightHodler/spotlightTube");
            Assert.False(tube.GetComponent<rotate>().enabled);
            Assert.False(tube.Find("spotlight02/spotlight/Particle_glow").gameObject.activeSelf);
            Assert.Equal(0f, tube.Find("spotlight02/ceiling_light02").GetComponent<MeshRenderer>().material.GetFloat("_Aillum"));

            // lights on: the show stops, the lights go back to their rest angle
            Tests.Edit.EditorUi.Click(Vector2.zero, 1);
            EngineHost.RunFrames(70);
            Assert.False(manager.OnIsPlaying());
            Assert.Equal(0f, HolderY(truss, 0), 1);
        }
    }
}
