using System;
using System.Collections.Generic;
using FenvoVan;
using Tests.Library;
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Plan
{
    // The 2D hall-plan editor: drawing walls (PLAN-3), placing elements (PLAN-7), tables from the stage (PLAN-12),
    // the drawing scale (PLAN-14), 2D undo/redo/clear/delete (PLAN-15), resize handles (PLAN-9), measuring (PLAN-17);
    // a whole plan from the palette to a saved layout. All from the editor as the player starts it, through its controls.
    public class PlanEditorTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;

        public PlanEditorTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
        }

        // The editor as the player starts it, on an empty plan ("draw hall").
        public static ControllFuction Editor()
        {
            ControllFuction cf = PlanSwitchTests.Start();
            PlanSwitchTests.DrawHall();
            return cf;
        }
        // A button of the plan's palette (DrawLine or an element type), clicked where it is.
        public static void Palette(string name)
        {
            Transform button = FindUIObject.drawClassicManage.transform.Find(name);
            ClickAt(button.position.x, button.position.y);
        }
        // A 2D button of the top panel.
        public static void Button2D(string name)
        {
            FindUIObject.topPanelManage.controllFuction.draw2DHallObj.transform.Find(name).GetComponent<Button>().onClick.Invoke();
        }

        public static void ClickAt(float x, float y, int button = 0)
        {
            UiHost.MoveTo(new Vector2(x, y));
            // The button is pressed for one frame and released the next, so the editor sees both a
            // down and an up.
            Input.SetMouseButton(button, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(button, false);
            EngineHost.RunFrames(1);
        }
        // A closed 400 x 200 room (screen px; 1 px = 50 mm), drawn with the line brush, clockwise.
        public static void DrawRoom()
        {
            Palette("DrawLine");
            ClickAt(700, 600);
            ClickAt(1100, 600);
            ClickAt(1100, 400);
            ClickAt(700, 400);
            ClickAt(700, 600);
            // A right click at the closing point ends the line brush.
            ClickAt(700, 600, 1);
        }
        static List<UIThingElement> Desks()
        {
            List<UIThingElement> desks = new List<UIThingElement>();
            foreach (UIThingElement e in FindUIObject.thingElement.GetComponentsInChildren<UIThingElement>()) if (e.elementType == UIThingElement.ElementType.GuestDesk || e.elementType == UIThingElement.ElementType.MainDesk) desks.Add(e);
            return desks;
        }
        static int Count<T>(RectTransform area) where T : Component
        {
            return area.GetComponentsInChildren<T>().Length;
        }

        [Fact]
        public void DrawnWallsMakeUiPointsLinesAndARoomThatUndoRedoAndClearFollow()
        {
            Editor();
            DrawRoom();
            Assert.Equal(4, Count<UIPoint>(FindUIObject.pointAreaRect));
            Assert.Equal(4, Count<UILine>(FindUIObject.lineAreaRect));
            UIPlane plane = FindUIObject.planeAreaRect.GetComponentInChildren<UIPlane>();
            Assert.Equal(1, Count<UIPlane>(FindUIObject.planeAreaRect));
            // 400 x 200 px at 50 mm per px gives a 20000 x 10000 mm room, and the area is in mm².
            Assert.Equal(20000f * 10000f, plane.cregion.area, 0);
            Assert.Equal(new Vector2(700, 400), plane.GetMinPosOfPolgonBox());
            Assert.Equal(new Vector2(1100, 600), plane.GetMaxPosOfPolgonBox());
            Assert.Equal(FindUIObject.areaList[0], plane.AreaName);
            UnityEngine.Canvas.ForceUpdateCanvases();
            // Six indices make two triangles, the rectangle split once.
            Assert.Equal(6, plane.GetComponent<CanvasRenderer>().GetMesh().triangles.Length);
            Assert.False(OperationControll.IsNoneLineAndElement());

            // undo the closing wall: the room goes, redo brings it back
            Button2D("Revoke");
            Assert.Equal(3, Count<UILine>(FindUIObject.lineAreaRect));
            Assert.Equal(0, Count<UIPlane>(FindUIObject.planeAreaRect));
            Button2D("Recovery");
            Assert.Equal(4, Count<UILine>(FindUIObject.lineAreaRect));
            Assert.Equal(1, Count<UIPlane>(FindUIObject.planeAreaRect));
            // A second redo with nothing left to redo leaves the four walls.
            Button2D("Recovery");
            Assert.Equal(4, Count<UILine>(FindUIObject.lineAreaRect));

            // a wall clicked and deleted: the room opens
            ClickAt(1100, 500);
            Button2D("Delete");
            Assert.Equal(3, Count<UILine>(FindUIObject.lineAreaRect));
            Assert.Equal(0, CloseRegionManager.Instance.regionList.Count);

            Button2D("ClearCanvas");
            // The left button of the message tip confirms the clearing.
            FindUIObject.messageTipShow.leftButton.onClick.Invoke();
            Assert.True(OperationControll.IsNoneLineAndElement());
            Assert.Equal(0, Count<UIPoint>(FindUIObject.pointAreaRect));
        }

        // A click closer than the minimum spacing to the last point draws no wall.
        [Fact]
        public void ASegmentShorterThanThePointSpacingIsNotDrawn()
        {
            Editor();
            Palette("DrawLine");
            ClickAt(700, 600);
            // About 11 px, or 560 mm, from the first point: this is below the spacing, so no wall
            // is drawn.
            ClickAt(710, 605);
            Assert.Equal(0, Count<UILine>(FindUIObject.lineAreaRect));
            ClickAt(900, 600);
            Assert.Equal(1, Count<UILine>(FindUIObject.lineAreaRect));
        }

        [Fact]
        public void AnElementFollowsTheMouseUntilAClickPlacesItAndDeleteAndUndoFollowTheModel()
        {
            ControllFuction cf = Editor();
            DrawRoom();
            Palette("Stage");
            UIThingElement stage = FindUIObject.thingElement.GetComponentInChildren<UIThingElement>();
            UiHost.MoveTo(new Vector2(900, 540));
            Assert.Equal(new Vector3(900, 540, 0), stage.transform.position);
            ClickAt(900, 540);
            Assert.Equal(UIThingElement.PickUpState.Ground, stage.pickUpState);
            CRThing thing = CloseRegionManager.Instance.GetThingAnchor(CRThingType.Stage, true);
            // the stage's anchor is the middle of its top edge, in mm
            Assert.Equal(new Vector2(900 - 960, 540 + 40 - 540) * 50f, thing.position);
            // The stage is 8000 mm long, which is 160 px on the canvas.
            Assert.Equal(8000f, thing.size);
            Assert.Equal(1, CloseRegionManager.Instance.regionList[0].hallClass);

            // PLAN-12: once the plan is made 3D, the tables are generated left and right of the stage, inside the room, and
            // kept in the model; back in 2D they are on the canvas
            LibraryUi.Click(cf.drawTo3DToggle);
            // The tables are checked after coming back to 2D, once the 3D pass has generated them.
            LibraryUi.Click(cf.draw2DToggle);
            int tables = CloseRegionManager.Instance.tableList.Count;
            Assert.True(tables > 0);
            foreach (CRThing table in CloseRegionManager.Instance.tableList)
            {
                Assert.True(CloseRegionManager.Instance.regionList[0].IsInRegion(table.position));
            }
            Assert.Equal(tables, Desks().Count);

            // click the stage to select it, delete it, then undo brings its element back from the model
            ClickAt(900, 540);
            // ScalePointManage.target holds the selected element, and Delete acts on it.
            Assert.Same(stage.transform, ScalePointManage.target);
            Button2D("Delete");
            Assert.Null(CloseRegionManager.Instance.GetThingAnchor(CRThingType.Stage, true));
            Button2D("Revoke");
            Assert.NotNull(CloseRegionManager.Instance.GetThingAnchor(CRThingType.Stage, true));
            UIThingElement back = null;
            foreach (UIThingElement e in FindUIObject.thingElement.GetComponentsInChildren<UIThingElement>())
            {
                if (e.elementType == UIThingElement.ElementType.Stage) back = e;
            }
            Assert.Equal(new Vector3(900, 540, 0), back.transform.position);
        }

        [Fact]
        public void TheRulerSetsTheDrawingScaleFromTheTypedLength()
        {
            // a layout hall with an 800 x 600 tracing image (its import needs the Windows file dialog), shown at its size in 2D
            ControllFuction cf = PlanSwitchTests.Start();
            // The tracing image is put in the server's store before the layout hall is opened, so
            // that it loads from there.
            System.IO.File.WriteAllBytes(m_Server.Store + "/files/cover.png", new Texture2D(800, 600).EncodeToPNG());
            PlanSwitchTests.LayoutHallIn2D();
            Assert.Equal(new Vector2(800, 600), FindUIObject.showCopyImageRect.sizeDelta);
            // a 200 px ruler = 10000 mm on the canvas; the wall is really 5000 mm: the tracing image halves
            cf.show2DRatoBut.onClick.Invoke();
            ClickAt(800, 500);
            ClickAt(1000, 500);
            SetScaleRatio ratio = FindUIObject.setScaleRatio;
            Assert.True(ratio.gameObject.activeSelf);
            // The 200 px ruler reads 10000 mm at 50 mm per px. Typing 5000 halves the scale, so
            // 800 x 600 becomes 400 x 300.
            ratio.slider.value = 5000;
            ratio.ensureBut.onClick.Invoke();
            Assert.Equal(new Vector2(400, 300), CloseRegionManager.Instance.paintingImageSize);
            Assert.Equal(new Vector2(400, 300), FindUIObject.showCopyImageRect.sizeDelta);
            // Confirming the ratio also ends the ruler brush.
            Assert.Equal(PointLineManage.BrushType.None, PointLineManage.brushType);
            Assert.False(ratio.gameObject.activeSelf);
        }

        [Fact]
        public void AResizeHandleKeepsTheOppositeSideAndTheMeasuringShowsTheSize()
        {
            Editor();
            Palette("Welcome");
            UIThingElement welcome = FindUIObject.thingElement.GetComponentInChildren<UIThingElement>();
            // Placed centred at (960, 560), 80 x 40 px for 4000 x 2000 mm, so the click at (960,
            // 540) hits its lower edge.
            ClickAt(960, 560);
            RectTransform rect = (RectTransform)welcome.transform;
            // clicking the element selects it: the measuring and the eight handles show
            ClickAt(960, 540);
            Assert.Same(welcome.transform, ScalePointManage.target);
            Assert.Equal("4000", FindUIObject.uIMeasuring.transform.Find("LengthLine/showText/Text").GetComponent<Text>().text);
            Assert.Equal("2000", FindUIObject.uIMeasuring.transform.Find("WidthLine/showText/Text").GetComponent<Text>().text);

            // The left edge is the centre minus half of the 80 px width.
            float left = rect.position.x - 40;
            UiHost.Drag(FindUIObject.scalePointManage.transform.Find("rightM"), new Vector2(60, 0));
            Assert.Equal(152f, rect.sizeDelta.x, 1);
            // With the pivot kept at the centre, the centre moves half of the growth, so the left
            // edge stays where it was.
            Assert.Equal(left, rect.position.x - rect.sizeDelta.x * 0.5f, 1);
            Assert.Equal(40f, rect.sizeDelta.y);
            Assert.Equal(new Vector2(0.5f, 0.5f), rect.pivot);
        }

        // The plan as a user makes it from the editor: two rooms, a stage, two doors snapped to walls, the tables; a door
        // widened in the panel and measured; two tables aligned; undo and redo; the plan saved as a layout.
        [Fact]
        public void TwoRoomsWithAStageDoorsAndTablesAreMadeFromThePaletteAndSavedAsALayout()
        {
            ControllFuction cf = Editor();
            DrawRoom();
            // the second room shares the first one's right wall
            Palette("DrawLine");
            ClickAt(1100, 600);
            ClickAt(1400, 600);
            ClickAt(1400, 400);
            ClickAt(1100, 400);
            // The right click ends at (1100, 400) on the first room's wall, which closes the
            // second room with the shared wall.
            ClickAt(1100, 400, 1);
            Assert.Equal(2, CloseRegionManager.Instance.regionList.Count);

            // the stage in the first room, a door on each room's lower wall (they snap onto it)
            Palette("Stage");
            ClickAt(900, 520);
            Palette("DoubleDoor");
            UiHost.MoveTo(new Vector2(800, 602));
            ClickAt(800, 600);
            Palette("SingDoor");
            UiHost.MoveTo(new Vector2(1250, 602));
            ClickAt(1250, 600);
            Assert.NotNull(CloseRegionManager.Instance.GetThingAnchor(CRThingType.Stage, true));
            Assert.NotNull(CloseRegionManager.Instance.GetThingAnchor(CRThingType.DoubleDoor, true));
            CRThing single = CloseRegionManager.Instance.GetThingAnchor(CRThingType.SingleDoor, true);
            Assert.NotNull(single);
            // The last child of thingElement is the element placed most recently.
            UIThingElement door = FindUIObject.thingElement.GetChild(FindUIObject.thingElement.childCount - 1).GetComponent<UIThingElement>();
            Assert.Equal(600f, door.transform.position.y, 1);
            // PLAN-8: a door dragged off its wall slides along it
            UIThingElement twoDoor = null;
            foreach (UIThingElement e in FindUIObject.thingElement.GetComponentsInChildren<UIThingElement>()) if (e.elementType == UIThingElement.ElementType.DoubleDoor) twoDoor = e;
            UiHost.Drag(twoDoor, new Vector2(40, -30));
            // The drag pulls 30 px down, yet the door stays at y 600 and moves only along the
            // wall.
            Assert.Equal(new Vector3(850.6f, 600, 0), twoDoor.transform.position);
            // undo takes the last door away, redo brings it back
            Button2D("Revoke");
            Assert.Null(CloseRegionManager.Instance.GetThingAnchor(CRThingType.SingleDoor, true));
            Button2D("Recovery");
            Assert.NotNull(CloseRegionManager.Instance.GetThingAnchor(CRThingType.SingleDoor, true));

            // the stage is made longer in its property row, and the measuring shows the new length
            ClickAt(900, 500);
            InputField length = PlanSwitchTests.Row(ShowValueType.Length).transform.Find("Node/InputField").GetComponent<InputField>();
            // The property row shows two decimals, while the measuring below shows a whole number.
            Assert.Equal("8000.00", length.text);
            length.text = "10000";
            // Setting the text does not raise onEndEdit, so the test raises it to make the stage
            // take the length.
            length.onEndEdit.Invoke("10000");
            Assert.Equal(10000f, CloseRegionManager.Instance.GetThingAnchor(CRThingType.Stage, true).size, 1);
            Assert.Equal("10000", FindUIObject.uIMeasuring.transform.Find("LengthLine/showText/Text").GetComponent<Text>().text);

            // the tables of the stage's room from the area panel, two guest tables in the second room, aligned
            ClickAt(720, 420);
            // the spacing of the tables, typed in the area panel
            foreach (string row in new[] { "XLength", "YWidth" })
            {
                InputField space = FindUIObject.show2DProperty.tableGenerate.transform.Find(row + "/Node/InputField").GetComponent<InputField>();
                space.text = "1000";
                space.onEndEdit.Invoke("1000");
            }
            FindUIObject.show2DProperty.tableGenerate.transform.Find("Generate/Node/Generate").GetComponent<Button>().onClick.Invoke();
            Assert.NotEmpty(Desks());
            UIThingElement[] tables = new UIThingElement[2];
            for (int i = 0; i < 2; i++)
            {
                Palette("GuestDesk");
                ClickAt(1200 + 100 * i, 450 + 40 * i);
                tables[i] = FindUIObject.thingElement.GetChild(FindUIObject.thingElement.childCount - 1).GetComponent<UIThingElement>();
            }
            // With Ctrl held, the two clicks gather both tables into the aligning group.
            Input.SetKey(KeyCode.LeftControl, true);
            ClickAt(1200, 450);
            ClickAt(1300, 490);
            Input.SetKey(KeyCode.LeftControl, false);
            cf.hAlign.onClick.Invoke();
            Assert.Equal(tables[0].transform.position.y, tables[1].transform.position.y, 1);

            // saved as a layout
            Button2D("Save");
            Save2DHall panel = FindUIObject.save2DHall;
            // The save panel opens within 60 frames.
            Assert.True(EngineHost.RunUntil(() => panel.backGround.activeSelf, 60));
            panel.hotelNameField.text = "新酒店";
            panel.hallNameField.text = "两厅";
            panel.saveButton.onClick.Invoke();
            // The updating tip hides when the upload ends, and up to 3000 frames are allowed for
            // it.
            Assert.True(EngineHost.RunUntil(() => !FindUIObject.updatingTipPanel.gameObject.activeSelf, 3000), "upload did not end");
            Assert.False(AsyncThingUpload.Instance.IsFailed(), AsyncThingUpload.Instance.GetErrorInfo());
            RequestData rd = new RequestData();
            // The saved layout is read back from the server by name.
            Tests.Online.Co.Run(rd.RequestHallLayout(1));
            Assert.NotNull(rd.GetHallList().Find(h => h.name == "两厅"));
        }
    }
}
