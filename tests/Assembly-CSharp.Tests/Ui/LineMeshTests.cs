using Tests.Plan;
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
            // Rebuilds the canvas meshes first, so the vertices are current.
            Canvas.ForceUpdateCanvases();
            return g.GetComponent<CanvasRenderer>().GetMesh().vertices;
        }

        // Drawing a wall, the pointer in line with an earlier corner shows a guide line through the screen: one quad.
        [Fact]
        public void GuideLineDrawsOneQuadThroughTheAlignedCorner()
        {
            PlanEditorTests.Editor();
            PlanEditorTests.Palette("DrawLine");
            PlanEditorTests.ClickAt(700, 600);
            PlanEditorTests.ClickAt(1100, 600);
            PlanEditorTests.ClickAt(1100, 400);
            // 701 is 1 px off the corner at x 700 and still counts as in line.
            UiHost.MoveTo(new Vector2(701, 400));
            UIMeshLine mesh = FindUIObject.screenShowLine.GetComponent<UIMeshLine>();
            Assert.True(mesh.gameObject.activeSelf);
            Vector3[] v = Drawn(mesh);
            Assert.Equal(4, v.Length);
            Assert.Equal(2, mesh.GetPointCount());
            // x = 701 - 960, 1 px wide, from y -4000 to 4000
            Assert.Equal(new Vector3(-258.5f, -4000, 0), v[0]);
            Assert.Equal(new Vector3(-259.5f, 4000, 0), v[2]);

            // 7 px dashes with 2 px gaps along 8000 px
            mesh.BDottedLine = true;
            // 8000 / (7 + 2) = 888.9, rounded up to 889 dashes, 4 vertices each.
            Assert.Equal(889 * 4, Drawn(mesh).Length);
            UiHost.MoveTo(new Vector2(900, 300));
            // x 900 and y 300 match none of the corners (700,600), (1100,600) and (1100,400).
            Assert.False(mesh.gameObject.activeSelf);
        }

        // The plan's grid background (the editor's 2D canvas): a line every 50 px over the screen.
        [Fact]
        public void GridDrawsALineEverySpacing()
        {
            PlanEditorTests.Editor();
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
