using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Library.LibraryUi;

namespace Tests.Library
{
    // LIB-5/LIB-6: the hall library panel of the editor as the player starts it, against the server stand-in.
    public class HallLibraryTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Every test drives this one panel instance, found once the scene has loaded.
        /// </summary>
        readonly ShowHallManage m_Panel;

        public HallLibraryTests(ServerFixture server)
        {
            server.Begin();
            // another user's layout, which My halls leaves out
            server.Put("housetypes", 2, "{\"id\":2,\"hall\":\"别人的厅\",\"hotel\":\"别家酒店\",\"asset_file\":\"files/house_1.xml\",\"owner\":\"other\"}");
            // The region manager is a singleton that outlives a test, so hall plans from an
            // earlier test are cleared before the scene loads.
            FenvoVan.CloseRegionManager.Instance.ClearAll();
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            // 120 frames let the scene's start-up finish before the panel is looked up.
            EngineHost.RunFrames(120);
            m_Panel = FindUIObject.showHallManage;
        }

        Transform Halls { get { return m_Panel.transform.Find("BackGround/ShowImagePanel/Viewport/Content"); } }

        void WaitLoaded()
        {
            // The first two frames let the spinner appear for the request; waiting at once could
            // pass before it is shown.
            EngineHost.RunFrames(2);
            Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingWait.gameObject.activeSelf, 2000));
        }

        static string Name(Transform item) { return item.Find("ShowText/Name").GetComponent<Text>().text; }

        // LIB-5: a new case opens the panel on the server's halls; My halls lists the signed-in user's layouts only
        // and offers "draw hall".
        [Fact]
        public void OpensOnServerHallsAndMyHallsListsTheLayouts()
        {
            Tests.Ui.UiHost.MenuEntry("Start", "CreateCase");
            WaitLoaded();
            Assert.True(m_Panel.gameObject.activeSelf);
            // Server halls list one hall; the other owner's layout is not among them.
            Assert.Equal(1, Halls.childCount);
            Assert.Equal("示例宴会厅", Name(Halls.GetChild(0)));
            // "draw hall" shows only on My halls.
            Assert.False(m_Panel.transform.Find("BackGround/TopArea/DrawHall").gameObject.activeSelf);

            m_Panel.transform.Find("BackGround/TopArea/MyHall").GetComponent<Toggle>().isOn = true;
            WaitLoaded();
            Assert.Equal(CaseLibraryType.MyCase, ShowHallManage.caseLibraryType);
            Assert.False(m_Panel.transform.Find("BackGround/TopArea/ServerHall").GetComponent<Toggle>().isOn);
            Assert.True(m_Panel.transform.Find("BackGround/TopArea/DrawHall").gameObject.activeSelf);
            // One item, not two: the layout owned by "other" is left out.
            Assert.Equal(1, Halls.childCount);
            Assert.Equal("一号厅", Name(Halls.GetChild(0)));
            Assert.True(Halls.GetChild(0).GetComponent<ShowHallItem>().rDHallItem.is_layout);

            m_Panel.transform.Find("BackGround/TopArea/CloseButton").GetComponent<Button>().onClick.Invoke();
            Assert.False(m_Panel.gameObject.activeSelf);
        }

        // LIB-6: a click on a layout fetches its layout info and downloads it; once done, a click hands it to the loading panel.
        [Fact]
        public void AClickDownloadsALayoutThenTheNextOpensIt()
        {
            Tests.Ui.UiHost.MenuEntry("Start", "CreateCase");
            WaitLoaded();
            m_Panel.transform.Find("BackGround/TopArea/MyHall").GetComponent<Toggle>().isOn = true;
            WaitLoaded();
            ShowHallItem item = Halls.GetChild(0).GetComponent<ShowHallItem>();
            Text mask = item.transform.Find("ShowImage/MaskImage/Text").GetComponent<Text>();
            Click(item);
            // Downloading is reached once the layout info has filled thingList, which the next
            // line checks.
            Assert.True(EngineHost.RunUntil(() => item.rDHallItem.downstate == RDThingState.Downloading, 2000));
            Assert.True(item.rDHallItem.thingList.Count > 0);
            Assert.True(EngineHost.RunUntil(() => mask.text == "下载完成，点击应用", 2000));
            // Checks the download itself, not only the mask text.
            Assert.True(ThingDownload.HallHasDownload(item.rDHallItem));
            // A second click on a downloaded layout opens it rather than downloading it again.
            Click(item);
            Assert.True(EngineHost.RunUntil(() => FindUIObject.loadingProgress.gameObject.activeSelf, 2000));
        }
    }
}
