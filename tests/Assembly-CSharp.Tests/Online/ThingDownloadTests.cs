/*
 * Drives ThingDownload's static calls against the fixture. A check call fills in details, a
 * Download call starts work and returns whether it started any, and the matching Update call is
 * polled every frame until it returns false. Downloads land under Utility.GetDLCPakPath() in a
 * folder per kind, named by a prefix, the record id and the server file's name, such as
 * ThingRaw/TR_2_raw_chair.unity3d. The last test stops downloads midway and checks DownFile
 * directly, both on a worker thread and synchronously.
 */
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests.Online
{
    // LIB-4, LIB-6, THING-8, VIEW-2, BOOT-4: ThingDownload fetches what is missing into the cache and finds it there next time.
    public class ThingDownloadTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;

        public ThingDownloadTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
        }

        static string Cache(string file) { return Utility.GetDLCPakPath() + file; }

        /// <summary>
        /// downloading returns true while work remains; the wait fails after 3000 frames.
        /// </summary>
        static void Poll(System.Func<bool> downloading)
        {
            Assert.True(EngineHost.RunUntil(() => !downloading(), 3000), "download did not end");
        }

        /// <summary>
        /// A new listing is made on each call, so its downstate reflects what is in the cache at
        /// that moment.
        /// </summary>
        static RDCaseItem FirstCase()
        {
            RequestData rd = new RequestData();
            Co.Run(rd.RequestCase(1, 1));
            return rd.GetCaseList()[0];
        }

        // LIB-4: check for update (case info), download the case, its hall and things, then the next check finds them.
        [Fact]
        public void DownloadsCaseWithHallAndThingsAndFindsThemNextTime()
        {
            RDCaseItem item = FirstCase();
            Assert.Equal(RDThingState.NoDown, item.downstate);
            Co.Run(ThingDownload.CaseCheckForUpdate(item));
            // The check alone fetches nothing, so the case is still missing from the cache.
            Assert.False(ThingDownload.CaseHasDownload(item, true));

            // Returns true because files were missing; once they are fetched, the same call
            // returns false at the end of the test.
            Assert.True(ThingDownload.DownloadCase(item));
            Poll(() => ThingDownload.UpdateCase(item));
            Assert.Equal(RDThingState.HasDown, item.downstate);
            Assert.True(ThingDownload.CaseHasDownload(item, true));
            Assert.Equal(File.ReadAllText(m_Server.Store + "/files/case_1.xml"), File.ReadAllText(Cache("WeddingCase/WC_1_case_1.xml")));
            foreach (string f in new[] { "WeddingHall/WH_11_Fg8pIJlqDw_qK-knOoDhW4z7uhXt.unity3d", "WeddingHall/WH_11_FjNXgf2LoZuuTOQSAQCAs_cZ-NZz.unity3d",
                "ThingGroup/TG_3_group_3.xml", "Thing/T_1_thing_1.xml", "Thing/T_2_thing_2.xml", "ThingRaw/TR_1_raw_chandelier.unity3d", "ThingRaw/TR_2_raw_chair.unity3d" })
                Assert.True(File.Exists(Cache(f)), f);

            // A fresh listing marks the case as downloaded from the cache alone.
            Assert.Equal(RDThingState.HasDown, FirstCase().downstate);
            Assert.False(ThingDownload.DownloadCase(item));
        }

        // LIB-6 and THING-8: a layout hall (layout info first) and a group with its children.
        [Fact]
        public void DownloadsLayoutHallAndThingGroup()
        {
            RequestData rd = new RequestData();
            Co.Run(rd.RequestHallLayout(1));
            RDHallItem hall = rd.GetHallList()[0];
            // Layout info comes first so that the hall's things are known to DownloadHall.
            Co.Run(ThingDownload.HallLayoutForUpdate(hall));
            Assert.True(ThingDownload.DownloadHall(hall));
            Poll(() => ThingDownload.UpdateThing(hall));
            Assert.True(ThingDownload.HallHasDownload(hall, true));
            Assert.True(File.Exists(Cache("WeddingHall/WH_1_house_1.xml")));
            Assert.True(File.Exists(Cache("ThingRaw/TR_2_raw_chair.unity3d")));

            Co.Run(rd.RequestThing(3, 1));
            RDThingItem group = rd.GetThingList().Find(t => t.id == "3");
            Assert.False(ThingDownload.HasDownload(group, true));
            // Downloading group 3 also fetches its child thing 1.
            Assert.True(ThingDownload.DownloadThing(group));
            Poll(() => ThingDownload.UpdateThing(group));
            Assert.True(ThingDownload.HasDownload(group, true));
            Assert.True(File.Exists(Cache("Thing/T_1_thing_1.xml")));
        }

        // VIEW-2 and BOOT-4: the viewer's downloads: common bundles, the house things it needs, and a case in a layout hall
        // with the "norm" house bundle, in three queues.
        [Fact]
        public void DownloadsCommonHouseThingsAndViewerCase()
        {
            Co.Run(RequestData.RequestCommon(true));
            Co.Run(RequestData.RequestHouseThing(true));
            DownloadFileQueue common = ThingDownload.DownloadCommon(RequestData.GetCommonList());
            DownloadFileQueue house = ThingDownload.DownloadHouseThing(RequestData.GetHouseThingList(), false);
            Assert.Equal(4, common.GetFileNum());
            Assert.Equal(2, house.GetFileNum());
            // Both queues are advanced every frame, and polling goes on while either is
            // unfinished.
            Poll(() => { common.Update(); house.Update(); return !common.IsDone || !house.IsDone; });
            Assert.Equal(1f, common.downloadProgresss);
            Assert.True(File.Exists(Cache("Common/Common_3_lm-UNfdCHQO4WbcGo_UzWYFBBUor.unity3d")));
            Assert.True(File.Exists(Cache("HouseThing/HT_outside_FiHEAZElRtT92KTwR6Emfm0-_w_2.unity3d")));

            RDCaseItem item = new RDCaseItem(false);
            item.id = "1";
            Co.Run(ThingDownload.CaseCheckForUpdate(item, 1, true));
            Assert.True(item.hallItem.is_layout);
            Assert.True(ThingDownload.GameDownloadCase(item));
            Poll(() => ThingDownload.GameUpdateCase(item));
            Assert.True(ThingDownload.CaseHasDownload(item, true));
            Assert.True(File.Exists(Cache("HouseThing/HT_norm_norm.unity3d")));
        }

        // A download that stops: cancelled queues leave no partial file; a stopped or failed DownFile leaves none either.
        [Fact]
        public void StoppedDownloadsLeaveNothingInTheCache()
        {
            // 48 << 20 is 50,331,648 bytes, large enough that the download is still going when it
            // is cancelled.
            byte[] big = new byte[48 << 20];
            File.WriteAllBytes(m_Server.Store + "/files/big.unity3d", big);
            RDThingItem raw = new RDThingItem(true, false);
            raw.raw_id = "7";
            raw.asset_file = "http://diy.meldelix.example/files/big.unity3d";
            Assert.True(ThingDownload.DownloadThing(raw));
            ThingDownload.CancelAllDownload();
            // The frames give the cancellation time to act before the cache is checked.
            EngineHost.RunFrames(100);
            Assert.False(ThingDownload.HasDownload(raw));

            string local = Application.persistentDataPath + "/zip/big.zip";
            DownFile file = new DownFile(local, raw.asset_file);
            // Down runs on its own thread; once bytes arrive, Stop is called from here and Join
            // waits for the thread to end.
            Thread worker = new Thread(file.Down);
            worker.Start();
            Assert.True(SpinWait.SpinUntil(() => file.DownloadSize() > 0, 10000));
            file.Stop();
            worker.Join();
            Assert.False(file.IsDone() || file.IsFailed() || File.Exists(local));

            file = new DownFile(local, raw.asset_file);
            file.ToDownload();
            Assert.True(file.IsDone());
            Assert.Equal(big.Length, file.TotalSize());
            Assert.Equal(big.Length, new FileInfo(local).Length);

            // A URL the server has no file for must fail and leave nothing at the local path.
            file = new DownFile(local, "http://diy.meldelix.example/files/none.zip", true);
            file.ToDownload();
            Assert.True(file.IsFailed());
            Assert.False(File.Exists(local));
        }
    }
}
