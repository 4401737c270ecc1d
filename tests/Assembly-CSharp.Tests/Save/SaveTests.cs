using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Tests.Edit;
using Tests.Library;
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Save
{
    // SAVE-1..SAVE-11 through the editor as the player starts it, against the server stand-in.
    public class SaveTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The fixture shared by every test in this class; its Store folder holds what the server
        /// has been sent, which the tests read back to check saves.
        /// </summary>
        readonly ServerFixture m_Server;

        public SaveTests(ServerFixture server)
        {
            m_Server = server;
            // xUnit builds a new instance for each test, so Begin runs before every test, not once
            // for the class.
            server.Begin();
        }

        /// <summary>
        /// Statics and the hall plan are reset before the scene loads, so the scene's set-up reads
        /// a fresh state. The 120 frames run before the instance is returned.
        /// </summary>
        static WeddingManager Start()
        {
            // a fresh start shows the original things (the static outlives the tests before)
            LeftPanelFuctionManage.classifyType = ClassifyType.ORIGINAL;
            FenvoVan.CloseRegionManager.Instance.ClearAll();     // and no hall plan
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            return WeddingManager.Instance;
        }

        static void Click(Component c)
        {
            // The event goes straight to this object's click handlers. No raycast picks the
            // target, so a panel lying over it does not stop the click.
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        // The library's case (hall 11 with a group, a thing and a light) opened from 开始 > 打开方案: a click on its item
        // downloads it, the next loads it in case editing behind the progress bar.
        static void OpenCase()
        {
            UiHost.MenuEntry("Start", "OpenCase");
            CaseItem caseItem = null;
            // The case list fills over later frames, so this polls for the item with id "1". The
            // lambda assigns caseItem as a side effect, and RunUntil returns false after 2000
            // frames without it.
            Assert.True(EngineHost.RunUntil(() => (caseItem = System.Array.Find(FindUIObject.casePanelManage.GetComponentsInChildren<CaseItem>(), c => c.rDCaseItem.id == "1")) != null, 2000), "no case");
            LibraryUi.Choose(caseItem, caseItem.rDCaseItem);
        }

        static void SyncIphone()
        {
            Click(FindUIObject.topPanelManage.transform.Find("MainMenuShow/SnycIphone"));
        }

        static string Message()
        {
            return FindUIObject.messageTipShow.contentText.text;
        }

        static void WaitSaved()
        {
            // The updating panel hides whether the upload succeeded or was refused, so callers
            // check IsFailed or the message afterwards.
            Assert.True(EngineHost.RunUntil(() => !FindUIObject.updatingTipPanel.gameObject.activeSelf, 3000), "upload did not end");
        }

        static string StoreFile(string store, string url) { return store + "/files/" + url.Substring(url.LastIndexOf('/') + 1); }

        static Vector2 PngSize(string path)
        {
            // The starting 2×2 size does not matter, because LoadImage resizes the texture to the
            // image. It returns false if the bytes are not an image it reads.
            Texture2D tex = new Texture2D(2, 2);
            Assert.True(tex.LoadImage(File.ReadAllBytes(path)));
            return new Vector2(tex.width, tex.height);
        }

        // where the tests drop a placed thing: the middle of the screen
        static readonly Vector2 Drop = new Vector2(960, 540);

        /// <summary>
        /// Find returns null for a path that is not in the hierarchy, so a wrong path fails at the
        /// GetComponent after it.
        /// </summary>
        static Transform Left(string path) { return Object.FindObjectOfType<LeftPanelFuctionManage>().transform.Find(path); }

        static Camera Preview() { return GameObject.Find("RTShowThing").GetComponent<Camera>(); }

        // SAVE-3/4/7/8: a raw thing is saved as a simple thing from the dialog (preview on its own layer, two-level category),
        // behind the progress panel; it lists back in my things with its XML and cover; saved again it keeps its id.
        [Fact]
        public void SavesAThingThenSavesItAgainUnderItsId()
        {
            WeddingManager wm = Start();
            ThingObject thing = EditorUi.Place("水晶吊灯", Drop);
            UiHost.MenuEntry("Source", "SaveThing");
            UpLoadCombinObjectPanel panel = FindUIObject.upLoadCombinObjectPanel;
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("保存为婚礼素材", panel.TopTitleText.text);
            // Save stays disabled until a name is typed.
            Assert.False(panel.saveButton.interactable);
            // While the dialog shows, the thing sits on the preview layer, and it is back on the
            // 3D layer after the save.
            Assert.Equal(MyGlobal.Layer_RTShowThing, thing.gameObject.layer);
            Assert.True(Preview().enabled);
            Assert.Equal("灯光/吊灯", panel.oneMenuDropDown.captionText.text + "/" + panel.secondMenuDropDown.captionText.text);
            // Changing the first menu refills the second, whose caption becomes that menu's first
            // entry.
            panel.oneMenuDropDown.value = 1;
            Assert.Equal("椅子", panel.secondMenuDropDown.captionText.text);
            panel.nameInputField.text = "新吊灯";
            Assert.True(panel.saveButton.interactable);
            Click(panel.saveButton);
            Assert.False(panel.gameObject.activeSelf);
            Assert.True(FindUIObject.updatingTipPanel.gameObject.activeSelf);
            WaitSaved();
            // By the time the panel has closed, the thing is back on the 3D layer.
            Assert.Equal(MyGlobal.Layer_3DThing, thing.gameObject.layer);
            Assert.False(AsyncThingUpload.Instance.IsFailed(), AsyncThingUpload.Instance.GetErrorInfo());
            Assert.False(wm.NeedSaveThing());

            RequestData rd = new RequestData();
            Co.Run(rd.RequestThing(4, 1, true));
            RDThingItem saved = rd.GetThingList().Find(t => t.id == wm.EditThingId);
            Assert.Equal(wm.EditThingId, saved.id);
            Assert.Equal("新吊灯", saved.name);
            Assert.Equal("1", saved.raw_id);
            Assert.Contains("<ThingSimple>", File.ReadAllText(StoreFile(m_Server.Store, saved.xml_file)));
            Assert.Equal(new Vector2(512, 512), PngSize(StoreFile(m_Server.Store, saved.cover)));

            // the saved thing, opened for editing from my things (found by its name, downloaded, then 编辑 on a right click), is saved again under its id
            Left("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").GetComponent<Toggle>().isOn = true;
            Left("ViewPort/ThingMangePanel/ThingManage/MyThing").GetComponent<Toggle>().isOn = true;
            Left("ViewPort/ThingMangePanel/SearchAndFilter/Search/InputField").GetComponent<InputField>().text = "新吊灯";
            LibraryUi.Click(Left("ViewPort/ThingMangePanel/SearchAndFilter/Search/SearchButton"));
            Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingWait.gameObject.activeSelf, 2000));
            ShowImageItem item = System.Array.Find(Left("ViewPort/MenuAndImagePanel/ShowImagePanel/Viewport/Content").GetComponentsInChildren<ShowImageItem>(), i => i.thingItem.id == saved.id);
            LibraryUi.Click(item);
            // The right-click menu is used only once the thing has downloaded.
            Assert.True(EngineHost.RunUntil(() => item.thingItem.downstate == RDThingState.HasDown, 2000));
            EditorUi.Click(UiHost.Centre(item), 1);
            LibraryUi.Click(FindUIObject.mouseRightMenu.transform.Find("EditorThing").GetComponent<Button>());
            UiHost.MenuEntry("Source", "SaveThing");
            // A thing that already has an id gets the re-save title.
            Assert.Equal("保存婚礼素材", panel.TopTitleText.text);
            Assert.Equal("新吊灯", panel.nameInputField.text);
            // The category chosen at the first save comes back, not the default.
            Assert.Equal("桌椅/椅子", panel.oneMenuDropDown.captionText.text + "/" + panel.secondMenuDropDown.captionText.text);
            panel.nameInputField.text = "改名吊灯";
            Click(panel.saveButton);
            WaitSaved();
            // The same id shows the second save updated the thing rather than adding one.
            Assert.Equal(saved.id, wm.EditThingId);
            Assert.Contains("改名吊灯", File.ReadAllText(m_Server.Store + "/things/" + saved.id + ".json"));
        }

        // SAVE-4: two library things in the thing area are saved as a group of both.
        [Fact]
        public void SavesPlacedThingsAsAGroup()
        {
            WeddingManager wm = Start();
            Left("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").GetComponent<Toggle>().isOn = true;
            EditorUi.Place("水晶吊灯", Drop);
            EditorUi.Place("白色宴会椅", Drop);
            // Two placed things are enough to allow saving a group.
            Assert.True(wm.CanSaveThing());
            UiHost.MenuEntry("Source", "SaveThing");
            UpLoadCombinObjectPanel panel = FindUIObject.upLoadCombinObjectPanel;
            panel.nameInputField.text = "灯椅组合";
            Click(panel.saveButton);
            WaitSaved();
            Assert.False(AsyncThingUpload.Instance.IsFailed(), AsyncThingUpload.Instance.GetErrorInfo());
            // A group is written under groups/, not things/.
            string json = File.ReadAllText(m_Server.Store + "/groups/" + wm.EditThingId + ".json");
            Assert.Contains("灯椅组合", json);
            RequestData rd = new RequestData();
            Co.Run(rd.RequestThing(0, 1, true));
            RDThingItem group = rd.GetThingList().Find(t => t.id == wm.EditThingId);
            Assert.Equal(RDThingType.ThingGroup, group.type);
            // The order of the keys is part of the check.
            Assert.Equal(new[] { "1", "2" }, new List<string>(group.assetList.Keys).ToArray());
        }

        // SAVE-1/2: a case with a thing is saved from the dialog (name, description, category, cover from the main camera's
        // view), lists back with its hall and thing; save-as makes a second case and leaves the first.
        [Fact]
        public void SavesACaseThenSavesItAs()
        {
            WeddingManager wm = Start();
            OpenCase();
            FindUIObject.topMiddlePanelManage.stageToggle.isOn = true;
            EditorUi.Place("白色宴会椅", Drop);
            Assert.True(wm.NeedSaveCase());
            // Kept before the dialog opens: Camera.main finds only enabled cameras, and the dialog
            // disables this one.
            Camera main = Camera.main;
            UiHost.MenuEntry("Start", "SaveCase");
            CaseSaveUpLoading panel = FindUIObject.caseSaveUpLoading;
            Assert.Equal("保存设计", panel.topTitleText.text);
            Assert.False(main.enabled);
            Assert.Equal("白色浪漫", panel.nameInputField.text);
            Assert.Equal("示例方案", panel.describeField.text);
            // An empty name disables saving.
            panel.nameInputField.text = string.Empty;
            Assert.False(panel.saveButton.interactable);
            panel.nameInputField.text = "新方案";
            // The spaces are trimmed on save, and the stored description is "说明".
            panel.describeField.text = "  说明 ";
            panel.styleDropDown.value = 1;
            Click(panel.saveButton);
            // The camera is back on as soon as save is clicked, before the upload ends.
            Assert.True(main.enabled);
            WaitSaved();
            Assert.False(AsyncThingUpload.Instance.IsFailed(), AsyncThingUpload.Instance.GetErrorInfo());
            Assert.False(wm.IsNewCase);
            Assert.False(wm.NeedSaveCase());

            RequestData rd = new RequestData();
            Co.Run(rd.RequestCase(2, 1, true));
            // This listing holds exactly the one saved case.
            RDCaseItem saved = Assert.Single(rd.GetCaseList());
            Assert.Equal(wm.EditCaseItem.id, saved.id);
            Assert.Equal("说明", saved.description);
            Co.Run(rd.RequestCaseInfo(saved));
            Assert.Equal(new[] { "3", "1", "2" }, new List<string>(saved.thingList.Keys).ToArray());
            string xml = File.ReadAllText(StoreFile(m_Server.Store, saved.xml_file));
            Assert.Contains("<Hall id=\"11\"", xml);
            Assert.Contains("<T_2 name=\"白色宴会椅\"", xml);
            Assert.Contains("<CL name=\"cookie\" />", xml);
            Assert.Equal(new Vector2(640, 360), PngSize(StoreFile(m_Server.Store, saved.cover)));

            UiHost.MenuEntry("Start", "SaveNewCase");
            Assert.Equal("另存设计", panel.topTitleText.text);
            // Save-as starts from an empty name, so its button stays off until one is typed.
            Assert.Equal(string.Empty, panel.nameInputField.text);
            panel.nameInputField.text = "另一方案";
            Click(panel.saveButton);
            WaitSaved();
            // A new id, and the first case stays listed beside it.
            Assert.NotEqual(saved.id, wm.EditCaseItem.id);
            Co.Run(rd.RequestCase(0, 1, true));
            Assert.Equal(2, rd.GetCaseList().Count);
        }

        // SAVE-5/6: a new layout with a tracing image is saved from the dialog (cover shot from the screen with the
        // top bar hidden); it lists back with its hotel, XML, cover and painting.
        [Fact]
        public void SavesAHallLayoutWithItsPaintingAndCover()
        {
            WeddingManager wm = Start();
            Tests.Plan.PlanSwitchTests.DrawHall();
            Assert.True(wm.IsHallLayoutMode);
            // the tracing image as the import button leaves it after its file dialog (a Windows dialog)
            File.WriteAllBytes(AsyncThingUpload.Instance.TempHall2DPaintingFilePath(), new Texture2D(8, 8).EncodeToPNG());
            AsyncThingUpload.Instance.importPaintingFile = true;

            UiHost.MenuEntry("Start", "SaveCase");
            Save2DHall panel = FindUIObject.save2DHall;
            // The panel shows only after the cover shot, so it is awaited. The top bar is visible
            // again by then.
            Assert.True(EngineHost.RunUntil(() => panel.backGround.activeSelf, 60));
            Assert.True(FindUIObject.topPanelManage.gameObject.activeSelf);
            Assert.Equal("保存户型", panel.topTitleText.text);
            Assert.False(panel.saveButton.interactable);
            panel.hotelNameField.text = "新酒店";
            panel.hallNameField.text = "二号厅";
            Assert.True(panel.saveButton.interactable);
            Click(panel.saveButton);
            WaitSaved();
            Assert.False(AsyncThingUpload.Instance.IsFailed(), AsyncThingUpload.Instance.GetErrorInfo());
            Assert.False(wm.IsNewHall);

            RequestData rd = new RequestData();
            Co.Run(rd.RequestHallLayout(1));
            RDHallItem hall = rd.GetHallList().Find(h => h.name == "二号厅");
            Assert.Equal("新酒店", hall.hotel_name);
            // The cover is the full 1920×1080 screen, and the painting keeps the 8×8 written
            // above.
            Assert.Equal(new Vector2(1920, 1080), PngSize(StoreFile(m_Server.Store, hall.cover)));
            Assert.Equal(new Vector2(8, 8), PngSize(StoreFile(m_Server.Store, hall.painting_file)));
            Assert.Contains("<WeddingHall>", File.ReadAllText(StoreFile(m_Server.Store, hall.asset_file)));
        }

        // SAVE-10: "sync to phone" on a case saved from the editor shows its QR code, and sends it to an 11-digit phone;
        // a new case must be saved first.
        [Fact]
        public void SharesASavedCaseToAPhone()
        {
            WeddingManager wm = Start();
            LibraryUi.NewCase();
            SyncIphone();
            // A new, unsaved case is refused with a message and opens no share panel.
            Assert.Equal("需要先保存，才能同步到手机", Message());

            OpenCase();
            FindUIObject.topMiddlePanelManage.stageToggle.isOn = true;
            EditorUi.Place("白色宴会椅", Drop);
            UiHost.MenuEntry("Start", "SaveNewCase");
            FindUIObject.caseSaveUpLoading.nameInputField.text = "新方案";
            Click(FindUIObject.caseSaveUpLoading.saveButton);
            WaitSaved();
            // Save-as gives an id other than the library case's "1", so the code and the phone are
            // for the new case.
            Assert.NotEqual("1", wm.EditCaseItem.id);
            SyncIphone();
            ShareFuctionManage share = FindUIObject.shareFuctionManage;
            Assert.True(share.gameObject.activeSelf);
            Assert.Equal("新方案", share.caseNameText.text);
            // the server makes the code on the request: real time between frames
            Assert.True(EngineHost.RunUntil(() => { System.Threading.Thread.Sleep(2); return share.qRCodeImage.sprite != null; }, 1000), "no QR code");
            // a QR code: light margin, dark finder patterns in the corners (8 pixels a module, 4 modules of margin)
            Texture2D code = share.qRCodeImage.sprite.texture;
            // The pixel (4, 4) lies inside the 4 × 8 = 32 px light margin.
            Assert.True(code.width == code.height && code.GetPixel(4, 4).r > 0.5f, code.width + "x" + code.height);
            // Pixel 36 is 4 px into a finder pattern. height - 37 is the same pixel counted from
            // the other edge, since rows run 0 to height - 1.
            Assert.True(code.GetPixel(36, 36).r < 0.5f && code.GetPixel(36, code.height - 37).r < 0.5f);
            // Seven digits keep send disabled, and only eleven enable it.
            share.inputField.text = "1391234";
            Assert.False(share.sendBut.interactable);
            share.inputField.text = "13912345678";
            Assert.True(share.sendBut.interactable);
            Click(share.sendBut);
            Assert.True(EngineHost.RunUntil(() => !share.gameObject.activeSelf, 600));
            Assert.Contains("13912345678", File.ReadAllText(m_Server.Store + "/cases/" + wm.EditCaseItem.id + ".json"));
        }

        // SAVE-8/11: a refused save (a case with no things) shows the reason; a save that never ends (an upload service
        // that takes the request and never answers) times out after 60 s, says so and reports the exception with the output log.
        [Fact]
        public void RefusedAndStalledSavesAreReported()
        {
            WeddingManager wm = Start();
            LibraryUi.NewCase();
            CaseSaveUpLoading panel = FindUIObject.caseSaveUpLoading;
            UiHost.MenuEntry("Start", "SaveCase");
            panel.nameInputField.text = "空方案";
            Click(panel.saveButton);
            // WaitSaved also returns on a refusal, and the message is read after it.
            WaitSaved();
            Assert.True(FindUIObject.messageTipShow.gameObject.activeSelf);
            Assert.Equal("请增加素材到婚礼方案", Message());
            Assert.True(wm.IsNewCase);

            // Written before the failing save, so the exception report has this log to send.
            File.WriteAllText(Application.persistentDataPath + "/output_log.txt", "NullReferenceException");
            FindUIObject.topMiddlePanelManage.stageToggle.isOn = true;
            EditorUi.Place("白色宴会椅", Drop);
            // an upload service that takes the cover's request and never answers
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            EngineHost.MapHost("upload.qiniup.com", "127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
            UiHost.MenuEntry("Start", "SaveCase");
            Click(panel.saveButton);
            // Ten frames let the cover's request connect to the silent port. The remap below
            // affects only later requests.
            EngineHost.RunFrames(10);
            // the exception report's uploads find the service again
            EngineHost.MapHost("upload.qiniup.com", "127.0.0.1:" + m_Server.Server.Port);
            // At 60 frames a second, 10 + 59 × 60 = 3550 frames is still under the 60 s (3600
            // frames) timeout.
            EngineHost.RunFrames(59 * 60);
            Assert.True(FindUIObject.updatingTipPanel.gameObject.activeSelf);
            // Another 120 frames, 3670 in all, passes the timeout.
            EngineHost.RunFrames(2 * 60);
            Assert.False(FindUIObject.updatingTipPanel.gameObject.activeSelf);
            Assert.Equal("请求超时，保存失败", Message());
            // The report is sent after the message, so it is awaited.
            Assert.True(EngineHost.RunUntil(() => File.Exists(m_Server.Store + "/log/exception.log"), 600));
            Assert.Contains("version=" + MyGlobal.APP_Version, File.ReadAllText(m_Server.Store + "/log/exception.log"));
            silent.Stop();
        }

        // A guest (the editor started with no user): his case save is refused at the upload of its files with the client's
        // own message and writes no case; his star on a library thing is refused; My cases lists none, not even an ownerless case.
        [Fact]
        public void AGuestsSaveAndFavouriteAreRefusedAndHisCasesAreNone()
        {
            // no sign-in (the statics outlive the tests before)
            MySettings.SetUser(string.Empty, false);
            MySettings.token = MySettings.uptoken = string.Empty;
            // An ownerless case with id 2 is made from case 1. The Replace calls match the exact
            // JSON text, and if the format differs they change nothing.
            m_Server.Put("cases", 2, File.ReadAllText(m_Server.Store + "/cases/1.json").Replace("\"id\": 1,", "\"id\": 2,").Replace("\"demo\"", "\"\""));
            WeddingManager wm = Start();
            LibraryUi.NewCase();
            FindUIObject.topMiddlePanelManage.stageToggle.isOn = true;
            EditorUi.Place("白色宴会椅", Drop);
            UiHost.MenuEntry("Start", "SaveCase");
            FindUIObject.caseSaveUpLoading.nameInputField.text = "客人方案";
            Click(FindUIObject.caseSaveUpLoading.saveButton);
            WaitSaved();
            Assert.Equal("网络错误", Message());
            Assert.True(wm.IsNewCase);
            // Only case 1 and the ownerless copy are there, so the guest's save wrote nothing.
            Assert.Equal(2, Directory.GetFiles(m_Server.Store + "/cases").Length);

            ShowImageItem item = Left("ViewPort/MenuAndImagePanel/ShowImagePanel/Viewport/Content").GetComponentInChildren<ShowImageItem>();
            LibraryUi.Click(item.transform.Find("ShowImage/CollectButton"));
            Assert.True(EngineHost.RunUntil(() => FindUIObject.topPanelManage.bubbleTipShow.showText.text == "请先登录", 600));
            Assert.False(item.thingItem.is_favorite);
            // The refused star creates no favourites folder on the server.
            Assert.False(Directory.Exists(m_Server.Store + "/favourites"));
            // the refused star takes the next click: the server refuses it again
            int refusals = 0;
            Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Warning && text.Contains("请先登录")) refusals++; };
            // The handler is removed after use, because logMessageReceived is static and would
            // outlive the test.
            Application.logMessageReceived += onLog;
            LibraryUi.Click(item.transform.Find("ShowImage/CollectButton"));
            Assert.True(EngineHost.RunUntil(() => refusals == 1, 600));
            Application.logMessageReceived -= onLog;

            UiHost.MenuEntry("Start", "OpenCase");
            FindUIObject.casePanelManage.transform.Find("BackGround/TopShowArea/MyCase").GetComponent<Toggle>().isOn = true;
            // Two frames let the toggle's listing start. Before that the loading panel is hidden
            // anyway, and the wait would pass at once.
            EngineHost.RunFrames(2);
            Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingWait.gameObject.activeSelf, 2000));
            Assert.Empty(FindUIObject.casePanelManage.GetComponentsInChildren<CaseItem>());
        }
    }
}
