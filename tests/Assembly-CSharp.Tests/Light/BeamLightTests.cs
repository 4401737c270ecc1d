/*
 * Places beam lights through EditorUi after signing in, sets their angles and colours through the
 * bottom panel's property rows, and checks that the values survive SaveToXml and LoadFromXml into
 * a second placed copy. Rows resolves a path under the property node. Flare reads the first
 * LensFlare colour under a transform, and that colour is what both tests compare as the light's
 * colour.
 */
using System.Xml;
using Tests.Edit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Light
{
    // A moving head and a beam-light group from the library: their angles and colours (set from the property panel's rows)
    // saved and loaded with the thing; a head's beam shows only at night.
    public class BeamLightTests : IClassFixture<Tests.Online.ServerFixture>
    {
        public BeamLightTests(Tests.Online.ServerFixture server)
        {
            server.Begin();
            global::Player.RegisterScenes();
            // EditorUi.Player is reached only after the sign-in succeeds.
            Assert.True(global::Player.SignIn("editor", "demo", "demo"));
            EditorUi.Player();
        }

        static Transform Rows(string path)
        {
            return FindUIObject.bottomPanelInputSlider.transform.Find("ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/" + path);
        }

        static Color Flare(Transform light)
        {
            return light.GetComponentInChildren<LensFlare>().color;
        }

        [Fact]
        public void SavesAnglesAndColoursAndLoadsThem()
        {
            ThingObject beam = EditorUi.Place("摇头灯", new Vector2(960, 300));
            // The row button shows this thing's rows; the sliders and colour toggles are found
            // under it only after that.
            EditorUi.RowButton(beam).onClick.Invoke();
            Rows("BeamLight/Handler/ShowText/Slider").GetComponent<Slider>().value = 30;
            Rows("BeamLight/Tube/ShowText/Slider").GetComponent<Slider>().value = -20;
            Rows("BeamLight/SelectColor/ColorSelect/Viewport/Content/1").GetComponent<Toggle>().isOn = true;
            // Both sides are compared as strings, so the colour matches at the saved precision
            // rather than as exact floats.
            string red = Flare(beam.transform).ToString();                  // saved as "RGBA(r, g, b, a)", 3 decimals

            XmlElement xml = beam.SaveToXml(new XmlDocument(), false);
            XmlElement property = (XmlElement)xml.SelectSingleNode("Property");
            Assert.Equal("-20", property.GetAttribute("bl_tAngle"));
            // Traced through the asserts below: a saved 330 loads as LightTuberAngle -30 (330 -
            // 360), while the tube's localEulerAngles.x, which Unity reports in 0..360, still
            // reads 330.
            property.SetAttribute("bl_tAngle", "330");   // 旧方案存的是 0~360 的欧拉角
            ThingObject copy = EditorUi.Place("摇头灯", new Vector2(960, 300));
            copy.LoadFromXml(xml);
            BeamLightManage loaded = copy.GetComponent<BeamLightManage>();
            Assert.Equal(30f, loaded.LightHandlerAngle);
            Assert.Equal(-30f, loaded.LightTuberAngle);
            Assert.Equal(330f, copy.transform.Find("spotlightHodler/spotlightTube").localEulerAngles.x, 3);
            Assert.Equal(red, Flare(copy.transform).ToString());

            ThingObject group = EditorUi.Place("摇头灯组", new Vector2(960, 300));
            EditorUi.RowButton(group).onClick.Invoke();
            // The group's second colour row picks light-2's colour, leaving light-1 unset.
            Rows("BeamLightGroup/SelectColor2/ColorSelect/Viewport/Content/1").GetComponent<Toggle>().isOn = true;
            xml = group.SaveToXml(new XmlDocument(), false);
            ThingObject groupCopy = EditorUi.Place("摇头灯组", new Vector2(960, 300));
            groupCopy.LoadFromXml(xml);
            Assert.Equal(red, groupCopy.GetComponent<BeamLightGroup>().color2LenFare.ToString());
            Assert.Equal(red, Flare(groupCopy.transform.Find("light-2")).ToString());
            // light-1 is compared as an exact Color, not as a string.
            Assert.Equal(new Color(1, 1, 1, 60 / 255f), Flare(groupCopy.transform.Find("light-1")));   // 不透明的颜色读入时改为 60/255
        }

        // The top bar's day and night: a head's beam shows only at night.
        [Fact]
        public void ShowsTheBeamOnlyAtNight()
        {
            ThingObject beam = EditorUi.Place("摇头灯", new Vector2(960, 300));
            Transform beamFx = beam.transform.Find("spotlightHodler/spotlightTube/beam");
            ControllFuction cf = FindUIObject.topPanelManage.controllFuction;
            // Night is set first and day last, so the test ends with the top bar on day.
            cf.nightToggle.isOn = true;
            Assert.True(beamFx.gameObject.activeSelf);
            cf.dayToggle.isOn = true;
            Assert.False(beamFx.gameObject.activeSelf);
        }
    }
}
