using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Thing
{
    // PROP-5: a thing's layer (物件层1-5, or the decoration layer inside or outside the hall) sets the Unity layer of its
    // parts, not of its preview child; a selection or preview layer can be forced and restored.
    public class LayerTests
    {
        [Fact]
        public void DecorationPanelPutsTheThingInsideOrOutsideTheHall()
        {
            Transform canvas = UiHost.Canvas();
            ShaderPropertyTable.InitShaderProperty();
            ThingObject thing = ThingObjectTests.Thing("12");
            Transform panel = UiHost.Rect("DecorateLayer", canvas, Vector2.zero, new Vector2(200, 30));
            Dropdown dropdown = UiHost.Add<Dropdown>("Dropdown", panel, Vector2.zero, new Vector2(200, 30));
            dropdown.captionText = UiHost.Add<Text>("Label", dropdown.transform, Vector2.zero, new Vector2(200, 30));
            ShowDecorateLayer ui = panel.gameObject.AddComponent<ShowDecorateLayer>();
            ui.ShowThingLayer(thing);
            Assert.Equal("宴会厅外", dropdown.captionText.text);

            dropdown.value = 0;
            Assert.Equal(5, thing.layer);
            Assert.True(thing.isInHall);
            Assert.Equal(MyGlobal.Layer_Hall, thing.transform.GetChild(1).gameObject.layer);
            dropdown.value = 1;
            Assert.Equal(MyGlobal.Layer_Corrider, thing.transform.GetChild(0).gameObject.layer);
        }

        [Fact]
        public void ThingLayersFollowTheHallAndSkipThePreview()
        {
            TestHost.Init();
            ShaderPropertyTable.InitShaderProperty();
            ThingObject thing = ThingObjectTests.Thing("12");
            GameObject view = new GameObject("flower_view");
            view.transform.SetParent(thing.transform);
            GameObject group = new GameObject("group");
            ThingObject g = group.AddComponent<ThingObject>();
            g.InitThing("组合", string.Empty, ThingObjectType.Group);
            thing.ParentThing = g;

            g.SetHallLayer(2, true);
            Assert.Equal(MyGlobal.Layer_Hall_Thing3, thing.transform.GetChild(0).gameObject.layer);
            Assert.Equal(0, view.layer);
            g.SetHallLayer(4, false);
            Assert.Equal(MyGlobal.Layer_Corrider_Thing5, thing.transform.GetChild(1).gameObject.layer);

            thing.ForceLayerValue(MyGlobal.Layer_RTShowThing);
            Assert.Equal(MyGlobal.Layer_RTShowThing, thing.transform.GetChild(1).gameObject.layer);
            thing.RestoreLayer();
            Assert.Equal(MyGlobal.Layer_Corrider_Thing5, thing.transform.GetChild(1).gameObject.layer);
        }
    }
}
