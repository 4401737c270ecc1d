using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Props
{
    // PROP-13: a colour row of the material tab (UIPrefabs/UIColor) opens the picker (UIPrefabs/Picker with DragColorPanel)
    // on its swatch and follows it; a right click on the swatch copies its colour; a drag on the row's label sets its brightness.
    public class ColourTests : IClassFixture<ServerFixture>
    {
        public ColourTests(ServerFixture server)
        {
            server.Begin();
        }

        static Button MenuButton(string name)
        {
            return FindUIObject.mouseRightMenu.transform.Find(name).GetComponent<Button>();
        }

        [Fact]
        public void SwatchFollowsThePickerAndARightClickCopiesIt()
        {
            // The static copy flag is reset so a flag left by an earlier test cannot pass the
            // assert after the copy click.
            FindUIObject.copyColorState = false;
            ShowMaterialPreview preview = MaterialPanelTests.Open(false);
            ThingObject thing = preview.currentThing;
            UiHost.MoveTo(new Vector2(960, 300));                           // put down where the mouse is
            // A press and release puts the thing down.
            UiHost.Press(true);
            UiHost.Press(false);
            const string Swatch = "ShowMatProperty/ShowChananel/Viewport/Content/PropertyNode/base/propetyBack/color/Node/ShowColor/Color";
            Transform swatch = preview.transform.Find(Swatch);

            ExecuteEvents.Execute(swatch.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Assert.True(FindUIObject.colorPicker.gameObject.activeSelf);
            // The swatch drops the alpha and shows opaque red, while the material keeps alpha 0.5.
            FindUIObject.colorPicker.CurrentColor = new Color(1, 0, 0, 0.5f);
            // One frame lets the swatch follow the picker.
            EngineHost.RunFrames(1);
            Assert.Equal(new Color(1, 0, 0), swatch.GetComponent<Image>().color);
            Assert.Equal(new Color(1, 0, 0, 0.5f), thing.GetComponentInChildren<MeshRenderer>().sharedMaterials[0].GetColor("_Color"));

            // 右键色块：复制；没有复制过时粘贴不可用
            UiHost.MoveTo(UiHost.Centre(swatch));
            // The right button is held for one frame and released on the next, so the menu opens
            // on a full click.
            Input.SetMouseButton(1, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(1, false);
            EngineHost.RunFrames(1);
            Assert.True(FindUIObject.mouseRightMenu.gameObject.activeSelf);
            Assert.False(MenuButton("EditorThing1").interactable);
            MenuButton("EditorThing").onClick.Invoke();
            Assert.True(FindUIObject.copyColorState);
            // The copy also closes the menu.
            Assert.False(FindUIObject.mouseRightMenu.gameObject.activeSelf);
        }

        // PROP-13 by dragging the row's label: its slider is the swatch's brightness, which the material takes.
        [Fact]
        public void DraggingTheLabelDarkensTheSwatchAndTheMaterial()
        {
            ShowMaterialPreview preview = MaterialPanelTests.Open(false);
            ThingObject thing = preview.currentThing;
            UiHost.MoveTo(new Vector2(960, 300));                           // put down where the mouse is
            UiHost.Press(true);
            UiHost.Press(false);
            // Without this frame, the rows below are not built for the thing just put down.
            EngineHost.RunFrames(1);                                        // the rows of the thing put down start
            Transform row = preview.transform.Find("ShowMatProperty/ShowChananel/Viewport/Content/PropertyNode/base/propetyBack/color/Node");
            Assert.Equal(Color.white, row.Find("ShowColor/Color").GetComponent<Image>().color);
            DragChangeValue drag = row.Find("dragImage").GetComponent<DragChangeValue>();
            PointerEventData data = new PointerEventData(EventSystem.current) { position = UiHost.Centre(drag), dragging = true };
            ExecuteEvents.Execute(drag.gameObject, data, ExecuteEvents.beginDragHandler);
            data.delta = new Vector2(-60, 0);                               // 60 px of 300 over the slider's range 0..1
            ExecuteEvents.Execute(drag.gameObject, data, ExecuteEvents.dragHandler);
            EngineHost.RunFrames(1);
            ExecuteEvents.Execute(drag.gameObject, data, ExecuteEvents.endDragHandler);
            // Moving 60 px of 300 lowers the brightness by 0.2, so white becomes 0.8 grey on both
            // the swatch and the material.
            Assert.Equal(0.8f, row.Find("ShowColor/Color").GetComponent<Image>().color.b, 3);
            Assert.Equal(0.8f, thing.GetComponentInChildren<MeshRenderer>().sharedMaterials[0].GetColor("_Color").r, 3);
        }
    }
}
