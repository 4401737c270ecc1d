using Tests.Thing;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Props
{
    // PROP-13: a colour row (UIPrefabs/UIColor) opens the picker (UIPrefabs/Picker with DragColorPanel) on its swatch
    // and follows it; a right click on the swatch copies its colour.
    public class ColourTests
    {
        static MouseRightMenu Menu(Transform canvas)
        {
            RectTransform menu = UiHost.Rect("MouseRightTipMenu", canvas, Vector2.zero, new Vector2(100, 60));
            menu.gameObject.AddComponent<VerticalLayoutGroup>();
            foreach (string b in new[] { "EditorThing", "EditorThing1" })
            {
                Button button = UiHost.Add<Image>(b, menu, new Vector2(0, b == "EditorThing" ? 15 : -15), new Vector2(100, 30)).gameObject.AddComponent<Button>();
                UiHost.Add<Text>("Text", button.transform, Vector2.zero, new Vector2(100, 30)).raycastTarget = false;
            }
            MouseRightMenu m = menu.gameObject.AddComponent<MouseRightMenu>();
            m.gameObject.SetActive(false);
            return m;
        }

        static void RightClick(Transform t)
        {
            FindUIObject.mouseRightMenu.transform.SetAsLastSibling();          // as in the scene, over the panels
            UiHost.MoveTo(UiHost.Centre(t));
            Input.SetMouseButton(1, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(1, false);
            EngineHost.RunFrames(1);
        }

        static Button MenuButton(string name)
        {
            return FindUIObject.mouseRightMenu.transform.Find(name).GetComponent<Button>();
        }

        [Fact]
        public void SwatchesFollowThePickerAndCopyAndPasteBetweenRows()
        {
            Transform canvas = UiHost.Canvas();
            ShaderPropertyTable.InitShaderProperty();
            FindUIObject.copyColorState = false;
            FindUIObject.mouseRightMenu = Menu(canvas);
            GameObject picker = UiHost.Rect("Picker", canvas, new Vector2(600, 300), new Vector2(200, 200)).gameObject;
            FindUIObject.colorPicker = picker.AddComponent<ColorPicker>();
            picker.AddComponent<DragColorPanel>();
            picker.SetActive(false);

            ThingObject thing = ThingObjectTests.Thing("12");
            Transform row = UiHost.Rect("color", canvas, new Vector2(0, 200), new Vector2(300, 30));
            UiHost.Add<Toggle>("Open", row, new Vector2(-140, 0), new Vector2(20, 20));
            Transform node = UiHost.Rect("Node", row, Vector2.zero, new Vector2(300, 30));
            UiHost.Add<Text>("Name", node, new Vector2(-100, 0), new Vector2(60, 30)).raycastTarget = false;
            UiHost.Add<Image>("dragImage", node, new Vector2(-60, 0), new Vector2(20, 30)).gameObject.AddComponent<DragChangeValue>();
            Transform swatch = UiHost.Add<Image>("Color", UiHost.Rect("ShowColor", node, new Vector2(60, 0), new Vector2(80, 30)), Vector2.zero, new Vector2(80, 30))
                .gameObject.AddComponent<UIColorComponent>().transform;
            UIColor colour = row.gameObject.AddComponent<UIColor>();
            colour.SetShowValue(thing.GetMaterial(0), "主颜色", Color.white);

            UiHost.Click(swatch.GetComponent<Image>());
            Assert.True(picker.activeSelf);
            Assert.Equal(Color.white, FindUIObject.colorPicker.CurrentColor);
            FindUIObject.colorPicker.CurrentColor = new Color(1, 0, 0, 0.5f);
            EngineHost.RunFrames(1);
            Assert.Equal(new Color(1, 0, 0), swatch.GetComponent<Image>().color);
            Assert.Equal(new Color(1, 0, 0, 0.5f), ThingObjectTests.Lod(thing, 0).GetColor("_Color"));

            // 右键色块：复制；没有复制过时粘贴不可用
            RightClick(swatch);
            Assert.True(FindUIObject.mouseRightMenu.gameObject.activeSelf);
            Assert.False(MenuButton("EditorThing1").interactable);
            UiHost.Click(MenuButton("EditorThing"));
            Assert.True(FindUIObject.copyColorState);
            Assert.False(FindUIObject.mouseRightMenu.gameObject.activeSelf);
        }
    }
}
