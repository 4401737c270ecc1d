using Tests.Edit;
using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Scene
{
    // EDIT-13: the six measuring lines give the distance (mm) from the selected thing's bounds to the nearest surface of
    // the player's hall or of a thing beside it; UI-17: their labels, on the measuring line's canvas, follow the node's
    // screen point.
    public class MeasuringTests : IClassFixture<ServerFixture>
    {
        public MeasuringTests(ServerFixture server)
        {
            server.Begin();
        }

        private static Text Label(string line)
        {
            return FindUIObject.mesuringDistaneTran.Find(line + "/node").GetComponent<Fllow3DObject>().rectBloodPos.Find("Text").GetComponent<Text>();
        }

        private static float Metres(string line)
        {
            // "5000mm" gives 5.0. int.Parse throws on text that is not a whole number.
            return int.Parse(Label(line).text.Replace("mm", string.Empty)) / 1000f;
        }

        [Fact]
        public void MeasuresFromThePickedThingToTheHallAndItsNeighbour()
        {
            Player.RegisterScenes();
            Assert.True(Player.SignIn("editor", "demo", "demo"));
            SelectThing.pickUPType = PickUPType.NoPickUp;
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            ThingObject chair = EditorUi.Place("白色宴会椅", new Vector2(950, 350));
            ThingObject lamp = EditorUi.Place("水晶吊灯", new Vector2(700, 350));
            // An empty spot is clicked first, so the next click selects the chair alone.
            EditorUi.Click(new Vector2(800, 150));
            EditorUi.Click(EditorUi.OnScreen(chair));
            // Two frames let the measuring lines follow the selection.
            EngineHost.RunFrames(2);

            // the hall: its floor at 0 and roof at 6 m, its walls at x -10/10 m and z -16/14 m; the chair a 1 m box on its
            // pivot, the chandelier beside it at +x (the gizmo between them is not measured)
            Vector3 at = chair.transform.position;
            Assert.Equal("0mm", Label("Down").text);
            // The roof at 6 m less the chair's 1 m height on the floor gives 5000 mm.
            Assert.Equal("5000mm", Label("Up").text);
            // This is the gap between the chair's +x face and the chandelier's −x face, each 0.5 m
            // from its centre.
            Assert.Equal(lamp.transform.position.x - 0.5f - (at.x + 0.5f), Metres("Right"), 2);
            // A chair at x = 2 gives 2 - 0.5 + 10 = 11.5 m to the wall at -10.
            Assert.Equal(at.x - 0.5f + 10f, Metres("Left"), 2);
            Assert.Equal(14f - (at.z + 0.5f), Metres("Forward"), 2);
            Assert.Equal(at.z - 0.5f + 16f, Metres("Back"), 2);

            Transform label = Label("Right").transform.parent;
            Assert.NotNull(label.GetComponentInParent<Canvas>());
            Assert.True(label.gameObject.activeInHierarchy);
            // The label's position matches this screen point only where canvas units are pixels.
            Vector3 node = Camera.main.WorldToScreenPoint(FindUIObject.mesuringDistaneTran.Find("Right/node").position);
            Assert.Equal(node.x, label.position.x, 2);
            Assert.Equal(node.y, label.position.y, 2);
        }
    }
}
