using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tests.Ui;
using Xunit;

namespace Tests.Edit
{
    // EDIT-7/8/9/10/12 and UI-13: the rules of the context-menu commands on the selection (SelectThing),
    // sorption against the selection's bounds, and the replace cursor kept by the splitters.
    public class SelectThingTests : IClassFixture<Tests.Online.ServerFixture>
    {
        public SelectThingTests(Tests.Online.ServerFixture server)
        {
            server.Begin();
        }

        // A thing in an area: a 1 m box mesh (renderer and collider) scaled by size.
        static ThingObject Thing(string name, ThingObject area, Vector3 pos, Vector3 size, ThingObjectType type = ThingObjectType.Thing, string id = "9")
        {
            GameObject go = new GameObject(name);
            GameObject body = new GameObject(name + "_body");
            body.transform.SetParent(go.transform, false);
            body.transform.localScale = size;
            body.AddComponent<MeshRenderer>();
            body.AddComponent<BoxCollider>();
            ThingObject to = go.AddComponent<ThingObject>();
            to.InitThing(name, id, type);
            if (area != null)
            {
                go.transform.SetParent(area.transform, false);
                to.ParentThing = area;
            }
            go.transform.position = pos;
            return to;
        }

        static ThingObject Area(string name)
        {
            ThingObject area = new GameObject(name).AddComponent<ThingObject>();
            area.InitThing(name, string.Empty, ThingObjectType.Area);
            return area;
        }

        static BubbleTipMessage Bubble(Transform canvas = null)
        {
            canvas = canvas ?? UiHost.Canvas();
            BubbleTipMessage bubble = UiHost.Add<BubbleTipMessage>("BubbleTipShow", canvas, new Vector2(0, 500), new Vector2(10, 10));
            bubble.backImage = UiHost.Add<Image>("Back", bubble.transform, Vector2.zero, new Vector2(100, 30));
            bubble.showText = UiHost.Add<Text>("Text", bubble.backImage.transform, Vector2.zero, new Vector2(-20, 0));
            EngineHost.RunFrames(1);
            SelectThing.HideAllSelectState();
            SelectThing.CancleReplaceThing();
            return bubble;
        }

        [Fact]
        public void PointsOverTheUiAreNotTheScene()
        {
            Transform canvas = UiHost.Canvas();
            UiHost.Add<Image>("RightPanel", canvas, new Vector2(800, 0), new Vector2(300, 1080));
            Assert.True(SelectThing.IsPointOverGameObject(new Vector3(1800, 500, 0)));
            Assert.False(SelectThing.IsPointOverGameObject(new Vector3(900, 500, 0)));
        }

        [Fact]
        public void MovingTheGizmoKeepsTheThingsWhereTheyWereAgainstIt()
        {
            Bubble();
            ThingObject area = Area("WaCase");
            ThingObject a = Thing("a", area, new Vector3(1, 0, 2), Vector3.one), b = Thing("b", area, new Vector3(-3, 1, 0), Vector3.one);
            Transform gizmo = new GameObject("CoordAxis").transform;
            gizmo.position = new Vector3(1, 0, 2);
            SelectThing.SimpleObjectSelectEffect(a, false);
            SelectThing.MultipleSelectObject(b, true);

            List<Vector3> offsets = new List<Vector3>();
            SelectThing.GetSelectListOffPosToTarget(gizmo, ref offsets);
            gizmo.Translate(new Vector3(2, 0.5f, -1), Space.World);
            SelectThing.SetSelectListObjctPos(gizmo, offsets);
            Assert.Equal(new Vector3(3, 0.5f, 1), a.transform.position);
            Assert.Equal(new Vector3(-1, 1.5f, -1), b.transform.position);
        }

        [Fact]
        public void SorptionBoxWrapsTheSelectionAndSwitchesItsCollidersOffWhileMoving()
        {
            Bubble();
            ThingObject area = Area("WaCase");
            ThingObject a = Thing("a", area, new Vector3(0, 0.5f, 0), Vector3.one), b = Thing("b", area, new Vector3(2, 1, 0), new Vector3(1, 2, 1));
            Thing("shadowed", a, Vector3.zero, new Vector3(9, 9, 9)).transform.GetChild(0).name = "a_shadow";
            Collider off = b.GetComponentInChildren<Collider>();
            BoxCollider extra = b.gameObject.AddComponent<BoxCollider>();
            extra.enabled = false;                  // switched off before: stays off
            SelectThing.SimpleObjectSelectEffect(a, true);
            SelectThing.MultipleSelectObject(b, true);
            Bounds bounds = SelectThing.CalculationSelectListBounds();
            Assert.Equal(new Vector3(1, 1, 0), bounds.center);
            Assert.Equal(new Vector3(3, 2, 1), bounds.size);

            ThingSorption sorption = new GameObject("SorptionNode").AddComponent<ThingSorption>();
            sorption.transform.position = new Vector3(1, 0, 0);
            EngineHost.RunFrames(1);
            ThingSorption.isSorption = true;
            sorption.moveDirection = BoxMoveDirection.BackX;
            sorption.AddBoxDisableChildMeshCollider();
            BoxCollider box = sorption.GetComponent<BoxCollider>();
            Assert.True(box.enabled && box.isTrigger);
            Assert.Equal(new Vector3(3.2f, 2, 1), box.size);
            Assert.Equal(new Vector3(-0.1f, 1, 0), box.center);
            Assert.False(off.enabled);
            Assert.NotNull(sorption.GetComponent<Rigidbody>());

            sorption.CloseBoxColliderAndRigidbody();
            ThingSorption.isSorption = false;
            Assert.False(box.enabled);
            Assert.Null(sorption.GetComponent<Rigidbody>());
            Assert.True(off.enabled);
            Assert.False(extra.enabled);
        }

        [Fact]
        public void OriginalsAreNotCopiedAndAreasAreNotDeleted()
        {
            EditorUi.Start();
            BubbleTipMessage bubble = Bubble(EditorUi.Canvas);
            ThingObject raw = EditorUi.Add("raw", Vector3.zero);
            raw.InitThing("raw", "9", ThingObjectType.ThingRaw);
            Assert.True(SelectThing.IsHaveOringThingInEditorThing());
            SelectThing.SimpleObjectSelectEffect(raw, true);
            SelectThing.CloneSelectCurrentThingObject();
            Assert.Equal(MyGlobal.originalSourceCopyError, bubble.showText.text);
            WeddingArea area = WeddingManager.Instance.WorkingArea;
            Assert.Single(area.ChildThings);

            SelectThing.SimpleObjectSelectEffect(area, false);
            SelectThing.DestroySelectObject();
            EngineHost.RunFrames(1);
            Assert.Equal(MyGlobal.areaNodeCopyError, bubble.showText.text);
            Assert.True(area != null && raw != null);
            Assert.Single(SelectThing.GetCurrSelectList());
        }

        [Fact]
        public void GroupingIsCheckedAndAThingGroupIsSplitIntoAPlainGroup()
        {
            BubbleTipMessage bubble = Bubble();
            ThingObject hall = Area("WaHall"), stage = Area("WaStage");
            ThingObject a = Thing("a", hall, Vector3.zero, Vector3.one), b = Thing("b", stage, Vector3.one, Vector3.one);
            ThingObject prefab = Thing("prefab", stage, Vector3.zero, Vector3.one, ThingObjectType.Group, "31");

            SelectThing.SimpleObjectSelectEffect(a, false);
            SelectThing.MultipleSelectObject(b, true);
            Assert.Null(SelectThing.MakeCombineNewObject());
            Assert.Equal(MyGlobal.diffAreaMakeGroupError, bubble.showText.text);
            SelectThing.SetRemoveGroupCurrentSelect();
            Assert.Equal(MyGlobal.multiThingRemoveGroupError, bubble.showText.text);

            SelectThing.SimpleObjectSelectEffect(a, false);
            SelectThing.SetRemoveGroupCurrentSelect();
            Assert.Equal(MyGlobal.sampleRemoveGroupError, bubble.showText.text);

            SelectThing.SimpleObjectSelectEffect(prefab, false);
            SelectThing.SetRemoveGroupCurrentSelect();
            Assert.Equal(MyGlobal.prefabThingRemoveGroupError, bubble.showText.text);
            SelectThing.SplitThingPrefab();
            Assert.True(prefab.IsNormalGroup);
        }

        [Fact]
        public void ReplacingShowsItsCursorWhichTheSplitterPutsBack()
        {
            EditorUi.Player();
            // the right panel's splitter between the object list (up) and the property panel (down)
            UIMiddleDrag splitter = FindUIObject.bottomPanelInputSlider.transform.parent.Find("MiddleDrag").GetComponent<UIMiddleDrag>();
            RectTransform up = splitter.upPanelWithDrag, down = splitter.downPanelWithDrag;
            ThingObject a = EditorUi.Add("a", Vector3.zero), b = EditorUi.Add("b", Vector3.one);

            SelectThing.SimpleObjectSelectEffect(a, false);
            SelectThing.MultipleSelectObject(b, true);
            SelectThing.ReplaceMakerThingObj();             // only one thing can be replaced
            Assert.Null(SelectThing.replaceThingObj);
            SelectThing.SimpleObjectSelectEffect(a, false);
            SelectThing.ReplaceMakerThingObj();
            Assert.Same(a, SelectThing.replaceThingObj);
            Assert.Same(SelectThing.replaceTexture, Cursor.currentTexture);

            float downTop = down.offsetMax.y, upHeight = up.sizeDelta.y, y = splitter.transform.position.y;
            UiHost.Drag(splitter, new Vector2(0, 100));
            Assert.Equal(y + 100, splitter.transform.position.y, 3);
            Assert.Equal(upHeight - 100, up.sizeDelta.y, 3);
            Assert.Equal(downTop + 100, down.offsetMax.y, 3);
            Assert.Same(SelectThing.replaceTexture, Cursor.currentTexture);    // released off the bar
            UiHost.MoveTo(UiHost.Centre(splitter));
            Assert.Same(splitter.textureCurose, Cursor.currentTexture);
            UiHost.MoveTo(new Vector2(100, 100));
            Assert.Same(SelectThing.replaceTexture, Cursor.currentTexture);

            SelectThing.CancleReplaceThing(b);              // another thing: the replace goes on
            Assert.Same(a, SelectThing.replaceThingObj);
            SelectThing.DestroySelectObject();              // deleting the replaced thing ends it
            Assert.Null(SelectThing.replaceThingObj);
            Assert.Null(Cursor.currentTexture);
        }
    }
}
