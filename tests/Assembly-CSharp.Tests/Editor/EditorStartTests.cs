using System.IO;
using Tests.Online;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Editor
{
    // The editor program as the player starts it (its scene set-up, then FindUIObject and WeddingManager):
    // BOOT-1, BOOT-2, BOOT-4, BOOT-6, then a case from the library loaded as LoadingProgress does (CASE-1..3),
    // lights off and on (LIGHT-1).
    public class EditorStartTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;

        public EditorStartTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
        }

        static WeddingManager Start(bool editor)
        {
            // the fixture signed in the store's editor; its planner may not edit things
            if (!editor) Assert.True(Player.SignIn("editor", "planner", "planner"));
            FindUIObject.isShowCaseHallCloseBut = true;
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            return WeddingManager.Instance;
        }

        static Transform CasePanel(string path) { return FindUIObject.casePanelManage.transform.Find("BackGround/" + path); }

        static void Click(Component c)
        {
            // The click is raised straight through the EventSystem on the component's object,
            // without a pointer position or raycast.
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        [Fact]
        public void EditorOpensOnANewCaseInThingModeWithTheSharedResources()
        {
            WeddingManager wm = Start(true);
            Assert.NotNull(FindUIObject.loadingProgress);
            Assert.NotNull(FindUIObject.tipLable);
            Assert.Same(wm.gameObject, GameObject.Find("WeddingManager"));
            Assert.Equal(9, wm.GetArea(WeddingAreaType.Case).ChildThings.Count);
            Assert.True(wm.IsNewCase);
            Assert.False(wm.IsLightOff);
            // BOOT-6: an editor starts in thing editing, the case library hidden
            Assert.True(wm.IsEditThingMode);
            Assert.Equal(WeddingAreaType.Thing, wm.WorkingArea.AreaType);
            Assert.False(CasePanel("").gameObject.activeSelf);
            // BOOT-4: the common list and the house-thing list came from the server
            Assert.NotEmpty(RequestData.GetCommonList());
            Assert.NotEmpty(RequestData.GetHouseThingUrl("styleconfig"));
        }

        // The player's sign-in stand-in (Player.exe editor frames user password): a wrong password is refused and leaves a
        // guest; the seed store's user signs in through the server and the editor opens for him in thing editing.
        [Fact]
        public void ThePlayerSignsInTheStoresUserAndRefusesAWrongPassword()
        {
            // no sign-in (the fixture signed in the store's editor)
            MySettings.SetUser(string.Empty, false);
            // Both tokens are cleared so that the token checks below come from this sign-in alone.
            MySettings.token = MySettings.uptoken = string.Empty;
            Assert.False(Player.SignIn("editor", "demo", "wrong"));
            Assert.Equal(string.Empty, MySettings.UserName);
            Assert.True(Player.SignIn("editor", "demo", "demo"));
            Assert.Equal("演示账号", MySettings.UserName);
            // The token is the one the fixture's server issued.
            Assert.Equal(m_Server.Token, MySettings.token);
            Assert.NotEmpty(MySettings.uptoken);
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            Assert.True(WeddingManager.Instance.IsEditThingMode);
            Assert.False(CasePanel("").gameObject.activeSelf);
        }

        // BOOT-6: anyone else gets the case library, without a close button, listing the server's cases.
        [Fact]
        public void AnyoneElseOpensOnTheCaseLibrary()
        {
            Start(false);
            Assert.True(CasePanel("").gameObject.activeSelf);
            Assert.False(CasePanel("TopShowArea/Close").gameObject.activeSelf);
            Assert.Equal(LoadHallType.CaseAndHall, ShowHallManage.loadHallType);
            Assert.Equal("白色浪漫", FindUIObject.casePanelManage.GetComponentInChildren<CaseItem>().rDCaseItem.name);
        }

        // CASE-2, CASE-3 as LoadingProgress runs them, LIGHT-1 from the top bar, then CASE-1 (a new case clears it).
        [Fact]
        public void ACaseLoadsItsThingsWithLightsOffThenANewCaseClearsIt()
        {
            // The case file is written into the server's store before the scene loads, so the
            // library lists it and downloads it. Its hall holds a spot light and a group holding
            // one point light, ThingCount 2.
            File.WriteAllText(Path.Combine(m_Server.Store, "files", "case_1.xml"), "<WeddingCase><Version>133</Version><WeddingHall><Hall id=\"11\" type=\"0\" /></WeddingHall>" +
                "<WeddingAreas ThingCount=\"2\"><hall><Light type=\"Spot\" name=\"追光\" /><Group name=\"花艺\"><ThingList><Light type=\"Point\" name=\"点光\" /></ThingList></Group></hall><anchors /></WeddingAreas></WeddingCase>");
            WeddingManager wm = Start(false);
            CaseItem caseItem = FindUIObject.casePanelManage.GetComponentInChildren<CaseItem>();
            Click(caseItem);
            // The download may take at most 600 frames.
            Assert.True(EngineHost.RunUntil(() => caseItem.rDCaseItem.downstate == RDThingState.HasDown, 600), "download did not end");

            RDCaseItem item = caseItem.rDCaseItem;
            // The hall loads first, then the things. The hall load already turns the lights off.
            Co.Run(wm.LoadCaseHall(item));
            Assert.True(wm.IsLightOff);
            Co.Run(wm.LoadCaseThings(item));
            Assert.True(wm.IsThingsLoadDone());
            Assert.Equal("白色浪漫", wm.EditCaseName);
            Assert.Equal(WeddingAreaType.Hall, wm.WorkingArea.AreaType);
            WeddingArea hall = wm.GetArea(WeddingAreaType.Hall);
            // The group counts as one entry in the hall's ThingList; its point light is its child.
            Assert.Equal(2, hall.ThingList.Count);
            Assert.True(hall.ThingList[0].IsLight);
            Assert.Equal("花艺", hall.ThingList[1].name);
            Assert.Single(hall.ThingList[1].ChildThings);

            ControllFuction cf = FindUIObject.topPanelManage.controllFuction;
            cf.nightToggle.isOn = true;
            // Day and night are exclusive: turning day on turns night off and the lights back on.
            cf.dayToggle.isOn = true;
            Assert.False(cf.nightToggle.isOn);
            Assert.False(wm.IsLightOff);
            Assert.False(ThingObject.isLightOff);
            cf.nightToggle.isOn = true;
            // Lights off also enables LightProperty's lights.
            Assert.True(ThingObject.isLightOff && LightProperty.enableLight);

            Co.Run(wm.NewCase());
            Assert.True(wm.IsNewCase);
            Assert.Empty(hall.ThingList);
            // A cleared new case has nothing to save.
            Assert.False(wm.NeedSaveCase());
        }
    }
}
