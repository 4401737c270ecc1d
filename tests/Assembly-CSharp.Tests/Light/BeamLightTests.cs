using System.Xml;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Light
{
    // PROP-21: colour presets (TextFile/BeamLightColor) for a beam light or one colour of a beam-light group;
    // PROP-23: beam light on/off; a beam light's angles and colours saved and loaded with the thing; its beam shows only at night.
    public class BeamLightTests
    {
        // A moving-head light as its prefab holds it: holder, tube, beam (particles, ray) and lens flare.
        static GameObject Head(string name, Transform parent)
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

        static ThingObject Thing(GameObject go)
        {
            ThingObject thing = go.AddComponent<ThingObject>();
            thing.InitThing("光环", "5", ThingObjectType.Thing);
            return thing;
        }

        static ThingObject Group()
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

        static UIBeamLightSelectColor Presets(Transform canvas, UIBeamLightSelectColor.BeamLightType type)
        {
            Transform panel = UiHost.Rect("SelectColor" + type, canvas, Vector2.zero, new Vector2(300, 200));
            Transform content = UiHost.Rect("Content", UiHost.Rect("Viewport", UiHost.Rect("ColorSelect", panel, Vector2.zero, new Vector2(300, 200)), Vector2.zero, new Vector2(300, 200)), Vector2.zero, new Vector2(300, 200));
            content.gameObject.AddComponent<GridLayoutGroup>();
            content.gameObject.AddComponent<ToggleGroup>();
            Transform item = UiHost.Rect("Item", content, Vector2.zero, new Vector2(30, 30));
            item.gameObject.AddComponent<Toggle>();
            UiHost.Add<Image>("Background", item, Vector2.zero, new Vector2(30, 30));
            item.gameObject.SetActive(false);
            UIBeamLightSelectColor ui = panel.gameObject.AddComponent<UIBeamLightSelectColor>();
            ui.beamLightType = type;
            ui.InitData();
            return ui;
        }

        [Fact]
        public void PresetsColourALightOrOneHalfOfAGroup()
        {
            Transform canvas = UiHost.Canvas();
            ThingObject beam = Thing(Head("beam", null));
            Assert.True(beam.IsBeamLight);
            UIBeamLightSelectColor single = Presets(canvas, UIBeamLightSelectColor.BeamLightType.Sample);
            Transform content = single.transform.Find("ColorSelect/Viewport/Content");
            Assert.Equal(6, content.childCount);
            single.ShowSelectColorPanle(beam);
            content.Find("1").GetComponent<Toggle>().isOn = true;
            Color red = new Color(1, 64 / 255f, 64 / 255f, 60 / 255f);
            Assert.Equal(red, Flare(beam.transform));
            BeamLightManage manage = beam.GetComponent<BeamLightManage>();
            Assert.Equal(new Color(1, 0, 0, 0), manage.ParticleEndColor);
            Assert.Equal(manage.ParticleEndColor, beam.GetComponentInChildren<ParticleSystem>().main.startColor.colorMax);
            Assert.Equal(128 / 255f, beam.GetComponentInChildren<MeshRenderer>().material.GetColor("_TintColor").a, 4);

            // 再次显示面板时选中与当前颜色相同的一项
            content.Find("2").GetComponent<Toggle>().isOn = true;
            single.ShowSelectColorPanle(beam);
            Assert.True(content.Find("2").GetComponent<Toggle>().isOn);
            Assert.False(content.Find("1").GetComponent<Toggle>().isOn);

            ThingObject group = Group();
            Assert.True(group.IsBeamLightGroup);
            UIBeamLightSelectColor dual = Presets(canvas, UIBeamLightSelectColor.BeamLightType.GroupDual);
            dual.ShowSelectColorPanle(group);
            dual.transform.Find("ColorSelect/Viewport/Content/1").GetComponent<Toggle>().isOn = true;
            Assert.Equal(red, group.GetComponent<BeamLightGroup>().color2);
            Assert.Equal(red, Flare(group.transform.Find("light-2")));
            Assert.Equal(red, Flare(group.transform.Find("light-4")));
            Assert.NotEqual(red, Flare(group.transform.Find("light-1")));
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

        [Fact]
        public void SwitchesTheBeamAndShowsItOnlyAtNight()
        {
            Transform canvas = UiHost.Canvas();
            ThingObject beam = Thing(Head("beam", null));
            Transform panel = UiHost.Rect("BeamEnable", canvas, Vector2.zero, new Vector2(200, 30));
            Toggle toggle = UiHost.Add<Toggle>("Toggle", panel, Vector2.zero, new Vector2(20, 20));
            UIBeamLightEnable ui = panel.gameObject.AddComponent<UIBeamLightEnable>();
            ui.InitData();
            ui.ShowOpenLight(beam);
            Assert.True(toggle.isOn);
            toggle.isOn = false;
            Assert.False(beam.GetComponent<BeamLightManage>().LightEnable);
            Assert.False(beam.GetComponentInChildren<LensFlare>().enabled);
            Assert.False(beam.GetComponentInChildren<ParticleSystem>().emission.enabled);

            Transform beamFx = beam.transform.Find("spotlightHodler/spotlightTube/beam");
            foreach (bool night in new[] { false, true })
            {
                ThingObject.isLightOff = night;
                beam.ForceResetWithLight();
                Assert.Equal(night, beamFx.gameObject.activeSelf);
            }
            ThingObject.isLightOff = false;
        }
    }
}
