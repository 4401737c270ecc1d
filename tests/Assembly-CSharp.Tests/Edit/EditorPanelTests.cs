using System.Collections.Generic;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Edit
{
    // EDIT-1/2/6/7/8/9/18 through the editor's panels: object-list rows select, the context menu on a
    // selected row groups, ungroups, copies and deletes, and a new light follows the mouse until a click drops it.
    public class EditorPanelTests
    {
        static Button Entry(string name)
        {
            return FindUIObject.mouseRightShowPanel.transform.Find(name).GetComponent<Button>();
        }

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
            EditorUi.Start();
            ThingObject a = EditorUi.Add("a", new Vector3(1, 0, 0)), b = EditorUi.Add("b", new Vector3(-1, 0, 0));
            UiHost.Click(EditorUi.RowButton(a));
            Assert.Equal(new List<Transform> { a.transform }, SelectThing.GetCurrSelectList());
            Assert.NotNull(a.GetComponent<HighlightableObject>());
            Assert.True(FindUIObject.axisTrans.gameObject.activeSelf);
            Assert.Equal(a.transform.position, FindUIObject.axisTrans.position);
            Input.SetKey(KeyCode.LeftControl, true);
            UiHost.Click(EditorUi.RowButton(b));
            Input.SetKey(KeyCode.LeftControl, false);
            Assert.Equal(new List<Transform> { a.transform, b.transform }, SelectThing.GetCurrSelectList());

            RightClick(EditorUi.RowButton(b));
            Assert.True(FindUIObject.mouseRightShowPanel.gameObject.activeSelf);
            Assert.True(Entry("Combin_Group").interactable);
            Assert.False(Entry("Split_Group").interactable);
            UiHost.Click(Entry("Combin_Group"));
            ThingObject group = a.ParentThing;
            Assert.True(group.IsNormalGroup);
            Assert.Same(group, b.ParentThing);
            Assert.Same(EditorUi.Row(group).transform, EditorUi.Row(a).transform.parent);
            Assert.Equal(new List<Transform> { group.transform }, SelectThing.GetCurrSelectList());
            Assert.False(FindUIObject.mouseRightShowPanel.gameObject.activeSelf);

            RightClick(EditorUi.RowButton(group));
            Assert.False(Entry("Combin_Group").interactable);
            Assert.True(Entry("Remove_Group").interactable);
            UiHost.Click(Entry("Remove_Group"));
            EngineHost.RunFrames(1);
            Assert.True(group == null);
            Assert.Same(WeddingManager.Instance.WorkingArea, a.ParentThing);
            Assert.Same(EditorUi.Row(b).transform.parent, EditorUi.Row(a).transform.parent);
            Assert.Equal(new List<Transform> { a.transform, b.transform }, SelectThing.GetCurrSelectList());
        }

        [Fact]
        public void CopyGetsItsOwnRowAndDeleteTakesTheRowsAway()
        {
            EditorUi.Start();
            ThingObject a = EditorUi.Add("a", new Vector3(1, 0, 0));
            UiHost.Click(EditorUi.RowButton(a));
            RightClick(EditorUi.RowButton(a));
            UiHost.Click(Entry("Copy"));
            ThingObject copy = SelectThing.GetCurrSelectList()[0].GetComponent<ThingObject>();
            Assert.NotSame(a, copy);
            Assert.NotSame(EditorUi.Row(a), EditorUi.Row(copy));
            Assert.Same(copy, EditorUi.Row(copy).GetThingObject());

            RightClick(EditorUi.RowButton(copy));
            UiHost.Click(Entry("Delete"));
            EngineHost.RunFrames(1);
            Assert.True(copy == null);
            Assert.Empty(SelectThing.GetCurrSelectList());
            Assert.False(FindUIObject.axisTrans.gameObject.activeSelf);
            Assert.Single(Object.FindObjectsOfType<ObjectListItem>());
        }

        [Fact]
        public void ANewLightFollowsTheMouseUntilAClickDropsIt()
        {
            EditorUi.Start();
            GameObject floor = new GameObject("floor");
            floor.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
            floor.transform.position = new Vector3(0, -0.5f, 0);
            ToolPackeItem tool = UiHost.Add<Image>("PointLight", EditorUi.Canvas, new Vector2(-800, 0), new Vector2(60, 60)).gameObject.AddComponent<ToolPackeItem>();
            tool.tagSignType = TagSignType.PointLight;
            GameObject prefab = EngineHost.CreatePrefab("ThingPointLight");
            prefab.AddComponent<UnityEngine.Light>().type = LightType.Point;
            EngineHost.RegisterResource("Prefabs/ThingPointLight", prefab);
            EngineHost.RunFrames(1);

            UiHost.Click(tool);
            ThingObject light = SelectThing.GetCurrSelectList()[0].GetComponent<ThingObject>();
            Assert.True(light.IsLight);
            Assert.NotNull(EditorUi.Row(light));
            UiHost.MoveTo(new Vector2(960, 300));
            Assert.Equal(0.5f, light.transform.position.y, 3);           // half a metre over where the ray hits
            Vector3 first = light.transform.position;
            UiHost.MoveTo(new Vector2(1100, 300));
            Assert.True(light.transform.position.x > first.x);
            Assert.Equal(light.transform.position, FindUIObject.axisTrans.position);
            UiHost.Press(true);
            UiHost.Press(false);
            Vector3 dropped = light.transform.position;
            UiHost.MoveTo(new Vector2(700, 300));
            Assert.Equal(dropped, light.transform.position);
            Assert.Equal(PickUPType.NoPickUp, SelectThing.pickUPType);
        }
    }
}

