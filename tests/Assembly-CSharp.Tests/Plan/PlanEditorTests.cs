using System;
using FenvoVan;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Plan
{
    // The 2D hall-plan editor: drawing walls (PLAN-3), placing elements (PLAN-7), tables from the stage (PLAN-12),
    // the drawing scale (PLAN-14), 2D undo/redo/clear/delete (PLAN-15), resize handles (PLAN-9), measuring (PLAN-17).
    public class PlanEditorTests
    {
        const string Dir = "2DHall/UIPrefabe/";

        // The 2D canvas as FindUIObject.InitDrawHallData finds it in the scene, with the prefabs the editor loads.
        public static void Canvas()
        {
            Transform canvas = UiHost.Canvas();
            CloseRegionManager.Instance.ClearAll();
            CRUndoManager.Instance.Reset();
            FindUIObject.isBestTable = true;
            PointLineManage.brushType = PointLineManage.BrushType.None;
            Vector2 screen = new Vector2(1920, 1080);
            RectTransform root = UiHost.Rect("UIRoot", canvas, Vector2.zero, screen);
            root.gameObject.AddComponent<Image>();
            root.gameObject.AddComponent<UIRayCastCollider>();
            root.gameObject.AddComponent<AutoCalculationPos>();
            FindUIObject.uiRoot = root;
            FindUIObject.screenNodeParent = UiHost.Rect("ScaleParentNode", root, Vector2.zero, screen);
            FindUIObject.screenNode = UiHost.Rect("ScreenNode", FindUIObject.screenNodeParent, Vector2.zero, screen);
            FindUIObject.planeAreaRect = UiHost.Rect("PlaneArea", FindUIObject.screenNode, Vector2.zero, screen);
            FindUIObject.lineAreaRect = UiHost.Rect("LineArea", FindUIObject.screenNode, Vector2.zero, screen);
            FindUIObject.pointAreaRect = UiHost.Rect("PointArea", FindUIObject.screenNode, Vector2.zero, screen);
            FindUIObject.thingElement = UiHost.Rect("ThingElement", FindUIObject.screenNode, Vector2.zero, screen);
            FindUIObject.showCopyImageRect = UiHost.Rect("CopyImage", FindUIObject.screenNode, Vector2.zero, new Vector2(800, 600));
            FindUIObject.screenShowLine = UiHost.Add<UIMeshLine>("ScreenLine", root, Vector2.zero, screen).gameObject.AddComponent<ScreenShowLine>();
            FindUIObject.screenShowLine.InitData();
            FindUIObject.screenShowLine.GetComponent<UIMeshLine>().raycastTarget = false;

            Prefabs();
            FindUIObject.scalePointManage = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(Dir + "ControllPoint")).GetComponent<ScalePointManage>();
            FindUIObject.scalePointManage.InitData();
            FindUIObject.scalePointManage.transform.SetParent(FindUIObject.thingElement);
            FindUIObject.uIMeasuring = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(Dir + "UIMeasuring")).GetComponent<UIMeasuring>();
            FindUIObject.uIMeasuring.InitData();
            FindUIObject.uIMeasuring.transform.SetParent(FindUIObject.thingElement);
            FindUIObject.drawClassicManage = new GameObject("ShowUIThing").AddComponent<DrawClassifManage>();
            FindUIObject.drawClassicManage.tipControllNode = new GameObject("TipControll");
            FindUIObject.topPanelManage = new GameObject("TopPanel").AddComponent<TopFuctionPanelManage>();
            FindUIObject.topPanelManage.controllFuction = new GameObject("ControllFuction").AddComponent<ControllFuction>();
            FindUIObject.topPanelManage.controllFuction.show2DRatoBut = new GameObject("Rato").AddComponent<Button>();
            GameObject manage = new GameObject("PointLineManage");
            manage.AddComponent<PointLineManage>().CursorTexture = new Texture2D(16, 16);
            EngineHost.RunFrames(1);
        }

        // The 2D editor's prefabs (lines, points, rooms, elements, handles, measuring) with the children the code finds.
        public static void Prefabs()
        {
            GameObject line = Prefab("line", typeof(UIMeshLine), typeof(UILine), typeof(UIRayCastCollider));
            ScaleLine(line.transform);
            Child("Text", Prefab("Point", typeof(Image), typeof(UIPoint), typeof(UIRayCastCollider)).transform, typeof(Text));
            Prefab("Plane", typeof(UIPlane), typeof(UIRayCastCollider));
            ScaleLine(Prefab("ScaleLine").transform);
            foreach (string name in Enum.GetNames(typeof(UIThingElement.ElementType)))
            {
                GameObject thing = Prefab("Thing/" + name, typeof(Image), typeof(BoxCollider2D), typeof(UIThingElement));
                ((RectTransform)thing.transform).sizeDelta = new Vector2(160, 80);
                // a door's children are its leaf images
                if (name.Contains("Door")) Child("Leaf", thing.transform, typeof(Image));
                if (name.Contains("Door")) continue;
                Child("Text", thing.transform, typeof(Text));
                // the T-stage runway lies under the stage
                RectTransform tstage = (RectTransform)Child("TStage", thing.transform, typeof(Image), typeof(UIThingElement)).transform;
                tstage.sizeDelta = new Vector2(120, 40);
                tstage.anchoredPosition = new Vector2(0, -60);
                tstage.GetComponent<UIThingElement>().elementType = UIThingElement.ElementType.TStage;
            }
            GameObject points = Prefab("ControllPoint", typeof(ScalePointManage));
            foreach (string name in new[] { "leftT", "leftM", "leftB", "rightT", "rightM", "rightB", "topM", "bottomM" })
            {
                ((RectTransform)Child(name, points.transform, typeof(Image), typeof(ScalePointEvent)).transform).sizeDelta = new Vector2(8, 8);
            }
            GameObject measuring = Prefab("UIMeasuring", typeof(UIMeasuring));
            ScaleLine(Child("LengthLine", measuring.transform).transform);
            ScaleLine(Child("WidthLine", measuring.transform).transform);
        }

        static GameObject Prefab(string path, params Type[] types)
        {
            GameObject go = EngineHost.CreatePrefab(path);
            go.AddComponent<RectTransform>();
            foreach (Type t in types) go.AddComponent(t);
            EngineHost.RegisterResource(Dir + path, go);
            return go;
        }
        static GameObject Child(string name, Transform parent, params Type[] types)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent, false);
            foreach (Type t in types) go.AddComponent(t);
            return go;
        }
        // ScaleLine's parts: the length label and five mesh lines.
        static void ScaleLine(Transform parent)
        {
            GameObject go = parent.name == "line" ? Child("ScaleLine", parent) : parent.gameObject;
            go.AddComponent<ScaleLine>();
            Child("Text", Child("showText", go.transform, typeof(Image)).transform, typeof(Text));
            // the label takes no clicks
            foreach (Graphic g in go.transform.Find("showText").GetComponentsInChildren<Graphic>(true)) g.raycastTarget = false;
            foreach (string name in new[] { "segPoint0", "segLine0", "segLine1", "segPoint1", "segDottedLine" }) Child(name, go.transform, typeof(UIMeshLine));
        }

        public static void ClickAt(float x, float y, int button = 0)
        {
            UiHost.MoveTo(new Vector2(x, y));
            Input.SetMouseButton(button, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(button, false);
            EngineHost.RunFrames(1);
        }
        // A closed 400 x 200 room (screen px; 1 px = 50 mm), drawn with the line brush, clockwise.
        public static void DrawRoom()
        {
            PointLineManage.brushType = PointLineManage.BrushType.PointLine;
            ClickAt(700, 600);
            ClickAt(1100, 600);
            ClickAt(1100, 400);
            ClickAt(700, 400);
            ClickAt(700, 600);
            ClickAt(700, 600, 1);
        }
        static int Count<T>(RectTransform area) where T : Component
        {
            return area.GetComponentsInChildren<T>().Length;
        }

        [Fact]
        public void DrawnWallsMakeUiPointsLinesAndARoomThatUndoRedoAndClearFollow()
        {
            Canvas();
            DrawRoom();
            Assert.Equal(4, Count<UIPoint>(FindUIObject.pointAreaRect));
            Assert.Equal(4, Count<UILine>(FindUIObject.lineAreaRect));
            UIPlane plane = FindUIObject.planeAreaRect.GetComponentInChildren<UIPlane>();
            Assert.Equal(1, Count<UIPlane>(FindUIObject.planeAreaRect));
            Assert.Equal(20000f * 10000f, plane.cregion.area, 0);
            Assert.Equal(new Vector2(700, 400), plane.GetMinPosOfPolgonBox());
            Assert.Equal(new Vector2(1100, 600), plane.GetMaxPosOfPolgonBox());
            Assert.Equal(FindUIObject.areaList[0], plane.AreaName);
            UnityEngine.Canvas.ForceUpdateCanvases();
            Assert.Equal(6, plane.GetComponent<CanvasRenderer>().GetMesh().triangles.Length);
            Assert.False(OperationControll.IsNoneLineAndElement());

            // undo the closing wall: the room goes, redo brings it back
            OperationControll.Undo();
            Assert.Equal(3, Count<UILine>(FindUIObject.lineAreaRect));
            Assert.Equal(0, Count<UIPlane>(FindUIObject.planeAreaRect));
            OperationControll.Redo();
            Assert.Equal(4, Count<UILine>(FindUIObject.lineAreaRect));
            Assert.Equal(1, Count<UIPlane>(FindUIObject.planeAreaRect));
            OperationControll.Redo();
            Assert.Equal(4, Count<UILine>(FindUIObject.lineAreaRect));

            // delete a selected wall: the room opens
            PointLineManage.colliderObj = FindUIObject.lineAreaRect.GetChild(0).gameObject;
            OperationControll.OnDeleteObj();
            Assert.Equal(3, Count<UILine>(FindUIObject.lineAreaRect));
            Assert.Equal(0, CloseRegionManager.Instance.regionList.Count);

            OperationControll.ClearCanvas();
            CloseRegionManager.Instance.ClearAll();
            Assert.True(OperationControll.IsNoneLineAndElement());
            Assert.Equal(0, Count<UIPoint>(FindUIObject.pointAreaRect));
        }

        [Fact]
        public void AnElementFollowsTheMouseUntilAClickPlacesItAndDeleteAndUndoFollowTheModel()
        {
            Canvas();
            DrawRoom();
            PointLineManage.brushType = PointLineManage.BrushType.None;
            SceneElementData data = new SceneElementData { Name = "舞台", elementType = UIThingElement.ElementType.Stage, Length = 160, Width = 80 };
            UIThingElement stage = DrawClassifManage.LoadSceneElement(data, null, true);
            UiHost.MoveTo(new Vector2(900, 540));
            Assert.Equal(new Vector3(900, 540, 0), stage.transform.position);
            ClickAt(900, 540);
            Assert.Equal(UIThingElement.PickUpState.Ground, stage.pickUpState);
            CRThing thing = CloseRegionManager.Instance.GetThingAnchor(CRThingType.Stage, true);
            // the stage's anchor is the middle of its top edge, in mm
            Assert.Equal(new Vector2(900 - 960, 580 - 540) * 50f, thing.position);
            Assert.Equal(8000f, thing.size);
            Assert.Equal(1, CloseRegionManager.Instance.regionList[0].hallClass);

            // PLAN-12: the tables are generated left and right of the stage, inside the room, and kept in the model
            OperationControll.CreateTableByStage();
            int tables = CloseRegionManager.Instance.tableList.Count;
            Assert.True(tables > 0);
            foreach (CRThing table in CloseRegionManager.Instance.tableList)
            {
                Assert.True(CloseRegionManager.Instance.regionList[0].IsInRegion(table.position));
            }
            // the maximum layout is saved from the canvas as it is
            OperationControll.SaveTableData(false, true);
            Assert.Equal(tables, CloseRegionManager.Instance.tableMaxList.Count);

            // click the stage to select it, delete it, then undo brings its element back from the model
            ClickAt(900, 540);
            Assert.Same(stage.transform, ScalePointManage.target);
            FindUIObject.topPanelManage.controllFuction.OnDeleteObject();
            Assert.Null(CloseRegionManager.Instance.GetThingAnchor(CRThingType.Stage, true));
            OperationControll.Undo();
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
            Canvas();
            GameObject panel = new GameObject("SetScaleRatio");
            SetScaleRatio ratio = panel.AddComponent<SetScaleRatio>();
            ratio.inputField = new GameObject("Input").AddComponent<InputField>();
            ratio.slider = new GameObject("Slider").AddComponent<Slider>();
            ratio.ensureBut = new GameObject("Ok").AddComponent<Button>();
            ratio.cancleBut = new GameObject("Cancel").AddComponent<Button>();
            ratio.InitData();
            PointLineManage.brushType = PointLineManage.BrushType.CopyMeasuring;
            // a 200 px ruler = 10000 mm on the canvas; the wall is really 5000 mm: the tracing image halves
            PointLineManage.vectors[0] = new Vector2(800, 500);
            PointLineManage.vectors[1] = new Vector2(1000, 500);
            ratio.ShowSetPanle();
            ratio.slider.value = 5000;
            ratio.OnEnsureClick();
            Assert.Equal(new Vector2(400, 300), CloseRegionManager.Instance.paintingImageSize);
            Assert.Equal(new Vector2(400, 300), FindUIObject.showCopyImageRect.sizeDelta);
            Assert.Equal(PointLineManage.BrushType.None, PointLineManage.brushType);
            Assert.False(panel.activeSelf);
        }

        [Fact]
        public void AResizeHandleKeepsTheOppositeSideAndTheMeasuringShowsTheSize()
        {
            Canvas();
            SceneElementData data = new SceneElementData { elementType = UIThingElement.ElementType.Welcome, Length = 100, Width = 40, Pos = new Vector2(960, 560) };
            UIThingElement welcome = DrawClassifManage.LoadSceneElement(data, null, false);
            RectTransform rect = (RectTransform)welcome.transform;
            // clicking the element selects it: the measuring and the eight handles show
            ClickAt(960, 540);
            Assert.Same(welcome.transform, ScalePointManage.target);
            Assert.Equal("5000", FindUIObject.uIMeasuring.transform.Find("LengthLine/showText/Text").GetComponent<Text>().text);
            Assert.Equal("2000", FindUIObject.uIMeasuring.transform.Find("WidthLine/showText/Text").GetComponent<Text>().text);

            float left = rect.position.x - 50;
            UiHost.Drag(FindUIObject.scalePointManage.transform.Find("rightM"), new Vector2(60, 0));
            Assert.Equal(172f, rect.sizeDelta.x, 1);
            Assert.Equal(left, rect.position.x - rect.sizeDelta.x * 0.5f, 1);
            Assert.Equal(40f, rect.sizeDelta.y);
            Assert.Equal(new Vector2(0.5f, 0.5f), rect.pivot);
        }
    }
}
