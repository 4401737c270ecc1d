using UnityEngine;
using Xunit;

namespace Tests.Scene
{
    // LIGHT-8: a beam light's icon faces the camera at a fixed world size and fades with distance while it is seen;
    // PLAN-19: a label keeps its size under a zoomed canvas.
    public class FacingTests : IClassFixture<Tests.Online.ServerFixture>
    {
        public FacingTests(Tests.Online.ServerFixture server)
        {
            // xUnit builds the class for each test, so Begin runs before each one.
            server.Begin();
        }

        // the icon at 0.2 m, turned as the camera, its alpha growing with its distance (wide screen, orthographic size 4)
        static void Faces(Transform icon)
        {
            Transform cam = Camera.main.transform;
            Assert.Equal(0.2f, icon.lossyScale.x, 4);
            Assert.True(Quaternion.Angle(cam.rotation, icon.rotation) < 0.01f);
            // With the icon 10 m from the camera: 1920 / 1080 × 10 / 4 × 0.2 ≈ 0.889.
            float alpha = 1920f / 1080f * Vector3.Distance(icon.position, cam.position) / 4f * 0.2f;
            Assert.Equal(alpha, icon.GetComponent<SpriteRenderer>().color.a, 4);
        }

        // a moving head placed from the library; the wheel zooms the camera in, the right button orbits it
        [Fact]
        public void AMovingHeadsIconFacesTheCameraAtItsSizeAndFadesWithDistance()
        {
            Tests.Edit.EditorUi.Player();
            Transform icon = Tests.Edit.EditorUi.Place("摇头灯", new Vector2(960, 350)).transform.Find("Icon");
            Transform cam = Camera.main.transform;
            // One frame lets the icon turn and scale after being placed.
            EngineHost.RunFrames(1);
            Faces(icon);
            float far = Vector3.Distance(icon.position, cam.position);
            Tests.Ui.UiHost.MoveTo(new Vector2(960, 540));
            Input.SetMouseScroll(1);
            EngineHost.RunFrames(2);
            // The wheel step must bring the camera at least 0.1 m closer.
            Assert.True(Vector3.Distance(icon.position, cam.position) < far - 0.1f);
            Faces(icon);

            Quaternion turned = cam.rotation;
            // The button is down for a frame before the move, so the move is taken as a drag.
            Input.SetMouseButton(1, true);
            EngineHost.RunFrames(1);
            Tests.Ui.UiHost.MoveTo(new Vector2(1160, 540));
            Input.SetMouseButton(1, false);
            EngineHost.RunFrames(2);
            // The orbit must turn the camera by more than 1°.
            Assert.True(Quaternion.Angle(turned, cam.rotation) > 1f);
            Faces(icon);
        }

        // PLAN-19: the plan's wall labels (UILableChange in the editor's set-up). Once the save's shot has zoomed the plan
        // to fit the screen, a new wall's label undoes the zoom, down to half its size; the labels made before keep their
        // scale (UILableChange.IsChange is set by nothing).
        [Fact]
        public void AWallLabelMadeUnderTheZoomedPlanUndoesTheZoomDownToHalf()
        {
            // the editor, 开始 > 新建方案 > My halls > draw hall
            Tests.Edit.EditorUi.Player();
            Tests.Thing.PlaceThingTests.HallLibrary(true).transform.Find("BackGround/TopArea/DrawHall").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(EngineHost.RunUntil(() => FindUIObject.ui2DRootObj.activeSelf, 600));
            Tests.Plan.PlanEditorTests.DrawRoom();
            // Captured before the save's shot zooms the plan.
            Transform first = FindUIObject.lineAreaRect.GetChild(0).Find("ScaleLine/showText");
            Tests.Plan.PlanEditorTests.Button2D("Save");
            Save2DHall panel = FindUIObject.save2DHall;
            Assert.True(EngineHost.RunUntil(() => panel.backGround.activeSelf, 60));
            // Cancelling leaves the zoom the shot applied.
            panel.canleButton.onClick.Invoke();
            float zoom = FindUIObject.screenNodeParent.localScale.x;
            // Above 2, the label's undo 1 / zoom falls below 0.5, so the floor of one half is what
            // shows.
            Assert.True(zoom > 2f, "zoom " + zoom);

            Tests.Plan.PlanEditorTests.Palette("DrawLine");
            Tests.Plan.PlanEditorTests.ClickAt(1000, 60);                     // below the zoomed room
            Tests.Plan.PlanEditorTests.ClickAt(1400, 60);
            // The new wall is the last child.
            Transform last = FindUIObject.lineAreaRect.GetChild(FindUIObject.lineAreaRect.childCount - 1).Find("ScaleLine/showText");
            Assert.Equal(5, FindUIObject.lineAreaRect.childCount);
            Assert.Equal(0.5f, last.localScale.x, 4);
            // Labels made before the zoom stay at scale 1.
            Assert.Equal(Vector3.one, first.localScale);
        }
    }
}
