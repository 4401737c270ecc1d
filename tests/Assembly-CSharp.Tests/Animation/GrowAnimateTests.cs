using DG.Tweening;
using UnityEngine;
using Xunit;

namespace Tests.Animation
{
    // ANIM-1/ANIM-2: the case grow-in animation (CaseAniManageTime over ManageAnimate's sequence) plays the stage, then the
    // main tables (template and clones), then the guest tables, each thing from its "ani-" group name, then calls back.
    public class GrowAnimateTests
    {
        // A group as WeddingAreaCase.LoadThingFromXml registers it: grow data from its "ani-" name, hidden until it grows.
        internal static ThingObject GrowGroup(string name, WeddingArea area, Vector3 localPos)
        {
            ThingObject group = new GameObject(name).AddComponent<ThingObject>();
            group.InitThing(name, string.Empty, ThingObjectType.Group);
            group.ParentThing = area;
            group.transform.SetParent(area.transform, false);
            group.transform.localPosition = localPos;
            bool isGroup;
            int layer;
            GrowAniType aniType;
            GrowThingType type = GrowThingManager.Instance.GetThingTypeByName(name, out isGroup, out layer, out aniType);
            group.GTType = (int)type;
            group.GTIsGroup = isGroup;
            group.GTLayer = layer;
            group.GTAniType = (int)aniType;
            GrowThingManager.Instance.SetCurrentArea(area.AreaType);
            GrowThingManager.Instance.AddGrowThing(group.gameObject, type, isGroup, layer, aniType, true);
            return group;
        }

        internal static WeddingAreaTableGroup Tables(WeddingAreaType type, Vector3 template)
        {
            WeddingAreaTableGroup tables = new GameObject(type.ToString()).AddComponent<WeddingAreaTableGroup>();
            tables.InitTableGroup(type == WeddingAreaType.MainTable ? "maintable" : "guesttable", "桌", type);
            tables.SetAreaAnchorFromPosition(template, 180f, false);
            return tables;
        }

        [Fact]
        public void StageThenMainTablesThenGuestTablesGrowInAndCallBack()
        {
            TestHost.Init();
            GrowThingManager.Instance.ClearAll();
            GrowThingManager.Instance.EnableGrow = true;
            WeddingArea stage = new GameObject("stagearea").AddComponent<WeddingArea>();
            stage.InitArea("stagearea", "主舞台", WeddingAreaType.Stage);
            ThingObject arch = GrowGroup("ani-base-1-movedown", stage, Vector3.zero);
            WeddingAreaTableGroup main = Tables(WeddingAreaType.MainTable, new Vector3(10, 0, 0));
            GrowGroup("ani-desk-1-movedown", main.WorkingArea, Vector3.zero);
            main.SetAreaAnchorFromPosition(new Vector3(20, 0, 0), 180f, true);   // clone: its copy grows too
            WeddingAreaTableGroup guest = Tables(WeddingAreaType.GuestTable, new Vector3(0, 0, 30));
            GrowGroup("ani-desk-1-moveup", guest.WorkingArea, Vector3.zero);
            Assert.False(arch.gameObject.activeSelf);
            Assert.True(GrowThingManager.Instance.HasGrowThing);
            Assert.Equal(2, GrowThingManager.Instance.GetTableList(true).Count);
            GameObject mainDesk = main.WorkingArea.transform.GetChild(0).gameObject;
            GameObject cloneDesk = GrowThingManager.Instance.GetTableList(true)[1].GetGrowThingList(GrowThingType.Desk)[0].BaseObject;
            GameObject guestDesk = guest.WorkingArea.transform.GetChild(0).gameObject;
            Assert.Equal(20f, cloneDesk.transform.position.x, 3);

            CaseAniManageTime grow = new GameObject("GrowAnimate").AddComponent<CaseAniManageTime>();
            grow.stageEase = Ease.Linear;
            grow.tableEase = Ease.Linear;
            bool done = false;
            grow.InitAnimatTime();
            grow.OnComplate(() => done = true);
            grow.OnAniPlay();
            Assert.True(arch.gameObject.activeSelf);
            Assert.Equal(0.95f, ManageAnimate.Instance.Duration(), 3);   // each table starts 0.1 s after the one before

            EngineHost.RunFrames(12);   // 0.2 s: only the stage has started
            Assert.Equal(3f, arch.transform.position.y, 1);
            Assert.Equal(5f, mainDesk.transform.position.y, 3);
            Assert.Equal(5f, cloneDesk.transform.position.y, 3);
            Assert.Equal(-5f, guestDesk.transform.position.y, 3);
            EngineHost.RunFrames(18);   // 0.5 s: the template table is down, its clone 60 %, the guest table 10 %
            Assert.Equal(0f, mainDesk.transform.position.y, 1);
            Assert.Equal(2f, cloneDesk.transform.position.y, 1);
            Assert.Equal(-4.5f, guestDesk.transform.position.y, 1);
            Assert.Equal(0.5f, ManageAnimate.Instance.Elapsed(), 1);
            Assert.False(done);
            EngineHost.RunFrames(31);
            Assert.Equal(0f, arch.transform.position.y, 3);
            Assert.Equal(0f, cloneDesk.transform.position.y, 3);
            Assert.Equal(0f, guestDesk.transform.position.y, 3);
            Assert.True(done);
            Assert.False(grow.IsPlaying());

            Input.SetKey(KeyCode.K, true);                              // K replays it from the top
            EngineHost.RunFrames(1);
            Input.SetKey(KeyCode.K, false);
            Assert.True(grow.IsPlaying());
            Assert.Single(arch.GetComponents<AnimatSpace.BaseAnimate>());
            Assert.True(arch.transform.position.y > 4.8f);
            EngineHost.RunFrames(60);
            Assert.Equal(0f, guestDesk.transform.position.y, 3);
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
            Assert.Equal(GrowThingType.SmallProp, manager.GetThingTypeByName("ani-SmallProp-3-zoomy-g", out isGroup, out layer, out aniType));
            Assert.True(isGroup);
            Assert.Equal(3, layer);
            Assert.Equal(GrowAniType.ZoomY, aniType);
            Assert.Equal(GrowThingType.None, manager.GetThingTypeByName("ani-chair-x", out isGroup, out layer, out aniType));
            Assert.False(isGroup);
            Assert.Equal(0, layer);
            Assert.Equal(GrowAniType.None, aniType);

            Assert.Null(manager.GetThingArea(WeddingAreaType.Stage));
            Assert.False(manager.HasGrowThing);
            GameObject flowers = new GameObject("ani-prop-1-zoom-g");
            new GameObject("rose").transform.SetParent(flowers.transform);
            new GameObject("lily").transform.SetParent(flowers.transform);
            manager.SetCurrentArea(WeddingAreaType.Stage);
            manager.AddGrowThing(flowers, GrowThingType.Prop, true, 1, GrowAniType.Zoom, false);
            GrowThingArea stage = manager.GetThingArea(WeddingAreaType.Stage);
            Assert.Equal(2, stage.GetGrowThingList(GrowThingType.Prop)[0].ObjectList.Count);   // a group grows child by child
            Assert.Empty(stage.GetGrowThingList(GrowThingType.Base));                           // never null
            Assert.True(flowers.activeSelf);
            Assert.Empty(manager.GetTableList(true));

            Object.Destroy(flowers);
            EngineHost.RunFrames(1);
            Assert.Empty(stage.GetGrowThingList(GrowThingType.Prop));   // a deleted thing no longer grows
            Assert.False(manager.HasGrowThing);
        }
    }
}
