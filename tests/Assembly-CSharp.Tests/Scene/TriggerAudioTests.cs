using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Tests.Online;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Scene
{
    // VIEW-12: trigger zones read from the music server; entering one fetches its audio and offers it on the play button.
    public class TriggerAudioTests : IClassFixture<ServerFixture>
    {
        // 文档前多一个字符（原服务器输出 BOM），ReadFileInfo 会先读掉它
        private const string Zones = "\n<TriggerInfo>"
            + "<Item><Type>Stage</Type><Position x=\"0\" y=\"0\" z=\"10\"/><Scale x=\"8\" z=\"4\"/><AudioClip path=\"stage\"/></Item>"
            + "<Item><Type>MainTable</Type><Position x=\"0\" y=\"0\" z=\"5\"/><Scale x=\"2\" z=\"2\"/><AudioClip path=\"main\"/></Item>"
            + "<Item><Type>GuestTable</Type><Position x=\"3\" y=\"0\" z=\"2\"/><Scale x=\"2\" z=\"2\"/><AudioClip path=\"guest\"/></Item>"
            + "<Item><Type>GuestTable</Type><Position x=\"-3\" y=\"0\" z=\"2\"/><Scale x=\"2\" z=\"2\"/><AudioClip path=\"guest\"/></Item>"
            + "<Item><Type>Food</Type><Position x=\"6\" y=\"0\" z=\"0\"/><Scale x=\"3\" z=\"1\"/><AudioClip path=\"food\"/></Item>"
            + "</TriggerInfo>";

        private readonly ServerFixture m_Server;
        private readonly AudioSource m_TriggerAudio;
        private readonly AudioSource m_Music;
        private readonly Button m_PlayButton;

        public TriggerAudioTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
            GameObject gamePlay = new GameObject("GamePlay");
            m_TriggerAudio = Child(gamePlay, "TriggerAudio").AddComponent<AudioSource>();
            m_Music = Child(gamePlay, "LightOffMusic").AddComponent<AudioSource>();
            m_PlayButton = Child(Child(gamePlay, "Canvas"), "PlayerAudio").AddComponent<Button>();
            Child(m_PlayButton.gameObject, "Text").AddComponent<Text>();
            ReadTriggerInfo.triggerTransInfoList.Clear();
            ReadTriggerInfo.audioUrl.Clear();
            ReadTriggerInfo.updataClip = null;
            typeof(ReadTriggerInfo).GetField("netWorkPath", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, server.Server.BaseUrl + "/files/music/getCaseAudio.xml");
            Directory.CreateDirectory(Path.Combine(server.Store, "files", "music", "c26"));
            File.WriteAllBytes(Path.Combine(server.Store, "files", "music", "c26", "stage.ogg"), new byte[] { 1, 2, 3 });
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        private Transform LoadZones(string xml)
        {
            File.WriteAllText(Path.Combine(m_Server.Store, "files", "music", "getCaseAudio.xml"), xml);
            GameObject.Find("GamePlay").AddComponent<ReadTriggerInfo>();
            Assert.True(EngineHost.RunUntil(() => GameObject.Find("TriggerRoot") != null, 600));
            return GameObject.Find("TriggerRoot").transform;
        }

        private TriggerEvent Player()
        {
            TriggerEvent player = new GameObject("Player").AddComponent<TriggerEvent>();
            typeof(TriggerEvent).GetField("netWorkPath", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(player, m_Server.Server.BaseUrl + "/files/music/c26/");
            return player;
        }

        private static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            EngineHost.RunUntil(() => Time.time >= end, 600);
        }

        [Fact]
        public void EnteringAZoneOffersItsAudioAndPlaysItOnClick()
        {
            Transform root = LoadZones(Zones);
            Assert.Equal(5, root.childCount);
            Transform stage = root.GetChild(0);
            Assert.Equal("Stage", stage.name);
            Assert.True(stage.GetComponent<BoxCollider>().isTrigger);
            Assert.Equal(new Vector3(0, 0, 10), stage.position);
            Assert.Equal(new Vector3(8, 1, 4), stage.localScale);
            Assert.True(root.GetChild(1).GetComponent<SphereCollider>().isTrigger);
            Assert.Equal(3f, root.GetChild(1).localScale.y);
            // 同类多个区域都会建出；桌子以后的区域仍是 1 高
            Assert.Equal("GuestTable", root.GetChild(3).name);
            Assert.Equal(new Vector3(3, 1, 1), root.GetChild(4).localScale);
            Assert.Equal("food", ReadTriggerInfo.audioUrl["Food"]);
            Assert.False(m_PlayButton.gameObject.activeSelf);

            TriggerEvent player = Player();
            player.OnTriggerEnter(stage.GetComponent<Collider>());
            Assert.True(EngineHost.RunUntil(() => m_PlayButton.gameObject.activeSelf, 600));
            Assert.Equal("舞台", m_PlayButton.transform.Find("Text").GetComponent<Text>().text);
            Assert.Equal("stage", ReadTriggerInfo.updataClip.name);

            m_PlayButton.onClick.Invoke();
            Assert.Same(ReadTriggerInfo.updataClip, m_TriggerAudio.clip);
            player.OnTriggerExit(stage.GetComponent<Collider>());
            Assert.False(m_PlayButton.gameObject.activeSelf);
        }

        [Fact]
        public void BackgroundMusicDucksWhileZoneAudioPlays()
        {
            LoadZones(Zones);
            m_TriggerAudio.clip = AudioClip.Create("stage", 44100, 1, 44100, false);
            m_TriggerAudio.Play();
            EngineHost.RunFrames(1);
            Assert.Equal(0.1f, m_Music.volume);
            RunFor(1.1f);
            Assert.Equal(1f, m_Music.volume);
        }

        [Fact]
        public void NoZonesOrNoAudioLeaveTheButtonHidden()
        {
            List<LogType> logs = new List<LogType>();
            Application.LogCallback onLog = (text, stack, type) => logs.Add(type);
            Application.logMessageReceived += onLog;
            try
            {
                File.Delete(Path.Combine(m_Server.Store, "files", "music", "getCaseAudio.xml"));
                GameObject.Find("GamePlay").AddComponent<ReadTriggerInfo>();
                Assert.True(EngineHost.RunUntil(() => GameObject.Find("TriggerRoot") != null, 600));
                Assert.Equal(0, GameObject.Find("TriggerRoot").transform.childCount);
                Assert.Contains(LogType.Error, logs);

                // 没有区域信息：进入触发器不取音频
                GameObject zone = new GameObject("Stage", typeof(BoxCollider));
                TriggerEvent player = Player();
                player.OnTriggerEnter(zone.GetComponent<Collider>());
                EngineHost.RunFrames(120);
                Assert.False(m_PlayButton.gameObject.activeSelf);
                Assert.Null(ReadTriggerInfo.updataClip);

                // 服务器上没有这个音频
                ReadTriggerInfo.audioUrl["Hall"] = "hall";
                zone.name = "Hall";
                logs.Clear();
                player.OnTriggerEnter(zone.GetComponent<Collider>());
                Assert.True(EngineHost.RunUntil(() => logs.Contains(LogType.Error), 600));
                Assert.False(m_PlayButton.gameObject.activeSelf);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }
    }
}
