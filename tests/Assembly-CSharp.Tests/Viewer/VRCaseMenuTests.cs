using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Viewer
{
    // VIEW-14/16: V in the launcher opens the VR case ring, which rises item after item, and the connected controller's
    // touchpad turns its pages (the ring sinks and rises); VIEW-15: the controller's laser pulls in the case it points at
    // and the trigger opens it; the menu button is read as "back".
    public class VRCaseMenuTests : IClassFixture<Tests.Online.ServerFixture>
    {
        // the device index the host connects the controller at
        const int Hand = 3;

        /// <summary>
        /// xUnit builds a new instance for each test, so the server is begun before every test.
        /// </summary>
        public VRCaseMenuTests(Tests.Online.ServerFixture server)
        {
            server.Begin();
        }

        // The launcher's cases (more than the two: that many more), V, and a controller switched on in the menu
        private static Transform Menu(int more)
        {
            CaseSceneTests.Launcher(more);
            // the launcher's image cache holds the covers (the store's cases have none: all share this one)
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "ImageCache"));
            // The file is named after the hash of the empty cover string, which every store case
            // shares. Its 4-pixel width lets the ring test tell this image apart.
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "ImageCache", "".GetHashCode().ToString()), new Texture2D(4, 3).EncodeToPNG());
            Input.SetKey(KeyCode.V, true);
            EngineHost.RunFrames(1);
            Input.SetKey(KeyCode.V, false);
            HeadLookSelect.lookCaseIndex = -1;   // as a new run of the program has it
            EngineHost.RunFrames(2);
            Assert.Equal("VRMainPage", SceneManager.GetActiveScene().name);
            SteamVR_Controller.Connect(Hand);
            return GameObject.Find("VRPageMove").transform.GetChild(0);
        }

        private static void Settle()
        {
            EngineHost.RunFrames(1);
            // The extra frame lets a move started this frame show up before the wait for Stop.
            Assert.True(EngineHost.RunUntil(() => VRPageMove.pageMove == VRPageMove.PageMove.Stop, 600));
        }

        // a button of the controller pressed for a frame and let go
        private static void Press(ulong button)
        {
            SteamVR_Controller.SetPress(Hand, button, true);
            EngineHost.RunFrames(1);
            SteamVR_Controller.SetPress(Hand, button, false);
        }

        // the thumb held down near the touchpad's right (x 1) or left (x -1) edge
        private static void Touchpad(float x)
        {
            // The x sign chooses the page direction, and y stays near the middle.
            SteamVR_Controller.SetTouchpad(Hand, new Vector2(x, 0.2f));
            SteamVR_Controller.SetPress(Hand, SteamVR_Controller.ButtonMask.Touchpad, true);
            EngineHost.RunFrames(2);
            SteamVR_Controller.SetPress(Hand, SteamVR_Controller.ButtonMask.Touchpad, false);
            EngineHost.RunFrames(1);
        }

        /// <summary>
        /// This is the horizontal distance from the vertical axis through the origin, around which
        /// the ring stands.
        /// </summary>
        private static float Radius(Transform t) { return new Vector2(t.position.x, t.position.z).magnitude; }

        [Fact]
        public void RingRisesItemAfterItemAndTheTouchpadTurnsPagesBySinkingAndRising()
        {
            Transform ring = Menu(10);
            EngineHost.RunFrames(20);
            // After 20 frames the rise is still running, and item 0, which started first, is above
            // item 5.
            Assert.Equal(VRPageMove.PageMove.Right, VRPageMove.pageMove);
            // Twelve cases split into a page of 10 and a page of 2.
            Assert.Equal(10, ring.childCount);
            Assert.True(ring.GetChild(0).position.y > ring.GetChild(5).position.y);
            Settle();
            for (int i = 0; i < 10; i++)
            {
                Transform item = ring.GetChild(i);
                Assert.Equal("VRCaseItem" + i, item.name);
                Assert.Equal(VRPageMove.overGroundPosY, item.position.y, 3);
                Assert.Equal(VRPageMove.recordRadius, Radius(item), 3);
                // Each item sits at the middle of its sector, for example item 0 at half of
                // ricticalAngle.
                Assert.Equal((i + 0.5f) * VRPageMove.ricticalAngle, item.eulerAngles.y, 2);
            }
            Assert.Equal(4, ring.GetChild(0).Find("Image").GetComponent<Image>().sprite.texture.width);

            // next page: the ring sinks, the other two cases rise
            Touchpad(1);
            Assert.Equal(VRPageMove.PageMove.Right, VRPageMove.pageMove);
            EngineHost.RunFrames(32);
            // Items sink one after another too, so item 9 is still well above the floor.
            Assert.Equal(VRPageMove.undergroundPosY, ring.GetChild(0).position.y, 3);
            Assert.True(ring.GetChild(9).position.y > VRPageMove.undergroundPosY + 1);
            Settle();
            Assert.Equal(2, ring.childCount);
            // Items keep their overall index in their names, so the second page starts at
            // VRCaseItem10.
            Assert.Equal("VRCaseItem11", ring.GetChild(1).name);
            Assert.Equal(VRPageMove.overGroundPosY, ring.GetChild(1).position.y, 3);

            // no page after the last; back to the first
            Touchpad(1);
            // On the last page a right press starts no move.
            Assert.Equal(VRPageMove.PageMove.Stop, VRPageMove.pageMove);
            Touchpad(-1);
            Assert.Equal(VRPageMove.PageMove.Left, VRPageMove.pageMove);
            Settle();
            Assert.Equal(10, ring.childCount);
            Assert.Equal("VRCaseItem0", ring.GetChild(0).name);
        }

        [Fact]
        public void LaserFromTheControllersTipPullsInTheCaseItPointsAtAndTheTriggerOpensIt()
        {
            Transform ring = Menu(0);
            Transform controller = GameObject.Find("[CameraRig]").transform.Find("Controller (right)");
            controller.position = new Vector3(0.3f, 0, 0.2f);
            // Pointing at 1.5 sectors aims at the middle of item 1.
            controller.rotation = Quaternion.Euler(0, 1.5f * VRPageMove.ricticalAngle, 0);
            // while the ring rises nothing is pulled in
            EngineHost.RunFrames(20);
            // No item is pulled in until the rise has finished.
            Assert.Equal(VRPageMove.recordRadius, Radius(ring.GetChild(1)), 3);
            Settle();
            Transform attach = controller.Find("tip/attach");
            // The laser runs 1000 units from the tip's attach point along its forward direction.
            Assert.Equal(attach.position + attach.forward * 1000, GameObject.Find("Laser").GetComponent<LineRenderer>().GetPosition(1));

            EngineHost.RunFrames(20);
            Transform item = ring.GetChild(1);
            // The item pointed at comes 2 units closer and its image turns white.
            Assert.Equal(VRPageMove.recordRadius - 2, Radius(item), 3);
            Assert.Equal(Color.white.r, item.Find("Image").GetComponent<Image>().color.r, 3);
            controller.rotation = Quaternion.Euler(0, 0.5f * VRPageMove.ricticalAngle, 0);
            EngineHost.RunFrames(20);
            Assert.Equal(VRPageMove.recordRadius, Radius(item), 3);
            // Once the laser leaves, the item goes back to the ring's radius with its image tinted
            // 100/255.
            Assert.Equal(100f / 255f, item.Find("Image").GetComponent<Image>().color.r, 3);
            Assert.Equal(VRPageMove.recordRadius - 2, Radius(ring.GetChild(0)), 3);

            Press(SteamVR_Controller.ButtonMask.ApplicationMenu);
            Assert.Equal(HandDirectionController.ControllIndex.Back, HandDirectionController.controllIndex);
            Press(SteamVR_Controller.ButtonMask.Trigger);
            CaseSceneTests.Opened("case_a");
            // The opened case keeps the VR menu as the scene to go back to.
            Assert.Equal("VRMainPage", SDK.MenuSceneName);
        }
    }
}
