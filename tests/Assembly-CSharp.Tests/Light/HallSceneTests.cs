using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

namespace Tests.Light
{
    // CASE-2 and LIGHT-1: a hall loaded from its bundle with the light-off lightmaps of its _lmd bundle, lights switched
    // off and on; LIGHT-2/3: the hall's light colours and cookie light, saved and loaded with the case.
    public class HallSceneTests
    {
        // What the hall scene holds: lighton/lightoff groups with hall and corridor lights, a cookie light, a roof.
        static void HallScene()
        {
            foreach (string group in new[] { "lighton", "lightoff" })
            {
                GameObject go = new GameObject(group) { tag = group };
                foreach (string name in new[] { "hall_light", "corrider_light" })
                {
                    GameObject l = new GameObject(name);
                    l.transform.SetParent(go.transform);
                    l.AddComponent<UnityEngine.Light>();
                }
            }
            GameObject cookie = new GameObject("cookie") { tag = "cooklight" };
            cookie.AddComponent<UnityEngine.Light>().cookie = new Texture2D(4, 4) { name = "star" };
            new GameObject("roof") { tag = "hallroof" };
        }

        static SceneObject Load(string temp, bool withLightmaps)
        {
            string hall = Path.Combine(temp, "console02.unity3d");
            File.WriteAllBytes(hall, new byte[16]);
            File.WriteAllBytes(Path.Combine(temp, "console02_lmd.unity3d"), new byte[16]);
            SceneObject scene = new GameObject("WsHall").AddComponent<SceneObject>();
            scene.StartCoroutine(withLightmaps ? scene.LoadFromFile(hall, Path.Combine(temp, "console02_lmd.unity3d")) : scene.LoadFromFile(hall));
            Assert.True(EngineHost.RunUntil(() => scene.IsLoadDone, 20));
            Assert.Equal(1f, scene.LoadProgresss());
            return scene;
        }

        static string LightmapName(int i)
        {
            return LightmapSettings.lightmaps[i].lightmapColor.name;
        }

        [Fact]
        public void SwitchesLightmapsAndLightGroupsOffAndOn()
        {
            string temp = TestHost.Init();
            HallScene();
            LightmapSettings.lightmaps = new[] { new LightmapData { lightmapColor = new Texture2D(2, 2) { name = "on0" } }, new LightmapData { lightmapColor = new Texture2D(2, 2) { name = "on1" } } };
            SceneObject scene = Load(temp, true);
            GameObject lightOn = GameObject.Find("lighton"), lightOff = GameObject.Find("lightoff");

            scene.SwitchLightOff(true);
            Assert.Equal("Lightmap-1_comp_light", LightmapName(1));
            Assert.False(HBLightSwitchItem.g_isLightOn);
            Assert.False(lightOn.activeSelf);
            Assert.True(lightOff.activeSelf);
            scene.SwitchLightOff(false);
            Assert.Equal("on1", LightmapName(1));
            Assert.True(HBLightSwitchItem.g_isLightOn);
            Assert.True(lightOn.activeSelf);
            Assert.False(lightOff.activeSelf);

            // 卸载后不再切换光照贴图；没有 _lmd 的大厅也不切换
            scene.StartCoroutine(scene.UnloadScene());
            EngineHost.RunFrames(2);
            scene.SwitchLightOff(true);
            Assert.Equal("on0", LightmapName(0));
            scene = Load(temp, false);
            scene.SwitchLightOff(true);
            Assert.Equal("on0", LightmapName(0));
            Assert.False(lightOn.activeSelf);
        }

        [Fact]
        public void SavesLightColoursAndCookieAndLoadsThem()
        {
            string temp = TestHost.Init();
            HallScene();
            SceneObject scene = Load(temp, false);
            scene.SetLightColor(Color.red, true, true);
            scene.SetLightColor(Color.blue, false, false);
            Assert.Equal(Color.blue, GameObject.Find("lightoff").transform.Find("corrider_light").GetComponent<UnityEngine.Light>().color);

            XmlElement xml = scene.SaveToXml(new XmlDocument());
            Assert.Equal("star", ((XmlElement)xml.SelectSingleNode("CL")).GetAttribute("name"));
            XmlElement music = xml.OwnerDocument.CreateElement("music");
            music.SetAttribute("lightoff", "romance");
            xml.AppendChild(music);
            ((XmlElement)xml.SelectSingleNode("CL")).SetAttribute("name", "rose");
            EngineHost.RegisterResource("CookieTex/rose", new Texture2D(4, 4) { name = "rose" });

            scene.SetLightColor(Color.white, true, true);
            scene.SetLightColor(Color.white, false, false);
            scene.LoadFromXml(xml);
            Assert.Equal(Color.red, scene.GetLightColor(true, true));
            Assert.Equal(Color.blue, scene.GetLightColor(false, false));
            Assert.Equal("romance", scene.lightOffMusicName);
            UnityEngine.Light cookie = GameObject.FindGameObjectWithTag("cooklight").GetComponent<UnityEngine.Light>();
            Assert.Equal("rose", cookie.cookie.name);

            // 灯光动画：灭灯时打开图案灯，关闭厅内灭灯的主光，并让图案灯闪烁转动
            scene.SwitchCookieLight(true);
            Assert.True(cookie.enabled);
            Assert.False(GameObject.Find("lightoff").transform.Find("hall_light").GetComponent<UnityEngine.Light>().enabled);
            Quaternion before = cookie.transform.rotation;
            EngineHost.RunFrames(30);
            scene.CookieLightUpdate();
            Assert.InRange(cookie.intensity, 0.4f, 1.2f);
            Assert.NotEqual(before, cookie.transform.rotation);
            scene.ShowHallRoof(false);
            Assert.Null(GameObject.FindGameObjectWithTag("hallroof"));
        }
    }
}
