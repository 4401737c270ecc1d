using System.Collections.Generic;
using System.IO;
using Tests.Online;
using Tests.Viewer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Scene
{
    // VIEW-12: in the case that the launcher's 进入 opens, the trigger zones come from the case-audio server (store triggers/);
    // the tour walks the player into them, and each fetches its audio and offers it on the play button.
    public class TriggerAudioTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture m_Server;

        public TriggerAudioTests(ServerFixture server)
        {
            m_Server = server;
            // a new run of the program: no zone's audio yet
            ReadTriggerInfo.updataClip = null;
        }

        // 进入 on the first downloaded case; its zones once read
        private static Transform EnterCase()
        {
            MainPage page = CaseSceneTests.Launcher();
            GameObject enter = page.listPanelTrans.GetChild(0).Find("Button").gameObject;
            ExecuteEvents.Execute(enter, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            CaseSceneTests.Opened("case_a");
            // TriggerRoot appears only once the zones are read from the server; a timeout fails
            // the test instead of hanging.
            Assert.True(EngineHost.RunUntil(() => GameObject.Find("TriggerRoot") != null, 600));
            return GameObject.Find("TriggerRoot").transform;
        }

        private static Button PlayButton()
        {
            return GameObject.Find("GamePlay").transform.Find("Canvas/PlayerAudio").GetComponent<Button>();
        }

        [Fact]
        public void TheTourWalksIntoZonesThatOfferTheirAudioOnThePlayButton()
        {
            // the case entered a second time from the launcher reads its zones anew
            EnterCase();
            Transform root = EnterCase();
            // The five zones the store's triggers hold, in the order they are read.
            Assert.Equal(5, root.childCount);
            Transform welcome = root.GetChild(0);
            Assert.Equal("Welcome", welcome.name);
            Assert.True(welcome.GetComponent<BoxCollider>().isTrigger);
            Assert.Equal(new Vector3(0, 1, -8), welcome.position);
            Assert.Equal(new Vector3(4, 1, 4), welcome.localScale);
            // tables are spheres, 3 high
            Assert.True(root.GetChild(1).GetComponent<SphereCollider>().isTrigger);
            Assert.Equal(3f, root.GetChild(1).localScale.y);
            Button play = PlayButton();
            // The button stays hidden until the player is inside a zone.
            Assert.False(play.gameObject.activeSelf);

            // The tour must bring the player into the welcome zone within the limit; the button
            // then carries the zone's label.
            Assert.True(EngineHost.RunUntil(() => play.gameObject.activeSelf, 1500));
            Assert.Equal("迎宾区", play.transform.Find("Text").GetComponent<Text>().text);
            Assert.Equal("welcome", ReadTriggerInfo.updataClip.name);
            ExecuteEvents.Execute(play.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            // Same, not Equal: the source must play the clip that was fetched for the zone.
            Assert.Same(ReadTriggerInfo.updataClip, GameObject.Find("GamePlay/TriggerAudio").GetComponent<AudioSource>().clip);

            // out of the zone the button goes; at the next one it offers that zone's audio
            Assert.True(EngineHost.RunUntil(() => !play.gameObject.activeSelf, 1500));
            // The next zone gets a longer limit than leaving the current one.
            Assert.True(EngineHost.RunUntil(() => play.gameObject.activeSelf, 3000));
            Assert.Equal("客桌", play.transform.Find("Text").GetComponent<Text>().text);
        }

        [Fact]
        public void AZoneWhoseAudioTheServerLacksOffersNothing()
        {
            string audio = Path.Combine(m_Server.Store, "files", "music", "c26", "welcome.ogg");
            // The welcome audio is hidden by renaming it; the finally block puts it back for the
            // fixture's other tests.
            File.Move(audio, audio + ".gone");
            List<string> errors = new List<string>();
            // Only errors are collected; warnings and plain logs are ignored.
            Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
            Application.logMessageReceived += onLog;
            try
            {
                EnterCase();
                Assert.True(EngineHost.RunUntil(() => errors.Exists(e => e.StartsWith("loading music error")), 1500));
                Assert.False(PlayButton().gameObject.activeSelf);
                // Still null from the constructor: a failed fetch leaves no clip behind.
                Assert.Null(ReadTriggerInfo.updataClip);
            }
            finally
            {
                // Unsubscribe before restoring the file, so no later log reaches this test's list.
                Application.logMessageReceived -= onLog;
                File.Move(audio + ".gone", audio);
            }
        }
    }
}
