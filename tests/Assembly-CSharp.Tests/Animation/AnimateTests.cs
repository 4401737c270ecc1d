using Tests.Online;
using UnityEngine;
using Xunit;

namespace Tests.Animation
{
    // ANIM-3: the step makers that the grow-in (ANIM-2) puts on the things of the DIY viewer's case: the move and scale
    // tweens reach their end values after their duration, on their ease; the fade step (a group with no grow-in kind)
    // shows its children (not *_view) when its step ends.
    public class AnimateTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        public AnimateTests(ServerFixture server) { m_Server = server; }

        [Fact]
        public void MoveAndScaleEndOnTheirValuesAlongTheirEase()
        {
            // Three stage groups: a base that moves down, a prop that zooms in and a prop that
            // zooms along y.
            GrowAnimateTests.Viewer(m_Server, "<stagearea>" + GrowAnimateTests.Group("ani-base-1-movedown") + GrowAnimateTests.Group("ani-prop-1-zoom") +
                GrowAnimateTests.Group("ani-prop-1-zoomy") + "</stagearea>");
            Transform arch = GameObject.Find("ani-base-1-movedown").transform, zoom = GameObject.Find("ani-prop-1-zoom").transform;
            Transform zoomY = GameObject.Find("ani-prop-1-zoomy").transform;
            Assert.Equal(0.6f, ManageAnimate.Instance.Duration(), 3);   // 0.3 s steps, the props after the base

            EngineHost.RunFrames(9);    // half the base's step: OutSine, the viewer's ease, is sin(45°) of the way
            // 9 frames at 60 per second is 0.15 s, half of the 0.3 s step. The base starts 5 above
            // its place and still has 5·(1 − 0.707) ≈ 1.46 to fall.
            Assert.Equal(5f * (1f - Mathf.Sin(Mathf.PI / 4)), arch.position.y, 1);
            // The props have not started yet. The zoom starts from zero scale; the y zoom starts
            // from (1, 0, 1), so only y grows.
            Assert.Equal(Vector3.zero, zoom.localScale);
            Assert.Equal(new Vector3(1, 0, 1), zoomY.localScale);
            EngineHost.RunFrames(15);   // the zoom nearly at the thing's own scale; the y zoom, started after it, half way
            Assert.InRange(zoom.localScale.x, 0.9f, 1f);
            Assert.InRange(zoomY.localScale.y, 0.3f, 0.7f);
            Assert.Equal(1f, zoomY.localScale.x);
            // Returning the player's movement is the grow-in's callback. 30 frames is 0.5 s of
            // slack.
            Assert.True(EngineHost.RunUntil(() => !HtcInput.DisablePlayerMove, 30));
            Assert.Equal(new Vector3(0, 0, 10), arch.position);
            Assert.Equal(Vector3.one, zoom.localScale);
            Assert.Equal(Vector3.one, zoomY.localScale);
        }

        [Fact]
        public void FadeStepShowsTheChildrenWhenItsStepEnds()
        {
            GrowAnimateTests.Viewer(m_Server, "<stagearea>" + GrowAnimateTests.Group("ani-prop-1", GrowAnimateTests.Group("cloth") + GrowAnimateTests.Group("cloth_view")) + "</stagearea>");
            Transform table = GameObject.Find("ani-prop-1").transform;
            GameObject cloth = table.Find("cloth").gameObject, view = table.Find("cloth_view").gameObject;
            // 15 frames is 0.25 s: both children are still hidden.
            EngineHost.RunFrames(15);
            Assert.False(cloth.activeSelf || view.activeSelf);
            EngineHost.RunFrames(3);    // 0.3 s: the step ends
            Assert.True(cloth.activeSelf);
            // The *_view child stays hidden after the step.
            Assert.False(view.activeSelf);
        }
    }
}
