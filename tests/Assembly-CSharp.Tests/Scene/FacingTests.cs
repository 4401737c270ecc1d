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
            server.Begin();
        }

        [Fact]
        public void IconFacesCameraWithFixedSizeWhileSeen()
        {
            TestHost.Init();
            GameObject cam = new GameObject("Main Camera", typeof(Camera));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -8);
            cam.transform.rotation = Quaternion.Euler(10, 30, 0);
            GameObject light = new GameObject("BeamLight");
            light.transform.localScale = new Vector3(2, 2, 2);
            GameObject icon = new GameObject("Icon", typeof(SpriteRenderer));
            icon.transform.SetParent(light.transform, false);
            icon.AddComponent<LookAtCamera>();

            EngineHost.RunFrames(2);
            Assert.Equal(0.2f, icon.transform.lossyScale.x, 4);
            Assert.True(Quaternion.Angle(cam.transform.rotation, icon.transform.rotation) < 0.01f);
            float alpha = 1920f / 1080f * (8f / 4f) * 0.2f;
            Assert.Equal(alpha, icon.GetComponent<SpriteRenderer>().color.a, 4);

            light.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            EngineHost.RunFrames(1);
            Assert.Equal(0.2f, icon.transform.lossyScale.x, 4);

            icon.GetComponent<SpriteRenderer>().enabled = false;
            EngineHost.RunFrames(1);
            cam.transform.position = new Vector3(0, 0, -4);
            EngineHost.RunFrames(2);
            Assert.Equal(alpha, icon.GetComponent<SpriteRenderer>().color.a, 4);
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
            Transform first = FindUIObject.lineAreaRect.GetChild(0).Find("ScaleLine/showText");
            Tests.Plan.PlanEditorTests.Button2D("Save");
            Save2DHall panel = FindUIObject.save2DHall;
            Assert.True(EngineHost.RunUntil(() => panel.backGround.activeSelf, 60));
            panel.canleButton.onClick.Invoke();
            float zoom = FindUIObject.screenNodeParent.localScale.x;
            Assert.True(zoom > 2f, "zoom " + zoom);

            Tests.Plan.PlanEditorTests.Palette("DrawLine");
            Tests.Plan.PlanEditorTests.ClickAt(1000, 60);                     // below the zoomed room
            Tests.Plan.PlanEditorTests.ClickAt(1400, 60);
            Transform last = FindUIObject.lineAreaRect.GetChild(FindUIObject.lineAreaRect.childCount - 1).Find("ScaleLine/showText");
            Assert.Equal(5, FindUIObject.lineAreaRect.childCount);
            Assert.Equal(0.5f, last.localScale.x, 4);
            Assert.Equal(Vector3.one, first.localScale);
        }
    }
}
