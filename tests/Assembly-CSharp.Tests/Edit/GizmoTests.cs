using Tests.Panels;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Edit
{
    // EDIT-3/4/5: the gizmo (UIPrefabs/CoordAxis) as its prefab holds it: handles on layer 15 under Position, Rotation
    // and Scale; dragging a handle moves, scales or turns the selection with undo; Space and 1/2/3 choose the mode.
    public class GizmoTests
    {
        static Transform Handles(string mode, params string[] names)
        {
            Transform node = FindUIObject.axisTrans.Find(mode);
            node.gameObject.SetActive(false);
            foreach (string name in names)
            {
                GameObject h = new GameObject(name);
                h.layer = 15;
                h.transform.SetParent(node, false);
                h.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
                h.AddComponent<BoxCollider>().size = name == "X" ? new Vector3(1, 0.2f, 0.2f) : name == "Y" ? new Vector3(0.2f, 1, 0.2f) : new Vector3(0.2f, 0.2f, 1);
                h.transform.localPosition = name == "X" ? new Vector3(0.6f, 0, 0) : name == "Y" ? new Vector3(0, 0.6f, 0) : new Vector3(0, 0, 0.6f);
            }
            return node;
        }

        static ThingObject Start()
        {
            EditorUi.Start();
            while (UndoManager.Instance.Undo()) { }
            new GameObject("SorptionNode").AddComponent<ThingSorption>();
            FindUIObject.sorptionNode = GameObject.Find("SorptionNode").transform;
            Handles("Position", "X", "Y", "Z", "Center", "XY", "XZ", "YZ").gameObject.AddComponent<PositonScaleControl>().coordTypeValue = CoordTypeValue.Positon;
            Handles("Scale", "X", "Y", "Z", "Center", "XY", "XZ", "YZ").gameObject.AddComponent<PositonScaleControl>().coordTypeValue = CoordTypeValue.Scale;
            Transform rotation = Handles("Rotation", "X", "Y", "Z", "RotatPlate");
            rotation.Find("RotatPlate").GetComponent<BoxCollider>().enabled = false;
            new GameObject("Point").transform.SetParent(rotation.Find("RotatPlate"), false);
            UiHost.Add<Text>("Text", UiHost.Rect("Image", UiHost.Rect("Degree", rotation.Find("RotatPlate"), Vector2.zero, Vector2.one), Vector2.zero, Vector2.one), Vector2.zero, Vector2.one);
            rotation.gameObject.AddComponent<RotationControl>();
            FindUIObject.axisTrans.Find("Position").gameObject.SetActive(true);
            ThingObject a = EditorUi.Add("a", new Vector3(0, 0, 0));
            SelectThing.SimpleObjectSelectEffect(a, false);
            EngineHost.RunFrames(1);
            return a;
        }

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

        [Fact]
        public void DraggingHandlesMovesScalesAndTurnsTheSelectionWithUndo()
        {
            ThingObject a = Start();
            DragHandle("Position", "X", new Vector2(200, 0));
            Assert.True(a.transform.position.x > 0.5f, "moved " + a.transform.position);
            Assert.Equal(0, a.transform.position.y, 3);
            Assert.Equal(a.transform.position, FindUIObject.axisTrans.position);
            Assert.True(UndoManager.Instance.Undo());
            Assert.Equal(Vector3.zero, a.transform.position);

            FindUIObject.axisTrans.GetComponent<CoordAxisControl>().coordTypeValue = CoordTypeValue.Scale;
            FindUIObject.axisTrans.GetComponent<CoordAxisControl>().SetAxisShow();
            DragHandle("Scale", "Y", new Vector2(0, 150));
            Assert.True(a.transform.localScale.y > 1.2f, "scaled " + a.transform.localScale);
            Assert.Equal(1, a.transform.localScale.x, 3);
            Assert.True(UndoManager.Instance.Undo());
            Assert.Equal(Vector3.one, a.transform.localScale);

            FindUIObject.axisTrans.GetComponent<CoordAxisControl>().coordTypeValue = CoordTypeValue.Rotation;
            FindUIObject.axisTrans.GetComponent<CoordAxisControl>().SetAxisShow();
            DragHandle("Rotation", "Y", new Vector2(100, 0));
            float turned = a.transform.eulerAngles.y;
            Assert.NotEqual(0, turned, 1);
            Text degree = FindUIObject.axisTrans.Find("Rotation/RotatPlate/Degree/Image/Text").GetComponent<Text>();
            Assert.Equal(Mathf.DeltaAngle(0, turned), float.Parse(degree.text), 1);   // the readout is the signed turn
            Assert.True(UndoManager.Instance.Undo());
            Assert.Equal(0, a.transform.eulerAngles.y, 3);
        }
    
        static void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            EngineHost.RunFrames(1);
            Input.SetKey(key, false);
            EngineHost.RunFrames(1);
        }

        // EDIT-5 through MouseControl's keys and the top bar's move/rotate/scale toggles (wired as the scene wires them).
        [Fact]
        public void SpaceCyclesTheGizmoModesAndNumberKeysPickOne()
        {
            Start();
            ControllFuction cf = PanelHost.TopPanel(EditorUi.Canvas).controllFuction;
            cf.rotateToggle = PanelHost.Toggle("Rotate", cf.transform, new Vector2(-220, 0));
            cf.scaleToggle = PanelHost.Toggle("Scale", cf.transform, new Vector2(-140, 0));
            ToggleGroup group = new GameObject("AxisGroup").AddComponent<ToggleGroup>();
            foreach (Toggle t in new[] { cf.moveToggle, cf.rotateToggle, cf.scaleToggle }) t.group = group;
            cf.moveToggle.onValueChanged.AddListener(cf.OnMoveClick);
            cf.rotateToggle.onValueChanged.AddListener(cf.OnRotateClick);
            cf.scaleToggle.onValueChanged.AddListener(cf.OnScaleClick);
            cf.moveToggle.isOn = true;
            FindUIObject.mouseControl.gameObject.SetActive(true);
            Transform axis = FindUIObject.axisTrans;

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
            Key(KeyCode.Alpha1);
            Assert.True(axis.Find("Position").gameObject.activeSelf);

            // 坐标轴随相机距离保持屏幕上的大小
            float distance = Vector3.Distance(axis.position, Camera.main.transform.position);
            Assert.Equal(1920f / 1080f * distance / 3 * 0.2f, axis.localScale.x, 3);
        }
    }
}
