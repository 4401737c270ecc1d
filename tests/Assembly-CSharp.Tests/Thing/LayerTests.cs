using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Thing
{
    // PROP-5: a thing's layer (物件层1-5, or the decoration layer inside or outside the hall) sets the Unity layer of its
    // parts, not of its preview child; a selection or preview layer can be forced and restored.
    public class LayerTests : IClassFixture<Tests.Online.ServerFixture>
    {
        readonly Tests.Online.ServerFixture m_Server;

        public LayerTests(Tests.Online.ServerFixture server)
        {
            m_Server = server;
        }

        // A new case in My hall's layout hall: a library thing put in the hall's things area (厅物件) shows the decoration
        // row, whose list puts it inside or outside the hall.
        [Fact]
        public void DecorationPanelPutsTheThingInsideOrOutsideTheHall()
        {
            m_Server.Begin();
            global::Player.RegisterScenes();
            Assert.True(global::Player.SignIn("editor", "demo", "demo"));
            Tests.Edit.EditorUi.Player();
            ShowHallManage halls = PlaceThingTests.HallLibrary(true);
            ShowHallItem hall = null;
            // Only a layout hall shows the decoration row, so the wait also needs is_layout.
            Assert.True(EngineHost.RunUntil(() => (hall = halls.GetComponentInChildren<ShowHallItem>()) != null && hall.rDHallItem.is_layout, 2000));
            Tests.Library.LibraryUi.Choose(hall, hall.rDHallItem);
            FindUIObject.topMiddlePanelManage.decorateToggle.isOn = true;
            FindUIObject.leftPanelFuction.transform.Find("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").GetComponent<Toggle>().isOn = true;
            ThingObject thing = Tests.Edit.EditorUi.Place("白色宴会椅", new Vector2(960, 300));
            Tests.Edit.EditorUi.RowButton(thing).onClick.Invoke();
            Dropdown dropdown = FindUIObject.bottomPanelInputSlider.transform.Find("ShowLeftContent/Viewport/Content/SetInfoText/Transform/ThingDecLaye/Dropdown").GetComponent<Dropdown>();
            Assert.True(dropdown.gameObject.activeInHierarchy);
            // A thing starts inside the hall.
            Assert.Equal("宴会厅内", dropdown.captionText.text);

            // Entry 1 is outside: its parts move to the corridor layer.
            dropdown.value = 1;
            Assert.False(thing.isInHall);
            Assert.Equal(MyGlobal.Layer_Corrider, thing.transform.Find("chair").gameObject.layer);
            dropdown.value = 0;
            // Back inside, the thing is on layer 5 again.
            Assert.Equal(5, thing.layer);
            Assert.True(thing.isInHall);
            Assert.Equal(MyGlobal.Layer_Hall, thing.transform.Find("chair").gameObject.layer);
        }

        [Fact]
        public void ThingLayersFollowTheHallAndSkipThePreview()
        {
            TestHost.Init();
            ShaderPropertyTable.InitShaderProperty();
            ThingObject thing = ThingObjectTests.Thing("12");
            GameObject view = new GameObject("flower_view");
            // A preview child named flower_view, to show it keeps its own layer.
            view.transform.SetParent(thing.transform);
            GameObject group = new GameObject("group");
            ThingObject g = group.AddComponent<ThingObject>();
            g.InitThing("组合", string.Empty, ThingObjectType.Group);
            // Layers set on the group reach its member thing.
            thing.ParentThing = g;

            // The layer index counts from zero: 2 inside gives Layer_Hall_Thing3, and 4 outside
            // gives Layer_Corrider_Thing5.
            g.SetHallLayer(2, true);
            Assert.Equal(MyGlobal.Layer_Hall_Thing3, thing.transform.GetChild(0).gameObject.layer);
            // The preview child stays on layer 0.
            Assert.Equal(0, view.layer);
            g.SetHallLayer(4, false);
            Assert.Equal(MyGlobal.Layer_Corrider_Thing5, thing.transform.GetChild(1).gameObject.layer);

            thing.ForceLayerValue(MyGlobal.Layer_RTShowThing);
            Assert.Equal(MyGlobal.Layer_RTShowThing, thing.transform.GetChild(1).gameObject.layer);
            // RestoreLayer goes back to the hall layer set before the force, not to layer 0.
            thing.RestoreLayer();
            Assert.Equal(MyGlobal.Layer_Corrider_Thing5, thing.transform.GetChild(1).gameObject.layer);
        }
    }
}
