using System.Xml;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Light
{
    // LIGHT-1: a light thing shines only at night (lights off) and when enabled, with its hall twin; things hidden by day;
    // PROP-16/17/19: range, intensity, spot angle, on/off and culling mask of the light, saved and loaded with the thing.
    public class LightThingTests
    {
        // A light thing as ToolPackeItem creates it: the Light on the root, its twin on the child LightHall.
        static ThingObject LightThing(LightType type)
        {
            GameObject go = new GameObject("PointLight");
            go.AddComponent<UnityEngine.Light>().type = type;
            GameObject hall = new GameObject("LightHall");
            hall.transform.SetParent(go.transform);
            hall.AddComponent<UnityEngine.Light>().type = type;
            ThingObject thing = go.AddComponent<ThingObject>();
            thing.InitThing("灯光", string.Empty, ThingObjectType.Light);
            return thing;
        }

        static UnityEngine.Light Twin(ThingObject thing)
        {
            return thing.transform.Find("LightHall").GetComponent<UnityEngine.Light>();
        }

        [Fact]
        public void ShinesAtNightWhenEnabledAndHidesDayThings()
        {
            Transform canvas = UiHost.Canvas();
            ThingObject thing = LightThing(LightType.Point);
            UnityEngine.Light light = thing.GetComponent<UnityEngine.Light>();
            ThingObject flower = new GameObject("flower").AddComponent<ThingObject>();
            flower.InitThing("花", "3", ThingObjectType.Thing);
            ThingObject.isLightOff = false;
            flower.HideLightOn = true;
            Assert.False(flower.gameObject.activeSelf);

            foreach (bool night in new[] { false, true })
            {
                LightProperty.enableLight = night;
                ThingObject.isLightOff = night;
                thing.ForceResetWithLight();
                flower.ForceResetWithLight();
                Assert.Equal(night, light.enabled);
                Assert.Equal(night, Twin(thing).enabled);
                Assert.Equal(night, flower.gameObject.activeSelf);
            }

            // 灯光开关面板
            Transform panel = UiHost.Rect("LightEnable", canvas, Vector2.zero, new Vector2(200, 30));
            Toggle toggle = UiHost.Add<Toggle>("Toggle", panel, Vector2.zero, new Vector2(20, 20));
            UILightEnable ui = panel.gameObject.AddComponent<UILightEnable>();
            ui.InitData();
            ui.ShowOpenLight(thing);
            Assert.True(toggle.isOn);
            toggle.isOn = false;
            Assert.False(thing.LightEnable);
            Assert.False(light.enabled);
            Assert.False(Twin(thing).enabled);
            Assert.Equal("1", ((XmlElement)thing.SaveToXml(new XmlDocument(), false).SelectSingleNode("Light")).GetAttribute("disable"));
            toggle.isOn = true;
            Assert.True(Twin(thing).enabled);
            LightProperty.enableLight = false;
            ThingObject.isLightOff = false;
        }

        [Fact]
        public void SavesTheLightAndLoadsItIntoAnotherOne()
        {
            TestHost.Init();
            ThingObject thing = LightThing(LightType.Spot);
            thing.thingLight.color = Color.blue;
            thing.thingLight.range = 6f;
            thing.thingLight.intensity = 2.5f;
            thing.thingLight.spotAngle = 45f;
            thing.SetLightCullingMask(1 << 1);
            thing.LightEnable = false;
            thing.transform.localPosition = new Vector3(0, 3, 0);

            XmlElement xml = thing.SaveToXml(new XmlDocument(), false);
            Assert.Equal("Light", xml.Name);
            Assert.Equal("Spot", xml.GetAttribute("type"));

            ThingObject copy = LightThing(LightType.Spot);
            copy.LoadFromXml(xml);
            foreach (UnityEngine.Light l in new[] { copy.GetComponent<UnityEngine.Light>(), Twin(copy) })
            {
                Assert.Equal(Color.blue, l.color);
                Assert.Equal(6f, l.range);
                Assert.Equal(2.5f, l.intensity);
                Assert.Equal(45f, l.spotAngle);
                Assert.Equal(1 << MyGlobal.Layer_Corrider_Thing2, l.cullingMask);
            }
            Assert.False(copy.LightEnable);
            Assert.Equal(3f, copy.transform.localPosition.y);
        }

        [Fact]
        public void CullingMaskMapsThingLayersInOrOutOfTheHall()
        {
            TestHost.Init();
            ThingObject thing = LightThing(LightType.Point);
            UnityEngine.Light light = thing.GetComponent<UnityEngine.Light>();
            int mask = (1 << 0) | (1 << 4) | (1 << 5);
            thing.SetLightCullingMask(mask);
            Assert.Equal((1 << 26) | (1 << 30) | (1 << MyGlobal.Layer_Corrider), light.cullingMask);
            thing.SetInHall(true);
            thing.SetLightCullingMask(mask);
            Assert.Equal((1 << 21) | (1 << 25) | (1 << MyGlobal.Layer_Hall), light.cullingMask);
            Assert.Equal(mask, thing.cullingMask);
            thing.SetLightCullingMask(0);
            Assert.Equal(0, Twin(thing).cullingMask);
            thing.SetLightCullingMask(-1);
            Assert.Equal(-1, Twin(thing).cullingMask);
        }

        [Fact]
        public void RangePanelChangesTheLightAndRedrawsItsRangeLines()
        {
            Transform canvas = UiHost.Canvas();
            ThingObject point = LightThing(LightType.Point);
            point.gameObject.AddComponent<LightGizmo>();
            ThingObject spot = LightThing(LightType.Spot);
            spot.gameObject.AddComponent<LightGizmo>();
            EngineHost.RunFrames(1);

            UILightRange range = Panel(canvas, "Range", UILightRange.RangeValueType.Range, 20);
            range.ShowLightValue(point);
            InputField input = range.transform.Find("ShowText/InputField").GetComponent<InputField>();
            Assert.Equal("10.00", input.text);
            range.transform.Find("ShowText/Slider").GetComponent<Slider>().value = 8;
            Assert.Equal(8f, Twin(point).range);
            LineRenderer line = point.GetComponentInChildren<LineRenderer>();
            Assert.Equal(8f, line.GetPosition(9).magnitude, 3);

            // 输入超出范围时取最大值
            range.ShowLightValue(spot);
            input.text = "50";
            input.onEndEdit.Invoke("50");
            Assert.Equal("20.00", input.text);
            Assert.Equal(20f, spot.thingLight.range);

            UILightRange angle = Panel(canvas, "Angle", UILightRange.RangeValueType.SpotAngle, 179);
            angle.ShowLightValue(spot);
            angle.transform.Find("ShowText/Slider").GetComponent<Slider>().value = 90;
            line = spot.GetComponentInChildren<LineRenderer>();
            Vector3 rim = line.GetPosition(1);
            Assert.Equal(20f, rim.z, 3);
            Assert.Equal(20f, new Vector2(rim.x, rim.y).magnitude, 3);
            Assert.Equal(Vector3.zero, line.GetPosition(0));
        }

        static UILightRange Panel(Transform canvas, string name, UILightRange.RangeValueType type, float max)
        {
            Transform panel = UiHost.Rect(name, canvas, Vector2.zero, new Vector2(300, 30));
            Transform show = UiHost.Rect("ShowText", panel, Vector2.zero, new Vector2(300, 30));
            UiHost.Add<InputField>("InputField", show, new Vector2(100, 0), new Vector2(60, 30));
            UiHost.Add<Slider>("Slider", show, new Vector2(-50, 0), new Vector2(200, 20));
            UILightRange ui = panel.gameObject.AddComponent<UILightRange>();
            ui.rangeValueType = type;
            ui.maxValue = max;
            ui.InitData();
            return ui;
        }
    }
}
