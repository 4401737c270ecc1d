/*
 * Drives the MainPage launcher through its UI as a player would, offline and online. Each test
 * resets MainPage's static fields, signs in and loads the MainPage scene. It then clicks controls
 * by transform path and polls frames until list counts, button texts or files reach the expected
 * state. The shared ServerFixture serves the case and hotel lists and the zipped scenes over HTTP,
 * and tests add or delete store files to shape what it lists. Online runs download into the
 * persistent data folder, and the offline tests start the launcher again on that same folder to
 * see what it still offers without the server.
 */
using System;
using System.IO;
using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Launcher
{
    // LAUNCH-1..6: the PC launcher (MainPage) started as the player starts it, offline and online, on the server
    // stand-in's case and hotel lists (store vrcases, vrhotels, vr/<vr_name>/).
    public class MainPageTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// One fixture instance serves every test in this class, so any store file or host mapping
        /// a test changes must be put back before the test ends.
        /// </summary>
        readonly ServerFixture m_Server;
        public MainPageTests(ServerFixture server) { m_Server = server; }

        // The launcher as the player starts it (a new process: MainPage's statics as shipped); persistent: an earlier run's folder.
        static MainPage Start(bool online, string persistent = null)
        {
            // Without a folder the host starts through TestHost.Init. With one, the given folder
            // is reused and StreamingAssets sits beside it at 1920x1080, so whatever an earlier
            // Start downloaded is still there.
            if (persistent == null) TestHost.Init();
            else EngineHost.Init(Path.Combine(TestHost.Root, "src", "Assets"), persistent, Path.Combine(persistent, "..", "StreamingAssets"), 1920, 1080);
            global::Player.RegisterScenes();
            // These statics outlive scene loads and earlier tests, so each start sets them back to
            // the first page, no selected hall and normal (non-manage) mode.
            MainPage.manageMode = false;
            MainPage.hotelMode = false;
            MainPage.selectedPage = 1;
            MainPage.selectedHallsn = string.Empty;
            MainPage.offline = !online;
            Assert.True(global::Player.SignIn("launcher", "demo", "demo"));
            SceneManager.LoadScene("MainPage");
            // One frame lets MainPage run its start-up code before the object is looked up.
            EngineHost.RunFrames(1);
            return UnityEngine.Object.FindObjectOfType<MainPage>();
        }

        // a mouse click on the control's place
        static void Click(Transform t)
        {
            Tests.Ui.UiHost.Click(t);
        }
        static void Click(MainPage page, string path) { Click(page.transform.Find(path)); }

        // frames with real time between them: the lists come over HTTP, the zips on MainPage's own thread
        static void Wait(Func<bool> done)
        {
            // Gives up after 2000 rounds of one frame plus 5 ms, which is about ten seconds or
            // more. The last Assert then reports the condition that never came true.
            for (int i = 0; i < 2000 && !done(); i++)
            {
                EngineHost.RunFrames(1);
                System.Threading.Thread.Sleep(5);
            }
            Assert.True(done());
        }

        static Transform Item(Transform panel, int i) { return panel.GetChild(i); }
        static string ButtonText(Transform item) { return item.Find("Button/Text").GetComponent<Text>().text; }
        static bool Active(Transform item, string path) { return item.Find(path).gameObject.activeSelf; }
        /// <summary>
        /// Child 1 of the hotel column is the hall box; its own child 1 is the hall entry with the
        /// download button.
        /// </summary>
        static Transform HallBox(MainPage page) { return page.hotelLeftTrans.GetChild(1); }

        static void Download(Transform item)
        {
            Click(item.Find("Button"));
            // The button shows 进入 only once the zip is downloaded and unpacked, so callers may use
            // the files at once.
            Wait(() => ButtonText(item) == "进入");
        }

        [Fact]
        public void OnlineTheServersCasesArePagedDownloadedHiddenAndShown()
        {
            // besides the store's seven: a case whose scene name leaves the data folder, and one not yet published
            m_Server.Put("vrcases", 20, "{\"id\":20,\"name\":\"坏\",\"vr_name\":\"../x\",\"version\":\"1.0\"}");
            // With the store's seven, the list shows nine entries.
            m_Server.Put("vrcases", 21, "{\"id\":21,\"name\":\"未发布\",\"vr_name\":\"\",\"version\":\"\"}");
            MainPage page = Start(true);
            // nothing downloaded yet: manage mode, the server's cases on two pages
            RectTransform list = page.listPanelTrans;
            Wait(() => list.childCount == 9);
            // The two extra cases are removed from the store now, so later reloads of the list
            // show only the seven.
            File.Delete(Path.Combine(m_Server.Store, "vrcases", "20.json"));
            File.Delete(Path.Combine(m_Server.Store, "vrcases", "21.json"));
            // Entry 7 is the case whose vr_name is "../x". Its click reports 失败 straight away,
            // with no frame run.
            Click(Item(list, 7).Find("Button"));
            Assert.Equal("失败", ButtonText(Item(list, 7)));
            Assert.True(Active(Item(list, 8), "InfoGroup"));
            Assert.Equal("返回", page.transform.Find("Top/Logout/Text").GetComponent<Text>().text);
            Assert.False(page.transform.Find("Top/Manage").gameObject.activeSelf);
            // Nine entries give two page markers.
            Assert.Equal(2, page.pagePanelTrans.childCount);
            Click(page, "Arrow-R");
            Wait(() => MainPage.selectedPage == 2);
            // On page 2 the list panel sits one view width to the left.
            Assert.Equal(-page.listViewTrans.rect.width, list.anchoredPosition.x);   // one page to the left
            Click(page, "Arrow-L");
            Wait(() => MainPage.selectedPage == 1);

            // a case downloads with its progress bar, unzips into Windows/<vr_name> and is marked downloaded
            Transform a = Item(list, 0);
            Assert.Equal("下载", ButtonText(a));
            Click(a.Find("Button"));
            Assert.Equal("下载中", ButtonText(a));
            Assert.True(Active(a, "Slider"));
            Wait(() => ButtonText(a) == "进入");
            Assert.False(Active(a, "Slider"));
            Assert.True(File.Exists(Application.persistentDataPath + "/Windows/case_a/info.txt"));

            // the server has lost a case's scene: its download fails
            string scene = Path.Combine(m_Server.Store, "vr", "case_b");
            // Renaming the folder makes the scene unavailable on the server. The finally block
            // restores it so the other tests can still download case_b.
            Directory.Move(scene, scene + ".gone");
            try
            {
                Click(Item(list, 1).Find("Button"));
                Wait(() => ButtonText(Item(list, 1)) == "失败");
            }
            finally
            {
                Directory.Move(scene + ".gone", scene);
            }

            // hidden in manage mode, the case is left out of the list; shown again, it is back
            Click(a.Find("Hide"));
            Assert.True(Active(a, "Hide/close"));
            Assert.True(Active(a, "CoverMask"));
            Click(page, "Top/Logout");
            Assert.False(MainPage.manageMode);
            Assert.Equal(0, list.childCount);
            // Manage mode lists the server's cases again: seven now that entries 20 and 21 are
            // gone.
            Click(page, "Top/Manage");
            Wait(() => list.childCount == 7);
            a = Item(list, 0);
            Assert.True(Active(a, "Hide/close"));
            Click(a.Find("Hide"));
            Assert.True(Active(a, "Hide/open"));
            Click(page, "Top/Logout");
            // Once case_a is shown again, it is the only downloaded case and the only entry.
            Assert.Equal(1, list.childCount);
            Assert.Equal("花园草坪", Item(list, 0).Find("Title").GetComponent<Text>().text);

            bool full = Screen.fullScreen;
            Click(page, "Top/FullScreen");
            Assert.NotEqual(full, Screen.fullScreen);
            // The label names the state a second click would switch to, so it depends on what full
            // screen was before.
            Assert.Equal(full ? "全屏" : "窗口", page.transform.Find("Top/FullScreen/Text").GetComponent<Text>().text);
            Click(page, "Top/Logout");
            // Outside manage mode the Logout button asks the engine to quit.
            Assert.True(EngineHost.QuitRequested);
        }

        // a tab switch while a case downloads (its server sends half the zip, then the rest) stops the download and drops
        // the half file, so the case downloads whole when asked again
        [Fact]
        public void OnlineADownloadLeftByATabSwitchStopsAndStartsAgain()
        {
            MainPage page = Start(true);
            RectTransform list = page.listPanelTrans;
            Wait(() => list.childCount == 7);
            // Port 0 lets the system choose a free port.
            System.Net.Sockets.TcpListener slow = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            slow.Start();
            System.Threading.ManualResetEvent rest = new System.Threading.ManualResetEvent(false);
            System.Threading.Tasks.Task serve = System.Threading.Tasks.Task.Run(() =>
            {
                while (true)
                {
                    using (System.Net.Sockets.TcpClient client = slow.AcceptTcpClient())
                    using (Stream stream = client.GetStream())
                    {
                        byte[] request = new byte[4096];
                        // Requests that don't ask for a zip, such as list requests, are dropped
                        // and the loop waits for the next client.
                        if (!System.Text.Encoding.ASCII.GetString(request, 0, stream.Read(request, 0, request.Length)).Contains(".zip")) continue;
                        byte[] half = new byte[100000];
                        // The header promises 200000 bytes, but only the first 100000 zero bytes
                        // are sent until rest is set. This keeps the download half done for as
                        // long as the test needs.
                        byte[] head = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 200000\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(half, 0, half.Length);
                        rest.WaitOne();
                        stream.Write(half, 0, half.Length);
                        return;
                    }
                }
            });
            string zip = Application.persistentDataPath + "/case_a.zip";
            try
            {
                // Downloads for the server's host name now go to the slow listener.
                EngineHost.MapHost("diy.meldelix.example", "127.0.0.1:" + ((System.Net.IPEndPoint)slow.LocalEndpoint).Port);
                Click(Item(list, 0).Find("Button"));
                // A slider value above 0 shows bytes have arrived, so the tab switch really
                // interrupts a running download.
                Wait(() => Item(list, 0).Find("Slider").GetComponent<Slider>().value > 0);
                Click(page, "TabGroup/HotelTab");
                rest.Set();
                Assert.True(serve.Wait(10000));
                // The rest of the zip is released before the check. A download that kept running
                // would reach the full 200000 bytes and fail the next Assert, rather than the test
                // passing only because the file had not grown yet.
                Wait(() => !File.Exists(zip) || new FileInfo(zip).Length == 200000);
                Assert.False(File.Exists(zip));
            }
            finally
            {
                rest.Set();
                slow.Stop();
                // The host name points back at the fixture's server so the retry below and later
                // tests reach it.
                EngineHost.MapHost("diy.meldelix.example", "127.0.0.1:" + m_Server.Server.Port);
            }
            Click(page, "TabGroup/CaseTab");
            // Returning to the case tab reloads the seven cases from the server.
            Wait(() => list.childCount == 7);
            Download(Item(list, 0));
            Assert.True(File.Exists(Application.persistentDataPath + "/Windows/case_a/info.txt"));
        }

        [Fact]
        public void OnlineAHotelsHallIsDownloadedBeforeItsCasesAndEntersWithTheHall()
        {
            MainPage page = Start(true);
            Wait(() => page.listPanelTrans.childCount == 7);
            Click(page, "TabGroup/HotelTab");
            // The hotel column shows the hotel entry and the hall box.
            Wait(() => page.hotelLeftTrans.childCount == 2);
            Assert.Equal("锦绣大酒店", page.hotelLeftTrans.GetChild(0).Find("Title").GetComponent<Text>().text);
            Transform hall = HallBox(page).GetChild(1);
            Assert.True(Active(HallBox(page), "Background"));
            Transform cases = page.hotelRightTrans;
            Assert.Equal(2, cases.childCount);
            // The hotel's case buttons stay hidden until its hall is downloaded.
            Assert.False(Active(Item(cases, 0), "Button"));

            // the downloaded hall hides its button and lets its cases be downloaded
            Click(hall.Find("Button"));
            Wait(() => !Active(hall, "Button"));
            Assert.True(Directory.Exists(Application.persistentDataPath + "/Windows/hotel_a"));
            Assert.True(Active(Item(cases, 0), "Button"));
            // Clicking the hall box again keeps the same two cases listed.
            Click(HallBox(page));
            Assert.Equal(2, cases.childCount);
            Download(Item(cases, 0));

            Click(Item(cases, 0).Find("Button"));
            EngineHost.RunFrames(1);
            // Entering a hotel case loads the loader scene and passes both the case's scene name
            // and the hall's name through PlayerPrefs.
            Assert.Equal("c0-loader", SceneManager.GetActiveScene().name);
            Assert.Equal(new[] { "case_h", "hotel_a" }, new[] { PlayerPrefs.GetString("scenename"), PlayerPrefs.GetString("hotelname") });
        }

        [Fact]
        public void OfflineWhatTheOnlineBuildDownloadedIsPagedHiddenAndEntered()
        {
            // An online run first fills the persistent folder: all seven cases, the hall, and the
            // hotel's second case.
            MainPage page = Start(true);
            string persistent = Application.persistentDataPath;
            Wait(() => page.listPanelTrans.childCount == 7);
            for (int i = 0; i < 7; i++) Download(Item(page.listPanelTrans, i));
            Click(page, "TabGroup/HotelTab");
            Wait(() => page.hotelLeftTrans.childCount == 2);
            Click(HallBox(page).GetChild(1).Find("Button"));
            Wait(() => Active(Item(page.hotelRightTrans, 1), "Button"));
            Download(Item(page.hotelRightTrans, 1));

            // on another machine the copied database lists nothing: the device checksum holds
            MainPage.deviceUI = "0A0B0C0D0E0F";
            page = Start(false, persistent);
            Assert.True(MainPage.manageMode);
            Assert.Equal(0, page.listPanelTrans.childCount);
            MainPage.deviceUI = string.Empty;

            page = Start(false, persistent);
            Assert.False(MainPage.manageMode);
            Assert.True(page.transform.Find("Top/OnlineMode").gameObject.activeSelf);
            Transform list = page.listPanelTrans;
            // All seven downloaded cases are listed, spread over two pages, so one page holds six.
            Assert.Equal(7, list.childCount);
            Click(page, "Arrow-R");
            Wait(() => MainPage.selectedPage == 2);
            Click(page, "Arrow-L");
            Wait(() => MainPage.selectedPage == 1);

            Click(page, "TabGroup/HotelTab");
            Assert.Equal(2, page.hotelLeftTrans.childCount);
            Click(HallBox(page));
            // Offline, the hall lists only its downloaded case.
            Assert.Equal(1, page.hotelRightTrans.childCount);
            Assert.Equal("锦绣厅·粉色甜心", Item(page.hotelRightTrans, 0).Find("Title").GetComponent<Text>().text);
            Click(page, "TabGroup/CaseTab");

            Click(page, "Top/Manage");
            Click(Item(list, 6).Find("Hide"));
            Click(page, "Top/Logout");
            Assert.Equal(6, list.childCount);
            // With six cases shown, one page marker is enough.
            Assert.Equal(1, page.pagePanelTrans.childCount);
            Click(page, "Top/Manage");
            Click(Item(list, 6).Find("Hide"));
            Click(page, "Top/Logout");
            Assert.Equal(7, list.childCount);

            // F12 switches full screen; the chosen headset goes to the viewer
            bool full = Screen.fullScreen;
            Input.SetKey(KeyCode.F12, true);
            EngineHost.RunFrames(1);
            Input.SetKey(KeyCode.F12, false);
            Assert.NotEqual(full, Screen.fullScreen);
            // Headset choice 1 is passed on as selectvr and LoadScenes.SelectVR. A plain case has
            // an empty hotelname, and docpath points at the persistent folder as a file URL.
            page.transform.Find("Bottom/Dropdown").GetComponent<Dropdown>().value = 1;
            Click(Item(list, 6).Find("Button"));
            EngineHost.RunFrames(1);
            Assert.Equal("c0-loader", SceneManager.GetActiveScene().name);
            Assert.Equal(new object[] { 1, 1, "case_g", "file:///" + persistent, "", "VRMainPage" },
                new object[] { PlayerPrefs.GetInt("selectvr"), LoadScenes.SelectVR, PlayerPrefs.GetString("scenename"),
                    PlayerPrefs.GetString("docpath"), PlayerPrefs.GetString("hotelname"), SDK.MenuSceneName });
            // The interface data holds all seven cases, hidden or not.
            Assert.Equal(7, MyInterfaceData.getInstance().GetCaseData().Length);
        }

        [Fact]
        public void OfflineAnEmptyListOpensManageModeAndVLoadsTheVrMenu()
        {
            // A new host with nothing downloaded lists no cases, so the launcher opens in manage
            // mode.
            MainPage page = Start(false);
            Assert.True(MainPage.manageMode);
            Assert.Equal(0, page.listPanelTrans.childCount);
            Input.SetKey(KeyCode.V, true);
            EngineHost.RunFrames(1);
            Input.SetKey(KeyCode.V, false);
            // Two more frames let the scene load that V asked for finish.
            EngineHost.RunFrames(2);
            Assert.Equal("VRMainPage", SceneManager.GetActiveScene().name);
        }
    }
}
