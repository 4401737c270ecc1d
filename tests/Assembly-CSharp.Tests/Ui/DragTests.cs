/*
 * Opens the material panel, opens the save dialog through the top menu's Source entry, then drags
 * the dialog by its Title child three times to check that it moves with the drag and that each
 * move stops at the screen's edge.
 */
using Tests.Online;
using UnityEngine;
using Xunit;

namespace Tests.Ui
{
    // SAVE-3: the save dialog (素材 > 保存素材) is dragged by its title bar, kept within the screen.
    public class DragTests : IClassFixture<ServerFixture>
    {
        public DragTests(ServerFixture server)
        {
            server.Begin();
        }

        [Fact]
        public void SaveDialogFollowsItsTitleBarWithinTheScreen()
        {
            Tests.Props.MaterialPanelTests.Open(true);
            UiHost.MenuEntry("Source", "SaveThing");
            Transform dialog = FindUIObject.upLoadCombinObjectPanel.transform;
            Assert.True(dialog.gameObject.activeSelf);
            RectTransform title = (RectTransform)dialog.Find("Title");

            UiHost.Drag(title, new Vector2(120, -80));
            // The dialog starts at (960, 540), so dragging by (120, -80) puts it at (1080, 460).
            Assert.Equal(new Vector3(960 + 120, 540 - 80, 0), dialog.position);
            UiHost.Drag(title, new Vector2(-1500, 0));
            // Dragging by -1500 would take x below zero, so x stops at 0.
            Assert.Equal(0, dialog.position.x);
            UiHost.Drag(title, new Vector2(0, 600));
            // Dragging up 600 from y 460 would reach 1060, but y stops at 540.
            Assert.Equal(1080 - 540, dialog.position.y);
        }
    }
}
