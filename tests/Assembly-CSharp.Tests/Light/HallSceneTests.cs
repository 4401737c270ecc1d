using System.IO;
using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Library.LibraryUi;

namespace Tests.Light
{
    // In the editor as the player starts it, with the hall scenes it registers: BOOT-2 the default hall, CASE-2/4 a hall
    // from the library with its anchors, LIGHT-1 lights off with the _lmd bundle's lightmaps, LIGHT-2/3/4 the hall's
    // colours and cookie light from a case, changed from the ambient tab, and the top-light animation.
    public class HallSceneTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;

        public HallSceneTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
        }

        static WeddingManager Start(bool editor)
        {
            // the fixture signed in the store's editor; its planner may not edit things
            if (!editor) Assert.True(Player.SignIn("editor", "planner", "planner"));
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            return WeddingManager.Instance;
        }

        // a root object of the hall scene loaded (found also when inactive)
        static GameObject HallRoot(string name)
        {
            // Root objects are listed even when inactive, which GameObject.Find skips; null when
            // the name is absent.
            foreach (GameObject go in SceneManager.GetSceneByName(GameObject.Find("WsHall").GetComponent<SceneObject>().SceneName).GetRootGameObjects()) if (go.name == name) return go;
            return null;
        }

        static UnityEngine.Light HallLight(GameObject group, string name)
        {
            return group.transform.Find(name).GetComponent<UnityEngine.Light>();
        }

        [Fact]
        public void TheDefaultHallLoadsAtStartThenAHallFromTheLibraryReplacesIt()
        {
            WeddingManager wm = Start(true);
            SceneObject hall = GameObject.Find("WsHall").GetComponent<SceneObject>();
            Assert.Equal("console02", hall.SceneName);
            Assert.Equal(new Vector3(0, 0, 10), wm.GetArea(WeddingAreaType.Stage).transform.position);
            Transform guests = wm.GetArea(WeddingAreaType.GuestTable).transform;
            Assert.Equal(new Vector3(-4, 0, 0), guests.position);
            // The guest area's parent has 4 areas.
            Assert.Equal(4, guests.parent.childCount);

            // lights off: the _lmd bundle's lightmaps and the lightoff group; lights on again
            GameObject lightOn = HallRoot("lighton"), lightOff = HallRoot("lightoff");
            // The texture is kept so later checks can compare references.
            Texture2D day = LightmapSettings.lightmaps[0].lightmapColor;
            FindUIObject.topPanelManage.controllFuction.nightToggle.isOn = true;
            // Night swaps in the _lmd bundle's lightmaps.
            Assert.NotSame(day, LightmapSettings.lightmaps[0].lightmapColor);
            Assert.False(lightOn.activeSelf);
            Assert.True(lightOff.activeSelf);
            FindUIObject.topPanelManage.controllFuction.dayToggle.isOn = true;
            // Day restores the very same texture, not a copy.
            Assert.Same(day, LightmapSettings.lightmaps[0].lightmapColor);
            Assert.True(lightOn.activeSelf && !lightOff.activeSelf);

            NewCase();
            Assert.Equal("示例宴会厅", wm.EditHallName);
            Assert.Equal("hotel_01", hall.SceneName);
            // Unity's == is true for a destroyed object: unloading the default hall destroyed
            // lighton.
            Assert.True(lightOn == null);
            Assert.Equal("hotel_01", GameObject.Find("MakeScene").scene.name);
            Assert.Equal(new Vector3(0, 0, 10), wm.GetArea(WeddingAreaType.Stage).transform.position);
            FindUIObject.topPanelManage.controllFuction.nightToggle.isOn = true;
            // FindGameObjectWithTag finds only active objects, so no active lighton is left at
            // night.
            Assert.False(GameObject.FindGameObjectWithTag("lighton"));
            Assert.Equal("Lightmap-0_comp_light", LightmapSettings.lightmaps[0].lightmapColor.name);
        }

        [Fact]
        public void ACaseSetsTheHallsColoursAndCookieThenTheAmbientTabAndTheTopLightAnimationActOnThem()
        {
            string file = Path.Combine(m_Server.Store, "files", "case_1.xml");
            // The case file is changed before the scene loads; the Replace needs the file's exact
            // text, or the case keeps its own colour and cookie.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<DLOnIn color=\"RGBA(1.000, 0.957, 0.839, 1.000)\" />", "<DLOnIn color=\"RGBA(0.000, 0.000, 1.000, 1.000)\" />")
                .Replace("<CL name=\"cookie\" />", "<CL name=\"rose\" />"));
            // The planner's sign-in opens the case library.
            WeddingManager wm = Start(false);
            CaseItem caseItem = FindUIObject.casePanelManage.GetComponentInChildren<CaseItem>();
            Choose(caseItem, caseItem.rDCaseItem);
            GameObject lightOn = HallRoot("lighton"), lightOff = HallRoot("lightoff");
            UnityEngine.Light cookie = GameObject.FindGameObjectWithTag("cooklight").GetComponent<UnityEngine.Light>();
            Assert.Equal(Color.blue, HallLight(lightOn, "hall_light").color);
            Assert.Equal("rose", cookie.cookie.name);

            // the ambient tab shows the hall's colours and cookie; a colour picked for day inside lights the hall
            Transform list = Object.FindObjectOfType<ShowObectListManage>().transform;
            list.Find("ToggleGroup/AmbientList").GetComponent<Toggle>().isOn = true;
            Transform lights = list.Find("ShowRightContent/Viewport/Content/DirectionNode");
            Assert.Equal("rose", lights.Find("CookieLightNode/Cookie/Button/Text").GetComponent<Text>().text);
            UIColorComponent dayInside = lights.Find("DayInside/ShowColor/Color").GetComponent<UIColorComponent>();
            Assert.Equal(Color.blue, dayInside.GetShowColor());
            Click(dayInside);
            FindUIObject.colorPicker.CurrentColor = Color.red;
            // One frame for the picked colour to reach the hall light.
            EngineHost.RunFrames(1);
            Assert.Equal(Color.red, HallLight(lightOn, "hall_light").color);

            // with lights off, the top-light animation turns the cookie light on in place of the hall's light-off light
            FindUIObject.topPanelManage.controllFuction.nightToggle.isOn = true;
            // At night the cookie light stays off until the animation is on.
            Assert.False(cookie.enabled);
            Toggle anim = lights.Find("CookieLightNode/ShowHide/ShowText/Toggle").GetComponent<Toggle>();
            anim.isOn = true;
            Assert.True(cookie.enabled);
            Assert.False(HallLight(lightOff, "hall_light").enabled);
            Quaternion before = cookie.transform.rotation;
            EngineHost.RunFrames(10);
            Assert.NotEqual(before, cookie.transform.rotation);
            // The animation varies the intensity within 0.4–1.2.
            Assert.InRange(cookie.intensity, 0.4f, 1.2f);
            anim.isOn = false;
            Assert.False(cookie.enabled);
            Assert.True(HallLight(lightOff, "hall_light").enabled);

            // the top view hides the hall's roof
            GameObject roof = GameObject.FindGameObjectWithTag("hallroof");
            FindUIObject.bottomMiddleManage.transform.Find("ViewPort/Content/ViewConversion/Button").GetComponent<Button>().onClick.Invoke();
            Assert.True(wm.IsCameraTopView);
            Assert.False(roof.activeSelf);
        }
    }
}
