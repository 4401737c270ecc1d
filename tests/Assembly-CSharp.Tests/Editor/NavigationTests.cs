using Tests.Edit;
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Editor
{
    // The editor as the player starts it: EDIT-14 (camera keys and F), EDIT-15 (top view), EDIT-16/17 (working
    // areas, thing and case editing), PROP-1/4 (the property panel and its quick transforms), PROP-6/LIGHT-4 (UIToggle),
    // ANIM-5 (roaming the case).
    public class NavigationTests : IClassFixture<ServerFixture>
    {
        public NavigationTests(ServerFixture server)
        {
            server.Begin();
        }

        static WeddingManager Start()
        {
            SelectThing.pickUPType = PickUPType.NoPickUp;
            Player.RegisterScenes();
            Assert.True(Player.SignIn("editor", "demo", "demo"));
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            return WeddingManager.Instance;
        }

        /// <summary>
        /// The key is held for the given frames, then released with one more frame run, so the
        /// release is seen before the next step.
        /// </summary>
        static void Press(KeyCode key, int frames = 1)
        {
            Input.SetKey(key, true);
            EngineHost.RunFrames(frames);
            Input.SetKey(key, false);
            EngineHost.RunFrames(1);
        }

        static TopMiddlePanelManage Top() { return Object.FindObjectOfType<TopMiddlePanelManage>(); }

        // EDIT-14: W moves the camera forward, E lifts it; F frames the selected thing from 1.5 times its size.
        [Fact]
        public void KeysMoveTheCameraAndFFramesTheSelection()
        {
            Start();
            Transform cam = Camera.main.transform;
            Vector3 from = cam.position;
            // The Vertical axis stands for W and is held for 10 frames.
            Input.SetAxis("Vertical", 1f);
            EngineHost.RunFrames(10);
            Input.SetAxis("Vertical", 0f);
            // The move is checked along the camera's own forward, since the view need not face a
            // world axis.
            Assert.True(Vector3.Dot(cam.position - from, cam.forward) > 0.1f);
            from = cam.position;
            Press(KeyCode.E, 10);
            Assert.True(cam.position.y > from.y + 0.1f);

            ThingObject box = EditorUi.Place("白色宴会椅", new Vector2(1300, 400));
            // The object list's row button selects the chair without a click in the 3D view.
            EditorUi.RowButton(box).onClick.Invoke();
            Press(KeyCode.F);
            Vector3 centre = box.GetComponentInChildren<Renderer>().bounds.center;
            // Framing is checked as a distance of 1.5 from the renderer bounds' centre, to two
            // decimals, looking straight at it (a dot product above 0.99).
            Assert.Equal(1.5f, Vector3.Distance(cam.position, centre), 2);
            Assert.True(Vector3.Dot(cam.forward, (centre - cam.position).normalized) > 0.99f);
        }

        // EDIT-15: the view button switches to an orthographic top view with the Y axis hidden, and back.
        [Fact]
        public void TheViewButtonSwitchesToTopViewAndBack()
        {
            WeddingManager wm = Start();
            BottomMiddlePanelManage bottom = Object.FindObjectOfType<BottomMiddlePanelManage>();
            Button view = bottom.transform.Find("ViewPort/Content/ViewConversion/Button").GetComponent<Button>();
            Text label = view.transform.Find("Text").GetComponent<Text>();
            view.onClick.Invoke();
            Assert.True(Camera.main.orthographic);
            // The label names the view the button switches to next, not the one shown.
            Assert.Equal("沉浸视图", label.text);
            Assert.False(FindUIObject.axisTrans.Find("Position/Y").gameObject.activeSelf);
            view.onClick.Invoke();
            Assert.False(Camera.main.orthographic);
            Assert.Equal("俯视视图", label.text);
            Assert.True(FindUIObject.axisTrans.Find("Position/Y").gameObject.activeSelf);
        }

        // EDIT-16/17: case editing opens on the hall, the top bar's area toggles (one group) switch the working area (not
        // the decorate area of a hall without a 2D layout, which is greyed out with a tip), and the Thing toggle brings
        // thing editing back.
        [Fact]
        public void CaseEditingSwitchesAreasAndThingEditingReturns()
        {
            WeddingManager wm = Start();
            TopMiddlePanelManage top = Top();
            Tests.Library.LibraryUi.NewCase();
            Assert.True(top.hallToggle.isOn);
            Assert.False(wm.IsEditThingMode);
            Assert.Equal(WeddingAreaType.Hall, wm.WorkingArea.AreaType);
            // The area toggles are one group: turning one on turns the others off.
            top.stageToggle.isOn = true;
            Assert.False(top.hallToggle.isOn);
            Assert.Equal(WeddingAreaType.Stage, wm.WorkingArea.AreaType);
            top.signToggle.isOn = true;
            Assert.Equal(WeddingAreaType.Sign, wm.WorkingArea.AreaType);
            // Decorate is refused for this hall, so the working area stays Sign and the tip shows.
            top.decorateToggle.isOn = true;
            Assert.Equal(WeddingAreaType.Sign, wm.WorkingArea.AreaType);
            Assert.Equal("请在有2D户型的酒店尝试", FindUIObject.topPanelManage.bubbleTipShow.showText.text);
            // It is set false first so that setting it true is a change and fires the toggle's
            // event; setting the same value raises none.
            top.editorThing.isOn = false;
            top.editorThing.isOn = true;
            Assert.True(wm.IsEditThingMode);
            Assert.Equal(WeddingAreaType.Thing, wm.WorkingArea.AreaType);
            // the menu's "Create thing" clears the thing area when nothing needs saving
            EditorUi.Place("白色宴会椅", new Vector2(960, 500));
            // Create thing is invoked directly, without its dropdown ever opened. Two frames let
            // the area clear.
            FindUIObject.topPanelManage.transform.Find("MainMenuShow/MainMenuNode/Source/DropItemList/BackGround/CreateThing").GetComponent<Button>().onClick.Invoke();
            EngineHost.RunFrames(2);
            Assert.Empty(wm.WorkingArea.ThingList);
        }

        // PROP-1, PROP-4: a selected thing shows its transform; the quick buttons turn and mirror it.
        [Fact]
        public void ThePanelShowsTheSelectionAndQuickButtonsTurnAndMirrorIt()
        {
            Start();
            ThingObject box = EditorUi.Place("白色宴会椅", new Vector2(700, 500));
            EditorUi.RowButton(box).onClick.Invoke();
            InputSliderManage ism = FindUIObject.bottomPanelInputSlider;
            // The panel shows position in centimetres (local x times 100) and a length of 100 for
            // this chair.
            Assert.Equal(box.transform.localPosition.x * 100, ism.Xpos, 2);
            Assert.Equal(100f, ism.Length, 2);
            Transform property = ism.transform.Find("ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode");
            Assert.True(property.Find("SampleThing").gameObject.activeSelf);
            Assert.False(property.Find("PointLight").gameObject.activeSelf);
            Transform quick = ism.transform.Find("ShowLeftContent/Viewport/Content/SetInfoText/TransShow/QuickTransform");
            quick.Find("ClockWise").GetComponent<Button>().onClick.Invoke();
            // ClockWise turns 90 degrees. OverTurn adds 180, so 90 becomes 270.
            Assert.Equal(90f, box.transform.eulerAngles.y, 2);
            quick.Find("OverTurn").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(270f, box.transform.eulerAngles.y, 2);
            quick.Find("XMirror").GetComponent<Button>().onClick.Invoke();
            // XMirror negates the x scale, 1 becoming -1.
            Assert.Equal(-1f, box.transform.localScale.x);
        }

        // PROP-6: a thing shown only with lights off has its toggle in the panel, which shows it again;
        // LIGHT-4: the environment list's top-light toggle switches the light animation.
        [Fact]
        public void TheLightTogglesShowAThingAndSwitchTheLightAnimation()
        {
            WeddingManager wm = Start();
            ThingObject box = EditorUi.Place("白色宴会椅", new Vector2(960, 500));
            box.HideLightOn = true;
            // HideLightOn hides the chair while the lights are on, as they are on a fresh start.
            Assert.False(box.gameObject.activeSelf);
            EditorUi.RowButton(box).onClick.Invoke();
            Transform info = FindUIObject.bottomPanelInputSlider.transform.Find("ShowLeftContent/Viewport/Content/SetInfoText/Transform");
            Toggle showHide = info.Find("ShowHide/ShowText/Toggle").GetComponent<Toggle>();
            Assert.True(showHide.gameObject.activeInHierarchy);
            Assert.False(info.Find("Bright").gameObject.activeSelf);
            Assert.False(showHide.isOn);
            showHide.isOn = true;
            // Turning the toggle on clears HideLightOn and shows the chair again.
            Assert.False(box.HideLightOn);
            Assert.True(box.gameObject.activeSelf);

            Transform list = Object.FindObjectOfType<ShowObectListManage>().transform;
            list.Find("ToggleGroup/AmbientList").GetComponent<Toggle>().isOn = true;
            Toggle anim = list.Find("ShowRightContent/Viewport/Content/DirectionNode/CookieLightNode/ShowHide/ShowText/Toggle").GetComponent<Toggle>();
            anim.isOn = true;
            Assert.True(wm.IsLightAnim);
            anim.isOn = false;
            Assert.False(wm.IsLightAnim);
        }

        // ANIM-5: the top bar's roam button runs the roam in case editing and a click stops it.
        [Fact]
        public void RoamingRunsInCaseEditingAndAClickStopsIt()
        {
            WeddingManager wm = Start();
            Tests.Library.LibraryUi.NewCase();
            FindUIObject.topPanelManage.controllFuction.transform.Find("3DSceene/Roam").GetComponent<Button>().onClick.Invoke();
            Assert.True(EngineHost.RunUntil(() => wm.IsMovePathPlaying(), 600));
            EngineHost.RunFrames(100);
            // After 100 frames of roaming, one frame's left click stops it. RunUntil then allows
            // 600 frames for the stop.
            Input.SetMouseButton(0, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(0, false);
            Assert.True(EngineHost.RunUntil(() => !wm.IsMovePathPlaying(), 600));
        }
    }
}
