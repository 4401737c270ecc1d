using System.Collections.Generic;
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Edit
{
    // EDIT-1/13 picking in 3D with the measuring lines, EDIT-3/4/5/6/12: the gizmo (UIPrefabs/CoordAxis) as the set-up
    // builds it: dragging a handle moves, scales or turns the selection (sorption box closed after), the top bar's
    // buttons undo and redo, its toggles and Space and 1/2/3 choose the mode.
    public class GizmoTests : IClassFixture<ServerFixture>
    {
        public GizmoTests(ServerFixture server)
        {
            server.Begin();
        }

        // The editor as the player starts it, a chair placed from the library on the hall's floor right of the 3D view's
        // centre (off the labels that the set-up leaves there), picked by a click in 3D.
        static ThingObject Start()
        {
            EditorUi.Player();
            // The undo stack is emptied, so later undo counts start from nothing.
            while (UndoManager.Instance.Undo()) { }
            ThingObject a = EditorUi.Place("白色宴会椅", new Vector2(1150, 350));
            EditorUi.Click(EditorUi.OnScreen(a));
            return a;
        }

        static ControllFuction Top() { return FindUIObject.topPanelManage.controllFuction; }

        static Button TopButton(string name) { return Top().transform.Find("3DSceene/" + name).GetComponent<Button>(); }

        /// <summary>
        /// The handle is dragged from its collider's centre in four equal steps. The Mouse X axis
        /// is also set to by.x / 100 while the button is held; for example, 100 pixels gives 1.
        /// </summary>
        static void DragHandle(string mode, string handle, Vector2 by)
        {
            Transform h = FindUIObject.axisTrans.Find(mode + "/" + handle);
            Vector2 at = Camera.main.WorldToScreenPoint(h.GetComponent<BoxCollider>().bounds.center);
            UiHost.MoveTo(at);
            UiHost.Press(true);
            Input.SetAxis("Mouse X", by.x / 100);
            for (int i = 1; i <= 4; i++) UiHost.MoveTo(at + by * i / 4);
            UiHost.Press(false);
            Input.SetAxis("Mouse X", 0);
        }

        // EDIT-1, EDIT-13: a click on a thing selects it and measures around it, Ctrl adds and removes, a click on no thing
        // lets go; a right click opens the context menu, a right drag that turns the camera does not.
        [Fact]
        public void ClicksInTheScenePickThingsAndARightClickOpensTheMenu()
        {
            ThingObject a = Start();
            Assert.Equal(new List<Transform> { a.transform }, SelectThing.GetCurrSelectList());
            Assert.Equal(a.transform.position, FindUIObject.axisTrans.position);
            Assert.True(FindUIObject.mesuringDistaneTran.gameObject.activeSelf);
            Assert.Same(a.transform, MeasuringLineControl.currentTrans);
            Assert.NotNull(FindUIObject.mesuringDistaneTran.Find("Down/node").GetComponent<Fllow3DObject>().rectBloodPos.Find("Text").GetComponent<Text>());

            ThingObject b = EditorUi.Place("水晶吊灯", new Vector2(750, 350));
            EditorUi.Click(EditorUi.OnScreen(a));
            EditorUi.Click(EditorUi.OnScreen(b), 0, true);
            Assert.Equal(new List<Transform> { a.transform, b.transform }, SelectThing.GetCurrSelectList());
            EditorUi.Click(EditorUi.OnScreen(a), 0, true);
            Assert.Equal(new List<Transform> { b.transform }, SelectThing.GetCurrSelectList());

            EditorUi.Click(EditorUi.OnScreen(a), 1);
            Assert.Equal(new List<Transform> { a.transform }, SelectThing.GetCurrSelectList());
            MouseRightShowPanel menu = FindUIObject.mouseRightShowPanel;
            Assert.True(menu.gameObject.activeSelf);
            Assert.True(menu.transform.Find("Copy").GetComponent<Button>().interactable);
            Assert.False(menu.transform.Find("Remove_Group").GetComponent<Button>().interactable);
            Assert.Equal(menu.disableColor, menu.transform.Find("Remove_Group/Name").GetComponent<Text>().color);
            menu.HidePanel();

            // 右键拖动转动相机：不弹菜单
            UiHost.MoveTo(EditorUi.OnScreen(b));
            Input.SetMouseButton(1, true);
            // The button is held for frames before the axis moves, so the drag counts as a camera
            // turn, not a click.
            EngineHost.RunFrames(2);
            Input.SetAxis("Mouse X", 0.5f);
            EngineHost.RunFrames(2);
            Input.SetAxis("Mouse X", 0);
            Input.SetMouseButton(1, false);
            EngineHost.RunFrames(1);
            Assert.False(menu.gameObject.activeSelf);
            // The selection from the earlier right click is kept.
            Assert.Equal(new List<Transform> { a.transform }, SelectThing.GetCurrSelectList());
        }

        [Fact]
        public void DraggingHandlesMovesScalesAndTurnsTheSelectionWithUndo()
        {
            ThingObject a = Start();
            Vector3 at = a.transform.position;
            Toggle sorption = FindUIObject.bottomMiddleManage.transform.Find("ViewPort/Content/SorptionNode/ShowBackGround/Toggle").GetComponent<Toggle>();
            sorption.isOn = true;
            DragHandle("Position", "X", new Vector2(-120, 0));     // the camera looks down -z: +x is to the left
            Assert.True(a.transform.position.x > at.x + 0.5f, "moved " + a.transform.position);
            Assert.Equal(at.y, a.transform.position.y, 3);
            Assert.Equal(a.transform.position, FindUIObject.axisTrans.position);
            Assert.Equal(new List<Transform> { a.transform }, SelectThing.GetCurrSelectList());
            // the sorption box is closed and the thing's own collider back on
            Assert.False(FindUIObject.sorptionNode.GetComponent<BoxCollider>().enabled);
            Assert.True(a.GetComponentInChildren<Collider>().enabled);
            sorption.isOn = false;
            // The top bar's buttons are invoked directly, with no pointer involved.
            TopButton("Revoke").onClick.Invoke();
            Assert.Equal(at, a.transform.position);
            TopButton("Recovery").onClick.Invoke();
            Assert.True(a.transform.position.x > at.x + 0.5f);
            TopButton("Revoke").onClick.Invoke();

            // A new click in 3D after each undo picks the chair again, ready for the next mode's
            // drag.
            EditorUi.Click(EditorUi.OnScreen(a));
            Top().scaleToggle.isOn = true;
            DragHandle("Scale", "Y", new Vector2(0, 150));
            Assert.True(a.transform.localScale.y > 1.2f, "scaled " + a.transform.localScale);
            Assert.Equal(1, a.transform.localScale.x, 3);
            TopButton("Revoke").onClick.Invoke();
            Assert.Equal(Vector3.one, a.transform.localScale);

            EditorUi.Click(EditorUi.OnScreen(a));
            Top().rotateToggle.isOn = true;
            DragHandle("Rotation", "Y", new Vector2(100, 0));
            float turned = a.transform.eulerAngles.y;
            Assert.NotEqual(0, turned, 1);
            Text degree = FindUIObject.axisTrans.Find("Rotation/RotatPlate/Degree/Image/Text").GetComponent<Text>();
            // eulerAngles.y lies in 0–360 and DeltaAngle maps it to ±180. For example, 350 gives a
            // readout of -10.
            Assert.Equal(Mathf.DeltaAngle(0, turned), float.Parse(degree.text), 1);   // the readout is the signed turn
            TopButton("Revoke").onClick.Invoke();
            Assert.Equal(0, a.transform.eulerAngles.y, 3);
            TopButton("Revoke").onClick.Invoke();
            // After this test's three undos, the stack is empty, so the bubble shows the
            // can't-undo message.
            Assert.Equal("无法撤销", FindUIObject.topPanelManage.bubbleTipShow.showText.text);
        }

        static void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            EngineHost.RunFrames(1);
            Input.SetKey(key, false);
            EngineHost.RunFrames(1);
        }

        // EDIT-5 through MouseControl's keys and the top bar's move/rotate/scale toggles (one group).
        [Fact]
        public void SpaceCyclesTheGizmoModesAndNumberKeysPickOne()
        {
            Start();
            ControllFuction cf = Top();
            Transform axis = FindUIObject.axisTrans;
            Assert.True(cf.moveToggle.isOn);

            // Space steps move → rotate → scale → move.
            Key(KeyCode.Space);
            Assert.True(cf.rotateToggle.isOn);
            Assert.False(cf.moveToggle.isOn);
            Assert.True(axis.Find("Rotation").gameObject.activeSelf);
            Assert.False(axis.Find("Position").gameObject.activeSelf);
            Key(KeyCode.Space);
            Assert.True(axis.Find("Scale").gameObject.activeSelf);
            Key(KeyCode.Space);
            Assert.Equal(CoordTypeValue.Positon, axis.GetComponent<CoordAxisControl>().coordTypeValue);
            Assert.True(axis.Find("Position").gameObject.activeSelf);
            Assert.False(axis.Find("Scale").gameObject.activeSelf);
            Key(KeyCode.Alpha3);
            Assert.True(cf.scaleToggle.isOn);
            Assert.Equal(CoordTypeValue.Scale, axis.GetComponent<CoordAxisControl>().coordTypeValue);
            cf.moveToggle.isOn = true;
            Assert.False(cf.scaleToggle.isOn);
            Assert.True(axis.Find("Position").gameObject.activeSelf);

            // 坐标轴随相机距离保持屏幕上的大小
            EngineHost.RunFrames(1);
            float distance = Vector3.Distance(axis.position, Camera.main.transform.position);
            // The gizmo's scale follows the camera distance. For example, at 6 m it is 1920/1080 ×
            // 6/3 × 0.2 ≈ 0.711.
            Assert.Equal(1920f / 1080f * distance / 3 * 0.2f, axis.localScale.x, 3);
        }
    }
}
