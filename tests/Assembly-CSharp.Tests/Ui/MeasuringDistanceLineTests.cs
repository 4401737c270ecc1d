using Tests.Edit;
using Tests.Library;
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

        // A chair placed from the library with a chandelier dropped nearer the camera (in front of it, +z), the chair
        // selected through its row, then raised over the hall's roof by its Y row.
        [Fact]
        public void MeasuresToTheThingInFrontAndHidesWhereNothingIs()
        {
            EditorUi.Player();
            ThingObject a = EditorUi.Place("白色宴会椅", new Vector2(960, 350));
            ThingObject b = EditorUi.Place("水晶吊灯", new Vector2(960, 250));
            UiHost.Click(EditorUi.RowButton(a));
            EngineHost.RunFrames(2);

            Transform lines = FindUIObject.mesuringDistaneTran;
            Text text = lines.Find("Forward/node").GetComponent<Fllow3DObject>().rectBloodPos.Find("Text").GetComponent<Text>();
            Vector3 at = a.transform.position;
            // The chair's front face is at its z + 0.5 and the chandelier's near face at its z -
            // 0.5; the label is in mm, so dividing by 1000 compares it in metres.
            Assert.Equal(b.transform.position.z - 0.5f - (at.z + 0.5f), int.Parse(text.text.Replace("mm", "")) / 1000f, 2);
            // Label width is half the font size per character, plus 20.
            Assert.Equal(text.text.Length * text.fontSize / 2 + 20, ((RectTransform)text.transform.parent).sizeDelta.x);
            LineRenderer lr = lines.Find("Forward").GetComponent<LineRenderer>();
            Assert.True(lr.enabled);
            // The line starts at the centre of the chair's front face, 0.5 m up.
            Assert.Equal(0, Vector3.Distance(new Vector3(at.x, 0.5f, at.z + 0.5f), lr.GetPosition(0)), 3);
            Assert.Equal(b.transform.position.z - 0.5f, lr.GetPosition(1).z, 3);
            Assert.True(lines.Find("Up/node").gameObject.activeSelf);

            LibraryUi.Click(FindUIObject.bottomPanelInputSlider.transform.Find("ShowLeftContent/Viewport/Content/SetInfoText/TransShow/Y/ShowText/InputField"));
            UiHost.Type("700\n");                                      // cm: the chair's foot a metre over the roof
            EngineHost.RunFrames(2);
            Assert.Equal(7f, a.transform.position.y, 3);
            // Nothing above the chair now, so the up line is hidden.
            Assert.False(lines.Find("Up/node").gameObject.activeSelf);
            // Its label is hidden with it.
            Assert.False(lines.Find("Up/node").GetComponent<Fllow3DObject>().rectBloodPos.gameObject.activeSelf);
        }
    }
}
