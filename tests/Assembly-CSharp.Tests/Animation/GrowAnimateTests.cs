using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Animation
{
    // ANIM-1/ANIM-2: the case grow-in animation of the DIY viewer (diyGrowAnimate; CaseAniManageTime over ManageAnimate's
    // sequence) plays the stage, then the main tables (template and clones), then the guest tables, each thing from its
    // "ani-" group name, then calls back.
    public class GrowAnimateTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        public GrowAnimateTests(ServerFixture server) { m_Server = server; }

        // A grow-in group (its things, if any, in its ThingList).
        internal static string Group(string name, string things = "")
        {
            // Group at the origin with unit scale and layer 0. Things go inside its ThingList, so
            // groups can nest.
            return "<Group name=\"" + name + "\"><Location x=\"0\" y=\"0\" z=\"0\" /><Rotation x=\"0\" y=\"0\" z=\"0\" /><Scale x=\"1\" y=\"1\" z=\"1\" /><Property layer=\"0\" /><ThingList>" + things + "</ThingList></Group>";
        }

        // The DIY viewer as the player starts it with the grow-in on (diyGrowAnimate), on a store case in hall 11 whose areas
        // are given, until the walk-through starts the grow-in and holds the player until it calls back.
        internal static void Viewer(ServerFixture server, string areas)
        {
            server.Begin();
            HtcInput.DisablePlayerMove = false;   // a fresh start: the static outlives a case scene's tour before
            // The case file is written into the store before the case record whose asset_file
            // points at it.
            System.IO.File.WriteAllText(System.IO.Path.Combine(server.Store, "files", "case_3.xml"), "<WeddingCase><Version>133</Version><WeddingHall><Hall id=\"11\" type=\"0\" /><Scene /></WeddingHall>" +
                "<WeddingAreas ThingCount=\"3\">" + areas + "</WeddingAreas></WeddingCase>");
            // Case 3 names hall 11 of type 0, as the file does.
            server.Put("cases", 3, "{\"id\":3,\"name\":\"生长\",\"asset_file\":\"files/case_3.xml\",\"hall_type\":0,\"hall_id\":11,\"material_ids\":[]}");
            global::Player.RegisterScenes();
            // The loader takes the case id and the grow-in switch ("1") from PlayerPrefs.
            PlayerPrefs.SetString("diycaseid", "3");
            PlayerPrefs.SetString("diyGrowAnimate", "1");
            SceneManager.LoadScene("diy-loader");
            // The walk-through sets DisablePlayerMove when the grow-in starts. The wait gives up
            // after 3000 frames.
            Assert.True(EngineHost.RunUntil(() => HtcInput.DisablePlayerMove, 3000));
        }

        [Fact]
        public void StageThenMainTablesThenGuestTablesGrowInAndCallBack()
        {
            // the stage, a main table (template and a clone) and a guest table
            Viewer(m_Server, "<stagearea>" + Group("ani-base-1-movedown") + "</stagearea><maintable>" + Group("ani-desk-1-movedown") + "</maintable>" +
                "<guesttable>" + Group("ani-desk-1-moveup") + "</guesttable><anchors><maintable><Anchor position=\"10,0,0\" rotation=\"0,0,0\" scale=\"1,1,1\" />" +
                "<Anchor position=\"20,0,0\" rotation=\"0,0,0\" scale=\"1,1,1\" /></maintable><guesttable><Anchor position=\"0,0,30\" rotation=\"0,0,0\" scale=\"1,1,1\" /></guesttable></anchors>");
            Transform arch = GameObject.Find("ani-base-1-movedown").transform, guestDesk = GameObject.Find("ani-desk-1-moveup").transform;
            // Two maintable anchors give two main tables: [0] is the template and [1] its clone.
            Transform mainDesk = GrowThingManager.Instance.GetTableList(true)[0].GetGrowThingList(GrowThingType.Desk)[0].BaseObject.transform;
            Transform cloneDesk = GrowThingManager.Instance.GetTableList(true)[1].GetGrowThingList(GrowThingType.Desk)[0].BaseObject.transform;
            // The clone stands on its anchor at x 20.
            Assert.Equal(20f, cloneDesk.position.x, 3);

            EngineHost.RunFrames(6);    // 0.1 s: only the stage has started
            Assert.InRange(arch.position.y, 1f, 4f);
            // The movedown desks wait 5 above their place and the moveup desk 5 below until their
            // turn.
            Assert.Equal(5f, mainDesk.position.y, 3);
            Assert.Equal(5f, cloneDesk.position.y, 3);
            Assert.Equal(-5f, guestDesk.position.y, 3);
            EngineHost.RunFrames(12);   // 0.3 s: the template table is down, its clone on its way, the guest table rising
            Assert.Equal(0f, mainDesk.position.y, 1);
            Assert.InRange(cloneDesk.position.y, 0.1f, 3f);
            Assert.InRange(guestDesk.position.y, -4.9f, -3f);
            // At most 60 frames, one second, for the rest of the sequence to finish.
            Assert.True(EngineHost.RunUntil(() => !HtcInput.DisablePlayerMove, 60));
            Assert.Equal(0f, arch.position.y, 3);
            Assert.Equal(0f, cloneDesk.position.y, 3);
            Assert.Equal(0f, guestDesk.position.y, 3);

            Input.SetKey(KeyCode.K, true);                              // K replays it from the top
            EngineHost.RunFrames(1);
            Input.SetKey(KeyCode.K, false);
            // Replaying puts no second animate component on the same thing.
            Assert.Single(arch.GetComponents<AnimatSpace.BaseAnimate>());
            // The base is back up near its start, above 4.
            Assert.True(arch.position.y > 4f);
            EngineHost.RunFrames(60);
            Assert.Equal(0f, guestDesk.position.y, 3);
        }

        [Fact]
        public void GrowNamesListsAndRegistry()
        {
            TestHost.Init();
            GrowThingManager manager = GrowThingManager.Instance;
            manager.ClearAll();
            bool isGroup;
            int layer;
            GrowAniType aniType;
            // The name reads "ani-<type>-<layer>-<ani>", with "-g" marking a group. The type
            // matches regardless of case, as "desk", "prop" and "SmallProp" all show.
            Assert.Equal(GrowThingType.SmallProp, manager.GetThingTypeByName("ani-SmallProp-3-zoomy-g", out isGroup, out layer, out aniType));
            Assert.True(isGroup);
            Assert.Equal(3, layer);
            Assert.Equal(GrowAniType.ZoomY, aniType);
            // An unknown type resets every out value, including isGroup, which the previous call
            // left true.
            Assert.Equal(GrowThingType.None, manager.GetThingTypeByName("ani-chair-x", out isGroup, out layer, out aniType));
            Assert.False(isGroup);
            Assert.Equal(0, layer);
            Assert.Equal(GrowAniType.None, aniType);

            // No area exists until a thing has been added to it.
            Assert.Null(manager.GetThingArea(WeddingAreaType.Stage));
            Assert.False(manager.HasGrowThing);
            GameObject flowers = new GameObject("ani-prop-1-zoom-g");
            new GameObject("rose").transform.SetParent(flowers.transform);
            new GameObject("lily").transform.SetParent(flowers.transform);
            // AddGrowThing files into the current area, so the area is set first.
            manager.SetCurrentArea(WeddingAreaType.Stage);
            manager.AddGrowThing(flowers, GrowThingType.Prop, true, 1, GrowAniType.Zoom, false);
            GrowThingArea stage = manager.GetThingArea(WeddingAreaType.Stage);
            Assert.Equal(2, stage.GetGrowThingList(GrowThingType.Prop)[0].ObjectList.Count);   // a group grows child by child
            Assert.Empty(stage.GetGrowThingList(GrowThingType.Base));                           // never null
            // Adding a thing does not hide it.
            Assert.True(flowers.activeSelf);
            // A stage thing adds no table.
            Assert.Empty(manager.GetTableList(true));

            Object.Destroy(flowers);
            // Object.Destroy takes effect at the end of the frame, so one frame has to run.
            EngineHost.RunFrames(1);
            Assert.Empty(stage.GetGrowThingList(GrowThingType.Prop));   // a deleted thing no longer grows
            Assert.False(manager.HasGrowThing);
        }
    }
}
