using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Viewer
{
    // VIEW-11: the hotel of a case opened from the launcher takes the case scene's colours on its colour lights and its
    // images on the LED screens; VIEW-4/10, LIGHT: the scene's on-screen buttons, clicked with the mouse, switch the
    // lights off, their rotation, the lights on, and go back.
    public class CaseSceneHudTests : IClassFixture<Tests.Online.ServerFixture>
    {
        public CaseSceneHudTests(Tests.Online.ServerFixture server)
        {
            server.Begin();
        }

        // a left click at a point of the on-screen GUI (its y from the top)
        static void Click(float x, float y)
        {
            // The GUI measures y from the top and Input from the bottom, so y is flipped, e.g. 100
            // on a 1080 high screen becomes 980.
            Input.SetMousePosition(new Vector3(x, Screen.height - y, 0));
            Input.SetMouseButton(0, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(0, false);
            EngineHost.RunFrames(1);
        }

        static bool LightOn(string name) { return GameObject.Find(name).GetComponent<UnityEngine.Light>().enabled; }

        [Fact]
        public void TheHotelTakesTheCasesColoursAndImagesAndTheOnScreenButtonsSwitchTheLightsAndGoBack()
        {
            MainPage page = CaseSceneTests.Launcher();
            ExecuteEvents.Execute(page.listPanelTrans.GetChild(0).Find("Button").gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            CaseSceneTests.Opened("case_a");
            SceneInfo info = GameObject.Find("BaseScene").GetComponent<SceneInfo>();
            Transform hotel = info.transform.Find("prefab_hotel_01(Clone)/anchor");
            ParticleSystem[] colorLights = hotel.Find("colorlightAnchors").GetComponentsInChildren<ParticleSystem>();
            Assert.Equal(info.colorLight1Color, colorLights[1].main.startColor.color);
            Assert.Equal(info.colorLight2Color, colorLights[2].main.startColor.color);
            Transform led = hotel.Find("ledAnchors/rightledAnchor/prefab_hotel_led_01/mesh_hotel_led_01");
            Assert.False(led.Find("VideoManager").gameObject.activeSelf);
            Assert.Same(info.ledRightImage, led.Find("ImageManager").GetComponent<MeshRenderer>().sharedMaterial);

            // lights off (the light show turns), its rotation off, lights on
            Click(Screen.width * 0.84f, Screen.height * 0.2f);
            // Light01 off and light03 on is the lights-off state.
            Assert.True(!LightOn("Directional light01") && LightOn("Directional light03"));
            Click(Screen.width * 0.84f, Screen.height * 0.2f + 160);
            Assert.True(LightOn("Directional light02") && !LightOn("Directional light03"));
            Click(Screen.width * 0.84f, Screen.height * 0.2f);
            Assert.True(LightOn("Directional light01") && !LightOn("Directional light02"));

            // The back button is at 16% of the width.
            Click(Screen.width * 0.16f, Screen.height * 0.2f);
            // One more frame lets the scene load take effect.
            EngineHost.RunFrames(1);
            Assert.Equal("VRMainPage", SceneManager.GetActiveScene().name);
        }
    }
}
