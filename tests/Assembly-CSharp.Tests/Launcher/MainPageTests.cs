using System.IO;
using System.IO.Compression;
using Tests.Online;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Launcher
{
    // LAUNCH-1..6: the PC launcher (MainPage) on its canvas, with the prefabs whose children it finds by name.
    public class MainPageTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        public MainPageTests(ServerFixture server) { m_Server = server; }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
        static RectTransform Rect(GameObject parent, string name, float w)
        {
            RectTransform rt = Child(parent, name).AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(w, w / 2);
            return rt;
        }

        static void Prefabs()
        {
            GameObject dot = EngineHost.CreatePrefab("DotItem");
            dot.AddComponent<RawImage>();
            EngineHost.RegisterResource("DotItem", dot);
            GameObject item = EngineHost.CreatePrefab("CaseItem");
            item.AddComponent<RectTransform>();
            Child(item, "Title").AddComponent<Text>();
            Child(item, "RawImage").AddComponent<RawImage>();
            GameObject button = Child(item, "Button");
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            Child(button, "Text").AddComponent<Text>();
            GameObject hide = Child(item, "Hide");
            hide.AddComponent<Button>();
            Child(hide, "open");
            Child(hide, "close");
            hide.SetActive(false);
            Child(item, "Slider").AddComponent<Slider>();
            Child(item, "CoverMask");
            Child(item, "InfoGroup").SetActive(false);
            EngineHost.RegisterResource("CaseItem", item);
        }

        // The launcher scene (as the player builds it); MainPage starts when it is switched on.
        static MainPage Page()
        {
            Prefabs();
            GameObject canvas = new GameObject("MainPage");
            canvas.SetActive(false);
            MainPage page = canvas.AddComponent<MainPage>();
            GameObject top = Child(canvas, "Top");
            Child(Child(top, "FullScreen"), "Text").AddComponent<Text>();
            Child(Child(top, "Logout"), "Text").AddComponent<Text>();
            Child(top, "Manage");
            Child(top, "OnlineMode");
            GameObject tabs = Child(canvas, "TabGroup");
            Child(Child(tabs, "CaseTab"), "Background");
            Child(Child(tabs, "HotelTab"), "Background");
            Child(canvas, "Loading");
            Dropdown vr = Child(Child(canvas, "Bottom"), "Dropdown").AddComponent<Dropdown>();
            vr.options.AddRange(new[] { new Dropdown.OptionData("Vive"), new Dropdown.OptionData("Oculus"), new Dropdown.OptionData("无") });
            Child(canvas, "Arrow-R");
            page.listViewTrans = Rect(canvas, "ListView", 2100);
            page.listPanelTrans = Rect(page.listViewTrans.gameObject, "ListPanel", 0);
            page.pagePanelTrans = Rect(canvas, "PagePanel", 0);
            page.hotelPanelTrans = Rect(canvas, "HotelPanel", 0);
            page.hotelLeftTrans = Rect(page.hotelPanelTrans.gameObject, "Left", 0);
            page.hotelRightTrans = Rect(page.hotelPanelTrans.gameObject, "Right", 0);
            canvas.SetActive(true);
            EngineHost.RunFrames(1);
            return page;
        }

        static void Begin(bool offline)
        {
            TestHost.Init();
            EngineHost.RegisterScene("c0-loader", () => new GameObject("Loader"));
            EngineHost.RegisterScene("VRMainPage", () => new GameObject("VRMenu"));
            MainPage.offline = offline;
            MainPage.manageMode = false;
            MainPage.hotelMode = false;
            MainPage.selectedPage = 1;
        }

        // A case as an earlier run of the launcher left it: unzipped under Windows/, its row marked downloaded.
        static void Downloaded(string sn, int hide)
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Windows/c" + sn);
            DbModel db = new DbModel();
            db.OpenDB();
            DbModel.CaseModel model = new DbModel.CaseModel();
            model.sn = sn;
            model.title = "方案" + sn;
            model.cover = "";
            model.scenename = "c" + sn;
            model.version = "1.0";
            model.downstate = 1;
            model.hide = hide;
            model.checksum = (PlayerPrefs.GetString("username") + "|vr|" + MainPage.MyGetDeviceUniqueId()).GetHashCode();
            db.InsertCase(model, false);
            db.CloseDB();
        }

        static Transform Item(MainPage page, int i) { return page.listPanelTrans.GetChild(i); }
        static string ButtonText(MainPage page, int i) { return Item(page, i).Find("Button/Text").GetComponent<Text>().text; }
        static void Click(Transform t)
        {
            ExecuteEvents.Execute(t.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
        }

        [Fact]
        public void DownloadedCasesArePagedAndEnterStartsTheViewerWithTheSelectedHeadset()
        {
            Begin(true);
            for (int i = 1; i <= 8; i++) Downloaded("" + i, i == 8 ? 1 : 0);
            Directory.Delete(Application.persistentDataPath + "/Windows/c7");
            MainPage page = Page();

            // the hidden case and the one whose folder is gone are left out: 6 on one page
            Assert.Equal(6, page.listPanelTrans.childCount);
            Assert.Equal(1, page.pagePanelTrans.childCount);
            Assert.Equal("进入", ButtonText(page, 0));
            Assert.False(page.transform.Find("Arrow-R").gameObject.activeSelf);

            Downloaded("7", 0);
            page.SwitchManage();
            page.SwitchManage();
            Assert.Equal(7, page.listPanelTrans.childCount);
            Assert.True(page.transform.Find("Arrow-R").gameObject.activeSelf);
            page.PageNext();
            Assert.True(EngineHost.RunUntil(() => MainPage.selectedPage == 2, 100));
            Assert.Equal(-2100f, page.listPanelTrans.anchoredPosition.x);

            page.transform.Find("Bottom/Dropdown").GetComponent<Dropdown>().value = 1;
            Click(Item(page, 6).Find("Button"));
            EngineHost.RunFrames(1);
            Assert.Equal("c0-loader", SceneManager.GetActiveScene().name);
            Assert.Equal(new object[] { 1, 1, "c7", "file:///" + Application.persistentDataPath, "", "VRMainPage" },
                new object[] { PlayerPrefs.GetInt("selectvr"), LoadScenes.SelectVR, PlayerPrefs.GetString("scenename"),
                    PlayerPrefs.GetString("docpath"), PlayerPrefs.GetString("hotelname"), SDK.MenuSceneName });
            Assert.Equal(7, MyInterfaceData.getInstance().GetCaseData().Length);
        }

        [Fact]
        public void ManageModeHidesACaseAndLogoutLeavesItThenQuits()
        {
            Begin(true);
            Downloaded("1", 0);
            Downloaded("2", 0);
            MainPage page = Page();
            Assert.True(page.transform.Find("Top/Manage").gameObject.activeSelf);

            page.SwitchManage();
            Assert.Equal("返回", page.transform.Find("Top/Logout/Text").GetComponent<Text>().text);
            Transform hide = Item(page, 0).Find("Hide");
            Assert.True(hide.gameObject.activeSelf);
            Click(hide);
            Assert.True(hide.Find("close").gameObject.activeSelf);
            Assert.True(Item(page, 0).Find("CoverMask").gameObject.activeSelf);

            page.Logout();
            Assert.False(MainPage.manageMode);
            Assert.Equal(1, page.listPanelTrans.childCount);
            page.Logout();
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void AnEmptyListOpensManageModeAndKeysSwitchFullScreenAndTheVrMenu()
        {
            Begin(true);
            MainPage page = Page();
            Assert.True(MainPage.manageMode);
            Assert.Equal(0, page.listPanelTrans.childCount);

            bool full = Screen.fullScreen;
            Input.SetKey(KeyCode.F12, true);
            EngineHost.RunFrames(1);
            Input.SetKey(KeyCode.F12, false);
            Assert.NotEqual(full, Screen.fullScreen);
            Input.SetKey(KeyCode.V, true);
            EngineHost.RunFrames(1);
            Input.SetKey(KeyCode.V, false);
            EngineHost.RunFrames(2);
            Assert.Equal("VRMainPage", SceneManager.GetActiveScene().name);
        }

        // 'offline' is never false in the code: the online branch is opened here by the test, the list read from the server stand-in.
        [Fact]
        public void OnlineACaseIsDownloadedUnzippedAndRecordedThenListedOffline()
        {
            Begin(false);
            string files = Path.Combine(m_Server.Store, "files");
            string url = m_Server.Server.BaseUrl + "/files/";
            using (ZipArchive zip = ZipFile.Open(Path.Combine(files, "c9.zip"), ZipArchiveMode.Create))
            {
                using (StreamWriter w = new StreamWriter(zip.CreateEntry("c9/scene.txt").Open())) w.Write("hall");
            }
            File.WriteAllText(Path.Combine(files, "vrlist.json"), "{\"iRet\":1,\"info\":\"\",\"data\":["
                + "{\"id\":9,\"name\":\"湖畔\",\"subtitle\":\"\",\"cover\":\"\",\"vr_name\":\"c9\",\"version\":\"1.0\",\"url\":\"" + url + "c9.zip\"},"
                + "{\"id\":10,\"name\":\"坏\",\"subtitle\":\"\",\"cover\":\"\",\"vr_name\":\"../x\",\"version\":\"1.0\",\"url\":\"" + url + "x.zip\"},"
                + "{\"id\":11,\"name\":\"未发布\",\"subtitle\":\"\",\"cover\":\"\",\"vr_name\":\"\",\"version\":\"\",\"url\":\"\"}]}");
            MySettings.API_CaseListUrl = url + "vrlist.json?version=1";
            try
            {
                MainPage page = Page();
                Assert.True(EngineHost.RunUntil(() => page.listPanelTrans.childCount == 3, 300));
                Assert.Equal(new[] { "下载", "下载" }, new[] { ButtonText(page, 0), ButtonText(page, 1) });
                Assert.True(Item(page, 2).Find("InfoGroup").gameObject.activeSelf);

                Click(Item(page, 1).Find("Button"));
                Assert.Equal("失败", ButtonText(page, 1));
                Click(Item(page, 0).Find("Button"));
                // the download runs on MainPage's own thread: give it real time between frames
                for (int i = 0; i < 2000 && ButtonText(page, 0) != "进入"; i++)
                {
                    EngineHost.RunFrames(1);
                    System.Threading.Thread.Sleep(5);
                }
                Assert.Equal("进入", ButtonText(page, 0));
                Assert.True(File.Exists(Application.persistentDataPath + "/Windows/c9/scene.txt"));

                MainPage.offline = true;
                page.Logout();
                Assert.Equal(1, page.listPanelTrans.childCount);
                Assert.Equal("湖畔", Item(page, 0).Find("Title").GetComponent<Text>().text);
            }
            finally
            {
                MainPage.offline = true;
            }
        }
    }
}
