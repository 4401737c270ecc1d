/*
 * Works the editor's object list, its right-click menu and the Tool tab's point light through the
 * UI. Each test starts the editor with EditorUi.Player, places things at screen points, selects
 * them through their list rows and opens the menu with RightClick. It then checks the selection,
 * how things and rows are parented, the axis gizmo and any logged exceptions. Entry finds menu
 * buttons by name under the menu panel.
 */
using System.Collections.Generic;
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Edit
{
    // EDIT-1/2/6/7/8/9/11/18 through the editor's panels: object-list rows select, the context menu (as the editor's
    // set-up builds it) on a selected row groups, ungroups, copies, deletes and makes array copies, and a new light
    // follows the mouse until a click drops it.
    public class EditorPanelTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Begin runs before every test, as xUnit builds the class anew for each one.
        /// </summary>
        public EditorPanelTests(ServerFixture server)
        {
            server.Begin();
        }

        static Button Entry(string name)
        {
            return FindUIObject.mouseRightShowPanel.transform.Find(name).GetComponent<Button>();
        }

        /// <summary>
        /// Presses and releases the right button with a frame after each, so both the press and the
        /// release register.
        /// </summary>
        static void RightClick(Component c)
        {
            UiHost.MoveTo(UiHost.Centre(c));
            Input.SetMouseButton(1, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(1, false);
            EngineHost.RunFrames(1);
        }

        [Fact]
        public void RowsSelectAndTheContextMenuGroupsAndUngroups()
        {
            EditorUi.Player();
            ThingObject a = EditorUi.Place("白色宴会椅", new Vector2(700, 500)), b = EditorUi.Place("水晶吊灯", new Vector2(1200, 500));
            EditorUi.RowButton(a).onClick.Invoke();
            // A plain row click replaces the selection, highlights the thing and puts the axis
            // gizmo at its position.
            Assert.Equal(new List<Transform> { a.transform }, SelectThing.GetCurrSelectList());
            Assert.NotNull(a.GetComponent<HighlightableObject>());
            Assert.True(FindUIObject.axisTrans.gameObject.activeSelf);
            Assert.Equal(a.transform.position, FindUIObject.axisTrans.position);
            // Holding LeftControl while clicking b's row adds b after a, and the selection keeps
            // that order.
            Input.SetKey(KeyCode.LeftControl, true);
            EditorUi.RowButton(b).onClick.Invoke();
            Input.SetKey(KeyCode.LeftControl, false);
            Assert.Equal(new List<Transform> { a.transform, b.transform }, SelectThing.GetCurrSelectList());

            RightClick(EditorUi.RowButton(b));
            Assert.True(FindUIObject.mouseRightShowPanel.gameObject.activeSelf);
            // With two things selected, grouping is enabled and splitting is not.
            Assert.True(Entry("Combin_Group").interactable);
            Assert.False(Entry("Split_Group").interactable);
            EditorUi.Click(UiHost.Centre(Entry("Combin_Group")));
            // Grouping puts both things under one normal group, nests a's row under the group's
            // row, selects the group alone and closes the menu.
            ThingObject group = a.ParentThing;
            Assert.True(group.IsNormalGroup);
            Assert.Same(group, b.ParentThing);
            Assert.Same(EditorUi.Row(group).transform, EditorUi.Row(a).transform.parent);
            Assert.Equal(new List<Transform> { group.transform }, SelectThing.GetCurrSelectList());
            Assert.False(FindUIObject.mouseRightShowPanel.gameObject.activeSelf);

            RightClick(EditorUi.RowButton(group));
            Assert.False(Entry("Combin_Group").interactable);
            Assert.True(Entry("Remove_Group").interactable);
            EditorUi.Click(UiHost.Centre(Entry("Remove_Group")));
            // The extra frame lets the deferred destroy run, after which Unity's == reports the
            // group as null. Both things go back to the working area with sibling rows and stay
            // selected.
            EngineHost.RunFrames(1);
            Assert.True(group == null);
            Assert.Same(WeddingManager.Instance.WorkingArea, a.ParentThing);
            Assert.Same(EditorUi.Row(b).transform.parent, EditorUi.Row(a).transform.parent);
            Assert.Equal(new List<Transform> { a.transform, b.transform }, SelectThing.GetCurrSelectList());
        }

        [Fact]
        public void CopyGetsItsOwnRowAndDeleteTakesTheRowsAway()
        {
            EditorUi.Player();
            ThingObject a = EditorUi.Place("白色宴会椅", new Vector2(960, 500));
            EditorUi.RowButton(a).onClick.Invoke();
            RightClick(EditorUi.RowButton(a));
            EditorUi.Click(UiHost.Centre(Entry("Copy")));
            // The copy becomes the selection, which is how the test finds it. It gets its own row,
            // which links back to it.
            ThingObject copy = SelectThing.GetCurrSelectList()[0].GetComponent<ThingObject>();
            Assert.NotSame(a, copy);
            Assert.NotSame(EditorUi.Row(a), EditorUi.Row(copy));
            Assert.Same(copy, EditorUi.Row(copy).GetThingObject());

            RightClick(EditorUi.RowButton(copy));
            EditorUi.Click(UiHost.Centre(Entry("Delete")));
            // After a frame the copy is destroyed, the selection and gizmo are cleared, and only
            // a's row remains.
            EngineHost.RunFrames(1);
            Assert.True(copy == null);
            Assert.Empty(SelectThing.GetCurrSelectList());
            Assert.False(FindUIObject.axisTrans.gameObject.activeSelf);
            Assert.Single(Object.FindObjectsOfType<ObjectListItem>());
        }

        // EDIT-11: the menu's auto-generate opens the array copy panel on the chair preset; six on a 2 m circle make a group.
        [Fact]
        public void AutoGenerateCopiesTheThingOnACircle()
        {
            EditorUi.Player();
            ThingObject a = EditorUi.Place("白色宴会椅", new Vector2(960, 500));
            EditorUi.RowButton(a).onClick.Invoke();
            RightClick(EditorUi.RowButton(a));
            EditorUi.Click(UiHost.Centre(Entry("AutoGenerat")));
            Transform panel = FindUIObject.quickCombine.transform;
            Assert.True(panel.gameObject.activeSelf);
            Transform circle = panel.Find("BackGround/MiddleAream/ShowCircleContent/InputNode");
            // The panel opens with a count of 4; the test sets 6 and a radius of 2.
            Assert.Equal("4", circle.Find("Num/InputField").GetComponent<InputField>().text);
            circle.Find("Num/InputField").GetComponent<InputField>().text = "6";
            circle.Find("Radius/InputField").GetComponent<InputField>().text = "2";
            panel.Find("BackGround/ButtonArea/MakeSure").GetComponent<Button>().onClick.Invoke();
            Assert.False(panel.gameObject.activeSelf);
            // Confirming closes the panel and puts six things, a among them, under a group with a
            // 2 m from the group's origin. The group is then selected.
            ThingObject group = a.ParentThing;
            Assert.Equal(6, group.ChildThings.Count);
            Assert.Equal(2, a.transform.localPosition.magnitude, 3);
            Assert.Equal(new List<Transform> { group.transform }, SelectThing.GetCurrSelectList());
        }

        // EDIT-2: the Tool tab's point light follows the mouse, half a metre over the hall's floor or a thing that the ray
        // hits, with no exception logged on the way (the Windows cursor calls aside), until a click drops it.
        [Fact]
        public void ANewLightFollowsTheMouseUntilAClickDropsIt()
        {
            EditorUi.Player();
            ThingObject chair = EditorUi.Place("白色宴会椅", new Vector2(1150, 350));
            Transform left = FindUIObject.leftPanelFuction.transform;
            left.Find("ViewPort/LeftTotalToggle/ToggleGroup/ToolToggle").GetComponent<Toggle>().isOn = true;
            EngineHost.RunFrames(1);
            List<string> errors = new List<string>();
            // Only exceptions are collected, leaving out any whose text contains
            // EntryPointNotFound.
            Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Exception && !text.Contains("EntryPointNotFound")) errors.Add(text); };
            Application.logMessageReceived += onLog;
            try
            {
                Component tool = left.Find("ViewPort/ToolPanel/PointLight");
                // The click goes straight to the tool entry through ExecuteEvents, so no raycast
                // picks the target. The new light becomes the selection and gets a row.
                ExecuteEvents.Execute(tool.gameObject, new PointerEventData(EventSystem.current) { position = UiHost.Centre(tool) }, ExecuteEvents.pointerClickHandler);
                ThingObject light = SelectThing.GetCurrSelectList()[0].GetComponent<ThingObject>();
                Assert.True(light.IsLight);
                Assert.NotNull(EditorUi.Row(light));
                UiHost.MoveTo(new Vector2(700, 300));
                // Over open floor at (700, 300), the light rides at y 0.5.
                Assert.Equal(0.5f, light.transform.position.y, 3);
                Bounds box = chair.GetComponentInChildren<Collider>().bounds;
                Vector3 top = new Vector3(box.center.x, box.max.y, box.center.z);
                UiHost.MoveTo(Camera.main.WorldToScreenPoint(top));
                // Over the top centre of the chair's collider bounds, the light sits 0.5 above
                // that point and the gizmo follows it.
                Assert.Equal(0, Vector3.Distance(top + Vector3.up * 0.5f, light.transform.position), 3);
                Assert.Equal(light.transform.position, FindUIObject.axisTrans.position);
                UiHost.Press(true);
                UiHost.Press(false);
                // After a press and release, moving the mouse no longer moves the light and
                // nothing is picked up.
                Vector3 dropped = light.transform.position;
                UiHost.MoveTo(new Vector2(700, 300));
                Assert.Equal(dropped, light.transform.position);
                Assert.Equal(PickUPType.NoPickUp, SelectThing.pickUPType);
                Assert.Empty(errors);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }
    }
}

