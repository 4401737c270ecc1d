/*
 * Places a chair and selects it through its row. A right-click on the row opens the menu, and its
 * AutoGenerat entry opens the array-copy panel. The test then types into the Radius and Num inputs
 * of the circle layout and checks the value each one keeps.
 */
using Tests.Edit;
using Tests.Online;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // EDIT-11: the array-copy panel's inputs keep what is typed within their range when the edit ends.
    public class QuickInputTests : IClassFixture<ServerFixture>
    {
        public QuickInputTests(ServerFixture server)
        {
            server.Begin();
        }

        /// <summary>
        /// Focuses the field with a direct click event and types the text, where a newline ends the
        /// edit. It returns the value that the row's UIQuickInput reports after the edit.
        /// </summary>
        static string Edit(Transform row, string typed)
        {
            InputField field = row.Find("InputField").GetComponent<InputField>();
            ExecuteEvents.Execute(field.gameObject, new PointerEventData(EventSystem.current) { position = UiHost.Centre(field) }, ExecuteEvents.pointerClickHandler);
            UiHost.Type(typed);
            return row.GetComponent<UIQuickInput>().GetInputFieldValue();
        }

        [Fact]
        public void TypedValuesAreKeptInRange()
        {
            EditorUi.Player();
            ThingObject a = EditorUi.Place("白色宴会椅", new Vector2(960, 500));
            EditorUi.RowButton(a).onClick.Invoke();
            UiHost.MoveTo(UiHost.Centre(EditorUi.RowButton(a)));
            // The right button goes down and comes up in separate frames, so Input sees a press
            // and then a release.
            Input.SetMouseButton(1, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(1, false);
            EngineHost.RunFrames(1);
            EditorUi.Click(UiHost.Centre(FindUIObject.mouseRightShowPanel.transform.Find("AutoGenerat")));
            Transform circle = FindUIObject.quickCombine.transform.Find("BackGround/MiddleAream/ShowCircleContent/InputNode");

            Assert.Equal("20.00", Edit(circle.Find("Radius"), "25\n"));          // 0.1 to 20 m
            Assert.Equal("0.10", Edit(circle.Find("Radius"), "0.05\n"));
            // The four backspaces match the four characters of the 0.10 left by the line before,
            // so this line depends on that order.
            Assert.Equal("0.10", Edit(circle.Find("Radius"), "\b\b\b\b\n"));      // emptied
            Assert.Equal("7", Edit(circle.Find("Num"), "7a\n"));             // 1 to 100, whole numbers
            Assert.Equal("1", Edit(circle.Find("Num"), "-3\n"));
            // One backspace removes the single character 1 left by the previous line.
            Assert.Equal("1", Edit(circle.Find("Num"), "\b\n"));
        }
    }
}
