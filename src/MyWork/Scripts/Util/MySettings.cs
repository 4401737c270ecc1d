/*
 * Keeps the user's name, edit permission, token and upload token in static fields, loading them
 * lazily from PlayerPrefs. Every getter calls InitData first, which runs its body once and fills
 * only fields that are still empty or false. SetUser marks the data as loaded, so calling it
 * before any getter skips the PlayerPrefs load, and the tokens stay empty unless they are set.
 * Nothing here writes back to PlayerPrefs.
 */
using System.Text;
using UnityEngine;

public class MySettings
{
    private static string m_UserName = string.Empty;
    private static bool m_Init;

    public static string UserName
    {
        get
        {
            InitData();
            return m_UserName;
        }
    }

    static bool m_CanEditThing;
    public static bool CanEditThing
    {
        get
        {
            InitData();
            return m_CanEditThing;
        }
    }

    public static void SetUser(string name, bool editThing)
    {
        m_Init = true;
        m_UserName = name;
        m_CanEditThing = editThing;
    }

    private static void InitData()
    {
        if (m_Init == false)
        {
            m_Init = true;
            if (string.IsNullOrEmpty(m_UserName))
            {
                m_UserName = PlayerPrefs.GetString("usernick");
            }
            if (m_CanEditThing == false)
            {
                m_CanEditThing = PlayerPrefs.GetInt("userpublic") == 1;
            }
            if (string.IsNullOrEmpty(m_Token))
            {
                m_Token = PlayerPrefs.GetString("token");
            }
            if (string.IsNullOrEmpty(m_UpToken))
            {
                m_UpToken = PlayerPrefs.GetString("uptoken");
            }
        }
    }

    private static string m_Token = string.Empty;
    public static string token
    {
        get
        {
            InitData();
            return m_Token;
        }
        set
        {
            m_Token = value;
        }
    }

    private static string m_UpToken = string.Empty;
    public static string uptoken
    {
        get
        {
            InitData();
            return m_UpToken;
        }
        set
        {
            m_UpToken = value;
        }
    }

    /// <summary>
    /// Both URLs are built once during static setup, using the launcher version from MyGlobal as it
    /// stood at that moment.
    /// </summary>
    public static string API_CaseListUrl = MyGlobal.API_RootUrl + "/vr/program?version=" + MyGlobal.APP_Version_Launcher;
    public static string API_HotelListUrl = MyGlobal.API_RootUrl + "/vr/hotel?version=" + MyGlobal.APP_Version_Launcher;
}
