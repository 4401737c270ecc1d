using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Viewer
{
    // VIEW-16: the VR case ring rises item after item and sinks and rises again to turn a page;
    // VIEW-15: a case is picked by head look and click or by the controller's laser and trigger, and the loader starts.
    public class VRCaseMenuTests
    {
        // The player's VR menu on cases from the launcher; the first has a cover in the launcher's image cache
        private static Transform Menu(int cases)
        {
            TestHost.Init();
            global::Player.RegisterScenes();
            string cover = Path.Combine(Application.persistentDataPath, "cover0");
            File.WriteAllBytes(cover, new Texture2D(4, 3).EncodeToPNG());
            MyInterfaceData data = MyInterfaceData.getInstance();
            data.ClearCaseData();
            data.hotelname = "hotel7";
            for (int i = 0; i < cases; i++)
            {
                data.AddCaseData("title" + i, "", i == 0 ? new System.Uri(cover).AbsoluteUri : "", "case" + i);
            }
            SDK.MenuSceneName = "";
            VRPageMove.pageMove = VRPageMove.PageMove.Stop;
            HeadLookSelect.lookCaseIndex = -1;
            HandDirectionController.controllIndex = HandDirectionController.ControllIndex.None;
            SceneManager.LoadScene("VRMainPage");
            EngineHost.RunFrames(2);
            return GameObject.Find("VRPageMove").transform;
        }

        private static Transform Ring(Transform menu) { return menu.GetChild(0); }

        private static void Settle()
        {
            EngineHost.RunFrames(1);
            Assert.True(EngineHost.RunUntil(() => VRPageMove.pageMove == VRPageMove.PageMove.Stop, 600));
        }

        private static void Touchpad(HandDirectionController.ControllIndex index)
        {
            HandDirectionController.controllIndex = index;
            EngineHost.RunFrames(1);
            HandDirectionController.controllIndex = HandDirectionController.ControllIndex.None;
        }

        private static float Radius(Transform t) { return new Vector2(t.position.x, t.position.z).magnitude; }

        private static void AssertLoaderStartedFor(string scene)
        {
            EngineHost.RunFrames(1);
            Assert.Equal("c0-loader", SceneManager.GetActiveScene().name);
            Assert.Equal(scene, PlayerPrefs.GetString("scenename"));
            Assert.Equal("hotel7", PlayerPrefs.GetString("hotelname"));
            Assert.Equal("file:///" + Application.persistentDataPath, PlayerPrefs.GetString("docpath"));
            Assert.Equal("VRMainPage", SDK.MenuSceneName);
        }

        [Fact]
        public void RingRisesItemAfterItemAndTurnsPagesBySinkingAndRising()
        {
            Transform ring = Ring(Menu(12));
            EngineHost.RunFrames(20);
            Assert.Equal(VRPageMove.PageMove.Right, VRPageMove.pageMove);
            Assert.Equal(10, ring.childCount);
            Assert.True(ring.GetChild(0).position.y > ring.GetChild(5).position.y);
            Settle();
            for (int i = 0; i < 10; i++)
            {
                Transform item = ring.GetChild(i);
                Assert.Equal("VRCaseItem" + i, item.name);
                Assert.Equal(VRPageMove.overGroundPosY, item.position.y, 3);
                Assert.Equal(VRPageMove.recordRadius, Radius(item), 3);
                Assert.Equal((i + 0.5f) * VRPageMove.ricticalAngle, item.eulerAngles.y, 2);
            }
            Assert.Equal(4, ring.GetChild(0).Find("Image").GetComponent<Image>().sprite.texture.width);
            Assert.Null(ring.GetChild(1).Find("Image").GetComponent<Image>().sprite);

            // next page: the ring sinks, the rest of the cases rise
            Touchpad(HandDirectionController.ControllIndex.Right);
            Assert.Equal(VRPageMove.PageMove.Right, VRPageMove.pageMove);
            EngineHost.RunFrames(35);
            Assert.Equal(VRPageMove.undergroundPosY, ring.GetChild(0).position.y, 3);
            Assert.True(ring.GetChild(9).position.y > VRPageMove.undergroundPosY + 1);
            Settle();
            Assert.Equal(2, ring.childCount);
            Assert.Equal("VRCaseItem11", ring.GetChild(1).name);
            Assert.Equal(VRPageMove.overGroundPosY, ring.GetChild(1).position.y, 3);

            // no page after the last; back to the first
            Touchpad(HandDirectionController.ControllIndex.Right);
            Assert.Equal(VRPageMove.PageMove.Stop, VRPageMove.pageMove);
            Touchpad(HandDirectionController.ControllIndex.Left);
            Assert.Equal(VRPageMove.PageMove.Left, VRPageMove.pageMove);
            Settle();
            Assert.Equal(10, ring.childCount);
            Assert.Equal("VRCaseItem0", ring.GetChild(0).name);
        }

        [Fact]
        public void HeadLookFindsTheCaseInViewAcrossNorthAndClickStartsIt()
        {
            Menu(10);
            GameObject head = GameObject.Find("[CameraRig]").transform.Find("Camera (head)").gameObject;
            Settle();

            head.transform.localEulerAngles = new Vector3(0, 1, 0);
            EngineHost.RunFrames(1);
            Assert.Equal(0, HeadLookSelect.lookCaseIndex);
            head.transform.localEulerAngles = new Vector3(0, 359, 0);
            EngineHost.RunFrames(1);
            Assert.Equal(9, HeadLookSelect.lookCaseIndex);
            head.transform.localEulerAngles = new Vector3(0, 3.5f * VRPageMove.ricticalAngle, 0);
            EngineHost.RunFrames(1);
            Assert.Equal(3, HeadLookSelect.lookCaseIndex);

            Input.SetMousePosition(new Vector3(960, 540, 0));
            Input.SetMouseButton(0, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(0, false);
            AssertLoaderStartedFor("case3");
        }

        [Fact]
        public void LaserDrawsFromTheControllerPullsInTheHoveredCaseAndTriggerStartsIt()
        {
            Transform ring = Ring(Menu(10));
            GameObject hand = GameObject.Find("Laser");
            GameObject controller = GameObject.Find("[CameraRig]").transform.Find("Controller (right)").gameObject;
            // the controller's model as SteamVR brings it with a device: its tip's attach point
            GameObject attach = new GameObject("attach");
            attach.transform.SetParent(new GameObject("tip").transform, false);
            attach.transform.parent.SetParent(controller.transform, false);
            controller.transform.position = new Vector3(0.3f, 0, 0.2f);

            // while the ring rises nothing is pulled in
            controller.transform.rotation = Quaternion.Euler(0, 2.5f * VRPageMove.ricticalAngle, 0);
            EngineHost.RunFrames(30);
            Assert.Equal(VRPageMove.recordRadius, Radius(ring.GetChild(2)), 3);
            Settle();
            LineRenderer line = hand.GetComponent<LineRenderer>();
            Assert.Equal(attach.transform.position + attach.transform.forward * 1000, line.GetPosition(1));

            EngineHost.RunFrames(20);
            Transform item = ring.GetChild(2);
            Assert.Equal(VRPageMove.recordRadius - 2, Radius(item), 3);
            Assert.Equal(Color.white.r, item.Find("Image").GetComponent<Image>().color.r, 3);

            controller.transform.rotation = Quaternion.Euler(0, 4.5f * VRPageMove.ricticalAngle, 0);
            EngineHost.RunFrames(20);
            Assert.Equal(VRPageMove.recordRadius, Radius(item), 3);
            Assert.Equal(100f / 255f, item.Find("Image").GetComponent<Image>().color.r, 3);
            Assert.Equal(VRPageMove.recordRadius - 2, Radius(ring.GetChild(4)), 3);

            Touchpad(HandDirectionController.ControllIndex.Trigger);
            AssertLoaderStartedFor("case4");
        }

        [Fact]
        public void UnknownCaseIndexStartsNothing()
        {
            Menu(3);
            VRPageMove.onItemButtonClick(3);
            VRPageMove.onItemButtonClick(-1);
            EngineHost.RunFrames(1);
            Assert.NotEqual("c0-loader", SceneManager.GetActiveScene().name);
            Assert.Equal("", SDK.MenuSceneName);
        }
    }
}
