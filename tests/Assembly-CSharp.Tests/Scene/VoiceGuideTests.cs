using Tests.Online;
using Tests.Viewer;
using UnityEngine;
using Xunit;

namespace Tests.Scene
{
    // VIEW-13: the case scene's tour (P) fetches the case's voice items by its name and plays the one of each stop
    // (the light-on music's source), stopping the light-off music.
    public class VoiceGuideTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture m_Server;
        public VoiceGuideTests(ServerFixture server) { m_Server = server; }

        // case_a opened from the launcher with its voice guide in the store (list), lights off, then the tour (P):
        // its first stop is the runway (the hotel's tour, two stops, no tour after idle seconds)
        private AudioSource Toured(string list)
        {
            m_Server.Begin();
            // The voices are stored under the case's name, case_a, which is what the scene asks
            // for.
            m_Server.Put("voices", 27, "{\"id\":27,\"cname\":\"case_a\",\"list\":[" + list + "]}");
            MainPage page = CaseSceneTests.Launcher();
            PlayerPrefs.SetFloat("movepath_wait", 600f);
            Tests.Library.LibraryUi.Click(page.listPanelTrans.GetChild(0).Find("Button"));
            CaseSceneTests.Opened("case_a");
            AudioSource offMusic = GameObject.Find("GamePlay/LightOffMusic").GetComponent<AudioSource>();
            // Pressed and released a frame apart, so it counts as one right click.
            Input.SetMouseButton(1, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(1, false);
            Assert.True(EngineHost.RunUntil(() => offMusic.isPlaying, 300));
            CaseSceneTests.Press(KeyCode.P);
            MovePath tour = GameObject.FindWithTag("Player").GetComponent<MovePath>();
            // P only asks for the tour; the wait confirms MovePath is running before the checks.
            Assert.True(EngineHost.RunUntil(() => tour.IsPlaying, 200));
            return offMusic;
        }

        [Fact]
        public void TheTourPlaysTheRunwaysVoiceOverTheLightOffMusic()
        {
            // The runway's duration is a string and the others are numbers; both forms have to be
            // read.
            AudioSource offMusic = Toured("{\"type\":\"runway\",\"path\":\"files/voice_guide.ogg\",\"duration\":\"3000\"},"
                + "{\"type\":\"dance\",\"path\":\"files/voice_guide.ogg\",\"duration\":1000},"
                + "{\"type\":\"stage\",\"path\":\"files/voice_guide.ogg\",\"duration\":1000}");
            AudioSource voice = GameObject.Find("GamePlay/LightOnMusic").GetComponent<AudioSource>();
            // The voice plays on the LightOnMusic source, not a source of its own.
            Assert.True(EngineHost.RunUntil(() => voice.clip != null && voice.clip.name == "voice_guide" && voice.isPlaying, 300));
            Assert.False(offMusic.isPlaying);
        }

        // a voice without .ogg does not play on Windows; a case without voices keeps its music
        [Fact]
        public void AnMp3VoiceStopsTheMusicButPlaysNothingAndNoVoiceKeepsTheMusic()
        {
            AudioSource offMusic = Toured("{\"type\":\"runway\",\"path\":\"files/voice_guide.mp3\",\"duration\":3000}");
            AudioSource voice = GameObject.Find("GamePlay/LightOnMusic").GetComponent<AudioSource>();
            // Sixty frames give the fetch time; afterwards neither source plays.
            EngineHost.RunFrames(60);
            Assert.False(offMusic.isPlaying || voice.isPlaying);

            // Only a sign item, so the runway stop has no voice and the light-off music goes on.
            offMusic = Toured("{\"type\":\"sign\",\"path\":\"files/voice_guide.ogg\",\"duration\":3000}");
            EngineHost.RunFrames(60);
            Assert.True(offMusic.isPlaying);
        }
    }
}
