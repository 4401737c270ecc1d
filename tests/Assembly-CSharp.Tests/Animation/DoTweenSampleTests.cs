/*
 * Builds each sample in code, advances the engine with EngineHost.RunFrames and checks the
 * transforms at the ends of steps: Basics moves two cubes away and back, and Sequences loops one
 * target through yoyoing move, turn and squash steps.
 */
using UnityEngine;
using Xunit;

namespace Tests.Animation
{
    // OLD-1, OLD-2: the two DOTween samples the project ships, run as their scene would run them.
    public class DoTweenSampleTests
    {
        /// <summary>
        /// Compares by a distance below 0.001 instead of exact equality, and shows both vectors
        /// when it fails.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + ", was " + actual);
        }

        [Fact]
        public void BasicsMoveBothCubesByTheOffsetAndBack()
        {
            TestHost.Init();
            Transform a = new GameObject("cubeA").transform, b = new GameObject("cubeB").transform;
            a.position = new Vector3(1, 0, 0);
            b.position = new Vector3(0, 0, 3);
            GameObject host = new GameObject("Basics");
            // An inactive object does not wake the component added to it, so Basics starts only
            // when the host is activated below, with both cubes already set.
            host.SetActive(false);
            Basics basics = host.AddComponent<Basics>();
            basics.cubeA = a;
            basics.cubeB = b;
            host.SetActive(true);

            EngineHost.RunFrames(61);
            // Both cubes have moved by the same (-2, 2, 0): from (1,0,0) to (-1,2,0) and from
            // (0,0,3) to (-2,2,3).
            Near(new Vector3(-1, 2, 0), a.position);
            Near(new Vector3(-2, 2, 3), b.position);
            EngineHost.RunFrames(60);
            Near(new Vector3(1, 0, 0), a.position);
            Near(new Vector3(0, 0, 3), b.position);
        }

        [Fact]
        public void SequencePlaysItsStepsInOrderAndYoyosBack()
        {
            TestHost.Init();
            Transform target = new GameObject("target").transform;
            GameObject host = new GameObject("Sequences");
            host.SetActive(false);
            host.AddComponent<Sequences>().target = target;
            host.SetActive(true);

            EngineHost.RunFrames(61);                              // first step: up and turned, not yet squashed
            Assert.Equal(2f, target.position.y, 3);
            Assert.Equal(135f, target.eulerAngles.y, 2);
            Assert.Equal(1f, target.localScale.y, 3);
            // OutQuad at half time is 1 - 0.5² = 0.75 of the way, so 0.75 of the 4-unit move
            // checked below gives x = 3.
            Assert.Equal(3f, target.position.x, 2);                // the relative x move spans both steps (OutQuad, the default ease)
            EngineHost.RunFrames(60);
            Assert.Equal(0.2f, target.localScale.y, 3);
            Assert.Equal(4f, target.position.x, 3);
            EngineHost.RunFrames(60);                               // second loop plays backwards
            Assert.Equal(1f, target.localScale.y, 3);
            Assert.Equal(2f, target.position.y, 3);
            // 61 + 60 + 60 + 300 = 481 frames, one past four loops of two 60-frame steps.
            EngineHost.RunFrames(60 * 5);                           // four loops, yoyo: back where it started
            Near(Vector3.zero, target.position);
            Near(Vector3.one, target.localScale);
            Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, target.rotation), 2);
        }
    }
}
