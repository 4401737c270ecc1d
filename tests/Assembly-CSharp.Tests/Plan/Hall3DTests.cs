using System;
using FenvoVan;
using Tests.Online;
using UnityEngine;
using Xunit;

namespace Tests.Plan
{
    // PLAN-21, CASE-2: the 3D hall that Hall3D builds from the plan, with the shipped style table's templates.
    public class Hall3DTests : IClassFixture<ServerFixture>
    {
        public Hall3DTests(ServerFixture server)
        {
            server.Begin();
            Co.Run(UtilityStruct.Instance.LoadStyleData());
            CloseRegionManager.Instance.ClearAll();
            CRUndoManager.Instance.Reset();
            Prefabs();
        }

        // The style table's wall, pillar, ceiling, door and floor templates, with the parts Hall3D reads.
        public static void Prefabs()
        {
            foreach (string part in new[] { "Template1", "Template2", "Pillar1", "Pillar2", "Fill" }) Layout("norm/Wall/" + part, 2f);
            Layout("norm/Pillar/Pillar", 0.5f);
            Prefab("norm/SkyBoard/Sky").AddComponent<MultiSkyProperty>();
            GameObject door = Prefab("norm/Door/Door");
            MultiDoorProperty multi = door.AddComponent<MultiDoorProperty>();
            multi.singleDoor = Child("Single", door.transform).AddComponent<DoorProperty>();
            multi.twoDoor = Child("Two", door.transform).AddComponent<DoorProperty>();
            // the doors' leaves (hidden where a door opens away from the hall)
            foreach (DoorProperty leaf in new[] { multi.singleDoor, multi.twoDoor })
            {
                leaf.openDoorObj = Child("Open", leaf.transform);
                leaf.openDoorObj_1 = Child("Open1", leaf.transform);
            }
            Prefab("norm/Floor/Floor").AddComponent<MeshRenderer>();
        }

        static GameObject Prefab(string path)
        {
            GameObject go = EngineHost.CreatePrefab(path);
            EngineHost.RegisterResource("HouseStyle/" + path, go);
            return go;
        }
        static GameObject Child(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }
        // A wall part: a LayoutDecProperty run of the given width with Top, Middle and Bottom pieces.
        static void Layout(string path, float width)
        {
            GameObject go = Prefab(path);
            go.AddComponent<LayoutDecProperty>().Width = width;
            foreach (string name in new[] { "Top", "Middle", "Bottom" }) Child(name, go.transform).AddComponent<MeshRenderer>();
        }

        [Fact]
        public void BuildsWallsWithADoorGapTheDoorAndTheCeiling()
        {
            CloseRegionManager plan = CloseRegionManager.Instance;
            plan.StartLine(0, 0, 10000, 0);
            plan.StartLine(10000, 0, 10000, 6000);
            plan.StartLine(10000, 6000, 0, 6000);
            plan.StartLine(0, 6000, 0, 0);
            plan.AddThingAnchor(CRThingType.DoorOpening, 5000, 0, 0, Vector2.one, 1500, false, false);
            Hall3D hall = new GameObject("WsHall3D").AddComponent<Hall3D>();
            EngineHost.RunFrames(1);
            hall.MakeHall3D();
            Transform root = hall.transform.Find("hall");

            // the 10 m walls hold 2 m templates; on the door's wall none stands in the 1.5 m gap around x = 5 m
            int pieces = 0;
            foreach (Transform piece in root.Find("wall"))
            {
                Vector3 p = piece.localPosition;
                if (piece.name.StartsWith("norm/Wall/Template1") && p.z < 0.5f)
                {
                    pieces++;
                    Assert.True(p.x + 1f <= 4.25f || p.x - 1f >= 5.75f, p.ToString());
                }
            }
            Assert.Equal(4, pieces);
            Assert.True(new Vector3(5, 0, 0) == root.Find("door").GetChild(0).localPosition);
            // the ceiling over the room's rectangle, inside the walls, and the hall centred on the origin
            Assert.True(new Vector3(0.3f, 5f, 5.7f) == root.Find("skyFloor").GetChild(0).localPosition);
            // the floor laid with 1 m tiles (the template's renderer bounds) from the far left corner
            Transform skyFloor = root.Find("skyFloor");
            Assert.Equal(1 + 10 * 6 + 6 + 11, skyFloor.childCount);
            Assert.True(new Vector3(0.5f, 0, 5.5f) == skyFloor.GetChild(1).localPosition);
            Assert.True(new Vector3(-5, 0, -3) == hall.hallRootPosition);
            Assert.True(new Vector3(5, 2.5f, 3) == Hall3D.bounds_3D.center);

            // rebuilding clears the previous hall
            hall.MakeHall3D();
            EngineHost.RunFrames(1);
            Assert.Equal(5, hall.transform.Find("hall").childCount);
        }
    }
}
