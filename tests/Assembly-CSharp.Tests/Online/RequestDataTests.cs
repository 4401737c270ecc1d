/*
 * Adds records to the fixture's store, with Put or by writing a file, runs RequestData and
 * ThingCategoryManager coroutines through Co.Run, and checks the lists, page counts and fields
 * they fill. The tests count on the seed store too. Case 1, hall 11, things 1 to 3 with group 3,
 * layout 1 and the seed categories appear next to the added records, so page counts include them.
 * Sorted and Names turn results into arrays so Assert.Equal can compare them in a fixed order.
 */
using System.IO;
using Xunit;

namespace Tests.Online
{
    // UTIL-1 and THING-1: lists, details and categories as RequestData and ThingCategoryManager read them from the server stand-in.
    public class RequestDataTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;

        public RequestDataTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
        }

        /// <summary>
        /// A simple thing record whose original_id is 2, so its asset bundle comes from original
        /// thing 2 while its own asset_file is read as the XML file.
        /// </summary>
        static string Thing(int id, int category)
        {
            return "{\"id\":" + id + ",\"type\":1,\"name\":\"椅子" + id + "\",\"cover\":\"files/cover.png\",\"asset_file\":\"files/thing_2.xml\",\"category_id\":" + category + ",\"original_id\":2,\"owner\":\"demo\"}";
        }

        [Fact]
        public void ListsThingsFiftyToAPage()
        {
            // 50 added things plus the seed one in category 4 make 51: page 1 holds 50 with id 149
            // first, and page 2 holds the single one left.
            for (int id = 100; id < 150; id++) m_Server.Put("things", id, Thing(id, 4));
            RequestData rd = new RequestData();

            Co.Run(rd.RequestThing(4, 1));
            Assert.Equal(2, rd.GetThingPages());
            Assert.Equal(50, rd.GetThingList().Count);
            Assert.Equal("149", rd.GetThingList()[0].id);
            Co.Run(rd.RequestThing(4, 2));
            RDThingItem chair = Assert.Single(rd.GetThingList());
            Assert.Equal(RDThingType.ThingSimple, chair.type);
            Assert.Equal("2", chair.raw_id);
            Assert.EndsWith("/files/raw_chair.unity3d", chair.asset_file);
            Assert.EndsWith("/files/thing_2.xml", chair.xml_file);

            Co.Run(rd.RequestRawThing(2));
            RDThingItem raw = Assert.Single(rd.GetThingList());
            Assert.Equal(RDThingType.ThingRaw, raw.type);
            Assert.Equal("水晶吊灯", raw.raw_name);
            Assert.EndsWith("/files/raw_chandelier.unity3d", raw.asset_file);
        }

        [Fact]
        public void ListsHallsLayoutsAndCasesTwentyToAPage()
        {
            // 20 added halls plus seed hall 11 make 21, so 20 to a page gives 2 pages with one
            // hall on the second; asset_lmd is read into asset_file_lm.
            for (int id = 12; id < 32; id++)
                m_Server.Put("halls", id, "{\"id\":" + id + ",\"name\":\"厅" + id + "\",\"cover\":\"files/cover.png\",\"asset_file\":\"files/h" + id + ".unity3d\",\"asset_lmd\":\"files/l" + id + ".unity3d\"}");
            // These 20 cases in category 2 fill exactly one page. Category 0 lists every category,
            // 20 plus the seed case, so its page 2 holds only the seed case.
            for (int id = 2; id < 22; id++)
                m_Server.Put("cases", id, "{\"id\":" + id + ",\"name\":\"方案" + id + "\",\"category_id\":2,\"asset_file\":\"files/case_1.xml\",\"hall_id\":11,\"material_ids\":[1]}");
            RequestData rd = new RequestData();

            Co.Run(rd.RequestHall(2));
            Assert.Equal(2, rd.GetHallPages());
            RDHallItem last = Assert.Single(rd.GetHallList());
            Assert.Equal("31", last.id);
            Assert.EndsWith("/files/l31.unity3d", last.asset_file_lm);

            Co.Run(rd.RequestHallLayout(1));
            RDHallItem layout = Assert.Single(rd.GetHallList());
            Assert.True(layout.is_layout);
            Assert.Equal("一号厅", layout.name);
            Assert.Equal("示例酒店", layout.hotel_name);
            Assert.EndsWith("/files/house_1.xml", layout.asset_file);

            Co.Run(rd.RequestCase(2, 1));
            Assert.Equal(20, rd.GetCaseList().Count);
            Assert.Equal(1, rd.GetCasePages());
            Co.Run(rd.RequestCase(0, 2));
            Assert.Equal(2, rd.GetCasePages());
            RDCaseItem first = Assert.Single(rd.GetCaseList());
            Assert.Equal("白色浪漫", first.name);
            Assert.EndsWith("/files/case_1.xml", first.xml_file);
        }

        // The case's hall and its things (the group and every simple thing, the group's own included); a layout's things and styles.
        [Fact]
        public void FetchesCaseInfoAndHallLayoutInfo()
        {
            RDCaseItem item = new RDCaseItem(false);
            item.id = "1";
            Co.Run(new RequestData().RequestCaseInfo(item));

            Assert.Equal("白色浪漫", item.name);
            Assert.False(item.hallItem.is_layout);
            Assert.Equal("11", item.hallItem.id);
            Assert.EndsWith("/files/FjNXgf2LoZuuTOQSAQCAs_cZ-NZz.unity3d", item.hallItem.asset_file_lm);
            // Group 3's children 1 and 2 are listed next to the group, so the keys are 1, 2 and 3.
            Assert.Equal(new[] { "1", "2", "3" }, Sorted(item.thingList.Keys));
            Assert.Equal(RDThingType.ThingGroup, item.thingList["3"].type);
            Assert.Equal("宴会椅", item.thingList["2"].raw_name);

            // This layout record lists only group 3, yet its things come back as 1, 2 and 3, with
            // the group's children included.
            m_Server.Put("housetypes", 1, "{\"id\":1,\"hall\":\"一号厅\",\"hotel\":\"示例酒店\",\"asset_file\":\"files/house_1.xml\",\"styles\":\"欧式,中式\",\"material_ids\":[3],\"owner\":\"demo\"}");
            RDHallItem hall = new RDHallItem(true);
            hall.id = "1";
            Co.Run(new RequestData().RequestHallLayoutInfo(hall));
            Assert.Equal("欧式,中式", hall.house_styles);
            Assert.Equal(new[] { "1", "2", "3" }, Sorted(hall.thingList.Keys));
        }

        // Categories: the trees of original things, things and cases; "测试" categories only for editors; a copy of each answer is kept.
        [Fact]
        public void FetchesCategoryTreesAndHidesTestCategoriesFromNonEditors()
        {
            // A top-level thing category named with 测试, which only editors may see.
            m_Server.Put("categories/thing", 9, "{\"id\":9,\"name\":\"测试分类\",\"parent_id\":0,\"sort\":9}");
            Co.Run(ThingCategoryManager.RequestAllCategory(true));

            Assert.Equal(new[] { "灯具", "家具", "舞台灯" }, Names(ThingCategoryManager.GetRawCategoryList()));
            Assert.Equal(new[] { "灯光", "桌椅", "舞台灯", "测试分类" }, Names(ThingCategoryManager.GetCategoryList()));
            Assert.Equal(new[] { "西式", "中式" }, Names(ThingCategoryManager.GetCaseCategoryList()));
            // WholeName joins the parent's and the child's names with a space.
            Assert.Equal("桌椅 椅子", ThingCategoryManager.GetCategoryItem(4).WholeName);
            Assert.Equal(3, ThingCategoryManager.GetRawCategoryItem(4).Parent.Id);
            Assert.Contains("测试分类", File.ReadAllText(UnityEngine.Application.persistentDataPath + "/category_Thing.json"));

            // the store's planner may not edit things
            Assert.True(Player.SignIn("editor", "planner", "planner"));
            // Only the thing tree is fetched again, now for the planner, and the 测试 category is
            // gone.
            Co.Run(ThingCategoryManager.RequestCategory(ThingCategoryType.Thing, true));
            Assert.Equal(new[] { "灯光", "桌椅", "舞台灯" }, Names(ThingCategoryManager.GetCategoryList()));
        }

        // Error paths: a record missing a key is skipped and the others kept; with the host not mapped nothing is reached and
        // the requests fail (an empty list; "网络错误" for an upload).
        [Fact]
        public void SkipsRecordsMissingAKeyAndFailsWhenTheHostIsNotMapped()
        {
            // Hall 2 lacks asset_lmd. The list URL points at this file only inside the try, and
            // finally restores it so later requests use the usual list.
            File.WriteAllText(m_Server.Store + "/files/halls.json", "{\"iRet\":1,\"info\":\"\",\"data\":{\"total\":2,\"list\":["
                + "{\"id\":1,\"name\":\"a\",\"cover\":\"\",\"asset_file\":\"h.unity3d\",\"asset_lmd\":\"l.unity3d\"},{\"id\":2,\"name\":\"b\",\"cover\":\"\",\"asset_file\":\"h.unity3d\"}]}}");
            RequestData rd = new RequestData();
            string hallUrl = MyGlobal.API_HallListUrl;
            MyGlobal.API_HallListUrl = "https://diy.meldelix.example/files/halls.json";
            try { Co.Run(rd.RequestHall(1)); }
            finally { MyGlobal.API_HallListUrl = hallUrl; }
            Assert.Equal("1", Assert.Single(rd.GetHallList()).id);

            // ForceReset comes first so that the failure read afterwards belongs to this
            // FavoriteThing call.
            AsyncThingUpload.Instance.ForceReset();
            // Unmapping the host leaves its requests nowhere to go; finally maps it back to the
            // fixture's port so the rest of the class still reaches the server.
            UnityEngine.EngineHost.MapHost("diy.meldelix.example", null);
            try
            {
                Co.Run(rd.RequestCase(1, 1));
                Co.Run(AsyncThingUpload.Instance.FavoriteThing("1"));
            }
            finally { UnityEngine.EngineHost.MapHost("diy.meldelix.example", "127.0.0.1:" + m_Server.Server.Port); }
            Assert.Empty(rd.GetCaseList());
            Assert.True(AsyncThingUpload.Instance.IsFailed());
            Assert.Equal("网络错误", AsyncThingUpload.Instance.GetErrorInfo());
        }

        /// <summary>
        /// Dictionary key order is not specified, so the keys are sorted before comparing.
        /// </summary>
        static string[] Sorted(System.Collections.Generic.IEnumerable<string> keys)
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>(keys);
            list.Sort();
            return list.ToArray();
        }

        static string[] Names(System.Collections.Generic.List<ThingCategoryItem> items)
        {
            return items.ConvertAll(c => c.Name).ToArray();
        }
    }
}
