/*
 * Checks that the back event switches to the menu scene only when one is named and not blocked by
 * the pad flag, and that the shared case list keeps only the cases added since the last clear.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Scene
{
    // VIEW-9: SDK tells the host about events and goes back to the menu scene; LAUNCH-4: the launcher publishes its cases.
    public class ViewerBridgeTests
    {
        /// <summary>
        /// Resets the host and registers scenes before setting the static SDK options, so each case
        /// starts from the same state.
        /// </summary>
        private static void LoadMenu(string menuScene, bool loadFromPad)
        {
            TestHost.Init();
            global::Player.RegisterScenes();
            SDK.MenuSceneName = menuScene;
            SDK.LoadFromPad = loadFromPad;
        }

        [Fact]
        public void BackLoadsTheMenuSceneOtherEventsDoNot()
        {
            LoadMenu("VRMainPage", false);
            SDK.ActivateButton0("loaded");
            EngineHost.RunFrames(1);
            // VRPageMove exists only once the menu scene has loaded, so its absence shows the
            // event kept the scene.
            Assert.Null(GameObject.Find("VRPageMove"));

            SDK.ActivateButton0("back");
            EngineHost.RunFrames(1);
            Assert.Equal("VRMainPage", SceneManager.GetActiveScene().name);
            Assert.NotNull(GameObject.Find("VRPageMove"));
        }

        [Fact]
        public void BackStaysWithoutMenuSceneOrWhenLoadedFromPadOffAndroid()
        {
            LoadMenu("", false);
            SDK.ActivateButton0("back");
            EngineHost.RunFrames(1);
            Assert.Null(GameObject.Find("VRPageMove"));

            LoadMenu("VRMainPage", true);
            SDK.ActivateButton0("back");
            EngineHost.RunFrames(1);
            Assert.Null(GameObject.Find("VRPageMove"));

            // With the same pad setting, back does load the menu on Android; finally restores the
            // static platform and flag for later tests.
            EngineHost.Platform = RuntimePlatform.Android;
            try
            {
                SDK.ActivateButton0("back");
                EngineHost.RunFrames(1);
                Assert.NotNull(GameObject.Find("VRPageMove"));
            }
            finally
            {
                EngineHost.Platform = RuntimePlatform.WindowsPlayer;
                SDK.LoadFromPad = false;
            }
        }

        [Fact]
        public void CaseDataIsPublishedAfreshEachTime()
        {
            MyInterfaceData data = MyInterfaceData.getInstance();
            // The data comes from one shared instance, so earlier cases are cleared first.
            data.ClearCaseData();
            data.hotelname = "h1";
            data.AddCaseData("old", "", "", "c1");
            data.ClearCaseData();
            data.AddCaseData("婚礼A", "副标题", "file:///cover", "c26-lotus");
            data.AddCaseData("婚礼B", "", "", "c27");

            MICaseData[] cases = MyInterfaceData.getInstance().GetCaseData();
            // The second clear also empties hotelname and drops "old", leaving the two later cases
            // in the order they were added.
            Assert.Equal("", data.hotelname);
            Assert.Equal(2, cases.Length);
            Assert.Equal("c26-lotus", cases[0].scenename);
            Assert.Equal("副标题", cases[0].subtitle);
            Assert.Equal("婚礼B", cases[1].title);
        }
    }
}
