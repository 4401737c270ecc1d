using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VR;
using Xunit;

namespace Tests.Viewer
{
    // LAUNCH-4, VIEW-10/11/12, LIGHT-6/7: 进入 on a downloaded case starts c0-loader (LoadScenes), which opens the case's
    // pre-built scene from its folder, and autoscene runs it; VIEW-14/15/16: V opens the VR case menu, a gaze pick opens
    // the other case and its "back" returns to the menu.
    public class CaseSceneTests : IClassFixture<Tests.Online.ServerFixture>
    {
        public CaseSceneTests(Tests.Online.ServerFixture server)
        {
            server.Begin();
        }

        // The launcher as the player starts it, with two cases downloaded earlier (their folders as the zip unpacks them
        // under Windows/, their rows as the download left them) and the music the product installs (src/Assets/StreamingAssets/audio);
        // more: that many more of the store's cases (case_c on).
        internal static MainPage Launcher(int more = 0)
        {
            TestHost.Init();
            // Scenes must be registered before LoadScene can find "MainPage".
            global::Player.RegisterScenes();
            MainPage.offline = true;
            // Signing in sets the username that the rows' checksum is built from.
            Assert.True(global::Player.SignIn("launcher", "demo", "demo"));
            MainPage.manageMode = false;
            MainPage.hotelMode = false;
            MainPage.selectedPage = 1;
            LoadScenes.SelectVR = 0;
            Downloaded("1", "case_a");
            Downloaded("2", "case_b");
            // Names cycle case_c to case_i with i % 7 while sn counts up. For example, more = 9
            // gives sn 10 to 18, with 17 and 18 as case_c and case_d again.
            for (int i = 0; i < more; i++) Downloaded((10 + i).ToString(), "case_" + (char)('c' + i % 7));
            // One idle second before the tour starts.
            PlayerPrefs.SetFloat("movepath_wait", 1f);
            SceneManager.LoadScene("MainPage");
            // LoadScene takes effect on the next frame. The second frame lets the page's objects
            // start.
            EngineHost.RunFrames(2);
            return GameObject.Find("MainPage").GetComponent<MainPage>();
        }

        // in hotel mode's table: a hotel (type 2, no scene), its hall (1) and the hall's case (0), each under its parent's sn
        static void Downloaded(string sn, string vrName, bool hotelMode = false, int type = 0, string parent = "")
        {
            string to = Path.Combine(Application.persistentDataPath, "Windows", vrName);
            Directory.CreateDirectory(to);
            // An empty name, a hotel without a scene, copies nothing.
            foreach (string f in vrName.Length == 0 ? new string[0] : Directory.GetFiles(Path.Combine(TestHost.Root, "stubs", "Server", "store", "vr", vrName)))
            {
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            }
            DbModel db = new DbModel();
            db.OpenDB();
            DbModel.CaseModel model = new DbModel.CaseModel();
            model.sn = sn;
            model.title = vrName;
            model.cover = "";
            model.scenename = vrName;
            model.version = "1.0";
            // 1 marks the case as downloaded. A row without a scene stays 0.
            model.downstate = vrName.Length == 0 ? 0 : 1;
            // The checksum is built from the signed-in user and the device id, as the download
            // leaves it.
            model.checksum = (PlayerPrefs.GetString("username") + "|vr|" + MainPage.MyGetDeviceUniqueId()).GetHashCode();
            model.type = type;
            model.parent = parent;
            db.InsertCase(model, hotelMode);
            db.CloseDB();
        }

        internal static void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            EngineHost.RunFrames(1);
            Input.SetKey(key, false);
            EngineHost.RunFrames(1);
        }

        internal static autoscene Opened(string scene)
        {
            // Both the case scene and its GamePlay object must be up. Two more frames let
            // autoscene start.
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == scene && GameObject.Find("GamePlay") != null, 1000));
            EngineHost.RunFrames(2);
            return GameObject.Find("GamePlay").GetComponent<autoscene>();
        }

        static bool LightOn(string name) { return GameObject.Find(name).GetComponent<UnityEngine.Light>().enabled; }

        [Fact]
        public void EnterOpensTheCaseSceneWithItsSettingsLightsMusicTipsTourAndTheHotelsLightShow()
        {
            MainPage page = Launcher();
            // Restored in finally, so a failing assertion cannot leave later tests running under
            // the editor platform.
            EngineHost.Platform = RuntimePlatform.WindowsEditor;   // the first-run tips show in the editor and on mobiles
            try
            {
                // Dropdown value 1 must enable VR without SteamVR, as checked after the scene
                // opens.
                page.transform.Find("Bottom/Dropdown").GetComponent<Dropdown>().value = 1;   // Oculus
                Transform item = page.listPanelTrans.GetChild(0);
                Assert.Equal("case_a", item.Find("Title").GetComponent<Text>().text);
                ExecuteEvents.Execute(item.Find("Button").gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
                autoscene scene = Opened("case_a");
                Assert.True(VRSettings.enabled && !SteamVR.enabled);

                // the case's settings and materials, lights on
                Transform player = GameObject.FindWithTag("Player").transform;
                Assert.Equal(new Vector3(0, 0, -12), player.position);
                Assert.True(RenderSettings.fog);
                Assert.Equal(80f, RenderSettings.fogEndDistance);
                Assert.Equal(230f / 255f, RenderSettings.ambientSkyColor.r, 3);
                Material carpet = (Material)Resources.Load("Materials/case_a_carpet", typeof(Material));
                Assert.Equal(240f / 255f, carpet.GetColor("_Color").g, 3);
                Assert.True(LightOn("Directional light01"));
                Assert.False(LightOn("Directional light03"));
                Assert.True(GameObject.Find("MakeScene").transform.Find("LampsOn").gameObject.activeSelf);

                // the tips, stepped by Space; the light-on music; the tour after the idle wait
                GameObject tips = scene.transform.Find("Canvas/TipGroup").gameObject;
                Assert.True(tips.activeSelf);
                // Three Space presses step through the tips, with 90 frames after each for the
                // step's transition.
                for (int i = 0; i < 3; i++)
                {
                    Press(KeyCode.Space);
                    EngineHost.RunFrames(90);
                }
                Assert.True(EngineHost.RunUntil(() => !tips.activeSelf, 300));
                AudioSource onMusic = GameObject.Find("GamePlay/LightOnMusic").GetComponent<AudioSource>();
                Assert.True(EngineHost.RunUntil(() => onMusic.isPlaying, 1000));
                Assert.Equal("Wedding", onMusic.clip.name);
                MovePath tour = player.GetComponent<MovePath>();
                Assert.True(EngineHost.RunUntil(() => tour.IsPlaying, 200));
                Vector3 at = player.position;
                EngineHost.RunFrames(120);
                Assert.NotEqual(at, player.position);

                // lights off (right button): the hotel's light show turns the truss lights, the light-off music plays
                Transform holder = GameObject.Find("MakeScene").transform.Find("lefttrusslightAnchor/truss01/beamlight/p_beamlight_001/spotlightHodler");
                // The right mouse button switches the lights off.
                Input.SetMouseButton(1, true);
                EngineHost.RunFrames(1);
                Input.SetMouseButton(1, false);
                EngineHost.RunFrames(1);
                LightManger show = holder.GetComponentInParent<LightManger>();
                Assert.True(show.OnIsPlaying());
                Assert.True(LightOn("Directional light03"));
                Assert.Equal(60f / 255f, RenderSettings.ambientSkyColor.r, 3);
                Assert.Equal(120f / 255f, carpet.GetColor("_Color").r, 3);
                Assert.Equal("Summer", GameObject.Find("GamePlay/LightOffMusic").GetComponent<AudioSource>().clip.name);
                EngineHost.RunFrames(60);
                // After 60 frames the truss light holder must have turned past 10 degrees.
                Assert.True(holder.localEulerAngles.y > 10f);
            }
            finally
            {
                EngineHost.Platform = RuntimePlatform.WindowsPlayer;
            }
        }

        [Fact]
        public void VOpensTheVrMenuAGazePickOpensTheOtherCaseAndBackReturnsToTheMenu()
        {
            Launcher();
            Press(KeyCode.V);
            EngineHost.RunFrames(1);
            Assert.Equal("VRMainPage", SceneManager.GetActiveScene().name);
            Transform ring = GameObject.Find("VRPageMove").transform.GetChild(0);
            Assert.True(EngineHost.RunUntil(() => ring.childCount == 2 && VRPageMove.pageMove == VRPageMove.PageMove.Stop, 300));

            // the head turns to the second case and the click picks what it looks at
            Transform head = GameObject.Find("[CameraRig]").transform.Find("Camera (head)");
            // At 1.5 times ricticalAngle the gaze falls on case index 1. At 0.5 it falls on index
            // 0, as the hotel test uses.
            head.localEulerAngles = new Vector3(0, 1.5f * VRPageMove.ricticalAngle, 0);
            // The pointer is centred, so the pick goes through the middle of the head's view.
            Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            EngineHost.RunFrames(1);
            Assert.Equal(1, HeadLookSelect.lookCaseIndex);
            Input.SetMouseButton(0, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(0, false);
            Opened("case_b");
            Assert.Equal(new Vector3(4, 0, -6), GameObject.FindWithTag("Player").transform.position);
            AudioSource onMusic = GameObject.Find("GamePlay/LightOnMusic").GetComponent<AudioSource>();
            Assert.True(EngineHost.RunUntil(() => onMusic.clip != null, 1000));
            Assert.Equal("Summer", onMusic.clip.name);

            Press(KeyCode.Escape);
            EngineHost.RunFrames(1);
            Assert.Equal("VRMainPage", SceneManager.GetActiveScene().name);
            // Found again because the menu scene was reloaded and the earlier ring was destroyed.
            ring = GameObject.Find("VRPageMove").transform.GetChild(0);
            Assert.True(EngineHost.RunUntil(() => ring.childCount == 2, 300));
        }

        // A hall's case from the launcher's hotel tab (hotel mode): the hotel's scene first, the case's over it; from the VR menu
        // that 进入 left, a gaze pick opens the bundles again; with the hall's folder gone, the pick leads back to the menu.
        [Fact]
        public void AHallsCaseOpensOverItsHotelAgainAndAgainAndAMissingFolderLeadsBackToTheMenu()
        {
            MainPage page = Launcher();
            // A hotel row (type 2, no scene), its hall (type 1, under sn 101) and the hall's case
            // (type 0, under sn 111).
            Downloaded("101", string.Empty, true, 2);
            Downloaded("111", "hotel_a", true, 1, "101");
            Downloaded("8", "case_h", true, 0, "111");
            ExecuteEvents.Execute(page.transform.Find("TabGroup/HotelTab").gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            Transform item = page.hotelRightTrans.GetChild(0);
            Assert.Equal("case_h", item.Find("Title").GetComponent<Text>().text);
            ExecuteEvents.Execute(item.Find("Button").gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            for (int i = 0; i < 2; i++)
            {
                Opened("case_h");
                // The case scene is loaded over the hotel's, so two scenes are open.
                Assert.Equal(2, SceneManager.sceneCount);
                Assert.True(SceneManager.GetSceneByName("hotel_a").isLoaded);
                Assert.Equal(new Vector3(-3, 0, -9), GameObject.FindWithTag("Player").transform.position);
                // On the second pass the hall's folder is deleted before going back, so the last
                // gaze pick finds it missing.
                if (i == 1) Directory.Delete(Path.Combine(Application.persistentDataPath, "Windows", "hotel_a"), true);
                Press(KeyCode.Escape);
                EngineHost.RunFrames(1);
                Assert.Equal("VRMainPage", SceneManager.GetActiveScene().name);
                Transform ring = GameObject.Find("VRPageMove").transform.GetChild(0);
                // In hotel mode the menu ring holds just the one case.
                Assert.True(EngineHost.RunUntil(() => ring.childCount == 1 && VRPageMove.pageMove == VRPageMove.PageMove.Stop, 300));
                Transform head = GameObject.Find("[CameraRig]").transform.Find("Camera (head)");
                head.localEulerAngles = new Vector3(0, 0.5f * VRPageMove.ricticalAngle, 0);
                Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
                EngineHost.RunFrames(1);
                Assert.Equal(0, HeadLookSelect.lookCaseIndex);
                Input.SetMouseButton(0, true);
                EngineHost.RunFrames(1);
                Input.SetMouseButton(0, false);
            }
            EngineHost.RunFrames(1);
            // The pick still goes through c0-loader, which must fall back to the menu within 300
            // frames.
            Assert.Equal("c0-loader", SceneManager.GetActiveScene().name);
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "VRMainPage", 300));
        }
    }
}
