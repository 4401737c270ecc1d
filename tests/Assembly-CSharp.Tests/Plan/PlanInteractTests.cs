using FenvoVan;
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Plan
{
    // Working on a drawn plan in the editor: hover, select, drag and delete walls and points (PLAN-4); a wall line's
    // hit area, colours by wall type and length label (PLAN-5).
    public class PlanInteractTests : IClassFixture<ServerFixture>
    {
        public PlanInteractTests(ServerFixture server)
        {
            server.Begin();
        }

        static Color Colour(UILine line)
        {
            return line.GetComponent<UIMeshLine>().color;
        }

        [Fact]
        public void AWallIsHoveredSelectedAndDraggedAndADoubleClickDeletesAPointBetweenTwoWalls()
        {
            PlanSwitchTests.Start();
            PlanSwitchTests.DrawHall();
            // the lower wall is drawn in two collinear parts: its middle point may be deleted
            PlanEditorTests.Palette("DrawLine");
            // The lower wall is cut at (900, 600), which gives five walls for a four-sided room.
            foreach (Vector2 p in new[] { new Vector2(700, 600), new Vector2(900, 600), new Vector2(1100, 600), new Vector2(1100, 400), new Vector2(700, 400), new Vector2(700, 600) }) PlanEditorTests.ClickAt(p.x, p.y);
            PlanEditorTests.ClickAt(700, 600, 1);
            Assert.Equal(5, FindUIObject.lineAreaRect.childCount);
            UILine right = null;
            foreach (UILine l in FindUIObject.lineAreaRect.GetComponentsInChildren<UILine>()) if (l.StartPos.x == 1100 && l.EndPos.x == 1100) right = l;

            // PLAN-5: the wall takes the pointer only along its own line (its length label lies at its middle)
            UiHost.MoveTo(new Vector2(1100, 500));
            // This light blue is the hover colour.
            Assert.Equal(new Color(0.7607843f, 0.87058824f, 1f), Colour(right));
            // (1080, 440) is 20 px off the line. It is no longer hovered there, so the colour
            // falls back to normal.
            UiHost.MoveTo(new Vector2(1080, 440));
            Assert.Equal(right.normalColor, Colour(right));
            // A click 2 px off the line still selects the wall.
            PlanEditorTests.ClickAt(1102, 540);
            Assert.Equal(right.selectColor, Colour(right));
            Assert.Same(right.gameObject, PointLineManage.colliderObj);

            // dragging the wall moves it across, with its two corners, and the room follows
            UiHost.MoveTo(new Vector2(1100, 540));
            UiHost.Press(true);
            // The drag is fed as steps of 12 px while the button stays down.
            for (int x = 1112; x <= 1160; x += 12) UiHost.MoveTo(new Vector2(x, 540));
            UiHost.Press(false);
            Assert.Equal(1148f, right.StartPos.x, 0);
            Assert.Equal(1148f, right.EndPos.x, 0);
            // The room is now 448 x 200 px (700 to 1148) at 50 mm per px, and the area is in mm².
            Assert.Equal(448f * 200f * 50f * 50f, CloseRegionManager.Instance.regionList[0].area, 0);

            // a virtual wall (the panel's wall type) is grey, and grey again after a hover
            UILine top = null;
            foreach (UILine l in FindUIObject.lineAreaRect.GetComponentsInChildren<UILine>()) if (l.StartPos.y == 400 && l.EndPos.y == 400) top = l;
            PlanEditorTests.ClickAt(800, 400);
            Dropdown wallType = FindUIObject.show2DProperty.transform.Find("BackGround/Property/BackNode/LineNode/WallType/Node/Dropdown").GetComponent<Dropdown>();
            // Dropdown value 1 is the wall type that the model stores as wallType 1.
            wallType.value = 1;
            // PLAN-11: its style row opens the style thumbnails; a pick sets the wall's style
            Transform styleRow = FindUIObject.show2DProperty.transform.Find("BackGround/Property/BackNode/LineNode/Style1");
            styleRow.Find("Button").GetComponent<Button>().onClick.Invoke();
            Assert.True(FindUIObject.styleManange.gameObject.activeSelf);
            Toggle[] styles = FindUIObject.styleManange.GetComponentsInChildren<Toggle>();
            // The second thumbnail sets "Style_2", and the pick also closes the dialog.
            styles[1].isOn = true;
            Assert.Equal("Style_2", top.Crline.decoStyle);
            Assert.False(FindUIObject.styleManange.gameObject.activeSelf);
            // A click inside the room lets the wall go, so it shows its own grey and not the
            // select colour.
            PlanEditorTests.ClickAt(800, 500);
            Assert.Equal(1, top.Crline.wallType);
            Assert.Equal(Color.gray, Colour(top));
            UiHost.MoveTo(new Vector2(800, 400));
            Assert.Equal(new Color(0.7607843f, 0.87058824f, 1f), Colour(top));
            UiHost.MoveTo(new Vector2(800, 500));
            Assert.Equal(Color.gray, Colour(top));

            // a corner between two walls can't be deleted: no tip, and a double click leaves it
            UiHost.MoveTo(new Vector2(700, 400));
            Assert.False(FindUIObject.tipLable.gameObject.activeSelf);
            // Two presses and releases in a row make the double click.
            UiHost.Press(true);
            UiHost.Press(false);
            UiHost.Press(true);
            UiHost.Press(false);
            Assert.Equal(5, FindUIObject.pointAreaRect.GetComponentsInChildren<UIPoint>().Length);
            Assert.Equal(1, CloseRegionManager.Instance.regionList.Count);

            // PLAN-4: hovering the middle point offers its deletion, a double click deletes it and joins the walls
            UiHost.MoveTo(new Vector2(900, 600));
            Assert.True(FindUIObject.tipLable.gameObject.activeSelf);
            UIPoint middle = null;
            // The cast drops z, so only the screen position is compared.
            foreach (UIPoint pt in FindUIObject.pointAreaRect.GetComponentsInChildren<UIPoint>()) if ((Vector2)pt.transform.position == new Vector2(900, 600)) middle = pt;
            UiHost.Press(true);
            UiHost.Press(false);
            UiHost.Press(true);
            UiHost.Press(false);
            // A destroyed Unity object compares as false, so this shows the point is gone.
            Assert.False(middle);
            Assert.Equal(4, FindUIObject.lineAreaRect.GetComponentsInChildren<UILine>().Length);
            Assert.False(FindUIObject.tipLable.gameObject.activeSelf);
        }

        // PLAN-8, PLAN-16: an element follows a drag; Ctrl-clicks gather elements, the aligning buttons line them up on the first one
        [Fact]
        public void AnElementFollowsADragAndCtrlClickedElementsAreAlignedOnTheFirst()
        {
            PlanEditorTests.Editor();
            UIThingElement[] things = new UIThingElement[3];
            for (int i = 0; i < 3; i++)
            {
                PlanEditorTests.Palette("Welcome");
                PlanEditorTests.ClickAt(700 + 200 * i, 400 + 60 * i);
                things[i] = FindUIObject.thingElement.GetChild(FindUIObject.thingElement.childCount - 1).GetComponent<UIThingElement>();
            }
            // PLAN-8: an element dragged by the mouse keeps its centre under the cursor
            UiHost.Drag(things[0], new Vector2(0, -100));
            Assert.Equal(new Vector3(701, 289, 0), things[0].transform.position);
            // the dragged element is selected: the first Ctrl-click puts it first in the group
            Input.SetKey(KeyCode.LeftControl, true);
            // (900, 440) and (1100, 500) fall inside the second and third elements, placed at
            // (900, 460) and (1100, 520).
            PlanEditorTests.ClickAt(900, 440);
            PlanEditorTests.ClickAt(1100, 500);
            Input.SetKey(KeyCode.LeftControl, false);
            // The dragged element is already selected, so it comes first and the other two follow
            // in click order.
            Assert.Equal(things, UIThingElement.seleTableList.ToArray());
            ControllFuction cf = FindUIObject.topPanelManage.controllFuction;
            cf.hAlign.onClick.Invoke();
            // hAlign copies the first element's y (289) to all of them, and vAlign below copies
            // its x (701).
            foreach (UIThingElement t in things) Assert.Equal(289f, t.transform.position.y, 1);
            cf.vAlign.onClick.Invoke();
            foreach (UIThingElement t in things) Assert.Equal(701f, t.transform.position.x, 1);
            // a click without Ctrl lets the group go
            PlanEditorTests.ClickAt(701, 289);
            Assert.Empty(UIThingElement.seleTableList);
        }
    
        // PLAN-20: a 2D value label shows the drag cursor while hovered and while pressed, even off the label
        [Fact]
        public void AValueLabelKeepsTheDragCursorFromPressToRelease()
        {
            PlanEditorTests.Editor();
            PlanEditorTests.Palette("Welcome");
            PlanEditorTests.ClickAt(900, 540);
            PlanEditorTests.ClickAt(900, 520);
            UI2DDragChangeValue label = PlanSwitchTests.Row(ShowValueType.Length).GetComponentInChildren<UI2DDragChangeValue>();
            // The cursor is reset first so that the label's hover change can be seen.
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            UiHost.MoveTo(UiHost.Centre(label));
            Assert.Same(label.cursorTexture, Cursor.currentTexture);
            UiHost.Press(true);
            // The button is still held 200 px off the label, so the drag cursor stays.
            UiHost.MoveTo(UiHost.Centre(label) + new Vector2(200, 0));
            Assert.Same(label.cursorTexture, Cursor.currentTexture);
            UiHost.Press(false);
            // Release brings back the default cursor (null), and later hovers off the label keep
            // it.
            Assert.Null(Cursor.currentTexture);
            UiHost.MoveTo(UiHost.Centre(label));
            UiHost.MoveTo(UiHost.Centre(label) + new Vector2(0, 100));
            Assert.Null(Cursor.currentTexture);
        }
    }
}
