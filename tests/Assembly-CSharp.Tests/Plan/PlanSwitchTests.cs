using FenvoVan;
using Tests.Library;
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Plan
{
    // The hall plan in the editor as the player starts it: "draw hall" (PLAN-1), 2D and 3D (PLAN-2), the door count
    // of the property panel (PLAN-10) as the 3D hall reads it, the tracing image (PLAN-13).
    public class PlanSwitchTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;

        /// <summary>
        /// Begin runs for every test, since xUnit builds a new test object per test while the
        /// fixture is shared.
        /// </summary>
        public PlanSwitchTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
        }

        // The editor as the player starts it, signed in as the store's user.
        public static ControllFuction Start()
        {
            FenvoVan.CloseRegionManager.Instance.paintingImageSize = Vector2.zero;   // a fresh start: no tracing image size left by an earlier test
            global::Player.RegisterScenes();
            // Sign-in must succeed before the main scene loads.
            Assert.True(global::Player.SignIn("editor", "demo", "demo"));
            SceneManager.LoadScene("main");
            // 120 frames let the scene's start-up finish before the panels are used.
            EngineHost.RunFrames(120);
            return FindUIObject.topPanelManage.controllFuction;
        }

        // 开始 > 新建方案, My halls, then the hall library's "draw hall".
        public static void DrawHall()
        {
            Tests.Thing.PlaceThingTests.HallLibrary(true).transform.Find("BackGround/TopArea/DrawHall").GetComponent<Button>().onClick.Invoke();
            // the 2D canvas shows once the new case and its empty layout are made
            EngineHost.RunUntil(() => FindUIObject.ui2DRootObj.activeSelf, 600);
            // Two more frames run after the 2D root shows.
            EngineHost.RunFrames(2);
        }

        // 开始 > 新建方案, My halls, the store's layout hall (its tracing image is the store's files/cover.png) downloaded and
        // opened, then shown in 2D.
        public static void LayoutHallIn2D()
        {
            ShowHallManage halls = Tests.Thing.PlaceThingTests.HallLibrary(true);
            ShowHallItem item = null;
            // The lambda keeps the found item through the assignment. The search polls for up to
            // 2000 frames and fails with "no hall" if nothing is found. Id "1" matches the
            // house_1.xml written by the tracing-image test.
            Assert.True(EngineHost.RunUntil(() => (item = System.Array.Find(halls.GetComponentsInChildren<ShowHallItem>(), h => h.rDHallItem.is_layout && h.rDHallItem.id == "1")) != null, 2000), "no hall");
            LibraryUi.Choose(item, item.rDHallItem);
            LibraryUi.Click(FindUIObject.topPanelManage.controllFuction.draw2DToggle);
            EngineHost.RunFrames(10);
        }

        // The property panel's row of the given value type for an element.
        public static UI2DRange Row(ShowValueType type)
        {
            // Inactive rows are searched too. The method returns null when no row has the type.
            foreach (UI2DRange range in FindUIObject.show2DProperty.transform.Find("BackGround/Property/BackNode/ElementNode").GetComponentsInChildren<UI2DRange>(true))
            {
                if (range.type == type) return range;
            }
            return null;
        }

        [Fact]
        public void DrawHallOpensAnEmptyLayoutIn2DAndLeaving2DBuildsTheHallWithTheDoorsSet()
        {
            ControllFuction cf = Start();
            WeddingManager wm = WeddingManager.Instance;
            DrawHall();
            // PLAN-1: a new case and a new layout, in layout mode, the 2D canvas shown and empty
            Assert.True(wm.IsHallLayout && wm.IsHallLayoutMode && wm.IsNewCase);
            Assert.True(FindUIObject.ui2DRootObj.activeSelf);
            Assert.False(FindUIObject.uI3DRootObj.activeSelf);
            Assert.True(cf.draw2DToggle.isOn && cf.modle2DAnd3DNode.activeSelf);
            Assert.False(FindUIObject.mouseControl.enabled);
            Assert.True(OperationControll.IsNoneLineAndElement());

            PlanEditorTests.DrawRoom();
            Assert.Equal(1, CloseRegionManager.Instance.regionList.Count);
            // PLAN-10: a multi-door on the lower wall; the panel counts its doors (1500 mm each) and sets their number
            UI2DRange doors = Row(ShowValueType.DoorNum);
            PlanEditorTests.Palette("MultiDoor");
            // The mouse is moved onto the lower wall before the click that places the door.
            UiHost.MoveTo(new Vector2(900, 402));
            PlanEditorTests.ClickAt(900, 400);
            UIThingElement door = FindUIObject.thingElement.GetComponentInChildren<UIThingElement>();
            CRThing thing = door.CrThing;
            // Three doors of 1500 mm show as length 90, which is 30 per door. With two doors
            // below, the length is 60 and the size is 2 x 1500 = 3000.
            Assert.Equal(90f, door.Length, 3);
            PlanEditorTests.ClickAt(900, 400);
            InputField count = doors.transform.Find("Node/InputField").GetComponent<InputField>();
            Assert.Equal("3", count.text);
            // Setting the text alone does not apply it. onEndEdit is raised as the field does when
            // editing ends.
            count.text = "2";
            count.onEndEdit.Invoke("2");
            Assert.Equal(60f, door.Length, 3);
            Assert.Equal(3000f, thing.size, 1);

            // PLAN-2: to 3D builds the hall from the plan and shows the case, back to 2D hides it again
            cf.drawTo3DToggle.isOn = true;
            EngineHost.RunFrames(5);
            Assert.False(wm.IsHallLayoutMode);
            Assert.True(FindUIObject.uI3DRootObj.activeSelf && cf.to3DHallObj.activeSelf);
            Assert.False(FindUIObject.ui2DRootObj.activeSelf);
            Transform hall = GameObject.Find("WsHall3D").transform.Find("hall");
            Assert.NotEqual(0, hall.Find("wall").childCount);
            // The 3D multi-door takes the count of 2 set in the 2D panel.
            Assert.Equal(2, hall.Find("door").GetComponentInChildren<MultiDoorProperty>().doorNum);
            Assert.True(wm.GetArea(WeddingAreaType.Case).gameObject.activeSelf);
            cf.draw2DToggle.isOn = true;
            EngineHost.RunFrames(5);
            Assert.True(wm.IsHallLayoutMode && FindUIObject.ui2DRootObj.activeSelf && cf.draw2DHallObj.activeSelf);
            Assert.False(wm.GetArea(WeddingAreaType.Case).gameObject.activeSelf);
        }

        // PLAN-13: the tracing image. Here the file dialogs are missing (no comdlg32): import and export say so in the
        // bubble tip; importing over a drawn plan first asks to clear it; a saved image comes back when 2D opens.
        [Fact]
        public void TheTracingImageReportsTheMissingDialogAsksToClearAndReloadsIn2D()
        {
            ControllFuction cf = Start();
            DrawHall();
            Text tip = FindUIObject.topPanelManage.bubbleTipShow.showText;
            PlanEditorTests.Button2D("ImportTexture");
            Assert.StartsWith("无法打开文件窗口", tip.text);
            Assert.False(FindUIObject.IsHallCopyImage);
            // The tip is cleared before each action, so the next StartsWith proves that this
            // action set it.
            tip.text = string.Empty;
            PlanEditorTests.Button2D("ExportTexture");
            Assert.StartsWith("无法打开文件窗口", tip.text);

            PlanEditorTests.DrawRoom();
            tip.text = string.Empty;
            PlanEditorTests.Button2D("ImportTexture");
            Assert.Equal("是否要清理画布", FindUIObject.messageTipShow.contentText.text);
            // The tip stays empty while the clear question is open, so the import waits for the
            // answer.
            Assert.Equal(string.Empty, tip.text);
            // Confirming clears the plan, and only then does the import try the dialog and report
            // that it is missing.
            FindUIObject.messageTipShow.leftButton.onClick.Invoke();
            Assert.Empty(CloseRegionManager.Instance.regionList);
            Assert.True(OperationControll.IsNoneLineAndElement());
            Assert.StartsWith("无法打开文件窗口", tip.text);

            // a layout hall's image (a 400 x 300 png) shows again when its plan opens in 2D, at the plan's painting size, and
            // hides on request
            System.IO.File.WriteAllBytes(m_Server.Store + "/files/cover.png", new Texture2D(400, 300).EncodeToPNG());
            // The Painting element gives the plan's painting size as 200 x 150, half of the 400 x
            // 300 image. The shown rect takes the painting size.
            System.IO.File.WriteAllText(m_Server.Store + "/files/house_1.xml", "<WeddingHall><Painting x=\"200\" y=\"150\" /></WeddingHall>");
            LayoutHallIn2D();
            Assert.True(FindUIObject.showCopyImageRect.gameObject.activeSelf && FindUIObject.IsHallCopyImage);
            Assert.Equal(400, FindUIObject.showCopyImageRect.GetComponent<Image>().sprite.texture.width);
            Assert.Equal(new Vector2(200, 150), FindUIObject.showCopyImageRect.sizeDelta);
            Assert.Equal("隐藏临摹", cf.show2DCopyText.text);
            cf.show2DCopyImageBut.onClick.Invoke();
            Assert.False(FindUIObject.showCopyImageRect.gameObject.activeSelf || FindUIObject.IsShowCopyImage);
            Assert.Equal("显示临摹", cf.show2DCopyText.text);
        }
    }
}
