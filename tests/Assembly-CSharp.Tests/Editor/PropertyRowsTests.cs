/*
 * Drives the editor's property panel rows the way a user would and checks what each change does to
 * the selected things. The constructor opens the main scene signed in and empties the undo list.
 * Helpers then type into a row's input field, set its slider, or fire pointer events straight at a
 * UI object. Lights are placed either from the Tool tab or from the library, then selected through
 * their row button so the panel shows the matching property node. Each test reads the result back
 * from the thing's transform, light or renderers, and reads the row's text back where the display
 * format matters.
 */
using Tests.Edit;
using Tests.Online;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Editor
{
    // The property panel's rows as the editor's set-up builds them: PROP-2 (typed transform), PROP-3 (drag label),
    // PROP-4 (quick transforms), PROP-16..19 (a light's range, switch, colour, culling mask), PROP-20/21 (a moving head's
    // angles and colour presets), UI-16 (the colour picker's swatch).
    public class PropertyRowsTests : IClassFixture<ServerFixture>
    {
        public PropertyRowsTests(ServerFixture server)
        {
            // xUnit builds a new instance for each test, so every test starts from a freshly
            // loaded main scene after the server fixture's Begin.
            server.Begin();
            Player.RegisterScenes();
            Assert.True(Player.SignIn("editor", "demo", "demo"));
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            // Undoing until Undo returns false empties whatever the undo list still holds, so the
            // later undo asserts see only this test's actions.
            while (UndoManager.Instance.Undo()) { }
        }

        static Transform Info(string path)
        {
            return FindUIObject.bottomPanelInputSlider.transform.Find("ShowLeftContent/Viewport/Content/SetInfoText/" + path);
        }

        /// <summary>
        /// Assigning the text alone does not apply it; the row applies the value only when
        /// onEndEdit is invoked with the final text.
        /// </summary>
        static void EndEdit(Transform row, string text)
        {
            InputField input = row.Find("ShowText/InputField").GetComponent<InputField>();
            input.text = text;
            input.onEndEdit.Invoke(input.text);
        }

        static string Shown(Transform row) { return row.Find("ShowText/InputField").GetComponent<InputField>().text; }
        static Slider RowSlider(Transform row) { return row.Find("ShowText/Slider").GetComponent<Slider>(); }

        static void Send<T>(Component c, ExecuteEvents.EventFunction<T> handler, Vector2 delta) where T : IEventSystemHandler
        {
            // The event takes its position from the current mouse position, and dragging is true
            // only when a non-zero delta is passed. Handlers that read either value therefore need
            // the mouse placed first.
            PointerEventData data = new PointerEventData(EventSystem.current) { position = Input.mousePosition, delta = delta, dragging = delta != Vector2.zero };
            // ExecuteEvents calls the handler on this object directly, with no raycast, so the
            // target need not be visible or on top.
            ExecuteEvents.Execute(c.gameObject, data, handler);
        }

        [Fact]
        public void RowsMoveTurnAndMirrorTheSelectionWithUndo()
        {
            ThingObject a = EditorUi.Place("白色宴会椅", new Vector2(700, 500)), b = EditorUi.Place("水晶吊灯", new Vector2(1200, 500));
            float ax = a.transform.localPosition.x, bx = b.transform.localPosition.x;
            EditorUi.RowButton(a).onClick.Invoke();
            // Holding left Control while clicking b's row adds b to the selection, so the X row
            // then edits both things.
            Input.SetKey(KeyCode.LeftControl, true);
            EditorUi.RowButton(b).onClick.Invoke();
            Input.SetKey(KeyCode.LeftControl, false);
            Transform x = Info("TransShow/X");
            // The row shows centimetres with one decimal, so a thing at 1.5 m on X shows 150.0.
            Assert.Equal(ax * 100, float.Parse(Shown(x)), 1);

            // PROP-2: a press on the row records the selection; the typed value moves both, undo puts them back
            Send<IPointerDownHandler>(x, ExecuteEvents.pointerDownHandler, Vector2.zero);
            EndEdit(x, "250");
            Assert.Equal(2.5f, a.transform.localPosition.x, 3);
            Assert.Equal(2.5f, b.transform.localPosition.x, 3);
            Assert.True(UndoManager.Instance.Undo());
            Assert.Equal(ax, a.transform.localPosition.x, 3);
            Assert.Equal(bx, b.transform.localPosition.x, 3);
            EndEdit(x, "9000");                                           // past the row's maximum: the maximum
            Assert.Equal(50f, a.transform.localPosition.x, 3);
            Assert.Equal("5000.0", Shown(x));
            EndEdit(x, "abc");                                            // not a number: 0
            Assert.Equal(0f, a.transform.localPosition.x, 3);
            // The slider is also in centimetres: a value of 30 puts the thing at 0.3 m.
            RowSlider(Info("TransShow/Z")).value = 30;
            Assert.Equal(0.3f, a.transform.localPosition.z, 3);

            // PROP-3: dragging on the row's label moves its slider by the mouse's travel, with undo
            DragChangeValue drag = x.Find("dragImage").GetComponent<DragChangeValue>();
            // The mouse is put on the label's centre before the events are sent, because Send
            // copies Input.mousePosition into each event.
            Input.SetMousePosition(Tests.Ui.UiHost.Centre(drag));
            Send<IPointerEnterHandler>(drag, ExecuteEvents.pointerEnterHandler, Vector2.zero);
            Send<IPointerDownHandler>(drag, ExecuteEvents.pointerDownHandler, Vector2.zero);
            Send<IBeginDragHandler>(drag, ExecuteEvents.beginDragHandler, Vector2.zero);
            Send<IDragHandler>(drag, ExecuteEvents.dragHandler, new Vector2(30, 0));
            Assert.True(drag.IsDrag());
            Send<IEndDragHandler>(drag, ExecuteEvents.endDragHandler, Vector2.zero);
            Send<IPointerUpHandler>(drag, ExecuteEvents.pointerUpHandler, Vector2.zero);
            Assert.Equal(10f, a.transform.localPosition.x, 3);           // 30 px of 300 over the range of 10000 cm
            Assert.True(UndoManager.Instance.Undo());
            Assert.Equal(0f, a.transform.localPosition.x, 3);

            // PROP-4: the quick buttons turn and mirror the first selected thing
            Transform quick = Info("TransShow/QuickTransform");
            // Each quick button acts on the first selected thing, a. Clockwise gives 90, OverTurn
            // adds 180 to give 270, and AntiClockwise takes 90 off to give 180.
            quick.Find("ClockWise").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(90f, a.transform.eulerAngles.y, 2);
            quick.Find("OverTurn").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(270f, a.transform.eulerAngles.y, 2);
            quick.Find("AntiClockWise").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(180f, a.transform.eulerAngles.y, 2);
            // Each mirror button flips the sign of one local scale axis: X goes from 1 to -1, then
            // Y does the same.
            quick.Find("XMirror").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(-1f, a.transform.localScale.x);
            quick.Find("YMirror").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(-1f, a.transform.localScale.y);
        }
        // A light from the Tool tab, dropped where the mouse is.
        internal static ThingObject Place(string tool)
        {
            // The Tool tab is switched on and one frame is run before the item is looked up and
            // clicked.
            FindUIObject.leftPanelFuction.transform.Find("ViewPort/LeftTotalToggle/ToggleGroup/ToolToggle").GetComponent<Toggle>().isOn = true;
            EngineHost.RunFrames(1);
            Component item = FindUIObject.leftPanelFuction.transform.Find("ViewPort/ToolPanel/" + tool);
            Input.SetMousePosition(Tests.Ui.UiHost.Centre(item));
            // The click puts the new light first in the selection. Moving to (960, 300) and
            // pressing then releasing drops it there, and its row button selects it so the panel
            // shows its rows.
            Send<IPointerClickHandler>(item, ExecuteEvents.pointerClickHandler, Vector2.zero);
            ThingObject light = SelectThing.GetCurrSelectList()[0].GetComponent<ThingObject>();
            Tests.Ui.UiHost.MoveTo(new Vector2(960, 300));
            Tests.Ui.UiHost.Press(true);
            Tests.Ui.UiHost.Press(false);
            EditorUi.RowButton(light).onClick.Invoke();
            return light;
        }

        static void RightClick(Component c)
        {
            // The mouse is moved onto the object's centre, and button 1 is held for one frame and
            // then released for one frame.
            Tests.Ui.UiHost.MoveTo(Tests.Ui.UiHost.Centre(c));
            Input.SetMouseButton(1, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(1, false);
            EngineHost.RunFrames(1);
        }

        [Fact]
        public void LightRowsSetTheSelectedLight()
        {
            // The point light is placed last, so it is the selected thing and only the PointLight
            // node is active.
            ThingObject spot = Place("SpotLight"), point = Place("PointLight");
            Transform rows = Info("PropertyNode/PointLight");
            Assert.True(rows.gameObject.activeSelf);
            Assert.False(Info("PropertyNode/SpotLight").gameObject.activeSelf);

            // PROP-16: intensity and range by input (a non-number is 0, past the maximum the maximum) and by slider
            EndEdit(rows.Find("Intensity"), "2.5");
            Assert.Equal(2.5f, point.thingLight.intensity);
            EndEdit(rows.Find("Intensity"), "x");
            Assert.Equal(0f, point.thingLight.intensity);
            // A non-number sets 0, and the field shows two decimals.
            Assert.Equal("0.00", Shown(rows.Find("Intensity")));
            EndEdit(rows.Find("Range"), "500");
            // The value 500 is past the range row's maximum, so the light gets 100.
            Assert.Equal(100f, point.thingLight.range);
            // A slider value lands on the light unchanged, so 12 gives a range of 12.
            RowSlider(rows.Find("Range")).value = 12;
            Assert.Equal(12f, point.thingLight.range);
            Assert.Equal(12f, point.GetComponentInChildren<LineRenderer>().GetPosition(9).magnitude, 3);     // the range lines redrawn
            Assert.Equal("12.00", Shown(rows.Find("Range")));

            // PROP-17: the switch
            Toggle enable = rows.Find("Enable/Toggle").GetComponent<Toggle>();
            Assert.True(enable.isOn);
            // Turning the switch off clears the thing's LightEnable, not only the toggle.
            enable.isOn = false;
            Assert.False(point.LightEnable);

            // PROP-18: the swatch opens the picker, which colours the light; a right click copies it to the spot light
            Transform swatch = rows.Find("Color/ShowColor/Color");
            Send<IPointerClickHandler>(swatch, ExecuteEvents.pointerClickHandler, Vector2.zero);
            Assert.True(FindUIObject.colorPicker.gameObject.activeSelf);
            // After the colour is set on the picker, one frame is run before the light's colour is
            // checked.
            FindUIObject.colorPicker.CurrentColor = new Color(0, 1, 0, 0.25f);
            EngineHost.RunFrames(1);
            Assert.Equal(new Color(0, 1, 0, 0.25f), point.thingLight.color);
            ColorImage picked = FindUIObject.colorPicker.GetComponentInChildren<ColorImage>();    // UI-16: the picker's swatch and alpha
            // The picker's swatch shows the colour opaque, and its slider carries the alpha of
            // 0.25 separately.
            Assert.Equal(Color.green, picked.GetComponent<Image>().color);
            Assert.Equal(0.25f, picked.GetComponentInChildren<Slider>().value);
            RightClick(swatch);
            // EditorThing on the right-click menu copies the swatch's colour. EditorThing1 on the
            // spot light's swatch menu pastes it, and the assert checks that it is enabled there.
            FindUIObject.mouseRightMenu.transform.Find("EditorThing").GetComponent<Button>().onClick.Invoke();
            EditorUi.RowButton(spot).onClick.Invoke();
            // Selecting the spot light switches the panel to the SpotLight node, so the row
            // lookups below go there.
            rows = Info("PropertyNode/SpotLight");
            RightClick(rows.Find("Color/ShowColor/Color"));
            Assert.True(FindUIObject.mouseRightMenu.transform.Find("EditorThing1").GetComponent<Button>().interactable);
            FindUIObject.mouseRightMenu.transform.Find("EditorThing1").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new Color(0, 1, 0, 0.25f), spot.thingLight.color);
            // PROP-18 by dragging the row's label: its slider is the swatch's brightness, which the light takes
            DragChangeValue drag = rows.Find("Color/dragIamge").GetComponent<DragChangeValue>();
            Send<IBeginDragHandler>(drag, ExecuteEvents.beginDragHandler, Vector2.zero);
            Send<IDragHandler>(drag, ExecuteEvents.dragHandler, new Vector2(-60, 0));
            EngineHost.RunFrames(1);
            Send<IEndDragHandler>(drag, ExecuteEvents.endDragHandler, Vector2.zero);
            // The drag lowers brightness only, from 1 to 0.8 on green, while the alpha of 0.25
            // stays.
            Assert.Equal(0.8f, spot.thingLight.color.g, 3);
            Assert.Equal(0.25f, spot.thingLight.color.a);
            EndEdit(rows.Find("SpotAngle"), "0");                         // under the minimum: the minimum
            Assert.Equal(1f, spot.thingLight.spotAngle);
            RowSlider(rows.Find("Range")).value = 20;
            // At range 20 and spot angle 90 the half angle is 45 degrees, and tan 45 is 1. The rim
            // point is therefore 20 along z and 20 out from the axis.
            RowSlider(rows.Find("SpotAngle")).value = 90;
            Vector3 rim = spot.GetComponentInChildren<LineRenderer>().GetPosition(1);
            Assert.Equal(20f, rim.z, 3);
            Assert.Equal(20f, new Vector2(rim.x, rim.y).magnitude, 3);
        }
        /// <summary>
        /// Reads the first LensFlare found under the given transform. A group passes a child light
        /// so that each head is checked on its own.
        /// </summary>
        static Color Flare(Transform light) { return light.GetComponentInChildren<LensFlare>().color; }

        // PROP-20/21: a moving head from the library turned by its angle rows and coloured from the preset swatches; a group
        // of heads takes a preset on its second colour.
        [Fact]
        public void BeamRowsTurnAndColourTheSelectedHeadOrGroup()
        {
            ThingObject head = EditorUi.Place("摇头灯", new Vector2(960, 300));
            EditorUi.RowButton(head).onClick.Invoke();
            Transform rows = Info("PropertyNode/BeamLight");
            Assert.True(rows.gameObject.activeSelf);
            // The Handler row turns the holder about its local Y, so a slider value of 90 gives a
            // y angle of 90.
            RowSlider(rows.Find("Handler")).value = 90;
            Assert.Equal(90, head.transform.Find("spotlightHodler").localEulerAngles.y, 3);
            // Unity reports Euler angles in 0 to 360, so a typed tube angle of -20 reads back as
            // 340 on x.
            EndEdit(rows.Find("Tube"), "-20");
            Assert.Equal(340, head.transform.Find("spotlightHodler/spotlightTube").localEulerAngles.x, 3);
            EndEdit(rows.Find("Tube"), "120");                           // past the maximum: the maximum
            // The value 120 is past the tube's maximum, so LightTuberAngle is 90.
            Assert.Equal(90, head.GetComponent<BeamLightManage>().LightTuberAngle);
            EndEdit(rows.Find("Tube"), "abc");                           // not a number: 0
            Assert.Equal("0.00", Shown(rows.Find("Tube")));
            EditorUi.RowButton(head).onClick.Invoke();                    // shown again: the head's angles
            Assert.Equal(90, RowSlider(rows.Find("Handler")).value);

            Transform content = rows.Find("SelectColor/ColorSelect/Viewport/Content");
            // Six preset toggles sit under the colour list, and preset 1's background has the red
            // defined on the next line.
            Assert.Equal(6, content.childCount);
            Color red = new Color(1, 64 / 255f, 64 / 255f, 60 / 255f);
            Assert.Equal(red, content.Find("1/Background").GetComponent<Image>().color);
            content.Find("1").GetComponent<Toggle>().isOn = true;
            // One preset colours more than the flare. The particle start colour takes red with
            // zero alpha, and the mesh's _TintColor gets alpha 128/255.
            Assert.Equal(red, Flare(head.transform));
            Assert.Equal(new Color(1, 0, 0, 0), head.GetComponentInChildren<ParticleSystem>().main.startColor.colorMax);
            Assert.Equal(128 / 255f, head.GetComponentInChildren<MeshRenderer>().material.GetColor("_TintColor").a, 4);
            content.Find("2").GetComponent<Toggle>().isOn = true;
            // The presets act as one group: switching 2 on turns 1 off.
            Assert.False(content.Find("1").GetComponent<Toggle>().isOn);
            EditorUi.RowButton(head).onClick.Invoke();                    // shown again: the preset of its colour is on
            Assert.True(content.Find("2").GetComponent<Toggle>().isOn);

            ThingObject group = EditorUi.Place("摇头灯组", new Vector2(960, 300));
            EditorUi.RowButton(group).onClick.Invoke();
            Assert.True(Info("PropertyNode/BeamLightGroup").gameObject.activeSelf);
            // SelectColor2 reaches only light-2, which the NotEqual check on light-1 confirms.
            // SelectColor then colours light-1.
            Info("PropertyNode/BeamLightGroup/SelectColor2/ColorSelect/Viewport/Content/1").GetComponent<Toggle>().isOn = true;
            Assert.Equal(red, Flare(group.transform.Find("light-2")));
            Assert.NotEqual(red, Flare(group.transform.Find("light-1")));
            Info("PropertyNode/BeamLightGroup/SelectColor/ColorSelect/Viewport/Content/1").GetComponent<Toggle>().isOn = true;
            Assert.Equal(red, Flare(group.transform.Find("light-1")));
        }

        // An entry of the culling mask's list, opened first when closed.
        internal static void Pick(MulitDropDown drop, string layer)
        {
            // Opening is done with a pointer-up on the dropdown, and only when its template is
            // hidden. Entries whose names start with "-" react to pointer-up, the layer entries to
            // a click.
            if (!drop.Template.gameObject.activeSelf) Send<IPointerUpHandler>(drop, ExecuteEvents.pointerUpHandler, Vector2.zero);
            Transform item = drop.ByNameToObject(layer).transform;
            if (layer.StartsWith("-")) Send<IPointerUpHandler>(item, ExecuteEvents.pointerUpHandler, Vector2.zero);
            else Send<IPointerClickHandler>(item, ExecuteEvents.pointerClickHandler, Vector2.zero);
        }

        // PROP-19: the list's entries: none, single layers that add up (more than three shown as "Mix...."), a press outside closes it.
        [Fact]
        public void CullingMaskListCombinesLayers()
        {
            ThingObject point = Place("PointLight");
            MulitDropDown drop = Info("PropertyNode/PointLight/CullingMask/MulitDropDown").GetComponent<MulitDropDown>();
            Text label = drop.transform.Find("Label").GetComponent<Text>();
            // The entry "-2" clears the mask to 0 and "-1" sets it to -1, which is all layers.
            // Picking "-2" again closes the list.
            Pick(drop, "-2");
            Assert.Equal(0, point.cullingMask);
            Pick(drop, "-1");
            Assert.Equal(-1, point.cullingMask);
            Assert.Equal("所有层受影响", label.text);
            Pick(drop, "-2");
            Assert.Equal("所有层不受影响", label.text);
            Assert.False(drop.Template.gameObject.activeSelf);

            Pick(drop, "0");
            Pick(drop, "5");
            // Layers 0 and 5 add up to 1 | 32, which is 33, and the none entry is switched off.
            Assert.Equal(1 | 1 << 5, point.cullingMask);
            Assert.Equal("物件层1,宴会厅", label.text);
            Assert.False(drop.ByNameToObject("-2").GetComponent<Toggle>().isOn);
            Pick(drop, "1");
            Pick(drop, "2");
            Assert.Equal("Mix....", label.text);
            Pick(drop, "5");
            // After layers 1 and 2 are added, picking 5 a second time removes it. That leaves 1 |
            // 2 | 4, which is 7.
            Assert.Equal(7, point.cullingMask);

            // The list is reopened, and a press and release at (10, 10), away from it, closes it
            // again.
            Send<IPointerUpHandler>(drop, ExecuteEvents.pointerUpHandler, Vector2.zero);
            Assert.True(drop.Template.gameObject.activeSelf);
            Tests.Ui.UiHost.MoveTo(new Vector2(10, 10));
            Tests.Ui.UiHost.Press(true);
            Tests.Ui.UiHost.Press(false);
            Assert.False(drop.Template.gameObject.activeSelf);
        }
    }
}
