using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Light
{
    // LIGHT-3 in the editor as the player starts it: the ambient list's cookie button opens the cookie panel with the
    // CookieTex textures, one item each, and an item chosen shows its selection mark.
    public class CookieTests : IClassFixture<ServerFixture>
    {
        public CookieTests(ServerFixture server)
        {
            server.Begin();
        }

        [Fact]
        public void CookieButtonOpensThePanelWithTheCookieTextures()
        {
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            Transform list = Object.FindObjectOfType<ShowObectListManage>().transform;
            list.Find("ToggleGroup/AmbientList").GetComponent<Toggle>().isOn = true;
            // One frame for the ambient tab to build its rows.
            EngineHost.RunFrames(1);
            list.Find("ShowRightContent/Viewport/Content/DirectionNode/CookieLightNode/Cookie/Button").GetComponent<Button>().onClick.Invoke();

            CookieShowManage panel = FindUIObject.cookieShowManage;
            Assert.True(panel.gameObject.activeSelf);
            // "BakcGround" is spelt as the object is named; Find matches exactly.
            Transform content = panel.transform.Find("BakcGround/ShowArea/ShowCookie/Viewport/Content");
            // One item for each of the two CookieTex textures.
            Assert.Equal(2, content.childCount);
            Transform item = content.Find("cookie2");
            Assert.Equal("cookie2", item.Find("Label").GetComponent<Text>().text);
            item.GetComponent<Toggle>().isOn = true;
            Assert.True(item.Find("SelectImage").gameObject.activeSelf);
            // Only the chosen item carries the mark.
            Assert.False(content.Find("cookie1/SelectImage").gameObject.activeSelf);
        }
    }
}
