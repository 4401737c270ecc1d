using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Light
{
    // PROP-23: beam light on/off; a beam light's angles and colours saved and loaded with the thing; its beam shows only at night.
    public class BeamLightTests : IClassFixture<Tests.Online.ServerFixture>
    {
        public BeamLightTests(Tests.Online.ServerFixture server)
        {
            server.Begin();
        }

        // A moving-head light as its prefab holds it: holder, tube, beam (particles, ray) and lens flare.
        internal static GameObject Head(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            Transform holder = Child("spotlightHodler", go.transform);
            Transform tube = Child("spotlightTube", holder);
            Transform beam = Child("beam", tube);
            beam.gameObject.AddComponent<ParticleSystem>();
            Child("mesh_fx_glow_01", beam).gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("FX/Glow"));
            Child("flare", tube).gameObject.AddComponent<LensFlare>();
            go.AddComponent<BeamLightManage>();
            return go;
        }

        static Transform Child(string name, Transform parent)
        {
            Transform t = new GameObject(name).transform;
            t.SetParent(parent);
            return t;
        }

        internal static ThingObject Thing(GameObject go)
        {
            ThingObject thing = go.AddComponent<ThingObject>();
            thing.InitThing("光环", "5", ThingObjectType.Thing);
            return thing;
        }

        internal static ThingObject Group()
        {
            GameObject go = new GameObject("group");
            for (int i = 1; i <= 4; i++)
            {
                Head("light-" + i, go.transform);
            }
            Child("truss", go.transform);
            go.AddComponent<BeamLightGroup>();
            return Thing(go);
        }

        static Color Flare(Transform light)
        {
            return light.GetComponentInChildren<LensFlare>().color;
        }

        [Fact]
        public void SavesAnglesAndColoursAndLoadsThem()
        {
            TestHost.Init();
            ThingObject beam = Thing(Head("beam", null));
            BeamLightManage manage = beam.GetComponent<BeamLightManage>();
            manage.LightHandlerAngle = 30;
            manage.LightTuberAngle = -20;
            manage.LenFareColor = Color.green;
            Assert.Equal(30f, beam.transform.Find("spotlightHodler").localEulerAngles.y, 3);

            XmlElement xml = beam.SaveToXml(new XmlDocument(), false);
            XmlElement property = (XmlElement)xml.SelectSingleNode("Property");
            Assert.Equal("-20", property.GetAttribute("bl_tAngle"));
            property.SetAttribute("bl_tAngle", "330");   // 旧方案存的是 0~360 的欧拉角
            ThingObject copy = Thing(Head("beam", null));
            copy.LoadFromXml(xml);
            BeamLightManage loaded = copy.GetComponent<BeamLightManage>();
            Assert.Equal(30f, loaded.LightHandlerAngle);
            Assert.Equal(-30f, loaded.LightTuberAngle);
            Assert.Equal(330f, copy.transform.Find("spotlightHodler/spotlightTube").localEulerAngles.x, 3);
            Assert.Equal(Color.green, Flare(copy.transform));

            ThingObject group = Group();
            group.GetComponent<BeamLightGroup>().SetColor(Color.blue, Color.blue, Color.cyan, false);
            xml = group.SaveToXml(new XmlDocument(), false);
            ThingObject groupCopy = Group();
            groupCopy.LoadFromXml(xml);
            Color blue = new Color(0, 0, 1, 60 / 255f);   // 不透明的颜色读入时改为 60/255
            Assert.Equal(blue, groupCopy.GetComponent<BeamLightGroup>().color2LenFare);
            Assert.Equal(blue, Flare(groupCopy.transform.Find("light-4")));
            Assert.Equal(new Color(1, 1, 1, 60 / 255f), Flare(groupCopy.transform.Find("light-3")));
        }

        // PROP-23 is a leftover in the code: nothing calls UIBeamLightEnable's InitData or ShowOpenLight, so the test calls
        // them on the switch that the editor's set-up holds under the property panel's BeamLight rows.
        [Fact]
        public void SwitchesTheBeamAndShowsItOnlyAtNight()
        {
            Tests.Edit.EditorUi.Player();
            ThingObject beam = Thing(Head("beam", null));
            WeddingArea area = WeddingManager.Instance.WorkingArea;
            beam.transform.SetParent(area.transform, false);
            beam.ParentThing = area;
            Transform rows = FindUIObject.bottomPanelInputSlider.transform.Find("ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/BeamLight");
            UIBeamLightEnable ui = rows.Find("Enable").GetComponent<UIBeamLightEnable>();
            ui.InitData();
            ui.ShowOpenLight(beam);
            Toggle toggle = rows.Find("Enable/Toggle").GetComponent<Toggle>();
            Assert.True(toggle.isOn);
            toggle.isOn = false;
            Assert.False(beam.GetComponent<BeamLightManage>().LightEnable);
            Assert.False(beam.GetComponentInChildren<LensFlare>().enabled);
            Assert.False(beam.GetComponentInChildren<ParticleSystem>().emission.enabled);

            // the top bar's day and night
            Transform beamFx = beam.transform.Find("spotlightHodler/spotlightTube/beam");
            ControllFuction cf = FindUIObject.topPanelManage.controllFuction;
            cf.nightToggle.isOn = true;
            Assert.True(beamFx.gameObject.activeSelf);
            cf.dayToggle.isOn = true;
            Assert.False(beamFx.gameObject.activeSelf);
        }
    }
}
