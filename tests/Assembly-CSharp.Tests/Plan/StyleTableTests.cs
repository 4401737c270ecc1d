using System.IO;
using Tests.Online;
using UnityEngine;
using Xunit;

namespace Tests.Plan
{
    // PLAN-11 and PLAN-21: the hall style table (UtilityStruct) from the "styleconfig" house thing, or the shipped one.
    public class StyleTableTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;

        public StyleTableTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
        }

        /// <summary>
        /// Cached downloads live under the DLC pak path.
        /// </summary>
        static string Cache(string file) { return Utility.GetDLCPakPath() + file; }

        // The editor's start: the style config is downloaded and read; a layout case in one of its styles then downloads
        // that style's house bundle with the case (ThingDownload.GameDownloadCase).
        [Fact]
        public void ReadsTheServersStyleConfigAndDownloadsAStylesBundleWithTheCase()
        {
            // The file is plain XML despite its extension. Gold sets every optional attribute and
            // Style_1 only the required ones. No Door type is defined, so its look-up below is
            // null.
            File.WriteAllText(m_Server.Store + "/files/styleconfig.unity3d",
                "<StyleConfig><StyleHallTyple elementType=\"Wall\">" +
                "<StylePrefab styleName=\"Style_1\" template1Path=\"norm/Wall/T1\" />" +
                "<StylePrefab styleName=\"Gold\" byStyleName=\"金色\" template1Path=\"gold/Wall/T1\" fillTempPath=\"gold/Wall/Fill\" sortTyple=\"Mirror\" />" +
                "</StyleHallTyple></StyleConfig>");
            File.WriteAllText(m_Server.Store + "/files/gold.unity3d", "gold bundle");
            // The record with id 4 maps the style name "gold" to the bundle file that is
            // downloaded with the case.
            m_Server.Put("houseresources", 4, "{\"id\":4,\"name\":\"gold\",\"asset_file\":\"files/gold.unity3d\"}");
            // House things are requested first, because LoadStyleData reads the styleconfig that
            // this request caches.
            Co.Run(RequestData.RequestHouseThing(true));

            Co.Run(UtilityStruct.Instance.LoadStyleData());
            Assert.True(File.Exists(Cache("HouseThing/HT_styleconfig_styleconfig.unity3d")));
            StylePrefab gold = UtilityStruct.Instance.GetHallTyple(HallElementType.Wall).GetStylePrefab("Gold");
            Assert.Equal("金色", gold.byStyleName);
            Assert.Equal("gold/Wall/Fill", gold.fillTempPath);
            Assert.Equal(SortTyple.Mirror, gold.sortTyple);
            Assert.Null(UtilityStruct.Instance.GetHallTyple(HallElementType.Door));

            RDCaseItem item = new RDCaseItem(false);
            item.id = "1";
            Co.Run(ThingDownload.CaseCheckForUpdate(item, 1, true));
            // The style is set after the update check and before the download, so the download
            // includes the Gold bundle.
            item.hallItem.house_styles = "Gold";
            Assert.True(ThingDownload.GameDownloadCase(item));
            // GameUpdateCase stays true while the download runs, and the wait lasts up to 3000
            // frames.
            Assert.True(EngineHost.RunUntil(() => !ThingDownload.GameUpdateCase(item), 3000));
            Assert.Equal("gold bundle", File.ReadAllText(Cache("HouseThing/HT_gold_gold.unity3d")));
        }

        // A styleconfig that is no style table (as the seed server's) is logged and the shipped table is used. Look-ups:
        // by name, the first style as the default, null for an unknown name without the default.
        [Fact]
        public void FallsBackToTheShippedTableAndLooksStylesUp()
        {
            // This content is no style table, so the shipped table is used.
            File.WriteAllText(m_Server.Store + "/files/styleconfig.unity3d", "placeholder asset bundle");
            Co.Run(RequestData.RequestHouseThing(true));
            Co.Run(UtilityStruct.Instance.LoadStyleData());

            Assert.Equal("outside/Outside", UtilityStruct.Instance.GetHallTyple(HallElementType.Outside).multiStyles[0].template1Path);
            StyleHallTyple sky = UtilityStruct.Instance.GetHallTyple(HallElementType.SkyBoard);
            Assert.Equal(SortTyple.Only, sky.GetStylePrefab("Style_2").sortTyple);
            Assert.Null(sky.GetStylePrefab("Style_9"));
            // A null name gives null. An empty name with the default flag gives the first style,
            // and an empty table gives null even then.
            Assert.Null(sky.GetStylePrefab(null));
            Assert.Equal("Style_1", sky.GetStylePrefab(string.Empty, true).styleName);
            Assert.Null(new StyleHallTyple().GetStylePrefab(string.Empty, true));

            Assert.Equal("Style_1", UtilityStruct.Instance.LoadAssetOfImage(sky.multiStyles[0].styleImagePath).name);
            Assert.Null(UtilityStruct.Instance.LoadAssetOfImage(string.Empty));
        }
    }
}
