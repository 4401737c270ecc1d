using FenvoVan;
using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Plan
{
    // PLAN-21, DEC-1 to DEC-5: the 3D hall that the editor's Hall3D (WsHall3D) builds from the plan, with the style
    // templates that the player's set-up holds (a new plan's norm bundle is not downloaded: Hall3D takes them from
    // Resources). The plan is drawn in its model; the To3D toggle that makes the hall is issue 15's item 1.
    public class Hall3DTests : IClassFixture<ServerFixture>
    {
        public Hall3DTests(ServerFixture server)
        {
            server.Begin();
        }

        // The editor as the player starts it, and a plan of a 10 x 6 m room with a door in its near wall and a pillar.
        static Hall3D Plan()
        {
            EngineHost.RegisterScene("main", EditorScene.SetUp);
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            CloseRegionManager plan = CloseRegionManager.Instance;
            plan.ClearAll();
            plan.StartLine(0, 0, 10000, 0);
            plan.StartLine(10000, 0, 10000, 6000);
            plan.StartLine(10000, 6000, 0, 6000);
            plan.StartLine(0, 6000, 0, 0);
            plan.AddThingAnchor(CRThingType.DoorOpening, 5000, 0, 0, Vector2.one, 1500, false, false);
            plan.AddThingAnchor(CRThingType.Pillar, 3000, 3000, 0, Vector2.one, 500, false, false);
            return Object.FindObjectOfType<Hall3D>();
        }

        static float FillHeight(Transform part)
        {
            return part.Find("Middle/Run/Fill").localScale.y;
        }

        [Fact]
        public void BuildsWallsWithADoorGapTheDoorThePillarTheCeilingAndTheFloor()
        {
            Hall3D hall = Plan();
            hall.MakeHall3D();
            Transform root = hall.transform.Find("hall");

            // the 10 m walls hold 2 m templates; on the door's wall none stands in the 1.5 m gap around x = 5 m
            int pieces = 0;
            foreach (Transform piece in root.Find("wall"))
            {
                Vector3 p = piece.localPosition;
                if (piece.name.StartsWith("Template1") && p.z < 0.5f)
                {
                    pieces++;
                    Assert.True(p.x + 1f <= 4.25f || p.x - 1f >= 5.75f, p.ToString());
                    Assert.Equal(5f, piece.Find("Top").localPosition.y);
                    Assert.Equal(5f, FillHeight(piece));
                }
            }
            Assert.Equal(4, pieces);
            // the single door in the gap: frame and leaf to the door's height, the wall above it to the hall's height
            Transform door = root.Find("door").GetChild(0);
            Assert.True(new Vector3(5, 0, 0) == door.localPosition);
            Assert.False(door.Find("DualDoor").gameObject.activeSelf);
            Transform single = door.Find("SingleDoor");
            float doorHeight = single.Find("Lintel").localPosition.y;
            Assert.True(doorHeight > 0 && doorHeight < 5f);
            Assert.Equal(doorHeight, FillHeight(single.Find("Leaf")));
            Assert.Equal(doorHeight, FillHeight(single.Find("Frame")));
            Assert.Equal(5f - doorHeight, FillHeight(single.Find("Lintel")), 4);
            // the pillar at its place, 0.5 m across and as high as the hall
            Transform pillar = root.Find("pillar").GetChild(0);
            Assert.True(new Vector3(3, 0, 3) == pillar.localPosition);
            Assert.Equal(0.5f, pillar.localScale.x);
            Assert.Equal(5f, FillHeight(pillar));
            // the ceiling over the room, inside the walls: 9 x 5 boards of 1 m
            Transform skyFloor = root.Find("skyFloor");
            Transform sky = skyFloor.GetChild(0);
            Assert.True(new Vector3(0.3f, 5f, 5.7f) == sky.localPosition);
            int boards = 0;
            foreach (Transform board in sky) if (board.name == "Main(Clone)") boards++;
            Assert.Equal(45, boards);
            // the floor laid with 1 m tiles (the template's renderer bounds) from the far left corner
            Assert.Equal(1 + 10 * 6 + 6 + 11, skyFloor.childCount);
            Assert.True(new Vector3(0.5f, 0, 5.5f) == skyFloor.GetChild(1).localPosition);

            // rebuilding clears the previous hall
            hall.MakeHall3D();
            EngineHost.RunFrames(1);
            Assert.Equal(5, hall.transform.Find("hall").childCount);
        }
    }
}
