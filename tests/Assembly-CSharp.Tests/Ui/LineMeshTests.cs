using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // PLAN-3 (the line graphics it draws through ScreenShowLine and UIMeshLine) and PLAN-18 (the grid graphic).
    public class LineMeshTests
    {
        static Vector3[] Drawn(Graphic g)
        {
            Canvas.ForceUpdateCanvases();
            return g.GetComponent<CanvasRenderer>().GetMesh().vertices;
        }

        [Fact]
        public void ScreenLineDrawsOneQuadAndFollowsItsEnds()
        {
            Transform canvas = UiHost.Canvas();
            UIMeshLine mesh = UiHost.Add<UIMeshLine>("ScreenShowLine", canvas, Vector2.zero, new Vector2(100, 100));
            ScreenShowLine line = mesh.gameObject.AddComponent<ScreenShowLine>();
            line.InitData();

            line.SetLine(new Vector2(0, 0), new Vector2(100, 0), 4f);
            Vector3[] v = Drawn(mesh);
            Assert.Equal(4, v.Length);
            Assert.Equal(new Vector3(0, 2, 0), v[0]);
            Assert.Equal(new Vector3(100, -2, 0), v[2]);

            line.SetLine(new Vector2(0, 0), new Vector2(0, 50));
            v = Drawn(mesh);
            Assert.Equal(2, mesh.GetPointCount());
            Assert.Equal(new Vector2(0, 50), mesh.GetPointInfo(1).point);
            Assert.Equal(new Vector3(0.5f, 50, 0), v[1]);

            mesh.BDottedLine = true;
            // 7 px dashes with 2 px gaps along 50 px
            Assert.Equal(5 * 4, Drawn(mesh).Length);
            line.SetLine(new Vector2(5, 5), new Vector2(5, 5));
            Assert.Empty(Drawn(mesh));
        }

        [Fact]
        public void GridDrawsALineEverySpacing()
        {
            Transform canvas = UiHost.Canvas();
            DrawLineMesh grid = UiHost.Add<DrawLineMesh>("Grid", canvas, Vector2.zero, new Vector2(200, 100));
            grid.segmentSetting = new SegmentSettingBase { HorizontalSpace = 50, VerticalSpace = 50, meshWidth = 1 };
            grid.SetVerticesDirty();
            // rows at 0, 50, 100 and columns at 0, 50, ..., 200
            Assert.Equal((3 + 5) * 4, Drawn(grid).Length);

            grid.Setting.VerticalMeshEnable = false;
            Assert.Equal(3 * 4, Drawn(grid).Length);
            grid.Setting.imaginaryLine = true;
            // 8 px dashes with 2 px gaps: 20 per row
            Assert.Equal(3 * 20 * 4, Drawn(grid).Length);
        }
    }
}
