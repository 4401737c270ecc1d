using UnityEngine;
using Xunit;

namespace Tests.Viewer
{
    // VIEW-6: the auto camera tour plays the clips of a move-path XML one after another between camera fades.
    public class MovePathTests
    {
        const string Tour = "<movepath>" +
            "<clip><move x=\"0\" y=\"2.5\" z=\"0\" d=\"0.01\"/><rotate x=\"0\" y=\"180\" z=\"0\" d=\"0.01\"/><move x=\"0\" y=\"2.5\" z=\"-10\" d=\"4\"/></clip>" +
            "<clip><path x=\"0\" y=\"0\" z=\"0\" d=\"2\"><point x=\"5\" y=\"2\" z=\"0\"/><point x=\"0\" y=\"2\" z=\"5\"/><point x=\"-5\" y=\"2\" z=\"0\"/></path></clip>" +
            "</movepath>";

        int m_Begin, m_End;

        private MovePath Player()
        {
            TestHost.Init();
            EngineHost.RegisterResource("MovePath/tour", new TextAsset(Tour));
            GameObject player = new GameObject("Player");
            MovePath path = player.AddComponent<MovePath>();
            path.m_CameraFade = player.AddComponent<VRCameraFade>();
            path.m_RandomPlay = false;
            path.InitMoveObject(player.transform);
            path.OnPlayBegin += () => m_Begin++;
            path.OnPlayEnd += () => m_End++;
            EngineHost.RunFrames(1);
            return path;
        }

        private static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
        }

        [Fact]
        public void TourPlaysEachClipAfterAFadeAtTheSetSpeedAndEnds()
        {
            MovePath path = Player();
            Transform player = path.transform;
            Assert.True(path.InitMovePath("missing", "tour"));
            path.SetPlaySpeed(0.5f);
            Assert.True(path.PlayMovePath(true));
            Assert.True(EngineHost.RunUntil(() => m_Begin == 1, 70));
            Assert.True(path.IsPlaying);

            // the 4 s walk takes 2 s at speed 0.5 (durations are multiplied by it)
            EngineHost.RunFrames(122);
            AssertNear(new Vector3(0, 2.5f, -10), player.localPosition);
            Assert.Equal(180f, player.localEulerAngles.y, 1);

            Assert.True(EngineHost.RunUntil(() => m_End == 1, 300));
            Assert.False(path.IsPlaying);
            AssertNear(new Vector3(-5, 2, 0), player.position);
            Assert.Equal(1, m_Begin);
        }

        [Fact]
        public void StoppingEndsTheTourWhereItIs()
        {
            MovePath path = Player();
            path.InitMovePath("tour", "");
            path.PlayMovePath(true);
            EngineHost.RunUntil(() => m_Begin == 1, 70);
            EngineHost.RunFrames(60);
            Vector3 at = path.transform.position;

            Assert.True(path.PlayMovePath(false));
            Assert.True(EngineHost.RunUntil(() => m_End == 1, 70));
            EngineHost.RunFrames(60);
            Assert.False(path.IsPlaying);
            AssertNear(at, path.transform.position);
        }

        [Fact]
        public void AddedLineClipWalksFromStartToEndFacingTheGivenAngle()
        {
            MovePath path = Player();
            path.AddPathClip(MovePath.PathClipType.MoveLine, new Vector3(1, 2, 3), new Vector3(1, 2, 9), -90f, 1f, false);
            path.PlayMovePath(true);
            Assert.True(EngineHost.RunUntil(() => m_End == 1, 300));
            AssertNear(new Vector3(1, 2, 9), path.transform.localPosition);
            Assert.Equal(270f, path.transform.localEulerAngles.y, 1);
        }

        [Fact]
        public void WithoutAPathFileNothingPlays()
        {
            MovePath path = Player();
            Assert.False(path.InitMovePath("missing", "gone"));
            Assert.False(path.PlayMovePath(true));
            EngineHost.RunFrames(70);
            Assert.Equal(0, m_Begin);
        }
    }
}
