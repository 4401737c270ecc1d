using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // UI-13 and SAVE-3: splitters resize the panels beside them; the save dialog is dragged by its title bar.
    public class DragTests
    {
        static RectTransform Stretch(string name, Transform canvas, float offsetLeft, float offsetRight)
        {
            RectTransform rt = UiHost.Rect(name, canvas, Vector2.zero, Vector2.zero);
            rt.anchorMin = new Vector2(0, 0.5f);
            rt.anchorMax = new Vector2(1, 1);
            rt.offsetMin = new Vector2(offsetLeft, 0);
            rt.offsetMax = new Vector2(-offsetRight, 0);
            return rt;
        }

        static UIEdgeDrag Splitter(Transform canvas, bool reverse, RectTransform panel, float x)
        {
            UIEdgeDrag edge = UiHost.Add<Image>(reverse ? "RightEdge" : "LeftEdge", canvas, new Vector2(x, 0), new Vector2(6, 400)).gameObject.AddComponent<UIEdgeDrag>();
            RectTransform rt = edge.GetComponent<RectTransform>();
            rt.anchorMin = rt.anchorMax = new Vector2(reverse ? 1 : 0, 0.5f);
            rt.pivot = new Vector2(reverse ? 1 : 0, 0.5f);
            edge.isReverseMove = reverse;
            edge.ShowImageRect = panel;
            edge.topMiddelRect = Stretch("Top", canvas, 305, 305);
            edge.bottomMiddelRect = Stretch("Bottom", canvas, 305, 305);
            edge.textureCurose = new Texture2D(16, 16);
            return edge;
        }

        static RectTransform SidePanel(Transform canvas, bool right)
        {
            RectTransform rt = UiHost.Rect(right ? "RightPanel" : "LeftPanel", canvas, Vector2.zero, new Vector2(300, 0));
            rt.anchorMin = new Vector2(right ? 1 : 0, 0);
            rt.anchorMax = new Vector2(right ? 1 : 0, 1);
            rt.pivot = new Vector2(right ? 1 : 0, 0.5f);
            return rt;
        }

        [Fact]
        public void SplittersResizeTheirPanels()
        {
            Transform canvas = UiHost.Canvas();
            RectTransform left = SidePanel(canvas, false), right = SidePanel(canvas, true);
            UIEdgeDrag leftEdge = Splitter(canvas, false, left, 300);
            UIEdgeDrag rightEdge = Splitter(canvas, true, right, -300);

            UiHost.MoveTo(UiHost.Centre(leftEdge));
            Assert.Same(leftEdge.textureCurose, Cursor.currentTexture);
            UiHost.Drag(leftEdge, new Vector2(100, 0));
            Assert.Equal(400, leftEdge.transform.position.x, 3);
            Assert.Equal(400, left.sizeDelta.x, 3);
            Assert.Equal(405, leftEdge.topMiddelRect.offsetMin.x, 3);
            Assert.Equal(405, leftEdge.bottomMiddelRect.offsetMin.x, 3);

            UiHost.Drag(rightEdge, new Vector2(-50, 0));
            Assert.Equal(1920 - 350, rightEdge.transform.position.x, 3);
            Assert.Equal(350, right.sizeDelta.x, 3);
            Assert.Equal(-355, rightEdge.topMiddelRect.offsetMax.x, 3);

            // it stays where it last was 50 px or more from the screen's edge (here the half-way point)
            UiHost.Drag(leftEdge, new Vector2(-380, 0));
            Assert.Equal(210, leftEdge.transform.position.x, 3);
            UiHost.MoveTo(new Vector2(960, 100));
            Assert.Null(Cursor.currentTexture);
        }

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
