using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Viewer
{
    // VIEW-1/2/4/5/6: the viewer scene c0-loader (LoadDiyScene, then diyScene) on a case of the server stand-in;
    // VIEW-3: a host message switches the case; VIEW-8: a case in a layout hall gets the small and large map with the player icon.
    public class DiyViewerTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        public DiyViewerTests(ServerFixture server) { m_Server = server; }

        // The viewer scene as the player builds it (loading canvas, GamePlay with the walk-through, player, camera, maps, music).
        LoadDiyScene Scene(string caseId)
        {
            m_Server.Begin();
            global::Player.RegisterScenes();
            // Escape and failures return to this scene name.
            SDK.MenuSceneName = "VRMainPage";
            // The viewer reads the case to load from this preference.
            PlayerPrefs.SetString("diycaseid", caseId);
            PlayerPrefs.SetFloat("movepath_wait", 1f);
            global::Player.ViewerScene();
            return GameObject.Find("LoadDiyScene").GetComponent<LoadDiyScene>();
        }

        static void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            EngineHost.RunFrames(1);
            Input.SetKey(key, false);
            // Two frames after release give the handler and what it starts time to run.
            EngineHost.RunFrames(2);
        }

        [Fact]
        public void ACaseIsDownloadedAndLoadedThenTheWalkThroughTakesOver()
        {
            LoadDiyScene load = Scene("1");
            // the case names its lights-off music (a URL on the server)
            string file = System.IO.Path.Combine(m_Server.Store, "files", "case_1.xml");
            // A 64-byte file is enough for the music request to be served.
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(m_Server.Store, "files", "wedding.ogg"), new byte[64]);
            // The music element is put right after <Scene>. The URL has no extension, and its last
            // part names the clip "wedding".
            System.IO.File.WriteAllText(file, System.IO.File.ReadAllText(file).Replace("<Scene>", "<Scene><music lightoff=\"" + m_Server.Server.BaseUrl + "/files/wedding\"/>"));
            diyScene walk = load.gameplay.GetComponent<diyScene>();
            // If loading fails, the error text becomes the failure message.
            Assert.True(EngineHost.RunUntil(() => walk.enabled, 3000), load.errorText.text);
            EngineHost.RunFrames(1);
            // the hall's scene with its anchors, the case's things in their areas, its light with lights on
            Assert.Equal("hotel_01", GameObject.Find("WsHall").GetComponent<SceneObject>().SceneName);
            WeddingAreaCase areas = GameObject.Find("WaCase").GetComponent<WeddingAreaCase>();
            Assert.Equal("水晶吊灯", areas.GetArea(WeddingAreaType.Hall).ThingList[0].name);
            Assert.Equal("主桌组合", areas.GetArea(WeddingAreaType.MainTable).ThingList[0].name);
            ThingObject spot = areas.GetArea(WeddingAreaType.Stage).ThingList[0];
            Assert.True(Vector3.Distance(new Vector3(0, 4, 13), spot.transform.position) < 0.001f);
            UnityEngine.Light spotLight = spot.GetComponent<UnityEngine.Light>();
            Assert.Equal(LightType.Spot, spotLight.type);
            Assert.False(spotLight.enabled);
            GameObject lightOn = GameObject.Find("lighton");
            UnityEngine.Light cookie = GameObject.FindGameObjectWithTag("cooklight").GetComponent<UnityEngine.Light>();
            Assert.False(load.loader.activeSelf);
            Assert.Equal("loading... 100%", load.loadingText.text);
            // The case file is cached under the DLC path with the "WC_1_" prefix.
            Assert.True(System.IO.File.Exists(Utility.GetDLCPakPath() + "WeddingCase/WC_1_case_1.xml"));
            Transform fps = load.gameplay.transform.Find("Player/FPSController");
            Assert.True(fps.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled);
            Assert.Equal(new Vector3(0, 1, 0), fps.localPosition);
            Assert.False(load.gameplay.transform.Find("Canvas/SmallMap").gameObject.activeSelf);

            // lights off (Fire2); the tour starts after movepath_wait idle seconds, a move stops it
            Key(KeyCode.Mouse1);
            Assert.True(LightProperty.enableLight && ThingObject.isLightOff);
            Assert.True(spotLight.enabled && !lightOn.activeSelf);
            // VIEW-5: at night the cookie light turns and the lights-off music plays; O stops the light animation
            Assert.True(cookie.enabled);
            Assert.True(EngineHost.RunUntil(() => walk.lightOffMusic.clip != null, 200));
            Assert.True(walk.lightOffMusic.isPlaying);
            Assert.Equal("wedding", walk.lightOffMusic.clip.name);
            Quaternion turn = cookie.transform.rotation;
            EngineHost.RunFrames(5);
            Assert.NotEqual(turn, cookie.transform.rotation);
            Key(KeyCode.O);
            Assert.False(cookie.enabled);
            MovePath path = load.gameplay.GetComponentInChildren<MovePath>();
            Assert.True(EngineHost.RunUntil(() => path.IsPlaying, 200));
            // Any look input stops the tour. The axis is reset so that later frames do not keep
            // turning.
            Input.SetAxis("Mouse X", 1f);
            EngineHost.RunUntil(() => !path.IsPlaying, 200);
            Input.SetAxis("Mouse X", 0f);
            Assert.False(path.IsPlaying);

            Key(KeyCode.Mouse1);
            Assert.False(cookie.enabled || walk.lightOffMusic.isPlaying || spotLight.enabled);
            Assert.True(lightOn.activeSelf);

            Key(KeyCode.Escape);
            Assert.Equal("VRMainPage", SceneManager.GetActiveScene().name);
        }

        static object Field(object owner, string name)
        {
            // Reads a private instance field by name, so renaming that field breaks these tests at
            // run time.
            return owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
        }

        // VIEW-13: the tour (P) plays the case's voice guide, each stop held for its voice's length (given in ms).
        [Fact]
        public void TheTourPlaysTheCaseVoicesForTheirLength()
        {
            LoadDiyScene load = Scene("1");
            // Set after Scene(), which writes 1, so the idle tour does not start on its own before
            // P.
            PlayerPrefs.SetFloat("movepath_wait", 600f);
            diyScene walk = load.gameplay.GetComponent<diyScene>();
            Assert.True(EngineHost.RunUntil(() => walk.enabled, 3000), load.errorText.text);
            MovePath path = load.gameplay.GetComponentInChildren<MovePath>();
            // the voice guide comes from the server while the player looks round (real time between frames for the request)
            Assert.True(EngineHost.RunUntil(() => { System.Threading.Thread.Sleep(2); VoiceInfo v = (VoiceInfo)Field(path, "m_voicePlay"); return v != null && v.GetVoiceCount() == 8; }, 2000), "no voice guide");

            // the hall's voice (3 s) opens the tour: its stop lasts the voice, a fade and 2 s of walk at speed 0.6
            Key(KeyCode.P);
            float start = Time.time;
            Assert.True(EngineHost.RunUntil(() => (int)Field(path, "m_currentClipIdx") == 1, 900), "the tour stays on the hall");
            // 3 s of voice, a fade and 2 s of walk put the move to clip 1 between 3 and 7 s.
            Assert.InRange(Time.time - start, 3f, 7f);
            Assert.True(EngineHost.RunUntil(() => { System.Threading.Thread.Sleep(2); return walk.lightOnMusic.clip != null; }, 2000), "no voice");
            Assert.Equal("voice_guide", walk.lightOnMusic.clip.name);
        }

        // A 10 x 6 m layout hall with a pillar and a stage, two best-placed tables and three at most.
        static readonly string House = "<WeddingHall><Version>133</Version>" +
            "<Points><Point x=\"0\" y=\"0\"/><Point x=\"10000\" y=\"0\"/><Point x=\"10000\" y=\"6000\"/><Point x=\"0\" y=\"6000\"/></Points>" +
            "<Lines><Line p1=\"0\" p2=\"1\" wallType=\"0\" decoStyle=\"\" decoStyle2=\"\"/><Line p1=\"1\" p2=\"2\" wallType=\"0\" decoStyle=\"\" decoStyle2=\"\"/>" +
            "<Line p1=\"2\" p2=\"3\" wallType=\"0\" decoStyle=\"\" decoStyle2=\"\"/><Line p1=\"3\" p2=\"0\" wallType=\"0\" decoStyle=\"\" decoStyle2=\"\"/></Lines>" +
            "<Regions><Region points=\"0,1,2,3\" hallClass=\"1\" hallHeight=\"5\" decoStyleTop=\"\" floorStyle=\"\"/></Regions>" +
            "<Things>" + Thing("Pillar", 2000, 2000) + Thing("Stage", 5000, 5500) + "</Things>" +
            "<Tables>" + Thing("MainTable", 5000, 3000) + Thing("GuestTable", 3000, 3000) + "</Tables>" +
            "<MaxTables>" + Thing("MainTable", 5000, 3000) + Thing("GuestTable", 3000, 3000) + Thing("GuestTable", 7000, 3000) + "</MaxTables>" +
            "<WeddingAreas ThingCount=\"0\" /></WeddingHall>";
        static string Thing(string type, int x, int y)
        {
            return "<Thing type=\"" + type + "\" x=\"" + x + "\" y=\"" + y + "\" rotateAngle=\"0\" size=\"600\" scaleX=\"1\" scaleY=\"1\" number=\"0\" decoStyle=\"\"/>";
        }

        [Fact]
        public void ACaseInALayoutHallShowsTheMiniMapWithThePlayer()
        {
            LoadDiyScene load = Scene("2");
            System.IO.File.WriteAllText(System.IO.Path.Combine(m_Server.Store, "files", "house_2.xml"), House);
            m_Server.Put("housetypes", 2, "{\"id\":2,\"hall\":\"二号厅\",\"hotel\":\"示例酒店\",\"asset_file\":\"files/house_2.xml\",\"styles\":\"\",\"material_ids\":[]}");
            m_Server.Put("cases", 2, "{\"id\":2,\"name\":\"户型方案\",\"asset_file\":\"files/case_1.xml\",\"hall_type\":1,\"house_id\":2,\"material_ids\":[3]}");
            diyScene walk = load.gameplay.GetComponent<diyScene>();
            Assert.True(EngineHost.RunUntil(() => walk.enabled, 3000), load.errorText.text);
            EngineHost.RunFrames(2);
            Assert.Equal("diyhotel", GameObject.Find("WsHall").GetComponent<SceneObject>().SceneName);
            Transform canvas = load.gameplay.transform.Find("Canvas");
            Transform small = canvas.Find("SmallMap"), large = canvas.Find("Largemap");
            Assert.True(small.gameObject.activeSelf);
            Assert.False(large.gameObject.activeSelf);
            Assert.Equal("二号厅", small.Find("BackNode/HallName").GetComponent<Text>().text);
            // the small map: four walls, the pillar and the stage; the best-placed tables are there but hidden
            Transform lines = small.Find("BackNode/MipArea/MipRoot/UILineRoot");
            // Eight children: four walls, the pillar, the stage and the two hidden best-placed
            // tables.
            Assert.Equal(8, lines.childCount);
            Assert.Equal(2, Tables(lines, false));

            // the player icon turns with the player and moves across the map as the player walks the hall
            Transform fps = load.gameplay.transform.Find("Player/FPSController"), icon = small.Find("PlayerIcon");
            fps.rotation = Quaternion.Euler(0, 30, 0);
            EngineHost.RunFrames(1);
            Vector3 at = icon.position;
            // The icon's z is 270 minus the player's yaw, so a yaw of 30 gives 240.
            Assert.Equal(240f, icon.eulerAngles.z, 1);
            MipHallLayout map = lines.parent.GetComponent<MipHallLayout>();
            fps.position += new Vector3(Hall3D.bounds_3D.size.x * 0.5f, 0, 0);
            EngineHost.RunFrames(1);
            // The hall's x runs down the map. Half the hall's width in x moves the icon down by
            // half the map width.
            Assert.Equal(-map.Width * 0.5f, icon.position.y - at.y, 1);

            // the small map opens the large one with the tables and the hall's info; a click on it goes back
            map.mipAreaRect.GetComponent<Button>().onClick.Invoke();
            Assert.True(large.gameObject.activeSelf && !small.gameObject.activeSelf);
            Assert.Equal(2, Tables(large.Find("MipArea/MipRoot/UILineRoot"), true));
            Assert.Equal("二号厅", large.Find("HallName").GetComponent<Text>().text);
            large.GetComponent<Button>().onClick.Invoke();
            Assert.True(small.gameObject.activeSelf && !large.gameObject.activeSelf);

            // "auto move" plays the tour, which hides the maps until it ends
            MovePath path = load.gameplay.GetComponentInChildren<MovePath>();
            small.Find("AutoMove").GetComponent<Button>().onClick.Invoke();
            Assert.True(EngineHost.RunUntil(() => !small.gameObject.activeSelf, 200));
            Assert.True(path.IsPlaying);
        }

        static int Tables(Transform lines, bool shown)
        {
            int n = 0;
            // Counts only the "MipTable" children whose active state matches shown.
            foreach (Transform c in lines) if (c.name.StartsWith("MipTable") && c.gameObject.activeSelf == shown) n++;
            return n;
        }

        // The host's message (UnitySendMessage to LoadDiyScene, which calls the method by name).
        static void HostMessage(LoadDiyScene load, string msg)
        {
            // GotoSwitch is private and reached by name, as the host's message would reach it.
            typeof(LoadDiyScene).GetMethod("GotoSwitch", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(load, new object[] { msg });
        }

        // VIEW-3: the host switches the viewer to another case: the walk-through pauses while the case things reload.
        [Fact]
        public void AHostMessageSwitchesTheCaseAndAnUnknownOneGoesToTheFirstScene()
        {
            LoadDiyScene load = Scene("1");
            diyScene walk = load.gameplay.GetComponent<diyScene>();
            Assert.True(EngineHost.RunUntil(() => walk.enabled, 3000));
            EngineHost.RunFrames(2);

            // case=0 leaves the walk-through running.
            HostMessage(load, "case=0|sloading=0");
            Assert.True(walk.enabled);
            // case=1 reloads: the walk-through, the loading group and the player controller stay
            // off until the reload ends.
            HostMessage(load, "case=1|sloading=0|grow=0");
            Assert.False(walk.enabled);
            Assert.True(load.loader.activeSelf && !load.loadingGroup.activeSelf);
            Assert.False(load.gameplay.transform.Find("Player/FPSController").gameObject.activeSelf);
            Assert.True(EngineHost.RunUntil(() => walk.enabled, 3000));
            Assert.False(load.loader.activeSelf);
            Assert.True(load.gameplay.transform.Find("Player/FPSController").gameObject.activeSelf);

            // An unknown case leads to the "first" scene.
            HostMessage(load, "case=999");
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "first", 3000));
        }

        [Fact]
        public void AnUnknownCaseShowsTheErrorAndGoesToTheFirstScene()
        {
            LoadDiyScene load = Scene("999");
            Assert.True(EngineHost.RunUntil(() => load.errorText.text.Length > 0, 3000));
            Assert.Equal("错误：更新婚礼方案失败", load.errorText.text);
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "first", 200));
        }
    }
}
