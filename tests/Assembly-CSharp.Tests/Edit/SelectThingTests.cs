using System.Collections.Generic;
using Tests.Library;
using Tests.Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Edit
{
    // EDIT-1/7/8/9/10/11/12 and UI-13 in the editor as the player starts it, on things placed from the library: picking with
    // the mouse, the rules of the context-menu commands on the selection (SelectThing), the array copy, sorption against
    // a neighbour, and the replace cursor kept by the splitters.
    public class SelectThingTests : IClassFixture<Tests.Online.ServerFixture>
    {
        public SelectThingTests(Tests.Online.ServerFixture server)
        {
            server.Begin();
        }

        // The player's editor signed in as the store's user, a chair and a chandelier placed on the hall's floor (in the 3D
        // view between the left panel and the property panel) and nothing selected (a click on the floor).
        static ThingObject[] Start()
        {
            Player.RegisterScenes();
            Assert.True(Player.SignIn("editor", "demo", "demo"));
            // pickUPType is static and outlives a scene load, so it is set again here and each
            // test starts from the same pick-up type whatever an earlier test left.
            SelectThing.pickUPType = PickUPType.NoPickUp;
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            ThingObject[] things = { EditorUi.Place("白色宴会椅", new Vector2(950, 350)), EditorUi.Place("水晶吊灯", new Vector2(700, 350)) };
            // A click on empty floor clears the selection the placements leave, so each test
            // starts with nothing selected.
            EditorUi.Click(new Vector2(800, 150));
            return things;
        }

        /// <summary>
        /// Context-menu entries are found by child name under the right-click panel. A renamed
        /// entry makes Find return null, and the click on it fails.
        /// </summary>
        static Transform Menu(string entry) { return FindUIObject.mouseRightShowPanel.transform.Find(entry); }

        /// <summary>
        /// Refusals are checked by the text of the top bar's bubble tip, compared with the MyGlobal
        /// message.
        /// </summary>
        static string Tip() { return FindUIObject.topPanelManage.bubbleTipShow.showText.text; }

        // EDIT-1: a thing dropped from the library stands on the floor; a click on it selects it, Ctrl+click adds another
        // and takes it off again, a right click opens the context menu; the property panel shown then is no scene point.
        [Fact]
        public void APlacedThingIsPickedWithTheMouse()
        {
            ThingObject[] t = Start();
            // A dropped thing stands on the floor: y is 0 to four decimals.
            Assert.Equal(0f, t[0].transform.position.y, 4);
            Assert.Empty(SelectThing.GetCurrSelectList());
            EditorUi.Click(EditorUi.OnScreen(t[0]));
            Assert.Equal(new List<Transform> { t[0].transform }, SelectThing.GetCurrSelectList());
            // The second argument is the mouse button (1 is the right one below), and true holds
            // Ctrl, so the same click toggles the thing in and out of the selection.
            EditorUi.Click(EditorUi.OnScreen(t[1]), 0, true);
            Assert.Equal(new List<Transform> { t[0].transform, t[1].transform }, SelectThing.GetCurrSelectList());
            EditorUi.Click(EditorUi.OnScreen(t[1]), 0, true);
            Assert.Equal(new List<Transform> { t[0].transform }, SelectThing.GetCurrSelectList());
            EditorUi.Click(EditorUi.OnScreen(t[0]), 1);
            Assert.True(FindUIObject.mouseRightShowPanel.gameObject.activeSelf);
            // The gizmo's X drag image in the property panel counts as UI under the pointer. The
            // chair in the 3D view does not.
            Assert.True(SelectThing.IsPointOverGameObject(UiHost.Centre(FindUIObject.bottomPanelInputSlider.transform.Find("ShowLeftContent/Viewport/Content/SetInfoText/TransShow/X/dragImage"))));
            Assert.False(SelectThing.IsPointOverGameObject(EditorUi.OnScreen(t[0])));
        }

        // EDIT-11: 右键 > 阵列复制 on a picked thing, the grid chosen and 2 rows x 3 columns 1.5 m apart typed in: the thing and
        // its five copies in a group, on the grid around the thing's place.
        [Fact]
        public void TheContextMenusArrayCopyLaysOutAGrid()
        {
            ThingObject chair = Start()[0];
            Vector3 at = chair.transform.position;
            EditorUi.Click(EditorUi.OnScreen(chair), 1);
            EditorUi.Click(UiHost.Centre(Menu("AutoGenerat")));
            Transform panel = FindUIObject.quickCombine.transform.Find("BackGround");
            // The grid (Ractangle) toggle is clicked first so that the circle layout is off and
            // the ShowRactangleContent fields below apply.
            LibraryUi.Click(panel.Find("MiddleAream/ToggleGroup/Ractangle").GetComponent<Toggle>());
            Assert.False(panel.Find("MiddleAream/ToggleGroup/Circle").GetComponent<Toggle>().isOn);
            foreach (string typed in new[] { "RowNum 2", "ColNum 3", "RowSpace 1.5", "ColSpace 1.5" })
            {
                string[] w = typed.Split(' ');
                // Each field is focused by a click, then the value is typed with a newline to end
                // the edit.
                LibraryUi.Click(panel.Find("MiddleAream/ShowRactangleContent/InputNode/" + w[0] + "/InputField").GetComponent<InputField>());
                UiHost.Type(w[1] + "\n");
            }
            LibraryUi.Click(panel.Find("ButtonArea/MakeSure").GetComponent<Button>());

            // The array copy puts the chair itself into the new group with its copies, so the
            // group is found as the chair's parent.
            ThingObject group = chair.ParentThing;
            Assert.Equal(6, group.ChildThings.Count);
            Assert.Same(WeddingManager.Instance.WorkingArea, group.ParentThing);
            for (int i = 0; i < 6; i++)
            {
                // Rows step x by 1.5 and columns step z by 1.5, centred on the chair. For example,
                // i=0 gives (-0.75, 0, -1.5) and i=5 (row 1, column 2) gives (0.75, 0, 1.5). Each
                // slot needs a thing within 1 mm.
                Vector3 expected = at + new Vector3(i / 3 * 1.5f - 0.75f, 0, i % 3 * 1.5f - 1.5f);
                Assert.Contains(group.ChildThings, c => Vector3.Distance(c.transform.position, expected) < 0.001f);
            }
        }

        // EDIT-12: the chair dragged by the gizmo's X handle towards the chandelier: with sorption off it follows the mouse;
        // with sorption on (the bottom bar's switch) the same drag holds it within the sorption distance of the chandelier
        // while the mouse goes on.
        [Fact]
        public void SorptionHoldsADraggedThingAtItsNeighbour()
        {
            ThingObject[] t = Start();
            EditorUi.Click(EditorUi.OnScreen(t[0]));
            float gap = DragChairTowards(t[1]);
            // With sorption off the chair stops further than the sorption distance from the lamp
            // and keeps the gizmo's x.
            Assert.True(gap > ThingSorption.distance);
            Assert.Equal(FindUIObject.axisTrans.position.x, t[0].transform.position.x, 4);

            Transform sorption = FindUIObject.bottomMiddleManage.transform.Find("ViewPort/Content/SorptionNode");
            LibraryUi.Click(sorption.Find("Toggle").GetComponent<Toggle>());        // shows the switch
            Toggle on = sorption.Find("ShowBackGround/Toggle").GetComponent<Toggle>();
            LibraryUi.Click(on);
            Assert.True(ThingSorption.isSorption);
            gap = DragChairTowards(t[1]);
            Assert.InRange(gap, 0f, ThingSorption.distance);
            // With sorption on, the gizmo ends more than the sorption distance past the chair, so
            // the chair was held back rather than following the mouse.
            Assert.True(FindUIObject.axisTrans.position.x > t[0].transform.position.x + ThingSorption.distance);
            // off again (the switch outlives the scene): the click in the scene hid the switch and turned the node's toggle
            // off, so one click shows the switch again
            LibraryUi.Click(sorption.Find("Toggle").GetComponent<Toggle>());
            LibraryUi.Click(on);
            Assert.False(ThingSorption.isSorption);
        }

        // The selected chair dragged by the gizmo's X handle 90 px towards the chandelier (the camera looks down -z: +x is to
        // the left); the gap left between their sides.
        static float DragChairTowards(ThingObject lamp)
        {
            // The drag starts at the X handle's collider centre projected to the screen. The
            // handle moves with the gizmo, so each call finds it again.
            Vector2 handle = Camera.main.WorldToScreenPoint(FindUIObject.axisTrans.Find("Position/X").GetComponent<BoxCollider>().bounds.center);
            UiHost.MoveTo(handle);
            UiHost.Press(true);
            // Six steps of 15 px, 90 px in all, go left on screen, which is +x in the scene.
            for (int i = 1; i <= 6; i++) UiHost.MoveTo(handle - new Vector2(15 * i, 0));
            UiHost.Press(false);
            // Both things are taken as 1 m wide about their positions. For example, a lamp at x=3
            // and a chair at x=1 leave 3 - 0.5 - 1.5 = 1.0.
            return lamp.transform.position.x - 0.5f - (SelectThing.GetCurrSelectList()[0].position.x + 0.5f);
        }

        // EDIT-9: a copy (Ctrl+C, then 右键 > 复制 on it) is selected; moved by the gizmo, each is picked by a click on it.
        [Fact]
        public void ACopyIsPickedWhereItStands()
        {
            ThingObject[] t = Start();
            EditorUi.Click(EditorUi.OnScreen(t[0]));
            // Ctrl and C are held through one frame so the copy is read from that frame's input.
            // Both are released afterwards so that later clicks are not Ctrl-clicks that toggle
            // the selection.
            Input.SetKey(KeyCode.LeftControl, true);
            Input.SetKey(KeyCode.C, true);
            EngineHost.RunFrames(1);
            Input.SetKey(KeyCode.C, false);
            Input.SetKey(KeyCode.LeftControl, false);
            // The copy takes the selection, so the new thing is read from the selection list.
            ThingObject copy = SelectThing.GetCurrSelectList()[0].GetComponent<ThingObject>();
            Assert.NotSame(t[0], copy);
            DragChairTowards(t[1]);
            EditorUi.Click(EditorUi.OnScreen(copy), 1);
            EditorUi.Click(UiHost.Centre(Menu("Copy")));
            ThingObject second = SelectThing.GetCurrSelectList()[0].GetComponent<ThingObject>();
            Assert.NotSame(copy, second);
            DragChairTowards(t[1]);
            foreach (ThingObject one in new[] { copy, second })
            {
                // Each pick starts from an empty selection, so a list holding only this thing
                // shows that the click found it where it now stands.
                EditorUi.Click(new Vector2(800, 150));
                EditorUi.Click(EditorUi.OnScreen(one));
                Assert.Equal(new List<Transform> { one.transform }, SelectThing.GetCurrSelectList());
            }
        }

        // EDIT-7: two picked things keep where they were against the gizmo when it moves.
        [Fact]
        public void MovingTheGizmoKeepsTheThingsWhereTheyWereAgainstIt()
        {
            ThingObject[] t = Start();
            EditorUi.Click(EditorUi.OnScreen(t[0]));
            EditorUi.Click(EditorUi.OnScreen(t[1]), 0, true);
            Vector3 a = t[0].transform.position, b = t[1].transform.position;
            Transform gizmo = FindUIObject.axisTrans;
            List<Vector3> offsets = new List<Vector3>();
            // The offsets from the gizmo are taken before it moves. Taken afterwards, they would
            // already include the move.
            SelectThing.GetSelectListOffPosToTarget(gizmo, ref offsets);
            gizmo.Translate(new Vector3(2, 0.5f, -1), Space.World);
            SelectThing.SetSelectListObjctPos(gizmo, offsets);
            // Vector3 == compares within Unity's small tolerance, so float rounding from the
            // translate does not fail the check.
            Assert.True(a + new Vector3(2, 0.5f, -1) == t[0].transform.position);
            Assert.True(b + new Vector3(2, 0.5f, -1) == t[1].transform.position);
        }

        // EDIT-9/10: an original thing (from the Original tab) is not copied (the context menu's Copy), an area is not
        // deleted.
        [Fact]
        public void OriginalsAreNotCopiedAndAreasAreNotDeleted()
        {
            Start();
            Transform left = FindUIObject.leftPanelFuction.transform;
            LibraryUi.Click(left.Find("ViewPort/LeftTotalToggle/ToggleGroup/OriginalToggle").GetComponent<Toggle>());
            // The Original tab loads its list from the server. The loading overlay going away
            // marks the end, with 2000 frames as the limit.
            Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingWait.gameObject.activeSelf, 2000));
            ShowImageItem item = left.Find("ViewPort/MenuAndImagePanel/ShowImagePanel/Viewport/Content").GetChild(0).GetComponent<ShowImageItem>();
            LibraryUi.Click(item);
            Assert.True(EngineHost.RunUntil(() => item.thingItem.downstate == RDThingState.HasDown, 2000));
            EngineHost.RunFrames(2);
            // Clicked again once downloaded, the thing is taken up and selected. The floor click
            // below sets it down.
            LibraryUi.Click(item);
            ThingObject raw = SelectThing.GetCurrSelectList()[0].GetComponent<ThingObject>();
            EditorUi.Click(new Vector2(950, 350));
            Assert.Equal(ThingObjectType.ThingRaw, raw.ObjectType);
            EditorUi.Click(EditorUi.OnScreen(raw), 1);
            EditorUi.Click(UiHost.Centre(Menu("Copy")));
            // Copying a ThingRaw is refused with a tip and adds nothing, so the area still holds
            // only the one thing.
            Assert.Equal(MyGlobal.originalSourceCopyError, Tip());
            WeddingArea area = WeddingManager.Instance.WorkingArea;
            Assert.Single(area.ChildThings);

            // The area itself is selected directly, then deleted. One frame lets the tip show.
            SelectThing.SimpleObjectSelectEffect(area, false);
            SelectThing.DestroySelectObject();
            EngineHost.RunFrames(1);
            Assert.Equal(MyGlobal.areaNodeCopyError, Tip());
            // Unity's overloaded comparison with null is true for destroyed objects, so this
            // checks that neither the area nor the thing was destroyed.
            Assert.True(area != null && raw != null);
            // The area stays selected after the refusal.
            Assert.Single(SelectThing.GetCurrSelectList());
        }

        // EDIT-8: ungrouping is checked (two things, a plain thing, a thing group from the library), and a thing group is
        // split into a plain group.
        [Fact]
        public void GroupingIsCheckedAndAThingGroupIsSplitIntoAPlainGroup()
        {
            ThingObject[] t = Start();
            ThingObject prefab = EditorUi.Place("主桌组合", new Vector2(1300, 250));     // nearer, clear of the two on screen
            EditorUi.Click(EditorUi.OnScreen(t[0]));
            EditorUi.Click(EditorUi.OnScreen(t[1]), 0, true);
            // With two things selected, ungrouping is refused with the multi-thing tip.
            SelectThing.SetRemoveGroupCurrentSelect();
            Assert.Equal(MyGlobal.multiThingRemoveGroupError, Tip());

            EditorUi.Click(new Vector2(800, 150));
            EditorUi.Click(EditorUi.OnScreen(t[0]));
            SelectThing.SetRemoveGroupCurrentSelect();
            // A single plain thing has no group to undo.
            Assert.Equal(MyGlobal.sampleRemoveGroupError, Tip());

            // The library group is selected without the mouse. Ungrouping it is refused, while the
            // context menu's Split_Group turns it into a plain group.
            SelectThing.SimpleObjectSelectEffect(prefab, false);
            SelectThing.SetRemoveGroupCurrentSelect();
            Assert.Equal(MyGlobal.prefabThingRemoveGroupError, Tip());
            EditorUi.Click(EditorUi.OnScreen(prefab), 1);
            EditorUi.Click(UiHost.Centre(Menu("Split_Group")));
            Assert.True(prefab.IsNormalGroup);
            EditorUi.Click(new Vector2(800, 150));
            // a click on a part picks it where it stands (the pick goes to the plain group it is in)
            EditorUi.Click(EditorUi.OnScreen(prefab.ChildThings[0]));
            // The click on a part selects the group, not the part.
            Assert.Equal(new List<Transform> { prefab.transform }, SelectThing.GetCurrSelectList());
        }

        // UI-13: the replace cursor stays while the splitter is dragged, and is put back off the bar.
        [Fact]
        public void ReplacingShowsItsCursorWhichTheSplitterPutsBack()
        {
            ThingObject[] t = Start();
            ThingObject a = t[0], b = t[1];
            // the right panel's splitter between the object list (up) and the property panel (down)
            UIMiddleDrag splitter = FindUIObject.bottomPanelInputSlider.transform.parent.Find("MiddleDrag").GetComponent<UIMiddleDrag>();
            // The sizes are read before the drag so that the 100 px move can be checked against
            // both panels.
            RectTransform up = splitter.upPanelWithDrag, down = splitter.downPanelWithDrag;

            SelectThing.SimpleObjectSelectEffect(a, false);
            // This makes two things selected, so the replace below is refused.
            SelectThing.MultipleSelectObject(b, true);
            SelectThing.ReplaceMakerThingObj();             // only one thing can be replaced
            Assert.Null(SelectThing.replaceThingObj);
            SelectThing.SimpleObjectSelectEffect(a, false);
            SelectThing.ReplaceMakerThingObj();
            Assert.Same(a, SelectThing.replaceThingObj);
            // While a replace is pending, the cursor is the replace texture.
            Assert.Same(SelectThing.replaceTexture, Cursor.currentTexture);

            float downTop = down.offsetMax.y, upHeight = up.sizeDelta.y, y = splitter.transform.position.y;
            // The splitter moves up 100 px: the upper panel shrinks by 100 and the lower panel's
            // top edge rises by 100. For example, an upper height of 300 becomes 200.
            UiHost.Drag(splitter, new Vector2(0, 100));
            Assert.Equal(y + 100, splitter.transform.position.y, 3);
            Assert.Equal(upHeight - 100, up.sizeDelta.y, 3);
            Assert.Equal(downTop + 100, down.offsetMax.y, 3);
            Assert.Same(SelectThing.replaceTexture, Cursor.currentTexture);    // released off the bar
            UiHost.MoveTo(UiHost.Centre(splitter));
            // Over the bar the splitter's own cursor shows. Off it, the replace cursor comes back
            // rather than none.
            Assert.Same(splitter.textureCurose, Cursor.currentTexture);
            UiHost.MoveTo(new Vector2(100, 100));
            Assert.Same(SelectThing.replaceTexture, Cursor.currentTexture);

            SelectThing.CancleReplaceThing(b);              // another thing: the replace goes on
            Assert.Same(a, SelectThing.replaceThingObj);
            SelectThing.DestroySelectObject();              // deleting the replaced thing ends it
            Assert.Null(SelectThing.replaceThingObj);
            // Ending the replace also clears the cursor texture to null.
            Assert.Null(Cursor.currentTexture);
        }
    }
}
