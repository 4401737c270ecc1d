using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // PLAN-3 (the line graphics it draws through ScreenShowLine and UIMeshLine) and PLAN-18 (the grid graphic).
    public class LineMeshTests : IClassFixture<Tests.Online.ServerFixture>
    {
        public LineMeshTests(Tests.Online.ServerFixture server)
        {
            server.Begin();
        }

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

        // The plan's grid background (the editor's 2D canvas): a line every 50 px over the screen.
        [Fact]
        public void GridDrawsALineEverySpacing()
        {
            Tests.Plan.PlanEditorTests.Editor();
            DrawLineMesh grid = FindUIObject.screenNode.Find("GridBack").GetComponent<DrawLineMesh>();
            // rows at 0, 50, ..., 1050 and columns at 0, 50, ..., 1900
            Assert.Equal((22 + 39) * 4, Drawn(grid).Length);

            grid.Setting.VerticalMeshEnable = false;
            Assert.Equal(22 * 4, Drawn(grid).Length);
            grid.Setting.imaginaryLine = true;
            // 8 px dashes with 2 px gaps: 192 per row
            Assert.Equal(22 * 192 * 4, Drawn(grid).Length);
        }
    }
}
