using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Scene
{
    // EDIT-13: the six measuring lines give the distance (mm) from the selected thing's bounds to the nearest surface;
    // UI-17: their labels follow the node's screen point.
    public class MeasuringTests
    {
        private static MeasuringDistanceLine[] BuildMeasuringLine(out MeasuringLineControl control)
        {
            GameObject root = new GameObject("MeasuringLine");
            root.SetActive(false);
            control = root.AddComponent<MeasuringLineControl>();
            var lines = new MeasuringDistanceLine[6];
            for (int i = 0; i < 6; i++)
            {
                GameObject lineObj = new GameObject(((MeasuringDistanceLine.DirectionType)i).ToString(), typeof(LineRenderer));
                lineObj.transform.SetParent(root.transform);
                GameObject label = new GameObject("Label", typeof(RectTransform));
                new GameObject("Text", typeof(RectTransform), typeof(Text)).transform.SetParent(label.transform);
                GameObject node = new GameObject("node");
                node.transform.SetParent(lineObj.transform);
                node.AddComponent<Fllow3DObject>().rectBloodPos = (RectTransform)label.transform;
                lines[i] = lineObj.AddComponent<MeasuringDistanceLine>();
                lines[i].directionType = (MeasuringDistanceLine.DirectionType)i;
            }
            root.SetActive(true);
            return lines;
        }

        private static GameObject Box(string name, Vector3 pos, Vector3 size)
        {
            GameObject go = new GameObject(name, typeof(BoxCollider));
            go.transform.position = pos;
            go.GetComponent<BoxCollider>().size = size;
            return go;
        }

        private static Text Label(MeasuringDistanceLine line)
        {
            return line.transform.Find("node").GetComponent<Fllow3DObject>().rectBloodPos.Find("Text").GetComponent<Text>();
        }

        [Fact]
        public void MeasuresFromBoundsFacesToNearestSurfacesIgnoringAxisLayer()
        {
            TestHost.Init();
            EngineHost.SetLayerName(MyGlobal.Layer_3DAxis, "3DAxis");
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            Camera.main.transform.position = new Vector3(0, 2, -10);
            // 灯：根节点无网格，灯罩在其上方 2m
            GameObject lamp = new GameObject("Lamp");
            GameObject shade = new GameObject("Shade", typeof(MeshRenderer));
            shade.transform.SetParent(lamp.transform);
            shade.transform.localPosition = new Vector3(0, 2, 0);
            Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(10, 1, 10));
            Box("RightWall", new Vector3(3.5f, 0, 0), new Vector3(1, 10, 10));
            Box("Axis", new Vector3(1.5f, 2, 0), Vector3.one).layer = MyGlobal.Layer_3DAxis;

            MeasuringLineControl control;
            MeasuringDistanceLine[] lines = BuildMeasuringLine(out control);
            control.SetMeasuringLineToObj(lamp.transform);
            EngineHost.RunFrames(2);

            MeasuringDistanceLine right = lines[(int)MeasuringDistanceLine.DirectionType.Right];
            MeasuringDistanceLine down = lines[(int)MeasuringDistanceLine.DirectionType.Down];
            Assert.Equal("2500mm", Label(right).text);
            Assert.Equal("1500mm", Label(down).text);
            LineRenderer rightLine = right.GetComponent<LineRenderer>();
            Assert.True(rightLine.enabled);
            Assert.Equal(new Vector3(0.5f, 2, 0), rightLine.GetPosition(0));
            Assert.Equal(new Vector3(3, 2, 0), rightLine.GetPosition(1));
            Assert.Equal(6 * 7 + 20, ((RectTransform)Label(right).transform.parent).sizeDelta.x);
            Assert.False(lines[(int)MeasuringDistanceLine.DirectionType.Up].transform.Find("node").gameObject.activeSelf);
            Assert.False(lines[(int)MeasuringDistanceLine.DirectionType.Left].GetComponent<LineRenderer>().enabled);
        }

        [Fact]
        public void LabelFollowsScreenPointAndHidesOffScreen()
        {
            TestHost.Init();
            GameObject cam = new GameObject("Main Camera", typeof(Camera));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            GameObject label = new GameObject("Label", typeof(RectTransform));
            Fllow3DObject follow = new GameObject("node").AddComponent<Fllow3DObject>();
            follow.rectBloodPos = (RectTransform)label.transform;
            follow.offstex = 10;
            follow.offsety = 20;

            EngineHost.RunFrames(1);
            Assert.Equal(new Vector3(970, 560, 0), label.transform.position);
            Assert.True(label.activeSelf);

            follow.transform.position = new Vector3(0, 0, -20);
            EngineHost.RunFrames(1);
            Assert.False(label.activeSelf);
        }
    }
}
