using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // SAVE-3: the save dialog is dragged by its title bar.
    public class DragTests
    {
        [Fact]
        public void SaveDialogFollowsItsTitleBarWithinTheScreen()
        {
            Transform canvas = UiHost.Canvas();
            RectTransform dialog = UiHost.Rect("UpLoadPanel", canvas, Vector2.zero, new Vector2(600, 400));
            Image title = UiHost.Add<Image>("Title", dialog, new Vector2(0, 180), new Vector2(600, 40));
            title.gameObject.AddComponent<DragUpLoadCombinPanel>();

            UiHost.Drag(title, new Vector2(120, -80));
            Assert.Equal(new Vector3(960 + 120, 540 - 80, 0), dialog.position);
            UiHost.Drag(title, new Vector2(-1500, 0));
            Assert.Equal(0, dialog.position.x);
            UiHost.Drag(title, new Vector2(0, 600));
            Assert.Equal(1080 - 200, dialog.position.y);
        }
    }
}
