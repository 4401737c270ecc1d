using System.Xml;
using UnityEngine;
using Xunit;

namespace Tests.Light
{
    // LIGHT-1: a light thing shines only at night (lights off) and when enabled, with its hall twin; things hidden by day;
    // PROP-16/17/19: range, intensity, spot angle, on/off and culling mask of the light (set from the property panel's
    // rows, see PropertyRowsTests), saved and loaded with the thing.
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
            TestHost.Init();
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

            // 灯光开关（属性面板的开关行，见 PropertyRowsTests）
            Assert.True(thing.LightEnable);
            thing.LightEnable = false;
            Assert.False(light.enabled);
            Assert.False(Twin(thing).enabled);
            Assert.Equal("1", ((XmlElement)thing.SaveToXml(new XmlDocument(), false).SelectSingleNode("Light")).GetAttribute("disable"));
            thing.LightEnable = true;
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
    }
}
