using UnityEngine;
using Xunit;

namespace Tests.Light
{
    // LIGHT-6/7: SceneInfo puts the light-show on the truss lights of MakeScene; the compose file plays its clips over
    // every moving-head light (holder turns, each light later by its delay), switches the beam off at intensity 0, and stops.
    public class LightTweenTests
    {
        const string Compose = "<LightTween><TweenInfo><name>sweep</name><Trail>Curve</Trail><LoopNum>1</LoopNum></TweenInfo></LightTween>";
        const string Clips = "<TweenClips>"
            + "<Clips><TweenType>HodlerYRotate</TweenType><RotateAngle>60</RotateAngle><TweenStartTime>0</TweenStartTime><TweenDuration>1</TweenDuration><DelayRange>0.3</DelayRange><EaseType>InOutSine</EaseType></Clips>"
            + "<Clips><TweenType>LightIntensity</TweenType><LightInstensity>0</LightInstensity><TweenStartTime>1.5</TweenStartTime><TweenDuration>0.1</TweenDuration></Clips>"
            + "</TweenClips>";

        // A truss light as the hall prefab holds it (the names LightAnimation finds).
        static Transform Head(string name, Transform parent)
        {
            Transform head = Node(name, parent);
            Transform tube = Node("spotlightTube", Node("spotlightHodler", head));
            tube.gameObject.AddComponent<rotate>();
            Transform spot = Node("spotlight02", tube);
            Node("flare", spot).gameObject.AddComponent<LensFlare>();
            Node("ceiling_light02", spot).gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Halo/Lamp"));
            Transform beam = Node("spotlight", spot);
            Node("Particle_glow", beam).gameObject.AddComponent<ParticleSystem>();
            Node("mesh_fx_glow_01_4m", beam).gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("FX/Glow"));
            return head;
        }

        static Transform Node(string name, Transform parent)
        {
            Transform t = new GameObject(name).transform;
            t.SetParent(parent);
            return t;
        }

        static float HolderY(Transform truss, int i)
        {
            float y = truss.GetChild(i).Find("spotlightHodler").localEulerAngles.y;
            return y > 180 ? y - 360 : y;
        }

        [Fact]
        public void PlaysTheComposedClipsOverTheTrussLightsAndStops()
        {
            TestHost.Init();
            EngineHost.RegisterResource("LightTween/truss", new TextAsset(Compose));
            EngineHost.RegisterResource("LightTween/sweep", new TextAsset(Clips));
            Transform truss = Node("beamlight", Node("truss01", Node("lefttrusslightAnchor", Node("MakeScene", null))));
            Head("p_beamlight_001", truss);
            Head("p_beamlight_002", truss);
            new GameObject("Scene").AddComponent<SceneInfo>().trussLightTweenName = "truss";
            EngineHost.RunFrames(2);

            LightManger manager = truss.GetComponent<LightManger>();
            Assert.NotNull(manager);
            LightAnimation[] lights = truss.GetComponentsInChildren<LightAnimation>();
            Assert.Equal(2, lights.Length);
            foreach (LightAnimation light in lights)
            {
                light.isEnableColor = true;   // 颜色和亮度片段只对打开了颜色的灯起作用
            }
            EngineHost.RunFrames(30);
            Assert.False(manager.OnIsPlaying());
            Assert.Equal(0f, HolderY(truss, 0), 3);

            manager.OnPlayClick();
            EngineHost.RunFrames(36);   // 0.6 s
            Assert.True(manager.OnIsPlaying());
            Assert.True(HolderY(truss, 0) > HolderY(truss, 1) + 5);
            EngineHost.RunFrames(48);   // 1.4 s
            Assert.Equal(60f, HolderY(truss, 0), 1);
            Assert.Equal(60f, HolderY(truss, 1), 1);
            Assert.True(truss.GetChild(1).Find("spotlightHodler/spotlightTube").GetComponent<rotate>().enabled);
            EngineHost.RunFrames(8);    // 1.53 s: intensity 0 at 1.5 s, then the show loops
            Assert.True(HolderY(truss, 0) < 5);
            Transform tube = truss.GetChild(1).Find("spotlightHodler/spotlightTube");
            Assert.False(tube.GetComponent<rotate>().enabled);
            Assert.False(tube.Find("spotlight02/spotlight/Particle_glow").gameObject.activeSelf);
            Assert.Equal(0f, tube.Find("spotlight02/ceiling_light02").GetComponent<MeshRenderer>().material.GetFloat("_Aillum"));

            // 停止：动画暂停，灯回到静止时的角度
            manager.OnStopClick();
            EngineHost.RunFrames(70);
            Assert.False(manager.OnIsPlaying());
            Assert.Equal(0f, HolderY(truss, 0), 1);
        }
    }
}
