using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // EDIT-11: the array-copy inputs keep what is typed within their range when the edit ends.
    public class QuickInputTests
    {
        static UIQuickInput Build(Transform canvas, string name, UIQuickInput.QuickInputType type, float min, float max, float y)
        {
            RectTransform row = UiHost.Rect(name, canvas, new Vector2(0, y), new Vector2(300, 40));
            InputField field = UiHost.Add<InputField>("InputField", row, Vector2.zero, new Vector2(200, 30));
            field.gameObject.AddComponent<Image>();
            field.textComponent = UiHost.Add<Text>("Text", field.transform, Vector2.zero, Vector2.zero);
            field.textComponent.raycastTarget = false;
            UIQuickInput input = row.gameObject.AddComponent<UIQuickInput>();
            input.quickInputType = type;
            input.minValue = min;
            input.maxValue = max;
            return input;
        }

        static void Edit(UIQuickInput input, string typed)
        {
            UiHost.Click(input.transform.Find("InputField").GetComponent<InputField>());
            UiHost.Type(typed);
        }

        [Fact]
        public void TypedValuesAreKeptInRange()
        {
            Transform canvas = UiHost.Canvas();
            UIQuickInput radius = Build(canvas, "Radius", UIQuickInput.QuickInputType.Radius, 1, 10, 100);
            UIQuickInput rows = Build(canvas, "RowNum", UIQuickInput.QuickInputType.RowNum, 1, 20, -100);
            radius.ShowValue(2.5f);
            rows.ShowValue(3);
            Assert.Equal("2.5", radius.GetInputFieldValue());
            Assert.Equal("3", rows.GetInputFieldValue());

            Edit(radius, "25\n");
            Assert.Equal("10.00", radius.GetInputFieldValue());
            Assert.Equal("10.00", radius.transform.Find("InputField/Text").GetComponent<Text>().text);
            Edit(radius, "0.5");
            // clicking the other field ends this edit
            Edit(rows, "7a\n");
            Assert.Equal("1.00", radius.GetInputFieldValue());
            Assert.Equal("7", rows.GetInputFieldValue());
            Edit(rows, "-3\n");
            Assert.Equal("1", rows.GetInputFieldValue());
            Edit(rows, "\b\n");
            Assert.Equal("1", rows.GetInputFieldValue());
        }
    }
}
