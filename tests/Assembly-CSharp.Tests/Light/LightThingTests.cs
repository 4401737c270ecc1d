/*
 * Places light things through PropertyRowsTests.Place and checks that night mode, the enable row
 * and the light rows drive both the thing's Light and the Light on its LightHall child, which Twin
 * returns and which the tests expect to follow the same values. The save test sets values through
 * the rows, saves the thing to XML and loads that XML into a second placed light. The culling-mask
 * test calls SetLightCullingMask directly to show how row bits map to corridor or hall layers
 * depending on SetInHall, and how 0 and -1 pass through unchanged.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Light
{
    // LIGHT-1: a light thing shines only at night (lights off) and when enabled, with its hall twin; things hidden by day;
    // PROP-16/17/19: range, intensity, spot angle, on/off and culling mask of the light (set from the property panel's
    // rows, see PropertyRowsTests), saved and loaded with the thing.
    public class LightThingTests : IClassFixture<Tests.Online.ServerFixture>
    {
        public LightThingTests(Tests.Online.ServerFixture server)
        {
            server.Begin();
            global::Player.RegisterScenes();
            Tests.Edit.EditorUi.Player();
        }

        static UnityEngine.Light Twin(ThingObject thing)
        {
            return thing.transform.Find("LightHall").GetComponent<UnityEngine.Light>();
        }

        static Transform Rows(string path)
        {
            return FindUIObject.bottomPanelInputSlider.transform.Find("ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/" + path);
        }

        // A point light from the Tool tab, lit by the top bar's night and switched by its row.
        [Fact]
        public void ShinesAtNightWhenEnabledAndHidesDayThings()
        {
            ThingObject thing = Tests.Editor.PropertyRowsTests.Place("PointLight");
            UnityEngine.Light light = thing.GetComponent<UnityEngine.Light>();
            // A bare ThingObject is built here; with isLightOff false and HideLightOn true it
            // hides at once, which stands for a thing hidden by day.
            ThingObject flower = new GameObject("flower").AddComponent<ThingObject>();
            flower.InitThing("花", "3", ThingObjectType.Thing);
            ThingObject.isLightOff = false;
            flower.HideLightOn = true;
            Assert.False(flower.gameObject.activeSelf);

            ControllFuction cf = FindUIObject.topPanelManage.controllFuction;
            // The loop runs day first and then night, so the assertions after it run at night.
            foreach (bool night in new[] { false, true })
            {
                (night ? cf.nightToggle : cf.dayToggle).isOn = true;
                // The flower is refreshed explicitly after each toggle, and its visibility is then
                // checked against the same night flag as the lights.
                flower.ForceResetWithLight();
                Assert.Equal(night, light.enabled);
                Assert.Equal(night, Twin(thing).enabled);
                Assert.Equal(night, flower.gameObject.activeSelf);
            }

            // 灯光开关：属性面板的开关行
            Toggle enable = Rows("PointLight/Enable/Toggle").GetComponent<Toggle>();
            Assert.True(enable.isOn);
            enable.isOn = false;
            Assert.False(light.enabled);
            Assert.False(Twin(thing).enabled);
            // A disabled light is saved as disable="1" on the Light element.
            Assert.Equal("1", ((XmlElement)thing.SaveToXml(new XmlDocument(), false).SelectSingleNode("Light")).GetAttribute("disable"));
            enable.isOn = true;
            Assert.True(Twin(thing).enabled);
            // The top bar is returned to day before the test ends.
            cf.dayToggle.isOn = true;
        }

        // A spot light set through its rows (the swatch's picker, sliders, culling mask list, switch), saved and loaded.
        [Fact]
        public void SavesTheLightAndLoadsItIntoAnotherOne()
        {
            ThingObject thing = Tests.Editor.PropertyRowsTests.Place("SpotLight");
            // A pointer click on the swatch opens the colour picker; setting CurrentColor and
            // running one frame applies the colour to the light.
            ExecuteEvents.Execute(Rows("SpotLight/Color/ShowColor/Color").gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            FindUIObject.colorPicker.CurrentColor = Color.blue;
            EngineHost.RunFrames(1);
            Rows("SpotLight/Range/ShowText/Slider").GetComponent<Slider>().value = 6f;
            Rows("SpotLight/Intensity/ShowText/Slider").GetComponent<Slider>().value = 2.5f;
            Rows("SpotLight/SpotAngle/ShowText/Slider").GetComponent<Slider>().value = 45f;
            MulitDropDown mask = Rows("SpotLight/CullingMask/MulitDropDown").GetComponent<MulitDropDown>();
            // After these picks the expected mask is 1 << Layer_Corrider_Thing2, so item "1" maps
            // to the second thing layer outside the hall.
            Tests.Editor.PropertyRowsTests.Pick(mask, "-2");                 // none, then 物件层2
            Tests.Editor.PropertyRowsTests.Pick(mask, "1");
            Rows("SpotLight/Enable/Toggle").GetComponent<Toggle>().isOn = false;
            // 300 on the Y slider becomes a localPosition.y of 3 after loading.
            Rows("SpotLight").parent.parent.Find("TransShow/Y/ShowText/Slider").GetComponent<Slider>().value = 300;      // cm

            XmlElement xml = thing.SaveToXml(new XmlDocument(), false);
            Assert.Equal("Light", xml.Name);
            Assert.Equal("Spot", xml.GetAttribute("type"));

            ThingObject copy = Tests.Editor.PropertyRowsTests.Place("SpotLight");
            copy.LoadFromXml(xml);
            // The copy's own Light and its twin must both carry every loaded value.
            foreach (UnityEngine.Light l in new[] { copy.GetComponent<UnityEngine.Light>(), Twin(copy) })
            {
                Assert.Equal(Color.blue, l.color);
                Assert.Equal(6f, l.range);
                Assert.Equal(2.5f, l.intensity);
                Assert.Equal(45f, l.spotAngle);
                Assert.Equal(1 << MyGlobal.Layer_Corrider_Thing2, l.cullingMask);
            }
            Assert.False(copy.LightEnable);
            Assert.Equal(3f, copy.transform.localPosition.y, 3);
        }

        [Fact]
        public void CullingMaskMapsThingLayersInOrOutOfTheHall()
        {
            ThingObject thing = Tests.Editor.PropertyRowsTests.Place("PointLight");
            UnityEngine.Light light = thing.GetComponent<UnityEngine.Light>();
            // Bits 0, 4 and 5 map to Thing1, Thing5 and the base layer: outside the hall to the
            // Corrider layers, and after SetInHall(true) to the Hall layers.
            int mask = (1 << 0) | (1 << 4) | (1 << 5);
            thing.SetLightCullingMask(mask);
            Assert.Equal((1 << MyGlobal.Layer_Corrider_Thing1) | (1 << MyGlobal.Layer_Corrider_Thing5) | (1 << MyGlobal.Layer_Corrider), light.cullingMask);
            thing.SetInHall(true);
            thing.SetLightCullingMask(mask);
            Assert.Equal((1 << MyGlobal.Layer_Hall_Thing1) | (1 << MyGlobal.Layer_Hall_Thing5) | (1 << MyGlobal.Layer_Hall), light.cullingMask);
            // cullingMask keeps the row mask as given, not the mapped layers.
            Assert.Equal(mask, thing.cullingMask);
            // 0 and -1 reach the twin unmapped, as "none" and "all".
            thing.SetLightCullingMask(0);
            Assert.Equal(0, Twin(thing).cullingMask);
            thing.SetLightCullingMask(-1);
            Assert.Equal(-1, Twin(thing).cullingMask);
        }
    }
}
