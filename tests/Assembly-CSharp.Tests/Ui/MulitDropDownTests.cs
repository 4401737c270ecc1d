using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // PROP-19: the light's culling mask through the multi-select dropdown (none, all, hall, layers).
    public class MulitDropDownTests
    {
        static MulitDropDown Build(Transform canvas)
        {
            RectTransform root = UiHost.Rect("CullingMask", canvas, new Vector2(0, 200), new Vector2(200, 30));
            root.gameObject.SetActive(false);
            root.gameObject.AddComponent<Image>();
            UiHost.Add<Text>("Label", root, Vector2.zero, new Vector2(200, 30)).raycastTarget = false;
            RectTransform template = UiHost.Rect("Template", root, new Vector2(0, 2), new Vector2(0, 150));
            template.anchorMin = Vector2.zero;
            template.anchorMax = new Vector2(1, 0);
            template.pivot = new Vector2(0.5f, 1);
            RectTransform content = UiHost.Rect("Content", template, Vector2.zero, Vector2.zero);
            content.anchorMin = new Vector2(0, 1);
            content.anchorMax = Vector2.one;
            content.pivot = new Vector2(0.5f, 1);
            RectTransform item = UiHost.Rect("Item", content, Vector2.zero, new Vector2(0, 20));
            item.anchorMin = new Vector2(0, 1);
            item.anchorMax = Vector2.one;
            item.pivot = new Vector2(0.5f, 1);
            item.gameObject.AddComponent<Image>();
            Toggle toggle = item.gameObject.AddComponent<Toggle>();
            toggle.graphic = UiHost.Add<Image>("Checkmark", item, new Vector2(-90, 0), new Vector2(16, 16));
            UiHost.Add<Text>("Item Label", item, Vector2.zero, new Vector2(0, 0));
            item.gameObject.AddComponent<OpenCloseLayout>();
            item.gameObject.SetActive(false);

            MulitDropDown drop = root.gameObject.AddComponent<MulitDropDown>();
            drop.Template = template;
            drop.contentNode = content;
            drop.Item = item;
            root.gameObject.SetActive(true);
            return drop;
        }

        static void ClickItem(MulitDropDown drop, string layer)
        {
            if (!drop.Template.gameObject.activeSelf) UiHost.Click(drop);
            Assert.True(drop.Template.gameObject.activeSelf);
            UiHost.Click(drop.ByNameToObject(layer).transform);
        }

        [Fact]
        public void ChoosesLayersAllOrNone()
        {
            MulitDropDown drop = Build(UiHost.Canvas());
            Text label = drop.transform.Find("Label").GetComponent<Text>();
            var masks = new List<int>();
            var names = new List<string> { "无", "全部", "大厅", "图层1", "图层2" };
            drop.InitShowData(m => masks.Add(m), names, (1 << 0) | (1 << 2));
            Assert.False(drop.Template.gameObject.activeSelf);
            Assert.Equal("大厅,图层2", label.text);
            Assert.False(drop.ByNameToObject("1").GetComponent<Toggle>().isOn);

            ClickItem(drop, "1");
            Assert.Equal(7, drop.currCullMaskValue);
            Assert.Equal(7, masks[masks.Count - 1]);
            Assert.Equal("大厅,图层1,图层2", label.text);
            Assert.False(drop.Template.gameObject.activeSelf);

            ClickItem(drop, "-1");
            Assert.Equal(-1, drop.currCullMaskValue);
            Assert.Equal(-1, masks[masks.Count - 1]);
            Assert.Equal("全部", label.text);
            Assert.True(drop.ByNameToObject("-1").GetComponent<Toggle>().isOn);
            Assert.False(drop.ByNameToObject("-2").GetComponent<Toggle>().isOn);

            ClickItem(drop, "-2");
            Assert.Equal(0, drop.currCullMaskValue);
            Assert.Equal("无", label.text);
            Assert.False(drop.ByNameToObject("0").GetComponent<Toggle>().isOn);
            Assert.True(drop.ByNameToObject("-2").GetComponent<Toggle>().isOn);

            // a click outside closes the open list
            UiHost.Click(drop);
            Assert.True(drop.Template.gameObject.activeSelf);
            UiHost.MoveTo(new Vector2(10, 10));
            UiHost.Press(true);
            UiHost.Press(false);
            Assert.False(drop.Template.gameObject.activeSelf);

            // a light that lights every layer (Unity's default mask)
            drop.InitShowData(m => masks.Add(m), names, -1);
            Assert.Equal("全部", label.text);
            Assert.True(drop.ByNameToObject("2").GetComponent<Toggle>().isOn);
            Assert.Equal(5, drop.contentNode.childCount - 1);
            drop.InitShowData(m => masks.Add(m), names, 0);
            Assert.Equal("无", label.text);
        }
    }
}
