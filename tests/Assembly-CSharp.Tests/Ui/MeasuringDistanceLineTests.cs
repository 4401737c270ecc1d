using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // EDIT-13: the distance (mm) from the measured thing's face to the nearest surface, shown in a label that fits it.
    public class MeasuringDistanceLineTests
    {
        static MeasuringDistanceLine Measurer(Transform canvas, MeasuringDistanceLine.DirectionType direction)
        {
            RectTransform label = UiHost.Rect("Label" + direction, canvas, Vector2.zero, new Vector2(40, 24));
            UiHost.Add<Text>("Text", label, Vector2.zero, Vector2.zero);
            GameObject go = new GameObject(direction.ToString());
            go.AddComponent<LineRenderer>();
            GameObject node = new GameObject("node");
            node.transform.SetParent(go.transform, false);
            node.AddComponent<Fllow3DObject>().rectBloodPos = label;
            MeasuringDistanceLine line = go.AddComponent<MeasuringDistanceLine>();
            line.directionType = direction;
            return line;
        }

        [Fact]
        public void MeasuresToTheWallInFrontAndHidesWhereNothingIs()
        {
            Transform canvas = UiHost.Canvas();
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 1, -10);
            GameObject thing = new GameObject("Thing");
            Mesh cube = new Mesh();
            cube.vertices = new[] { new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f) };
            thing.AddComponent<MeshFilter>().sharedMesh = cube;
            thing.AddComponent<MeshRenderer>();
            GameObject wall = new GameObject("Wall");
            wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
            wall.transform.position = new Vector3(0, 0, 3);
            MeasuringDistanceLine forward = Measurer(canvas, MeasuringDistanceLine.DirectionType.Forward);
            MeasuringDistanceLine up = Measurer(canvas, MeasuringDistanceLine.DirectionType.Up);

            MeasuringLineControl.currentTrans = thing.transform;
            try
            {
                EngineHost.RunFrames(2);
                Text text = canvas.Find("LabelForward/Text").GetComponent<Text>();
                Assert.Equal("2000mm", text.text);
                Assert.Equal(6 * 7 + 20, ((RectTransform)text.transform.parent).sizeDelta.x);
                LineRenderer lr = forward.GetComponent<LineRenderer>();
                Assert.True(lr.enabled);
                Assert.Equal(new Vector3(0, 0, 0.5f), lr.GetPosition(0));
                Assert.Equal(new Vector3(0, 0, 2.5f), lr.GetPosition(1));
                Assert.False(up.transform.Find("node").gameObject.activeSelf);
                Assert.False(canvas.Find("LabelUp").gameObject.activeSelf);
            }
            finally
            {
                MeasuringLineControl.currentTrans = null;
            }
        }
    }
}
