/*
 * Starts testDownloadScene's private PostLogin coroutine by reflection with a user and password,
 * then checks that only the right password writes the fixture's token into PlayerPrefs and
 * MySettings.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Online
{
    // OLD-4: testDownloadScene's "Login" (an IMGUI button, which the stand-in never presses: its coroutine is started as the button does).
    public class TestLoginTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        /// <summary>
        /// The constructor does not call Begin; the test calls it itself before signing in.
        /// </summary>
        public TestLoginTests(ServerFixture server) { m_Server = server; }

        static string Login(string user, string password)
        {
            testDownloadScene scene = new GameObject("test").AddComponent<testDownloadScene>();
            MethodInfo post = typeof(testDownloadScene).GetMethod("PostLogin", BindingFlags.NonPublic | BindingFlags.Instance);
            Co.Run((IEnumerator)post.Invoke(scene, new object[] { user, password }));
            return scene.retInfo;
        }

        [Fact]
        public void LoginStoresTheTokenAWrongPasswordDoesNot()
        {
            m_Server.Begin();
            // Both copies of the token are cleared, so an empty value after the wrong password
            // shows that nothing was stored.
            MySettings.token = string.Empty;
            PlayerPrefs.SetString("token", string.Empty);
            Login("demo", "wrong");
            Assert.Equal(string.Empty, PlayerPrefs.GetString("token"));
            Login("demo", "demo");
            Assert.Equal(m_Server.Token, PlayerPrefs.GetString("token"));
            Assert.Equal(m_Server.Token, MySettings.token);
        }
    }
}
