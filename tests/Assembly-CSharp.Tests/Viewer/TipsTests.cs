/*
 * Runs the viewer scene on the store's case 1 twice with the same PlayerPrefs and checks the
 * first-run tips. Start loads diy-loader and waits until the walk-through component is enabled.
 * Alpha reads each tip's shown state, and Space presses the key and then waits for the change. The
 * test runs on the editor platform and restores the player platform afterwards.
 */
using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Viewer
{
    // VIEW-7: the walk-through's first-run tips (move, rotate, auto), stepped by Space, shown once (PlayerPrefs tipsdone).
    public class TipsTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        public TipsTests(ServerFixture server) { m_Server = server; }

        // The viewer scene as the player builds it, on the store's case 1, until the walk-through has started.
        diyScene Start()
        {
            // Start does not call m_Server.Begin; the test calls it once, so the second Start sees
            // the tipsdone value the first one left.
            global::Player.RegisterScenes();
            PlayerPrefs.SetString("diycaseid", "1");
            SceneManager.LoadScene("diy-loader");
            EngineHost.RunFrames(1);
            diyScene walk = GameObject.Find("LoadDiyScene").GetComponent<LoadDiyScene>().gameplay.GetComponent<diyScene>();
            Assert.True(EngineHost.RunUntil(() => walk.enabled, 3000), "viewer did not start");
            EngineHost.RunFrames(2);
            return walk;
        }

        /// <summary>
        /// Reads the tip's CanvasRenderer colour, so 1 means shown and 0 means hidden.
        /// </summary>
        static float Alpha(diyScene walk, string tip) { return walk.transform.Find("Canvas/TipGroup/" + tip).GetComponent<CanvasRenderer>().GetColor().a; }

        static void Space()
        {
            Input.SetKey(KeyCode.Space, true);
            EngineHost.RunFrames(1);
            Input.SetKey(KeyCode.Space, false);
            // The 120 frames after release let the switch between tips finish before the alphas
            // are checked.
            EngineHost.RunFrames(120);
        }

        [Fact]
        public void TipsStepOnSpaceAndShowOnlyOnTheFirstRun()
        {
            EngineHost.Platform = RuntimePlatform.WindowsEditor;
            try
            {
                m_Server.Begin();
                diyScene walk = Start();
                GameObject group = walk.transform.Find("Canvas/TipGroup").gameObject;
                Assert.True(group.activeSelf);
                // tipsdone is already 1 while the first tip still shows, so it is set when the
                // tips start, not after the last Space.
                Assert.Equal(1, PlayerPrefs.GetInt("tipsdone", 0));
                Assert.Equal(1f, Alpha(walk, "TipMove"));
                Assert.Equal(0f, Alpha(walk, "TipRotate"));
                Space();
                Assert.Equal(0f, Alpha(walk, "TipMove"));
                Assert.Equal(1f, Alpha(walk, "TipRotate"));
                Space();
                Assert.Equal(0f, Alpha(walk, "TipRotate"));
                Assert.Equal(1f, Alpha(walk, "TipAuto"));
                Space();
                // The third Space, pressed on TipAuto, closes the whole group.
                Assert.False(group.activeSelf);

                // the next start (same PlayerPrefs) shows none
                walk = Start();
                Assert.False(walk.transform.Find("Canvas/TipGroup").gameObject.activeSelf);
            }
            finally
            {
                EngineHost.Platform = RuntimePlatform.WindowsPlayer;
            }
        }
    }
}
