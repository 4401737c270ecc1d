/*
 * Runs AsyncThingUpload coroutines to their end with Co.Run and then checks the uploader's IsDone,
 * IsFailed, GetErrorInfo and GetReturnId. Results are read back through RequestData or straight
 * from the fixture's store folder. The constructor restarts the engine with Begin, creates the
 * Temp folder, writes 2x2 PNGs to the cover paths the uploader reads and then calls ForceReset, so
 * each test begins with an idle uploader and its files in place. Post writes the XML before each
 * send because the uploader takes it from TempXmlFilePath, and the stored copy checked later is
 * that text unchanged.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests.Online
{
    // SAVE-4/7, THING-7, SAVE-10, SAVE-11, SAVE-12: AsyncThingUpload's uploads and record writes against the server stand-in.
    public class AsyncThingUploadTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        readonly AsyncThingUpload m_Upload = AsyncThingUpload.Instance;

        public AsyncThingUploadTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
            // File.WriteAllBytes makes no folders, and Begin leaves a fresh persistent folder, so
            // Temp is created before the covers are written.
            Directory.CreateDirectory(Application.persistentDataPath + "/Temp");
            File.WriteAllBytes(m_Upload.TempCoverFilePath(), new Texture2D(2, 2).EncodeToPNG());
            File.WriteAllBytes(m_Upload.TempHall2DCoverFilePath(), new Texture2D(2, 2).EncodeToPNG());
            m_Upload.ForceReset();
        }

        /// <summary>
        /// Co.Run returns only once the coroutine has ended, so IsDone is expected true here even
        /// for refused uploads; callers check IsFailed themselves.
        /// </summary>
        void Post(PostDataItem data, string xml)
        {
            File.WriteAllText(m_Upload.TempXmlFilePath(), xml);
            Co.Run(m_Upload.PostData(data));
            Assert.True(m_Upload.IsDone());
        }

        /// <summary>
        /// childs holds the ids of contained things; with no extra arguments it is an empty list,
        /// which is what the empty-case refusal needs.
        /// </summary>
        static PostDataItem Item(PDThingType type, string name, int category, params string[] childs)
        {
            PostDataItem data = new PostDataItem(type);
            data.name = name;
            data.category_id = category;
            data.childs = new List<string>(childs);
            return data;
        }

        // Upload a thing (then save it again under its id), a case holding it and a hall layout (cover and XML first, then the
        // record); each lists and loads back.
        [Fact]
        public void UploadsThingCaseAndLayoutThatListBack()
        {
            // The space and ampersand in the name must come back unchanged from the listing, so
            // the name has to survive the form encoding both ways.
            PostDataItem thing = Item(PDThingType.ThingSimple, "新 椅子&1", 4);
            thing.raw_id = "2";
            Post(thing, "<T_2 name=\"新椅子\"/>");
            Assert.False(m_Upload.IsFailed(), m_Upload.GetErrorInfo());
            string thingId = m_Upload.GetReturnId();
            RequestData rd = new RequestData();
            Co.Run(rd.RequestThing(4, 1, true));
            RDThingItem listed = rd.GetThingList()[0];
            Assert.Equal(thingId, listed.id);
            Assert.Equal("新 椅子&1", listed.name);
            // xml_file is a URL; its last path segment is the file's name in the store's files
            // folder.
            string stored = m_Server.Store + "/files/" + listed.xml_file.Substring(listed.xml_file.LastIndexOf('/') + 1);
            Assert.Equal("<T_2 name=\"新椅子\"/>", File.ReadAllText(stored));
            // With id set to the returned id, the second Post saves over the same record, so the
            // return id stays the same and only the name changes.
            thing.id = thingId;
            thing.name = "改名椅子";
            Post(thing, "<T_2/>");
            Assert.Equal(thingId, m_Upload.GetReturnId());
            Co.Run(rd.RequestThing(4, 1, true));
            Assert.Equal("改名椅子", rd.GetThingList()[0].name);

            PostDataItem plan = Item(PDThingType.WeddingCase, "新方案", 2, thingId);
            plan.description = "说明";
            plan.hall_id = "11";
            Post(plan, "<WeddingCase/>");
            Assert.False(m_Upload.IsFailed(), m_Upload.GetErrorInfo());
            Co.Run(rd.RequestCase(2, 1, true));
            RDCaseItem saved = Assert.Single(rd.GetCaseList());
            Assert.Equal(m_Upload.GetReturnId(), saved.id);
            Co.Run(rd.RequestCaseInfo(saved));
            Assert.Equal("11", saved.hallItem.id);
            Assert.Equal(new[] { thingId }, new List<string>(saved.thingList.Keys).ToArray());

            PostDataItem layout = Item(PDThingType.HallLayout, "二号厅", 0, thingId);
            layout.hotel_name = "新酒店";
            layout.styles = "欧式";
            Post(layout, "<WeddingHall/>");
            Assert.False(m_Upload.IsFailed(), m_Upload.GetErrorInfo());
            Co.Run(rd.RequestHallLayout(1));
            Assert.Equal("新酒店", rd.GetHallList()[0].hotel_name);
            RDHallItem hall = rd.GetHallList()[0];
            Co.Run(rd.RequestHallLayoutInfo(hall));
            Assert.Equal("欧式", hall.house_styles);
            Assert.True(hall.thingList.ContainsKey(thingId));
        }

        // Refusals: checked before sending (a group in itself, a case without things), and by the server (iRet 0 and its message).
        [Fact]
        public void RefusedUploadsFailWithTheirReason()
        {
            // The group's own id 3 is also one of its children.
            PostDataItem group = Item(PDThingType.ThingGroup, "组合", 3, "1", "3");
            group.id = "3";
            Post(group, "<Group/>");
            Assert.True(m_Upload.IsFailed());
            Assert.Equal("不能将素材保存为组合素材", m_Upload.GetErrorInfo());

            Post(Item(PDThingType.WeddingCase, "空方案", 1), "<WeddingCase/>");
            Assert.True(m_Upload.IsFailed());
            Assert.Equal("请增加素材到婚礼方案", m_Upload.GetErrorInfo());

            // Category 99 does not exist in the store, so the server answers with iRet 0 and its
            // info text becomes the error info.
            Post(Item(PDThingType.ThingGroup, "组合", 99, "1", "2"), "<Group/>");
            Assert.True(m_Upload.IsFailed());
            Assert.Equal("分类不存在", m_Upload.GetErrorInfo());
        }

        // THING-7: favourite toggles; the favourites list holds the group with its children.
        [Fact]
        public void FavouritesAThingAndTakesItOut()
        {
            // The same call toggles: the first adds thing 3 to the favourites and the second takes
            // it out, and the two are told apart only by the message.
            Co.Run(m_Upload.FavoriteThing("3"));
            Assert.True(m_Upload.IsDone() && !m_Upload.IsFailed());
            Assert.Equal("收藏成功", m_Upload.GetErrorInfo());
            RequestData rd = new RequestData();
            Co.Run(rd.RequestFavoriteThing());
            RDThingItem fav = Assert.Single(rd.GetThingList());
            Assert.Equal(RDThingType.ThingGroup, fav.type);
            Assert.Equal(new[] { "1", "2" }, new List<string>(fav.assetList.Keys).ToArray());

            Co.Run(m_Upload.FavoriteThing("3"));
            Assert.True(m_Upload.IsDone());
            Assert.Equal("已取消收藏", m_Upload.GetErrorInfo());
            Co.Run(rd.RequestFavoriteThing());
            Assert.Empty(rd.GetThingList());
        }

        // SAVE-10: the case's QR code URL, and a share to an 11-digit phone (a wrong number is refused).
        [Fact]
        public void SharesCaseWithQrCodeAndPhone()
        {
            Co.Run(m_Upload.CaseQRCode("1"));
            Assert.True(m_Upload.IsDone() && !m_Upload.IsFailed());
            // For QR codes the return id carries the image URL rather than a record id.
            Assert.EndsWith("/files/qrcode_case_1.png", m_Upload.GetReturnId());

            Co.Run(m_Upload.CaseShare("1", "13912345678"));
            Assert.True(m_Upload.IsDone() && !m_Upload.IsFailed());
            Assert.Contains("13912345678", File.ReadAllText(m_Server.Store + "/cases/1.json"));
            // A three-digit number fails the 11-digit check; IsDone is still true.
            Co.Run(m_Upload.CaseShare("1", "139"));
            Assert.True(m_Upload.IsDone() && m_Upload.IsFailed());
            Assert.Equal("请输入11位手机号", m_Upload.GetErrorInfo());
        }

        // SAVE-11 and SAVE-12: an exception report with the uploaded log; a password reset in three steps; a new upload token.
        [Fact]
        public void ReportsExceptionAndResetsPassword()
        {
            File.WriteAllText(Application.persistentDataPath + "/output_log.txt", "NullReferenceException");
            Co.Run(m_Upload.SubmitDebug());
            string report = File.ReadAllText(m_Server.Store + "/log/exception.log");
            Assert.Contains("version=" + MyGlobal.APP_Version, report);
            // The report holds log=<path> ended by a tab; the path is relative to the store, and
            // the file there must hold the uploaded log text.
            string log = report.Substring(report.IndexOf("log=") + 4).Split('\t')[0];
            Assert.Equal("NullReferenceException", File.ReadAllText(m_Server.Store + "/" + log));

            m_Server.Put("users", 2, "{\"id\":2,\"name\":\"reset\",\"password\":\"old\",\"phone\":\"13700000000\"}");
            // Step 1 asks for a code for the phone, which the server keeps as reset_code in user
            // 2's record. Step 2 is given whichever of 000000 and 111111 differs from that code,
            // so it must fail: a code of 000000 makes it send 111111. Step 3 sends the real code
            // and the new password twice, and that password is saved.
            Co.Run(m_Upload.FogetPsw(1, "13700000000"));
            Assert.False(m_Upload.IsFailed());
            Assert.True(m_Upload.IsDone());
            string code = (string)LitJson.JsonMapper.ToObject(File.ReadAllText(m_Server.Store + "/users/2.json"))["reset_code"];
            Co.Run(m_Upload.FogetPsw(2, "13700000000", "000000" == code ? "111111" : "000000"));
            Assert.True(m_Upload.IsDone() && m_Upload.IsFailed());
            Co.Run(m_Upload.FogetPsw(3, "13700000000", code, "new", "new"));
            Assert.True(m_Upload.IsDone() && !m_Upload.IsFailed());
            Assert.Contains("\"new\"", File.ReadAllText(m_Server.Store + "/users/2.json"));

            // Clearing the token first means the prefix check can only pass on a newly fetched
            // token, which must also be saved to PlayerPrefs.
            MySettings.uptoken = string.Empty;
            Co.Run(RequestData.RequestUpToken());
            Assert.StartsWith("up", MySettings.uptoken);
            Assert.Equal(MySettings.uptoken, PlayerPrefs.GetString("uptoken"));
        }
    }
}
