using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Viewer
{
    // VIEW-1/2/4/5/6: the viewer scene c0-loader (LoadDiyScene, then diyScene) on a case of the server stand-in.
    public class DiyViewerTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        public DiyViewerTests(ServerFixture server) { m_Server = server; }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // The scene as the player builds it: loading canvas, GamePlay with the walk-through, player, camera, maps and music.
        LoadDiyScene Scene(string caseId)
        {
            m_Server.Begin();
            EngineHost.RegisterScene("first", () => new GameObject("First"));
            EngineHost.RegisterScene("VRMainPage", () => new GameObject("VRMenu"));
            SDK.MenuSceneName = "VRMainPage";
            PlayerPrefs.SetString("diycaseid", caseId);
            PlayerPrefs.SetFloat("movepath_wait", 1f);
            GameObject loader = new GameObject("Loader");
            GameObject gameplay = new GameObject("GamePlay");
            diyScene walk = gameplay.AddComponent<diyScene>();
            walk.enabled = false;
            GameObject player = Child(gameplay, "Player");
            player.tag = "Player";
            MovePath path = player.AddComponent<MovePath>();
            GameObject fps = Child(player, "FPSController");
            fps.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
            GameObject eye = Child(fps, "Camera");
            eye.tag = "MainCamera";
            eye.AddComponent<Camera>();
            path.m_CameraFade = eye.AddComponent<VRCameraFade>();
            GameObject canvas = Child(gameplay, "Canvas");
            Child(canvas, "SmallMap");
            Child(canvas, "Largemap");

            GameObject host = new GameObject("LoadDiyScene");
            host.SetActive(false);
            LoadDiyScene load = host.AddComponent<LoadDiyScene>();
            load.loader = loader;
            load.gameplay = gameplay;
            load.loadingTitle = Child(loader, "Title").AddComponent<Text>();
            load.loadingText = Child(loader, "Text").AddComponent<Text>();
            load.errorText = Child(loader, "Error").AddComponent<Text>();
            load.loadingProgress = Child(loader, "Progress").AddComponent<Slider>();
            host.SetActive(true);
            return load;
        }

        static void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            EngineHost.RunFrames(1);
            Input.SetKey(key, false);
            EngineHost.RunFrames(2);
        }

        [Fact]
        public void ACaseIsDownloadedAndLoadedThenTheWalkThroughTakesOver()
        {
            LoadDiyScene load = Scene("1");
            diyScene walk = load.gameplay.GetComponent<diyScene>();
            Assert.True(EngineHost.RunUntil(() => walk.enabled, 3000), load.errorText.text);
            EngineHost.RunFrames(1);
            Assert.False(load.loader.activeSelf);
            Assert.Equal("loading... 100%", load.loadingText.text);
            Assert.True(System.IO.File.Exists(Utility.GetDLCPakPath() + "WeddingCase/WC_1_case_1.xml"));
            Transform fps = load.gameplay.transform.Find("Player/FPSController");
            Assert.True(fps.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled);
            Assert.Equal(new Vector3(0, 1, 0), fps.localPosition);
            Assert.False(load.gameplay.transform.Find("Canvas/SmallMap").gameObject.activeSelf);

            // lights off (Fire2); the tour starts after movepath_wait idle seconds, a move stops it
            Key(KeyCode.Mouse1);
            Assert.True(LightProperty.enableLight && ThingObject.isLightOff);
            MovePath path = load.gameplay.GetComponentInChildren<MovePath>();
            Assert.True(EngineHost.RunUntil(() => path.IsPlaying, 200));
            Input.SetAxis("Mouse X", 1f);
            EngineHost.RunUntil(() => !path.IsPlaying, 200);
            Input.SetAxis("Mouse X", 0f);
            Assert.False(path.IsPlaying);

            Key(KeyCode.Escape);
            Assert.Equal("VRMainPage", SceneManager.GetActiveScene().name);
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
