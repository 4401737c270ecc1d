using System.IO;
using FenvoVan;
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Library.LibraryUi;

namespace Tests.Library
{
    // In the editor as the player starts it: LIB-7 the chosen case or hall loaded behind the progress bar (LoadingProgress)
    // by ShowHallManage.loadHallType; SAVE-9 asking to save unsaved work before a new case or quitting;
    // UI-6 the loading spinner (LoadingWait) and its 60 s timeout.
    public class LoadingTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;

        public LoadingTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
        }

        /// <summary>
        /// Resets the static state a new run would start with, loads the main scene and returns the
        /// WeddingManager singleton; false signs in as the planner.
        /// </summary>
        static WeddingManager Start(bool editor)
        {
            // the fixture signed in the store's editor; its planner may not edit things
            if (!editor) Assert.True(Player.SignIn("editor", "planner", "planner"));
            // a new run of the program: no hall plan left by an earlier test, the library on its first tab
            CloseRegionManager.Instance.ClearAll();
            // classifyType is static and survives a scene load, so a test that switched tabs would
            // leave the next one on another library.
            LeftPanelFuctionManage.classifyType = ClassifyType.ORIGINAL;
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            return WeddingManager.Instance;
        }

        // CaseAndHall, then ChangeHall and OnlyCase from the menu.
        [Fact]
        public void ACaseThenAnotherHallThenAnotherCaseLoadBehindTheProgressBar()
        {
            // Hall 12 gives ChangeHall a second hall to pick.
            m_Server.Put("halls", 12, "{\"id\":12,\"name\":\"第二宴会厅\",\"cover\":\"files/cover.png\",\"asset_file\":\"files/Fg8pIJlqDw_qK-knOoDhW4z7uhXt.unity3d\",\"asset_lmd\":\"files/FjNXgf2LoZuuTOQSAQCAs_cZ-NZz.unity3d\"}");
            // Case 2 is case 1's JSON with a new id and name; the Replace needs the file's exact
            // "\"id\": 1," spacing, or both cases keep id 1.
            m_Server.Put("cases", 2, File.ReadAllText(m_Server.Store + "/cases/1.json").Replace("\"id\": 1,", "\"id\": 2,").Replace("白色浪漫", "第二方案"));
            WeddingManager wm = Start(false);
            CaseItem caseItem = FindUIObject.casePanelManage.GetComponentInChildren<CaseItem>();
            // Picks case 1 by id; the first item is kept only when no item has that id.
            foreach (CaseItem one in FindUIObject.casePanelManage.GetComponentsInChildren<CaseItem>()) if (one.rDCaseItem.id == "1") caseItem = one;
            Choose(caseItem, caseItem.rDCaseItem);
            Assert.Equal("白色浪漫", wm.EditCaseName);
            Assert.False(wm.IsNewCase);
            Assert.False(FindUIObject.casePanelManage.transform.Find("BackGround").gameObject.activeSelf);

            UiHost.MenuEntry("Manage", "ChangeHall");
            Assert.True(EngineHost.RunUntil(() => FindUIObject.showHallManage.GetComponentsInChildren<ShowHallItem>().Length > 1, 2000), "no halls");
            ShowHallItem hall = null;
            foreach (ShowHallItem one in FindUIObject.showHallManage.GetComponentsInChildren<ShowHallItem>()) if (one.rDHallItem.id == "12") hall = one;
            Choose(hall, hall.rDHallItem);
            Assert.Equal("第二宴会厅", wm.EditHallName);
            // Changing the hall keeps the loaded case.
            Assert.Equal("白色浪漫", wm.EditCaseName);
            Assert.False(FindUIObject.showHallManage.gameObject.activeSelf);

            UiHost.MenuEntry("Manage", "ChangeCase");
            // ChangeCase sets OnlyCase before any case is picked.
            Assert.Equal(LoadHallType.OnlyCase, ShowHallManage.loadHallType);
            Assert.True(EngineHost.RunUntil(() => FindUIObject.casePanelManage.GetComponentsInChildren<CaseItem>().Length > 1, 2000), "no cases");
            foreach (CaseItem one in FindUIObject.casePanelManage.GetComponentsInChildren<CaseItem>()) if (one.rDCaseItem.id == "2") caseItem = one;
            Choose(caseItem, caseItem.rDCaseItem);
            Assert.Equal("第二方案", wm.EditCaseName);
            // OnlyCase keeps the hall loaded before it.
            Assert.Equal("第二宴会厅", wm.EditHallName);
        }

        // SAVE-9 then LIB-7 (CreatEmptyHall): a new case asks to save the unsaved thing; "no" opens the hall library,
        // and the chosen hall loads into a new case behind the progress bar.
        [Fact]
        public void ANewCaseAsksToSaveThenLoadsTheChosenHall()
        {
            WeddingManager wm = Start(true);
            Tests.Edit.EditorUi.Place("水晶吊灯", new Vector2(960, 500));
            // Placing alone does not mark the thing edited; SetEdited is called as a move would
            // call it.
            wm.SetEdited();     // as moving it does
            Assert.True(wm.NeedSaveThing());
            UiHost.MenuEntry("Start", "CreateCase");
            Assert.Equal("当前原始素材未保存，是否保存", FindUIObject.messageTipShow.contentText.text);
            // The right button is "no" here.
            FindUIObject.messageTipShow.rightButton.onClick.Invoke();
            // Declining opens the hall library in CreatEmptyHall mode.
            Assert.Equal(LoadHallType.CreatEmptyHall, ShowHallManage.loadHallType);
            Assert.True(EngineHost.RunUntil(() => FindUIObject.showHallManage.GetComponentInChildren<ShowHallItem>() != null, 2000), "no halls");
            ShowHallItem hall = FindUIObject.showHallManage.GetComponentInChildren<ShowHallItem>();
            Choose(hall, hall.rDHallItem);
            // CreatEmptyHall gives a new case named after the chosen hall.
            Assert.True(wm.IsNewCase);
            Assert.Equal(hall.rDHallItem.name, wm.EditHallName);
            Assert.False(FindUIObject.showHallManage.gameObject.activeSelf);
        }
    
        // SAVE-9: quitting with an unsaved case asks to save it; "no" asks to quit, and "yes" to that quits.
        [Fact]
        public void QuitAsksToSaveTheUnsavedCaseThenQuits()
        {
            WeddingManager wm = Start(true);
            NewCase();
            // With the stage tab on, the thing placed next makes the case unsaved rather than the
            // original thing.
            Click(FindUIObject.topMiddlePanelManage.stageToggle);
            Tests.Edit.EditorUi.Place("水晶吊灯", new Vector2(960, 500));
            Assert.True(wm.NeedSaveCase());
            UiHost.MenuEntry("Start", "Quit");
            Assert.Equal("当前婚礼方案未保存，是否保存", FindUIObject.messageTipShow.contentText.text);
            FindUIObject.messageTipShow.rightButton.onClick.Invoke();
            Assert.Equal("确定退出客户端", FindUIObject.messageTipShow.contentText.text);
            // Nothing quits before the second dialog is answered.
            Assert.False(EngineHost.QuitRequested);
            // The left button is "yes" to quitting.
            FindUIObject.messageTipShow.leftButton.onClick.Invoke();
            Assert.True(EngineHost.QuitRequested);
        }

        // UI-6: the spinner turns its middle image while the library's request is out (the left one has no caller); left
        // showing for 60 s (the server holds its answers) it hides, says so in a one-button dialog and reports the
        // exception log.
        [Fact]
        public void TheSpinnerTurnsAndTimesOutAfterAMinute()
        {
            Start(true);
            LoadingWait wait = FindUIObject.loadingWait;
            Transform middle = wait.transform.Find("RotateImage"), left = wait.transform.Find("Node/RotateImage_Left");
            // Port 0 takes a free port; the listener never accepts or answers, so the library's
            // request stays out.
            System.Net.Sockets.TcpListener hold = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            hold.Start();
            // Sends the service host to the silent listener.
            EngineHost.MapHost("diy.meldelix.example", "127.0.0.1:" + ((System.Net.IPEndPoint)hold.LocalEndpoint).Port);
            // A log holding an exception, so the timeout has something to report.
            File.WriteAllText(Application.persistentDataPath + "/output_log.txt", "NullReferenceException");
            // Switching to Source sends the library request that shows the spinner.
            Object.FindObjectOfType<LeftPanelFuctionManage>().transform.Find("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            // 59 × 60 frames is 59 s at 60 frames a second: just short of the 60 s timeout, so the
            // spinner is still up.
            EngineHost.RunFrames(59 * 60);
            Assert.True(wait.gameObject.activeSelf && middle.gameObject.activeSelf && !left.gameObject.activeSelf);
            Assert.NotEqual(Quaternion.identity, middle.localRotation);
            // The host points back at the server before the timeout, so the exception log reaches
            // it.
            EngineHost.MapHost("diy.meldelix.example", "127.0.0.1:" + m_Server.Server.Port);
            // Two more seconds take the wait past 60 s.
            EngineHost.RunFrames(2 * 60);
            // Stopped only after the timeout has fired, so until then the request was held, not
            // refused.
            hold.Stop();
            Assert.False(wait.gameObject.activeSelf);
            Assert.Equal("请求超时，加载失败", FindUIObject.messageTipShow.contentText.text);
            // The left button at the centre with the right one hidden is the one-button layout.
            Assert.Equal(Vector2.zero, FindUIObject.messageTipShow.leftButton.GetComponent<RectTransform>().anchoredPosition);
            Assert.False(FindUIObject.messageTipShow.rightButton.gameObject.activeSelf);
            Assert.True(EngineHost.RunUntil(() => File.Exists(m_Server.Store + "/log/exception.log"), 600));
        }
    }
}
