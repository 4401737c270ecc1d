using System.IO;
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
            // the store's voice guides: category 26 by id, a case by its name
            server.Put("voices", 26, "{\"id\":26,\"list\":["
                + "{\"model\":\"topstage\",\"type\":\"stage\",\"path\":\"files/voice/stage.ogg\",\"duration\":\"10000\"},"
                + "{\"model\":\"halls\",\"type\":\"feast\",\"path\":\"files/voice/hall.mp3\",\"duration\":3000},"
                + "{\"model\":\"other\",\"type\":\"dance\",\"path\":\"files/voice/dance.ogg\",\"duration\":1000}]}");
            server.Put("voices", 27, "{\"id\":27,\"cname\":\"c27-rose\",\"list\":[{\"type\":\"sign\",\"path\":\"files/voice/sign.ogg\",\"duration\":3000}]}");
            Directory.CreateDirectory(Path.Combine(server.Store, "files", "voice"));
            File.WriteAllBytes(Path.Combine(server.Store, "files", "voice", "stage.ogg"), new byte[] { 1, 2, 3 });
        }

        private VoiceInfo Load(string caseName, string cateId)
        {
            VoiceInfo voice = new VoiceInfo();
            Co.Run(voice.InitAudioSource(caseName, cateId));
            return voice;
        }

        [Fact]
        public void CategoryVoiceItemsLoadAndOnePlaysOverTheMusic()
        {
            VoiceInfo voice = Load("c26-lotus", "");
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
            Assert.Equal(1, Load("c27-rose", "").GetVoiceCount());
            Assert.Equal(2, Load("", "567").GetVoiceCount());
        }

        [Fact]
        public void RefusalsAndWindowsOnlyOggLoadNothing()
        {
            Assert.Equal(0, Load("", "3").GetVoiceCount());
            EngineHost.MapHost("www.voiceguide.example", null);
            try { Assert.Equal(0, Load("", "26").GetVoiceCount()); }
            finally { EngineHost.MapHost("www.voiceguide.example", "127.0.0.1:" + m_Server.Server.Port); }

            VoiceInfo voice = Load("", "26");
            Co.Run(voice.PlayVoice(voice.GetVoiceItem((int)VoiceInfo.VoiceType.Hall).voiceUrl));
            Assert.Null(m_Voice.clip);
        }
    }
}
