/*
 * Clears MySettings' private static fields by reflection, including the m_Init flag, and writes
 * the PlayerPrefs keys. It then reads the public properties and checks that each comes from its
 * key: usernick, userpublic as the editing right, token and uptoken.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Boot
{
    // BOOT-5: the user's name, editing right and tokens come from PlayerPrefs on first use.
    public class MySettingsTests
    {
        [Fact]
        public void ReadsUserAndTokensFromPlayerPrefs()
        {
            TestHost.Init();
            foreach (string field in new[] { "m_UserName", "m_Token", "m_UpToken" })
            {
                typeof(MySettings).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
            }
            typeof(MySettings).GetField("m_CanEditThing", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            // With m_Init false, the next property read loads from PlayerPrefs instead of
            // returning values left by an earlier test.
            typeof(MySettings).GetField("m_Init", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            PlayerPrefs.SetString("usernick", "小王");
            // The value 1 is read back as CanEditThing being true.
            PlayerPrefs.SetInt("userpublic", 1);
            PlayerPrefs.SetString("token", "tk-1");
            PlayerPrefs.SetString("uptoken", "up-1");

            Assert.Equal("小王", MySettings.UserName);
            Assert.True(MySettings.CanEditThing);
            Assert.Equal("tk-1", MySettings.token);
            Assert.Equal("up-1", MySettings.uptoken);
        }
    }
}
