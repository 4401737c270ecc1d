/*
 * Exercises the editor's case library panel against the shared server fixture. The constructor
 * puts 44 cases (ids 100 to 143), all in category 2 and owned by demo, then loads the main scene
 * and takes the panel from FindUIObject. Each test opens the library through the Start menu and
 * calls WaitLoaded after every action; it counts a request as finished once the loading spinner
 * goes inactive. xunit builds a new instance for each test, so the cases are put and the scene
 * reloaded before every test.
 */
using System.Collections.Generic;
using Tests.Online;
using Tests.Ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Library.LibraryUi;

namespace Tests.Library
{
    // LIB-1..LIB-4: the case library panel of the editor as the player starts it, against the server stand-in.
    public class CaseLibraryTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        readonly CaseFuctionManage m_Panel;

        public CaseLibraryTests(ServerFixture server)
        {
            m_Server = server;
            // Ids 100 to 143 give 44 cases. Because their owner is the signed-in demo user, they
            // also appear under My cases.
            for (int id = 100; id < 144; id++)
            {
                server.Put("cases", id, "{\"id\":" + id + ",\"name\":\"方案" + id + "\",\"description\":\"\",\"category_id\":2,\"cover\":\"files/cover.png\",\"asset_file\":\"files/case_1.xml\",\"hall_type\":0,\"hall_id\":11,\"house_id\":0,\"material_ids\":[],\"owner\":\"demo\"}");
            }
            server.Begin();
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            // 120 frames let the main scene finish its set-up before FindUIObject.casePanelManage
            // is read.
            EngineHost.RunFrames(120);
            m_Panel = FindUIObject.casePanelManage;
        }

        Transform Cases { get { return m_Panel.transform.Find("BackGround/CaseListShowArea/ShowCaseItemGroup/Viewport/Content"); } }
        Transform Menu { get { return m_Panel.transform.Find("BackGround/MiddleShowArea/MenuPanel/Viewport/MenuShow"); } }

        void WaitLoaded()
        {
            // Two frames give the spinner time to appear first; without them RunUntil could return
            // before the request has even started. The 2000-frame limit bounds the wait.
            EngineHost.RunFrames(2);
            Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingWait.gameObject.activeSelf, 2000));
        }

        static string Names(Transform content, string path)
        {
            List<string> names = new List<string>();
            // Joins the texts in child order, so a whole list is checked in one comparison.
            for (int i = 0; i < content.childCount; i++) names.Add(content.GetChild(i).Find(path).GetComponent<Text>().text);
            return string.Join(",", names.ToArray());
        }

        // LIB-1/LIB-2/LIB-3: opening the library lists the server's case categories behind "全部" and page 1 of all cases.
        [Fact]
        public void OpeningListsTheCategoriesAndTheFirstPageOfCases()
        {
            // With this flag off the library opens without its Close button.
            FindUIObject.isShowCaseHallCloseBut = false;
            UiHost.MenuEntry("Start", "OpenCase");
            WaitLoaded();
            Assert.True(m_Panel.transform.Find("BackGround").gameObject.activeSelf);
            Assert.False(m_Panel.transform.Find("BackGround/TopShowArea/Close").gameObject.activeSelf);
            // "全部" comes first, ahead of the server's two categories, and it starts selected.
            Assert.Equal("全部,西式,中式", Names(Menu, "Text"));
            Assert.True(Menu.GetChild(0).GetComponent<Toggle>().isOn);
            Assert.Equal(CaseLibraryType.ServerCase, CaseFuctionManage.caseLibraryType);
            Assert.Equal(20, Cases.childCount);
            // The list is newest first, so the highest id leads page 1.
            Assert.Equal("方案143", Cases.GetChild(0).Find("ShowText/Name").GetComponent<Text>().text);
            // The 44 cases put here plus the store's own fill three pages of 20, so three page
            // buttons appear.
            Assert.Equal(3, Content(CaseFuctionManage.casePagingManage).childCount);
        }

        // LIB-2/LIB-3: My cases, a category, and the paging arrows load the page they select.
        [Fact]
        public void MyCasesACategoryAndThePagingArrowsLoadTheirPage()
        {
            UiHost.MenuEntry("Start", "OpenCase");
            WaitLoaded();
            // Setting isOn fires the toggle's handler just as a click would, and its group turns
            // ServerCase off.
            m_Panel.transform.Find("BackGround/TopShowArea/MyCase").GetComponent<Toggle>().isOn = true;
            WaitLoaded();
            Assert.Equal(CaseLibraryType.MyCase, CaseFuctionManage.caseLibraryType);
            Assert.False(m_Panel.transform.Find("BackGround/TopShowArea/ServerCase").GetComponent<Toggle>().isOn);
            // The third menu entry is category 2, the one all the cases put here belong to.
            Menu.GetChild(2).GetComponent<Toggle>().isOn = true;
            WaitLoaded();
            Assert.Equal(2, CaseFuctionManage.caseClassfiyId);
            Assert.Equal("方案143", Cases.GetChild(0).Find("ShowText/Name").GetComponent<Text>().text);
            Button right = CaseFuctionManage.casePagingManage.transform.Find("PagingNode/RightButton").GetComponent<Button>();
            // Pages 1 and 2 hold 40 cases, 143 down to 104, so two presses reach page 3 with the
            // last four, 103 to 100.
            right.onClick.Invoke();
            WaitLoaded();
            right.onClick.Invoke();
            WaitLoaded();
            Assert.Equal(3, CaseFuctionManage.casePagingManage.currSelectIndex);
            Assert.Equal("方案103,方案102,方案101,方案100", Names(Cases, "ShowText/Name"));
            // The first category holds only the store's own case, 白色浪漫.
            Menu.GetChild(1).GetComponent<Toggle>().isOn = true;
            WaitLoaded();
            Assert.Equal("白色浪漫", Names(Cases, "ShowText/Name"));
        }

        // LIB-4: a click checks the case and downloads it with progress; once done, a click hands it to the loading panel.
        [Fact]
        public void AClickDownloadsTheCaseThenTheNextOpensIt()
        {
            UiHost.MenuEntry("Start", "OpenCase");
            WaitLoaded();
            // The last item on page 1 has not been downloaded yet, so its mask reads "点击下载".
            CaseItem item = Cases.GetChild(Cases.childCount - 1).GetComponent<CaseItem>();
            Text mask = item.transform.Find("ShowImage/MaskImage/Text").GetComponent<Text>();
            Assert.Equal("点击下载", mask.text);
            Click(item);
            // The first click moves the item to Downloading with its slider showing, then to
            // HasDown; the loading panel stays hidden until a second click opens the case.
            Assert.True(EngineHost.RunUntil(() => item.rDCaseItem.downstate == RDThingState.Downloading, 2000));
            Assert.True(item.transform.Find("LoadingBack/Slider").gameObject.activeSelf);
            Assert.True(EngineHost.RunUntil(() => mask.text == "下载完成，点击应用", 2000));
            Assert.Equal(RDThingState.HasDown, item.rDCaseItem.downstate);
            Assert.False(FindUIObject.loadingProgress.gameObject.activeSelf);
            Click(item);
            Assert.True(EngineHost.RunUntil(() => FindUIObject.loadingProgress.gameObject.activeSelf, 2000));
        }
        // LIB-1: the menu's "Open case" shows the library with its Close button, which hides it again.
        [Fact]
        public void OpenCaseShowsTheLibraryAndCloseHidesIt()
        {
            // With this flag on, the library shows its Close button.
            FindUIObject.isShowCaseHallCloseBut = true;
            UiHost.MenuEntry("Start", "OpenCase");
            WaitLoaded();
            Button close = m_Panel.transform.Find("BackGround/TopShowArea/Close").GetComponent<Button>();
            Assert.True(m_Panel.transform.Find("BackGround").gameObject.activeInHierarchy);
            Assert.True(close.gameObject.activeInHierarchy);
            Click(close);
            Assert.False(m_Panel.transform.Find("BackGround").gameObject.activeInHierarchy);
        }
    }
}
