/*
 * Loads the demo editor scene and clicks HelpNode on the quick-operation panel to open the help
 * panel. It then moves the pointer onto the panel's close icon and away again, checking that the
 * icon is 20 by 20 while hovered and goes back to its earlier size.
 */
using Tests.Online;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Ui
{
    // UI-18: the help panel's close icon grows while the pointer is over it (the demo editor, help opened from its
    // quick-operation panel).
    public class HoverTests : IClassFixture<ServerFixture>
    {
        public HoverTests(ServerFixture server)
        {
            server.Begin();
        }

        [Fact]
        public void IconGrowsWhileHovered()
        {
            EngineHost.RegisterScene("main", EditorScene.SetUpDemo);
            SceneManager.LoadScene("main");
            // Runs 120 frames before the test looks up any UI objects in the loaded scene.
            EngineHost.RunFrames(120);
            Transform help = FindUIObject.uI3DRootObj.transform.Find("RightPanel/QuickOperator/HelpNode");
            // ExecuteEvents delivers the click straight to HelpNode at its centre, with no
            // raycast.
            ExecuteEvents.Execute(help.gameObject, new PointerEventData(EventSystem.current) { position = UiHost.Centre(help) }, ExecuteEvents.pointerClickHandler);
            RectTransform icon = (RectTransform)FindUIObject.helpPanelManage.transform.Find("BackNode/TopNode/Icon/Image");
            // This size, read before any hover, is the value the icon must return to.
            Vector2 size = icon.sizeDelta;

            UiHost.MoveTo(UiHost.Centre(icon));
            Assert.Equal(new Vector2(20, 20), icon.sizeDelta);
            // A point 300 px below the icon's centre is off the icon, which ends the hover.
            UiHost.MoveTo(UiHost.Centre(icon) + new Vector2(0, -300));
            Assert.Equal(size, icon.sizeDelta);
        }
    }
}
