using System.IO;
using FenvoVan;
using Tests.Online;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Thing
{
    // THING-9/10/11 in the editor as the player starts it: library thumbnails and the Tool tab's light items place
    // things in the working area; then the T_<id> lines of a case (CASE-3) load the case's library things.
    public class PlaceThingTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        WeddingManager m_Wm;
        Transform m_Left;

        public PlaceThingTests(ServerFixture server)
        {
            m_Server = server;
            // xUnit makes a new instance per test, so the store starts afresh for each.
            server.Begin();
        }

        // The editor as the player starts it, for an editor (thing editing) or anyone else (the case library).
        void Start(bool editor = true)
        {
            // the fixture signed in the store's editor; its planner may not edit things
            if (!editor) Assert.True(Player.SignIn("editor", "planner", "planner"));
            // classifyType is static and may be left changed by an earlier test.
            LeftPanelFuctionManage.classifyType = ClassifyType.ORIGINAL;
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            // A hundred and twenty frames let the main scene start before WeddingManager.Instance
            // is read.
            EngineHost.RunFrames(120);
            m_Wm = WeddingManager.Instance;
            m_Left = Object.FindObjectOfType<LeftPanelFuctionManage>().transform;
        }

        static void Click(Component c)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            // The click carries the item's screen centre for handlers that use the position.
            data.position = Tests.Ui.UiHost.Centre(c);
            ExecuteEvents.Execute(c.gameObject, data, ExecuteEvents.pointerClickHandler);
        }

        // The thumbnail of the list's first thing, downloaded (THING-8) on the Source or the Original tab.
        ShowImageItem Downloaded(bool source)
        {
            if (source)
            {
                m_Left.Find("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").GetComponent<Toggle>().isOn = true;
                EngineHost.RunFrames(2);
                // The loading indicator hides once the Source list has arrived.
                Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingWait.gameObject.activeSelf, 2000));
            }
            ShowImageItem item = m_Left.Find("ViewPort/MenuAndImagePanel/ShowImagePanel/Viewport/Content").GetChild(0).GetComponent<ShowImageItem>();
            Click(item);
            // Placing needs the bundle, so the thing must be fully downloaded first.
            Assert.True(EngineHost.RunUntil(() => item.thingItem.downstate == RDThingState.HasDown, 2000));
            EngineHost.RunFrames(2);
            return item;
        }

        // 开始 > 新建方案 opens the hall library (the server's halls, or My halls with their layouts).
        internal static ShowHallManage HallLibrary(bool myHalls)
        {
            Tests.Ui.UiHost.MenuEntry("Start", "CreateCase");
            ShowHallManage halls = FindUIObject.showHallManage;
            // Once for the server's halls; a second pass switches to My halls and waits for its
            // list as well.
            for (int i = 0; i < (myHalls ? 2 : 1); i++)
            {
                if (i == 1) halls.transform.Find("BackGround/TopArea/MyHall").GetComponent<Toggle>().isOn = true;
                EngineHost.RunFrames(2);
                Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingWait.gameObject.activeSelf, 2000));
            }
            return halls;
        }

        // A new case in the library's first hall: a click downloads it (unless it is there), the next loads it
        // (LoadingProgress); case editing opens on the hall area.
        void NewCase(bool myHalls)
        {
            ShowHallManage halls = HallLibrary(myHalls);
            ShowHallItem item = null;
            // The first hall must be a layout hall exactly when myHalls is set.
            Assert.True(EngineHost.RunUntil(() => (item = halls.GetComponentInChildren<ShowHallItem>()) != null && item.rDHallItem.is_layout == myHalls, 2000), "no hall");
            Text mask = item.transform.Find("ShowImage/MaskImage/Text").GetComponent<Text>();
            Click(item);
            // A hall already downloaded starts loading at once; otherwise the mask reports the
            // download done.
            Assert.True(EngineHost.RunUntil(() => FindUIObject.loadingProgress.gameObject.activeSelf || mask.text == "下载完成，点击应用", 2000), "not downloaded");
            // A second click is needed only when the first click downloaded.
            if (!FindUIObject.loadingProgress.gameObject.activeSelf) Click(item);
            // Waiting for the progress to show and then hide keeps a load that never started from
            // passing as finished.
            Assert.True(EngineHost.RunUntil(() => FindUIObject.loadingProgress.gameObject.activeSelf, 2000), "not loading");
            Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingProgress.gameObject.activeSelf, 3000), "not loaded");
            Assert.False(m_Wm.IsEditThingMode);
            Assert.Equal(WeddingAreaType.Hall, m_Wm.WorkingArea.AreaType);
        }

        // My hall's layout: a 10 x 6 m room with a stage at (5 m, 5 m).
        void WritePlan()
        {
            CloseRegionManager plan = CloseRegionManager.Instance;
            plan.ClearAll();
            // Coordinates are in millimetres: 10000 by 6000 is the 10 x 6 m room, and 5000, 5000
            // puts the stage at (5 m, 5 m).
            plan.StartLine(0, 0, 10000, 0);
            plan.StartLine(10000, 0, 10000, 6000);
            plan.StartLine(10000, 6000, 0, 6000);
            plan.StartLine(0, 6000, 0, 0);
            plan.AddThingAnchor(CRThingType.Stage, 5000, 5000, 0, Vector2.one, 2000, false, false);
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            System.Xml.XmlElement root = doc.CreateElement("WeddingHall");
            doc.AppendChild(root);
            plan.SaveToXml(doc, root);
            doc.Save(Path.Combine(m_Server.Store, "files", "house_1.xml"));
            // Cleared after saving, so the hall's plan later comes from the file and not from what
            // this step left.
            plan.ClearAll();
        }

        static string Tip() { return FindUIObject.topPanelManage.bubbleTipShow.showText.text; }

        static void Placed(ThingObject to, string name)
        {
            Assert.Equal(name, to.Name);
            Assert.NotNull(to.GetComponent<SceneObjectRecordUIItem>().objectListItem);
            Assert.Equal(ObjectState.Landing, to.GetComponent<SceneObjectRecordUIItem>().objectState);
            // PickUping means the placed thing follows the mouse.
            Assert.Equal(PickUPType.PickUping, SelectThing.pickUPType);
            Assert.Contains(to.transform, SelectThing.GetCurrSelectList());
        }

        // THING-9 in thing editing: an original thing is loaded from its bundle 2 m in front of the camera, gets its
        // row, is selected and follows the mouse; another original replaces it, and once edited the editor asks to save first.
        [Fact]
        public void AnOriginalThingIsPlacedInFrontOfTheCameraAndReplacedByTheNext()
        {
            Start();
            ShowImageItem item = Downloaded(false);
            Transform cam = Camera.main.transform;
            Click(item);
            WeddingArea things = m_Wm.GetArea(WeddingAreaType.Thing);
            ThingObject first = things.ThingList[0];
            // Vector3 == compares within a small tolerance, so float rounding in the camera's
            // position does not fail the check.
            Assert.True(cam.position + cam.forward * 2f == first.transform.position);
            Placed(first, "水晶吊灯");
            Assert.Equal(ThingObjectType.ThingRaw, first.ObjectType);
            Assert.Equal("1", first.ThingId);

            EngineHost.RunFrames(1);
            Click(item);
            // Destroy takes effect at the end of a frame, after which Unity's == null is true for
            // the replaced thing.
            EngineHost.RunFrames(1);
            Assert.True(first == null);
            Assert.Single(things.ThingList);

            // With the thing edited, the next original asks to save and replaces nothing.
            m_Wm.SetEdited();
            Click(item);
            Assert.True(FindUIObject.messageTipShow.gameObject.activeSelf);
            Assert.Equal("当前原始素材未保存，是否保存", FindUIObject.messageTipShow.contentText.text);
            Assert.Single(things.ThingList);
        }

        // THING-9 in a new case: refused in the Hall area; in another area (the top bar's toggle) the library thing (its raw
        // bundle and its XML) is placed there and the case is marked edited.
        [Fact]
        public void ACaseAreaTakesALibraryThingButTheHallRefusesIt()
        {
            Start();
            NewCase(false);
            ShowImageItem item = Downloaded(true);
            Click(item);
            Assert.Equal("宴会厅中不能摆放婚礼素材和灯光，请到婚礼方案区域摆放", Tip());
            Assert.Empty(m_Wm.GetArea(WeddingAreaType.Hall).ThingList);
            // A refused placement leaves the case unedited.
            Assert.False(m_Wm.NeedSaveCase());

            FindUIObject.topMiddlePanelManage.stageToggle.isOn = true;
            Click(item);
            ThingObject to = m_Wm.GetArea(WeddingAreaType.Stage).ThingList[0];
            Placed(to, "水晶吊灯");
            Assert.Equal(ThingObjectType.Thing, to.ObjectType);
            // In a case the thing has type Thing and keeps the library id as ThingRawId; the
            // editor loads it as ThingRaw under ThingId.
            Assert.Equal("1", to.ThingRawId);
            Assert.True(m_Wm.NeedSaveCase());
        }

        // THING-10: a right click on a library thing offers "编辑", which opens it alone for editing under its id.
        [Fact]
        public void RightClickEditOpensTheThingForEditing()
        {
            Start();
            ShowImageItem item = Downloaded(true);
            // IsNewThing holds until a library thing is opened for editing.
            Assert.True(m_Wm.IsNewThing);
            Tests.Edit.EditorUi.Click(Tests.Ui.UiHost.Centre(item), 1);             // the mouse's right button
            Transform menu = FindUIObject.mouseRightMenu.transform;
            Assert.True(menu.gameObject.activeSelf);
            Assert.Equal("编辑", menu.Find("EditorThing/Text").GetComponent<Text>().text);
            Tests.Edit.EditorUi.Click(Tests.Ui.UiHost.Centre(menu.Find("EditorThing")));
            ThingObject to = m_Wm.GetArea(WeddingAreaType.Thing).ThingList[0];
            Placed(to, "水晶吊灯");
            Assert.Same(to, LeftPanelFuctionManage.rightEditorThingObj);
            Assert.False(m_Wm.IsNewThing);
            Assert.False(menu.gameObject.activeSelf);
        }

        // THING-11: in a new case in a layout hall (which has the Decorate area), the Tool tab's lights are refused in the
        // Hall and Decorate areas; elsewhere a light is created 2 m in front of the camera in the working area, with its
        // gizmo and row, and the case is marked edited.
        [Fact]
        public void ToolLightsAreRefusedInTheHallAndDecorateAreas()
        {
            // The plan file has to be in the store before the hall is downloaded.
            WritePlan();
            Start();
            NewCase(true);
            TopMiddlePanelManage top = FindUIObject.topMiddlePanelManage;
            m_Left.Find("ViewPort/LeftTotalToggle/ToggleGroup/ToolToggle").GetComponent<Toggle>().isOn = true;
            EngineHost.RunFrames(1);
            ToolPackeItem spot = m_Left.Find("ViewPort/ToolPanel/SpotLight").GetComponent<ToolPackeItem>();
            Click(spot);
            Assert.Equal("宴会厅中不能摆放婚礼素材和灯光，请到婚礼方案区域摆放", Tip());
            top.decorateToggle.isOn = true;
            Click(spot);
            // The Decorate area refuses lights with its own message.
            Assert.Equal("宴会物件编辑中不能摆放灯光", Tip());
            Assert.Empty(m_Wm.GetArea(WeddingAreaType.Decorate).ThingList);

            top.stageToggle.isOn = true;
            Click(spot);
            ThingObject light = m_Wm.GetArea(WeddingAreaType.Stage).ThingList[0];
            Transform cam = Camera.main.transform;
            Assert.True(cam.position + cam.forward * 2f == light.transform.position);
            Placed(light, "SpotLight");
            Assert.Equal(LightType.Spot, light.GetComponent<UnityEngine.Light>().type);
            Assert.NotNull(light.GetComponent<LightGizmo>());
            Assert.True(m_Wm.NeedSaveCase());
        }

        // A case's T_<id> lines load its things from the case's asset list (with their saved place); an id the list
        // lacks is skipped.
        [Fact]
        public void ACasesThingLinesLoadItsLibraryThings()
        {
            // T_2 is in the case's asset list and T_99 is not; ThingCount says 2 yet only the
            // chair loads.
            File.WriteAllText(Path.Combine(m_Server.Store, "files", "case_1.xml"), "<WeddingCase><Version>133</Version><WeddingHall><Hall id=\"11\" type=\"0\" /></WeddingHall>" +
                "<WeddingAreas ThingCount=\"2\"><stagearea><T_2 name=\"白色宴会椅\"><Location x=\"3\" y=\"0\" z=\"1\" /></T_2><T_99 name=\"无\" /></stagearea><anchors /></WeddingAreas></WeddingCase>");
            // A planner, who may not edit things, sees the case library.
            Start(false);
            CaseItem caseItem = FindUIObject.casePanelManage.GetComponentInChildren<CaseItem>();
            Click(caseItem);
            // As with halls, the first click downloads and the second loads.
            Assert.True(EngineHost.RunUntil(() => caseItem.rDCaseItem.downstate == RDThingState.HasDown, 600));
            Click(caseItem);
            Assert.True(EngineHost.RunUntil(() => FindUIObject.loadingProgress.gameObject.activeSelf, 2000));
            Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingProgress.gameObject.activeSelf, 3000));

            WeddingArea stage = m_Wm.GetArea(WeddingAreaType.Stage);
            ThingObject chair = Assert.Single(stage.ThingList);
            Assert.Equal("白色宴会椅", chair.Name);
            Assert.Equal("2", chair.ThingId);
            // The saved Location becomes the local position.
            Assert.True(new Vector3(3, 0, 1) == chair.transform.localPosition);
        }

        // CASE-2 with a layout hall from My halls (a new case), then CASE-4 from its plan: the hall's XML fills the plan, Hall3D
        // builds it, and the hall and stage areas are anchored at the plan's room and stage.
        [Fact]
        public void ALayoutHallLoadsItsPlanAndAnchorsTheAreas()
        {
            WritePlan();
            Start();
            NewCase(true);
            CloseRegionManager plan = CloseRegionManager.Instance;

            Assert.True(m_Wm.IsHallLayout && m_Wm.IsHallLoadDone());
            Assert.Single(plan.regionList);
            Hall3D hall = Object.FindObjectOfType<Hall3D>();
            Assert.NotEmpty(hall.transform.Find("hall/wall"));
            // the hall centred on the origin by its walls' bounds: the plan's positions move by its root
            Assert.Equal(5f + hall.hallRootPosition.x, m_Wm.GetArea(WeddingAreaType.Hall).areaAnchor.position.x, 3);
            WeddingArea stage = m_Wm.GetArea(WeddingAreaType.Stage);
            Assert.True(stage.IsAreaExist);
            // the plan's stage at (5 m, 5 m) facing the room, moved 10 cm inwards
            Assert.Equal(180f, stage.areaAnchor.rotation.y);
            // The stage z of 5 m moved 10 cm inwards is 4.9.
            Assert.True(new Vector3(5f, 0f, 4.9f) + hall.hallRootPosition == stage.areaAnchor.position);
        }
    }
}
