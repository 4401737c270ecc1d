/*
 * Drives the door prefabs through their layout calls and checks the transforms that result. Each
 * test builds a fresh door set with DoorSet, which loads the main scene and instantiates the
 * prefab. It then sets heights, opening types or a leaf count, calls SetDoorData on one door or
 * CreateMultiDoorData on the set, and reads back fill scales, positions and angles through
 * FillHeight and ActiveDoors. Tests that expect a logged error hook Application.logMessageReceived
 * and unhook it in finally, so the handler does not outlive the test.
 */
using System.Collections.Generic;
using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Decor
{
    // DEC-4: a single or double door sized to the wall and its door height, leaves mirrored and opened;
    // DEC-5: a door set of doorNum leaves made of single and double doors, centred.
    public class DoorTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test while sharing the fixture across
        /// the class, so Begin runs before each test.
        /// </summary>
        public DoorTests(ServerFixture server)
        {
            server.Begin();
        }

        // The door set that Hall3D places (HouseStyle/norm/Door/Door, as the editor's set-up holds it): a single and a
        // double door, each with frame, lintel and leaves whose Middle run is one fill stretched to their Height.
        private static MultiDoorProperty DoorSet()
        {
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            // LoadScene finishes on the next frame, so one frame is run before the prefab is
            // instantiated into the loaded scene.
            EngineHost.RunFrames(1);
            return Object.Instantiate(Resources.Load<GameObject>("HouseStyle/norm/Door/Door")).GetComponent<MultiDoorProperty>();
        }

        /// <summary>
        /// The layout stretches a part's Middle/Run/Fill along y to that part's height, so its
        /// local y scale reads as the height in metres. If a part lacks that path, Find returns
        /// null and this throws.
        /// </summary>
        private static float FillHeight(GameObject part)
        {
            return part.transform.Find("Middle/Run/Fill").localScale.y;
        }

        /// <summary>
        /// Only direct children whose own active flag is set and whose name starts with the prefix
        /// count. Template and clones both match, since a clone's name starts with its template's.
        /// The list is in sibling order, which the set test reads as left to right.
        /// </summary>
        private static List<Transform> ActiveDoors(MultiDoorProperty multi, string name)
        {
            List<Transform> list = new List<Transform>();
            foreach (Transform child in multi.transform)
            {
                if (child.gameObject.activeSelf && child.name.StartsWith(name))
                {
                    list.Add(child);
                }
            }
            return list;
        }

        [Fact]
        public void SingleDoorFitsWallAndOpensItsLeafMirrorOrNot()
        {
            DoorProperty door = DoorSet().singleDoor;
            door.Height = 3f;
            door.doorHeight = 2.2f;
            door.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;

            // With Height 3 and doorHeight 2.2, the frame and leaf fills take 2.2 and the lintel
            // fill takes the rest, 3 − 2.2 = 0.8, with the lintel sitting on the opening at y 2.2.
            // Minus90 reads back as 270 because localEulerAngles wraps into 0–360.
            door.SetDoorData();
            Assert.Equal(2.2f, FillHeight(door.doorFrameObj), 4);
            Assert.Equal(2.2f, FillHeight(door.openDoorObj), 4);
            Assert.Equal(0.8f, FillHeight(door.topObj), 4);
            Assert.Equal(2.2f, door.topObj.transform.localPosition.y, 4);
            Assert.Equal(270f, door.openDoorObj.transform.localEulerAngles.y, 2);

            // 镜像：门板翻到另一侧，开门方向随之反转（每次调用结果相同）
            door.isMirror = true;
            // Mirroring flips the leaf with an x scale of −1 and turns the Minus90 swing to 90.
            door.SetDoorData();
            Assert.Equal(-1f, door.openDoorObj.transform.localScale.x);
            Assert.Equal(90f, door.openDoorObj.transform.localEulerAngles.y, 2);
            door.SetDoorData();
            Assert.Equal(90f, door.openDoorObj.transform.localEulerAngles.y, 2);

            door.isMirror = false;
            door.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
            // Plus90 without the mirror also reads 90, and the x scale returns to 1, so clearing
            // isMirror undoes the flip.
            door.SetDoorData();
            Assert.Equal(1f, door.openDoorObj.transform.localScale.x);
            Assert.Equal(90f, door.openDoorObj.transform.localEulerAngles.y, 2);
        }

        [Fact]
        public void DoubleDoorOpensEachLeafItsOwnWay()
        {
            DoorProperty door = DoorSet().twoDoor;
            door.Height = 3f;
            door.doorHeight = 2.4f;
            door.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
            door.openDoorType_1 = DoorProperty.OpenDoorType.Door_Plus90;

            // The lintel takes 3 − 2.4 = 0.6. The first leaf follows openDoorType (270) and the
            // second follows openDoorType_1 (90), each on its own.
            door.SetDoorData();
            Assert.Equal(2.4f, FillHeight(door.openDoorObj_1), 4);
            Assert.Equal(0.6f, FillHeight(door.topObj), 4);
            Assert.Equal(270f, door.openDoorObj.transform.localEulerAngles.y, 2);
            Assert.Equal(90f, door.openDoorObj_1.transform.localEulerAngles.y, 2);
        }

        [Fact]
        public void DoorWithoutLintelIsReportedAndLeftAlone()
        {
            List<LogType> logs = new List<LogType>();
            Application.LogCallback onLog = (text, stack, type) => logs.Add(type);
            Application.logMessageReceived += onLog;
            try
            {
                DoorProperty door = DoorSet().singleDoor;
                door.topObj = null;
                door.Height = 3f;
                door.doorHeight = 2.2f;
                // Without a lintel the call is expected to log an error, and the frame fill stays
                // at scale 1 rather than taking the 2.2 door height.
                door.SetDoorData();
                Assert.Equal(1f, FillHeight(door.doorFrameObj));
                Assert.Contains(LogType.Error, logs);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }

        [Fact]
        public void DoorSetLaysSingleAndDoubleDoorsSideBySideCentred()
        {
            MultiDoorProperty multi = DoorSet();   // a 1 m single and a 2 m double door
            multi.Height = 3f;
            multi.doorHeight = 2.2f;
            multi.doorHeight_1 = 2.4f;
            multi.doorType = MultiDoorProperty.DoorType.MultiDoor;

            // 5 扇：双-单-双
            multi.doorNum = 5;
            // At one metre per leaf, five leaves take 2 + 1 + 2 = 5 m centred on 0. The doubles
            // sit at −2.5 + 1 = −1.5 and at 1.5, and the single sits at 0. Each clone's leaf fill
            // follows its own kind's height: 2.4 for doubles and 2.2 for singles.
            multi.CreateMultiDoorData();
            List<Transform> singles = ActiveDoors(multi, "SingleDoor");
            List<Transform> doubles = ActiveDoors(multi, "DualDoor");
            Assert.Single(singles);
            Assert.Equal(0f, singles[0].localPosition.x, 4);
            Assert.Equal(2, doubles.Count);
            Assert.Equal(-1.5f, doubles[0].localPosition.x, 4);
            Assert.Equal(1.5f, doubles[1].localPosition.x, 4);
            Assert.Equal(2.4f, FillHeight(doubles[1].Find("Leaf1").gameObject), 4);
            Assert.Equal(2.2f, FillHeight(singles[0].Find("Leaf").gameObject), 4);

            // 7 扇：单-双-单-双-单，旧克隆被清除
            multi.doorNum = 7;
            // Seven leaves span 1 + 2 + 1 + 2 + 1 = 7 m starting at −3.5. That puts the singles at
            // −3, 0 and 3 and the doubles at −1.5 and 1.5.
            multi.CreateMultiDoorData();
            singles = ActiveDoors(multi, "SingleDoor");
            doubles = ActiveDoors(multi, "DualDoor");
            Assert.Equal(3, singles.Count);
            Assert.Equal(2, doubles.Count);
            Assert.Equal(-3f, singles[0].localPosition.x, 4);
            Assert.Equal(3f, singles[2].localPosition.x, 4);
            Assert.Equal(-1.5f, doubles[0].localPosition.x, 4);

            multi.doorNum = 3;
            // Three leaves, a single then a double, span 3 m starting at −1.5. The single lands at
            // −1 and the double at −1.5 + 1 + 1 = 0.5.
            multi.CreateMultiDoorData();
            Assert.Equal(-1f, ActiveDoors(multi, "SingleDoor")[0].localPosition.x, 4);
            Assert.Equal(0.5f, ActiveDoors(multi, "DualDoor")[0].localPosition.x, 4);

            multi.doorNum = 4;
            // An even count uses doubles only, so four leaves become two doubles at −1 and 1.
            multi.CreateMultiDoorData();
            Assert.Empty(ActiveDoors(multi, "SingleDoor"));
            doubles = ActiveDoors(multi, "DualDoor");
            Assert.Equal(2, doubles.Count);
            Assert.Equal(-1f, doubles[0].localPosition.x, 4);
            Assert.Equal(1f, doubles[1].localPosition.x, 4);
        }

        [Fact]
        public void DoorSetOfOneKindShowsOnlyThatDoorAndNeedsALeaf()
        {
            List<LogType> logs = new List<LogType>();
            Application.LogCallback onLog = (text, stack, type) => logs.Add(type);
            Application.logMessageReceived += onLog;
            try
            {
                MultiDoorProperty multi = DoorSet();
                multi.Height = 3f;
                multi.doorHeight_1 = 2.4f;
                multi.doorType = MultiDoorProperty.DoorType.DualDoor;
                // DualDoor mode shows only the double template and lays it out to doorHeight_1.
                multi.CreateMultiDoorData();
                Assert.False(multi.singleDoor.gameObject.activeSelf);
                Assert.True(multi.twoDoor.gameObject.activeSelf);
                Assert.Equal(2.4f, FillHeight(multi.twoDoor.openDoorObj), 4);

                multi.doorType = MultiDoorProperty.DoorType.MultiDoor;
                multi.doorNum = 1;
                // A count of one in MultiDoor mode shows the single template alone.
                multi.CreateMultiDoorData();
                Assert.True(multi.singleDoor.gameObject.activeSelf);
                Assert.False(multi.twoDoor.gameObject.activeSelf);

                multi.doorNum = 0;
                // A count of zero is expected to log an error.
                multi.CreateMultiDoorData();
                Assert.Contains(LogType.Error, logs);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }
    }
}
