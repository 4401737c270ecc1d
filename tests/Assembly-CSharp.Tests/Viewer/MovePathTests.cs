using Tests.Online;
using UnityEngine;
using Xunit;

namespace Tests.Viewer
{
    // VIEW-6: the case scene's auto camera tour (P) plays the clips of the case's move-path XML one after another between
    // camera fades, at the speed the launcher leaves (movepath_speed); when it ends the player is back where it stood.
    public class MovePathTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The first clip places the player at once (0.01 s steps) at height 2.5 facing 180, then
        /// walks to z -10 in 4 s. The second clip follows three points in 2 s.
        /// </summary>
        const string Tour = "<movepath>" +
            "<clip><move x=\"0\" y=\"2.5\" z=\"0\" d=\"0.01\"/><rotate x=\"0\" y=\"180\" z=\"0\" d=\"0.01\"/><move x=\"0\" y=\"2.5\" z=\"-10\" d=\"4\"/></clip>" +
            "<clip><path x=\"0\" y=\"0\" z=\"0\" d=\"2\"><point x=\"5\" y=\"2\" z=\"0\"/><point x=\"0\" y=\"2\" z=\"5\"/><point x=\"-5\" y=\"2\" z=\"0\"/></path></clip>" +
            "</movepath>";

        // case_a opened from the launcher with its own tour (MovePath/<scene name>), no tour after idle seconds.
        private static MovePath Opened()
        {
            MainPage page = CaseSceneTests.Launcher();
            EngineHost.RegisterResource("MovePath/case_a", new TextAsset(Tour));
            PlayerPrefs.SetFloat("movepath_speed", 0.5f);
            // A 600 s idle wait keeps the tour from starting by itself while a test runs.
            PlayerPrefs.SetFloat("movepath_wait", 600f);
            Tests.Library.LibraryUi.Click(page.listPanelTrans.GetChild(0).Find("Button"));
            CaseSceneTests.Opened("case_a");
            return GameObject.FindWithTag("Player").GetComponent<MovePath>();
        }

        private static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
        }

        [Fact]
        public void TourPlaysEachClipAfterAFadeAtTheSetSpeedAndEnds()
        {
            MovePath path = Opened();
            Transform player = path.transform;
            CaseSceneTests.Press(KeyCode.P);
            // The 70 frames give the fade before the first clip time to finish.
            Assert.True(EngineHost.RunUntil(() => path.IsPlaying, 70));

            // the 4 s walk takes 2 s at speed 0.5 (durations are multiplied by it)
            EngineHost.RunFrames(122);
            AssertNear(new Vector3(0, 2.5f, -10), player.localPosition);
            Assert.Equal(180f, player.localEulerAngles.y, 1);

            // The second clip takes 1 s at speed 0.5, and the closing fade comes after it.
            Assert.True(EngineHost.RunUntil(() => !path.IsPlaying, 300));
            // (0, 0, -12) is where the player stood before P, so the end of the tour puts it back
            // there.
            AssertNear(new Vector3(0, 0, -12), player.position);
        }

        [Fact]
        public void AClickStopsTheTour()
        {
            MovePath path = Opened();
            CaseSceneTests.Press(KeyCode.P);
            EngineHost.RunUntil(() => path.IsPlaying, 70);
            EngineHost.RunFrames(60);

            // A click anywhere stops the tour and restores the player just as the tour's own end
            // does.
            Tests.Edit.EditorUi.Click(Vector2.zero);
            Assert.True(EngineHost.RunUntil(() => !path.IsPlaying, 70));
            AssertNear(new Vector3(0, 0, -12), path.transform.position);
        }

        // the editor's tour from the areas' anchors: a line clip walks from its start to its end facing the given angle
        [Fact]
        public void AddedLineClipWalksFromStartToEndFacingTheGivenAngle()
        {
            MovePath path = Opened();
            // With empty names the tour plays only the clip added below, not the case's XML clips.
            path.InitMovePath(string.Empty, string.Empty);
            // This 1 s clip takes 0.5 s at speed 0.5, well within the 40 frames.
            path.AddPathClip(MovePath.PathClipType.MoveLine, new Vector3(1, 2, 3), new Vector3(1, 2, 9), -90f, 1f, false);
            CaseSceneTests.Press(KeyCode.P);
            Assert.True(EngineHost.RunUntil(() => path.IsPlaying, 70));
            EngineHost.RunFrames(40);
            AssertNear(new Vector3(1, 2, 9), path.transform.localPosition);
            // -90 reads back as 270 because Unity reports Euler angles in 0..360.
            Assert.Equal(270f, path.transform.localEulerAngles.y, 1);
        }

        [Fact]
        public void WithoutAPathFileNothingPlays()
        {
            MovePath path = Opened();
            // A path file that cannot be found makes this return false, and P then starts nothing.
            Assert.False(path.InitMovePath("missing", "gone"));
            CaseSceneTests.Press(KeyCode.P);
            EngineHost.RunFrames(70);
            Assert.False(path.IsPlaying);
        }
    }
}
