using System.IO;
using System.Reflection;
using Tests.Online;
using UnityEngine;
using Xunit;

namespace Tests.Scene
{
    // VIEW-13: the voice guide fetches a case's or category's voice items and plays one, stopping the background music.
    public class VoiceGuideTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture m_Server;
        private readonly AudioSource m_Voice;
        private readonly AudioSource m_Music;

        public VoiceGuideTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
            GameObject gamePlay = new GameObject("GamePlay");
            m_Voice = new GameObject("LightOnMusic").AddComponent<AudioSource>();
            m_Voice.transform.SetParent(gamePlay.transform);
            m_Music = new GameObject("LightOffMusic").AddComponent<AudioSource>();
            m_Music.transform.SetParent(gamePlay.transform);
            m_Music.clip = AudioClip.Create("bg", 44100, 1, 44100, false);
            m_Music.loop = true;
            m_Music.Play();
            string files = server.Server.BaseUrl + "/files/voice/";
            Directory.CreateDirectory(Path.Combine(server.Store, "files", "voice", "review"));
            File.WriteAllText(Path.Combine(server.Store, "files", "voice", "review", "26"), "{\"iRet\":1,\"data\":["
                + "{\"model\":\"topstage\",\"type\":\"stage\",\"path\":\"" + files + "stage.ogg\",\"duration\":\"10000\"},"
                + "{\"model\":\"halls\",\"type\":\"feast\",\"path\":\"" + files + "hall.mp3\",\"duration\":3000},"
                + "{\"model\":\"other\",\"type\":\"dance\",\"path\":\"" + files + "dance.ogg\",\"duration\":1000}]}");
            File.WriteAllText(Path.Combine(server.Store, "files", "voice", "case"),
                "{\"iRet\":1,\"data\":[{\"type\":\"sign\",\"path\":\"" + files + "sign.ogg\",\"duration\":3000}]}");
            File.WriteAllBytes(Path.Combine(server.Store, "files", "voice", "stage.ogg"), new byte[] { 1, 2, 3 });
        }

        private VoiceInfo Load(string url, string caseName, string cateId)
        {
            typeof(VoiceInfo).GetField("getVoiceInfoUrl", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, url);
            VoiceInfo voice = new VoiceInfo();
            Co.Run(voice.InitAudioSource(caseName, cateId));
            return voice;
        }

        [Fact]
        public void CategoryVoiceItemsLoadAndOnePlaysOverTheMusic()
        {
            VoiceInfo voice = Load(m_Server.Server.BaseUrl + "/files/voice/review/", "c26-lotus", "");
            Assert.Equal(2, voice.GetVoiceCount());
            Assert.Null(voice.GetVoiceItem((int)VoiceInfo.VoiceType.Sign));
            Assert.True(m_Music.isPlaying);

            VoiceInfo.VoiceItem stage = voice.GetVoiceItem((int)VoiceInfo.VoiceType.Stage);
            Assert.Equal(10000f, stage.duration);
            Assert.Equal(3000f, voice.GetVoiceItem((int)VoiceInfo.VoiceType.Hall).duration);
            Assert.False(m_Music.isPlaying);

            Co.Run(voice.PlayVoice(stage.voiceUrl));
            Assert.Equal("stage", m_Voice.clip.name);
        }

        [Fact]
        public void CaseNameAsksByNameAndCategory567MeansTheLotusCategory()
        {
            Assert.Equal(1, Load(m_Server.Server.BaseUrl + "/files/voice/case/", "c27-rose", "").GetVoiceCount());
            Assert.Equal(2, Load(m_Server.Server.BaseUrl + "/files/voice/review/", "", "567").GetVoiceCount());
        }

        [Fact]
        public void RefusalsAndWindowsOnlyOggLoadNothing()
        {
            Assert.Equal(0, Load(m_Server.Server.BaseUrl + "/files/voice/none/", "", "3").GetVoiceCount());
            Assert.Equal(0, Load("http://voice.unreachable.example/review/", "", "26").GetVoiceCount());

            VoiceInfo voice = Load(m_Server.Server.BaseUrl + "/files/voice/review/", "", "26");
            Co.Run(voice.PlayVoice(voice.GetVoiceItem((int)VoiceInfo.VoiceType.Hall).voiceUrl));
            Assert.Null(m_Voice.clip);
        }
    }
}
