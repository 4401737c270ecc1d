using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // UI-18: an icon grows while the pointer is over it; the login line shows its selected image.
    public class HoverTests
    {
        [Fact]
        public void IconGrowsAndLineSwapsWhileHovered()
        {
            Transform canvas = UiHost.Canvas();
            Image button = UiHost.Add<Image>("Help", canvas, new Vector2(-200, 0), new Vector2(60, 60));
            IconChange change = button.gameObject.AddComponent<IconChange>();
            change.icon = UiHost.Add<Image>("Icon", button.transform, Vector2.zero, new Vector2(16, 16)).rectTransform;
            change.icon.GetComponent<Image>().raycastTarget = false;

            Image field = UiHost.Add<Image>("UserName", canvas, new Vector2(200, 0), new Vector2(300, 40));
            DownLineChange line = field.gameObject.AddComponent<DownLineChange>();
            line.normalImage = UiHost.Add<Image>("Normal", field.transform, new Vector2(0, -20), new Vector2(300, 2));
            line.selectImage = UiHost.Add<Image>("Select", field.transform, new Vector2(0, -20), new Vector2(300, 2));
            EngineHost.RunFrames(1);
            Assert.True(line.normalImage.gameObject.activeSelf);
            Assert.False(line.selectImage.gameObject.activeSelf);

            UiHost.MoveTo(UiHost.Centre(button));
            Assert.Equal(new Vector2(20, 20), change.icon.sizeDelta);
            UiHost.MoveTo(UiHost.Centre(field));
            Assert.Equal(new Vector2(16, 16), change.icon.sizeDelta);
            Assert.False(line.normalImage.gameObject.activeSelf);
            Assert.True(line.selectImage.gameObject.activeSelf);
            UiHost.MoveTo(new Vector2(5, 5));
            Assert.True(line.normalImage.gameObject.activeSelf);
        }
    }
}
