using FenvoVan;
using Tests.Library;
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Plan
{
    // PLAN-21, DEC-1 to DEC-5: the 3D hall that the To3D toggle has the editor's Hall3D (WsHall3D) build from the plan
    // drawn in the editor as the player starts it, with the style templates of the player's set-up (a new plan's style
    // bundles are not downloaded: Hall3D takes them from Resources).
    public class Hall3DTests : IClassFixture<ServerFixture>
    {
        public Hall3DTests(ServerFixture server)
        {
            server.Begin();
        }

        // The To3D toggle clicked: the hall built from the plan.
        static Transform To3D()
        {
            // The hall is built over the following frames, so five are run before WsHall3D is
            // looked up.
            LibraryUi.Click(FindUIObject.topPanelManage.controllFuction.drawTo3DToggle);
            EngineHost.RunFrames(5);
            return GameObject.Find("WsHall3D").transform.Find("hall");
        }

        // The style dialog of a property row (LineNode, ElementNode or AreaNode) of what was clicked, and a style picked.
        static void Style(float x, float y, string node, string style)
        {
            PlanEditorTests.ClickAt(x, y);
            LibraryUi.Click(FindUIObject.show2DProperty.transform.Find("BackGround/Property/BackNode/" + node + "/Style1/Button"));
            LibraryUi.Click(FindUIObject.styleManange.transform.Find("BakcGround/ShowArea/ShowStyle/Viewport/Content/" + style));
        }

        static float FillHeight(Transform part)
        {
            return part.Find("Middle/Run/Fill").localScale.y;
        }

        // The style whose templates a built part comes from (their material is named after it).
        static string Look(Transform part)
        {
            return part.GetComponentInChildren<MeshRenderer>().sharedMaterial.name;
        }

        // The leaves that a door set shows: one for a single door, two for a double one.
        static int Leaves(Transform door)
        {
            int leaves = 0;
            // A DualDoor set counts as two leaves and any other set as one, so a single plus a
            // double door gives 3.
            foreach (DoorProperty set in door.GetComponentsInChildren<DoorProperty>()) leaves += set.doorType == DoorProperty.DoorType.DualDoor ? 2 : 1;
            return leaves;
        }

        // A 20 x 10 m room drawn with the mouse (its walls from x -13 to 7 m, z -7 to 3 m in the hall), a pillar and a
        // multi door of 4.5 m (three doors) on its lower wall, made 3D; then the door made four doors in its row.
        [Fact]
        public void BuildsTheDrawnRoomsWallsTheMultiDoorInItsGapThePillarTheCeilingAndTheFloor()
        {
            ControllFuction cf = PlanSwitchTests.Start();
            PlanSwitchTests.DrawHall();
            PlanEditorTests.DrawRoom();
            PlanEditorTests.Palette("Pillar");
            // Screen to hall is x (px - 960) * 0.05 m and z (py - 540) * 0.05 m, so the click at
            // (800, 500) puts the pillar at (-8, -2).
            PlanEditorTests.ClickAt(800, 500);
            PlanEditorTests.Palette("MultiDoor");
            // The door is first brought just off the lower wall at y 600 so that it snaps onto the
            // wall before the click places it.
            UiHost.MoveTo(new Vector2(900, 602));
            PlanEditorTests.ClickAt(900, 600);
            Transform root = To3D();

            // 2 m templates of the norm style, as high as the hall; on the door's wall none stands in its gap
            int pieces = 0;
            foreach (Transform piece in root.Find("wall"))
            {
                Assert.StartsWith("norm", Look(piece));
                Vector3 p = piece.localPosition;
                // Only Template1 pieces from z 2.5 up are counted, which are those of the lower
                // wall at z 3.
                if (!piece.name.StartsWith("Template1") || p.z < 2.5f) continue;
                pieces++;
                // The 4.5 m gap is centred on the door at x -3, from -5.25 to -0.75. A 2 m piece
                // reaches 1 m either side of its centre.
                Assert.True(p.x + 1f <= -5.25f || p.x - 1f >= -0.75f, p.ToString());
                Assert.Equal(5f, piece.Find("Top").localPosition.y);
                Assert.Equal(5f, FillHeight(piece));
            }
            // Each side of the gap is 7.75 m long and holds three whole 2 m pieces, so six in all.
            Assert.Equal(6, pieces);
            // the three doors in the gap (a single and a double door), the wall above them to the hall's height
            Transform door = root.Find("door").GetChild(0);
            Assert.True(new Vector3(-3, 0, 3) == door.localPosition);
            Assert.StartsWith("norm", Look(door));
            Assert.Equal(3, door.GetComponent<MultiDoorProperty>().doorNum);
            Assert.Equal(3, Leaves(door));
            Transform single = door.Find("SingleDoor");
            float doorHeight = single.Find("Lintel").localPosition.y;
            Assert.True(doorHeight > 0 && doorHeight < 5f);
            Assert.Equal(doorHeight, FillHeight(single.Find("Frame")));
            // The wall above the door fills the rest of the 5 m height: 5 - doorHeight.
            Assert.Equal(5f - doorHeight, FillHeight(single.Find("Lintel")), 4);
            // the pillar at its place, as high as the hall
            Transform pillar = root.Find("pillar").GetChild(0);
            Assert.True(new Vector3(-8, 0, -2) == pillar.localPosition);
            Assert.Equal(5f, FillHeight(pillar));
            // the ceiling over the room, inside the walls, of 1 m boards
            Transform skyFloor = root.Find("skyFloor");
            Transform sky = skyFloor.GetChild(0);
            // The ceiling corner sits 0.3 m inside the wall corner (-13, 3), at the hall's 5 m
            // height.
            Assert.True(new Vector3(-12.7f, 5f, 2.7f) == sky.localPosition);
            int boards = 0;
            // Only the "Main(Clone)" boards are counted. They fill the 19.4 x 9.4 m inside the
            // walls as 19 by 9.
            foreach (Transform board in sky) if (board.name == "Main(Clone)") boards++;
            Assert.Equal(19 * 9, boards);
            Assert.StartsWith("norm", Look(sky));
            // the floor laid with 1 m tiles (the template's renderer bounds) from the far left corner
            Assert.Equal(1 + 20 * 10 + 10 + 21, skyFloor.childCount);
            // The first tile's centre is 0.5 m in from the corner (-13, 3).
            Assert.True(new Vector3(-12.5f, 0, 2.5f) == skyFloor.GetChild(1).localPosition);

            // back in 2D the door is made four doors in its row: the rebuilt hall has four, and nothing of the hall before
            LibraryUi.Click(cf.draw2DToggle);
            EngineHost.RunFrames(5);
            PlanEditorTests.ClickAt(900, 600);
            InputField count = PlanSwitchTests.Row(ShowValueType.DoorNum).transform.Find("Node/InputField").GetComponent<InputField>();
            Assert.Equal("3", count.text);
            LibraryUi.Click(count);
            UiHost.Type("4\n");
            root = To3D();
            // Objects destroyed with the old hall leave only at the end of a frame, so one more
            // frame is run before the counts.
            EngineHost.RunFrames(1);
            door = root.Find("door").GetChild(0);
            Assert.Equal(4, door.GetComponent<MultiDoorProperty>().doorNum);
            Assert.Equal(4, Leaves(door));
            Assert.Equal(1, root.Find("door").childCount);
            Assert.Equal(5, root.childCount);
        }

        // PLAN-21: walls, a door and a ceiling set to the 欧式 style (藻井 for the ceiling) in the style dialog are built with
        // that style's templates; the other walls keep the norm ones.
        [Fact]
        public void TheEuropeanStyleBuildsWithItsOwnWallDoorAndCeilingParts()
        {
            PlanSwitchTests.Start();
            PlanSwitchTests.DrawHall();
            PlanEditorTests.DrawRoom();
            PlanEditorTests.Palette("SingDoor");
            UiHost.MoveTo(new Vector2(900, 602));
            PlanEditorTests.ClickAt(900, 600);
            // (800, 400) is on the upper wall, (900, 600) is the door and (720, 420) is inside the
            // room, which opens the area row.
            Style(800, 400, "LineNode", "欧式");
            Style(900, 600, "ElementNode", "欧式");
            Style(720, 420, "AreaNode", "藻井");
            Transform root = To3D();
            // the upper wall (z -7 m) alternates the 欧式 templates; the other walls have the norm one
            int europe = 0;
            foreach (Transform piece in root.Find("wall"))
            {
                if (!piece.name.StartsWith("Template")) continue;
                // The upper wall lies at z -7, and z below -6.5 picks it out from the walls at z 3
                // and the side walls.
                bool upper = piece.localPosition.z < -6.5f;
                Assert.StartsWith(upper ? "europe" : "norm", Look(piece));
                if (upper) europe++;
            }
            // 20 m of upper wall in 2 m templates gives 10 pieces.
            Assert.Equal(10, europe);
            Assert.StartsWith("europe", Look(root.Find("door").GetChild(0)));
            Assert.StartsWith("europe", Look(root.Find("skyFloor").GetChild(0)));
        }
    }
}
