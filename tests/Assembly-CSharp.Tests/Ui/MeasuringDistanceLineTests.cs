using Tests.Edit;
using Tests.Online;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    // EDIT-13: the selected thing's measuring lines: the distance (mm) from its face to the nearest surface, shown in a
    // label that fits it; a side with nothing in front hides its line.
    public class MeasuringDistanceLineTests : IClassFixture<ServerFixture>
    {
        public MeasuringDistanceLineTests(ServerFixture server)
        {
            server.Begin();
        }

        [Fact]
        public void MeasuresToTheThingInFrontAndHidesWhereNothingIs()
        {
            EditorUi.Player();
            ThingObject a = EditorUi.Add("a", new Vector3(0, 5, 0));
            EditorUi.Add("b", new Vector3(0, 5, 3));
            EditorUi.RowButton(a).onClick.Invoke();
            EngineHost.RunFrames(2);

            Transform lines = FindUIObject.mesuringDistaneTran;
            Text text = lines.Find("Forward/node").GetComponent<Fllow3DObject>().rectBloodPos.Find("Text").GetComponent<Text>();
            Assert.Equal("2000mm", text.text);
            Assert.Equal(6 * text.fontSize / 2 + 20, ((RectTransform)text.transform.parent).sizeDelta.x);
            LineRenderer lr = lines.Find("Forward").GetComponent<LineRenderer>();
            Assert.True(lr.enabled);
            Assert.Equal(new Vector3(0, 5, 0.5f), lr.GetPosition(0));
            Assert.Equal(new Vector3(0, 5, 2.5f), lr.GetPosition(1));
            Assert.False(lines.Find("Up/node").gameObject.activeSelf);
            Assert.False(lines.Find("Up/node").GetComponent<Fllow3DObject>().rectBloodPos.gameObject.activeSelf);
        }
    }
}
