/*
 * Signs in, opens a new case and moves the camera with mouse input over the 3D view. After a click
 * on the hall and right-button clicks on both panels, it checks three things: a right-button drag
 * turns the camera in place, a middle-button drag moves it without going along its forward axis,
 * and a wheel step moves it forward.
 */
using Tests.Library;
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Edit
{
    // EDIT-14: in case editing, the mouse moves the camera over the 3D view between the panels: the right button orbits,
    // the middle button pans, the wheel zooms; a press on a panel leaves the camera alone.
    public class CameraTests : IClassFixture<ServerFixture>
    {
        public CameraTests(ServerFixture server)
        {
            server.Begin();
        }

        /// <summary>
        /// The screen point the test treats as the 3D view between the panels.
        /// </summary>
        static readonly Vector2 View = new Vector2(960, 540);

        /// <summary>
        /// Presses at View and runs a frame so the press registers, then moves in two steps and
        /// releases with another frame.
        /// </summary>
        static void Drag(int button, Vector2 by)
        {
            UiHost.MoveTo(View);
            Input.SetMouseButton(button, true);
            EngineHost.RunFrames(1);
            UiHost.MoveTo(View + by * 0.5f);
            UiHost.MoveTo(View + by);
            Input.SetMouseButton(button, false);
            EngineHost.RunFrames(1);
        }

        [Fact]
        public void TheMouseOrbitsPansAndZoomsTheCameraAfterClicksOnPanels()
        {
            Player.RegisterScenes();
            Assert.True(Player.SignIn("editor", "demo", "demo"));
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            LibraryUi.NewCase();
            Transform camera = Camera.main.transform, root = FindUIObject.uI3DRootObj.transform;
            EditorUi.Click(View);                                                  // on the hall
            EditorUi.Click(UiHost.Centre(root.Find("LeftPanel")), 1);
            EditorUi.Click(UiHost.Centre(root.Find("RightPanel")), 1);
            // The camera pose after the panel clicks is the baseline for the drags.
            Quaternion turned = camera.rotation;
            Vector3 at = camera.position;

            Drag(1, new Vector2(200, 0));
            Assert.NotEqual(turned.eulerAngles.y, camera.rotation.eulerAngles.y, 1);
            Assert.Equal(at, camera.position);
            Drag(2, new Vector2(100, 100));
            Vector3 moved = camera.position - at;
            // The pan is expected to have no forward component to three decimals, yet to move more
            // than 0.1.
            Assert.Equal(0, Vector3.Dot(moved, camera.forward), 3);
            Assert.True(moved.magnitude > 0.1f);
            at = camera.position;
            UiHost.MoveTo(View);
            Input.SetMouseScroll(1);
            EngineHost.RunFrames(1);
            // A positive scroll step moves the camera more than 0.1 along its forward axis.
            Assert.True(Vector3.Dot(camera.position - at, camera.forward) > 0.1f);
        }
    }
}
