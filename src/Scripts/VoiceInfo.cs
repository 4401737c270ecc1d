/*
 * Fetches a list of narration clips from a web API and plays them on scene audio sources.
 * InitAudioSource must run first: it looks up the two AudioSources by scene path and then runs
 * RequestVoiceInfo, which parses the JSON reply into voiceList. GetVoiceItem then picks a clip by
 * its numeric VoiceType and stops the background source, and PlayVoice downloads the clip's URL
 * and plays it on the voice source. Before initialisation both sources are null, so GetVoiceItem
 * returns null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Networking;
using HBLib;
using LitJson;

public class VoiceInfo
{
    /// <summary>
    /// Base endpoint: RequestVoiceInfo appends "?cname=&lt;case&gt;" when a case name is given,
    /// otherwise "/&lt;cateId&gt;".
    /// </summary>
    private static string getVoiceInfoUrl = "https://www.voiceguide.example/api/app/v1/unity/review/";

    // 1:场地 2:tstage 10s  3:topstage 10s 4:maintable 20s  5:guest 20s  
    // 6:greet 8s  7:food 5s  8:sign 3s, 
    // {"iRet":1,"data":[
    //   {"model":"topstage","type":"stage","path":"<voice url>.ogg","duration":"10000"},
    //   {"model":"halls","type":"feast","path":"<voice url>.ogg","duration":"3000"},
    //   {"model":"stage_2","type":"runway","path":"<voice url>.ogg","duration":"10000"},
    //   {"model":"maintable","type":"top-table","path":"<voice url>.ogg","duration":"20000"},
    //   {"model":"tables","type":"customer-table","path":"<voice url>.ogg","duration":"21000"},
    //   {"model":"food_2","type":"greet","path":"<voice url>.ogg","duration":"8000"},
    //   {"model":"food","type":"sweet","path":"<voice url>.ogg","duration":"5000"},
    //   {"model":"food_3","type":"sign","path":"<voice url>.ogg","duration":"3000"}
    // ]}
    public enum VoiceType
    {
        /// <summary>
        /// Returned by GetVoiceTypeByName for any unrecognised type string, and such entries are
        /// not stored.
        /// </summary>
        None = 0,
        Hall = 1,
        TStage = 2,
        Stage = 3,
        MainTable = 4,
        GuestTable = 5,
        Welcome = 6,
        Food = 7,
        Sign = 8,
    };

    /// <summary>
    /// One parsed server entry, where duration keeps the server's millisecond figure, e.g. "10000"
    /// becomes 10000f.
    /// </summary>
    public class VoiceItem
    {
        public VoiceType    type;
        public string       voiceUrl;
        public float        duration;
    }

    /// <summary>
    /// Switches both the request URL and the file-extension handling in PlayVoice.
    /// </summary>
    private bool UseTestUrl = false;

    /// <summary>
    /// Only RequestVoiceInfo adds to this list and it never clears it, so running InitAudioSource
    /// twice appends a second copy of every entry.
    /// </summary>
    private List<VoiceItem> voiceList = new List<VoiceItem>();
    private AudioSource voiceSource = null;
    private AudioSource bgSource = null;

    public VoiceInfo()
    {
    }

    // 播放讲解时间
    static Dictionary<string, int> voicePlayTimes;
    public int GetVoiceCount()
    {
        return voiceList.Count;
    }

    /// <summary>
    /// Both scene objects must exist under these paths, since GetComponent is called on the result
    /// of Find without a check.
    /// </summary>
    public IEnumerator InitAudioSource(string caseName = "", string cateId = "")
    {
        GameObject vsbj = GameObject.Find("GamePlay/LightOnMusic");
        voiceSource = vsbj.GetComponent<AudioSource>();

        GameObject bssbj = GameObject.Find("GamePlay/LightOffMusic");
        bgSource = bssbj.GetComponent<AudioSource>();

        // Waits one frame before the web request starts.
        yield return null;

        // The voice list is requested only when a voice source was found, so without one
        // GetVoiceCount stays 0.
        if (voiceSource)
        {
            yield return RequestVoiceInfo(caseName, cateId);
        }
    }

    /// <summary>
    /// idx is matched against the enum's integer value, e.g. 4 selects the MainTable entry.
    /// </summary>
    public VoiceItem GetVoiceItem(int idx)
    {
        VoiceItem theVoice = null;

        if (voiceSource == null)
            return null;

        foreach (VoiceItem item in voiceList)
        {
            if ((int)item.type==idx)
            {
                if (!string.IsNullOrEmpty(item.voiceUrl))
                {
                    theVoice = item;
                    HBLog.Debug("-- voice play: " + item.type);
                }
                // Stops at the first entry of that type even if its URL is empty, so later
                // duplicates are never reached and the result is null.
                break;
            }
        }
        // Background music is stopped only when a usable voice was found.
        if (theVoice!=null && bgSource != null && bgSource.isPlaying)
        {
            bgSource.Stop();
        }

        return theVoice;
    }

    // 播放声音
    public IEnumerator PlayVoice(string fileUrl)
    {
        string url = fileUrl;
        // MPEG is assumed unless a branch below selects Ogg Vorbis.
        var audioType = AudioType.MPEG;  // OGGVORBIS WAV
        if (UseTestUrl)
        {
            // The test server's path has no extension: platforms whose RuntimePlatform value is at
            // or below WindowsEditor get ".ogg", others ".mp3".
            if (Application.platform <= RuntimePlatform.WindowsEditor)
            {
                url += ".ogg";
                audioType = AudioType.OGGVORBIS;
            }
            else
            {
                url += ".mp3";
            }
        }
        else
        {
            if (Application.platform <= RuntimePlatform.WindowsEditor)
            {
                // On these platforms only URLs containing ".ogg" past index 0 are played, e.g.
                // "a/b.mp3" gives -1 and the coroutine ends without playing.
                if (fileUrl.IndexOf(".ogg") <= 0)
                {
                    yield break;
                }
                else
                {
                    audioType = AudioType.OGGVORBIS;
                }
            }
        }

        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // Loads the clip as non-3D and streaming, in the format chosen above.
            AudioClip clip = www.GetAudioClip(false, true, audioType);
            voiceSource.clip = clip;
            voiceSource.Play();
        }
        else
        {
            // loa voice failed
            HBLog.Warning("load voice failed: " + www.error);
        }
    }

    private IEnumerator RequestVoiceInfo(string caseName, string cateId)
    {
        string url = getVoiceInfoUrl;
        if (UseTestUrl)
        {
            url = "http://case3d.example/test10/music/getCaseVoice.php";
            if (!string.IsNullOrEmpty(caseName))
            {
                url = url + "?cname=" + caseName;
            }
            else if (!string.IsNullOrEmpty(cateId))
            {
                url = url + "?cid=" + cateId;
            }
        }
        else
        {
            // These two inputs are redirected to category 26, and the case name is cleared so that
            // the category branch is used.
            if (cateId == "567" || caseName.IndexOf("c26-") >= 0)
            {
                cateId = "26";
                caseName = string.Empty;
            }
            // A case name takes precedence over a category id, and with neither set the bare base
            // URL is requested.
            if (!string.IsNullOrEmpty(caseName))
            {
                url = url + "?cname=" + caseName;
            }
            else if (!string.IsNullOrEmpty(cateId))
            {
                url = url +  "/" + cateId;
            }
        }
        HBLog.Info("--> GeVoiceInfo : " + caseName + " | " + cateId);

        var www = UnityWebRequest.Get(url);
        www.SetRequestHeader("Halo-App", "client");
        // Every request carries the bearer token from MySettings.
        www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);
        yield return www.SendWebRequest();

        // Only transport failures are caught here; HTTP error responses fall through to JSON
        // parsing, and a failed parse is logged by the outer catch.
        if (www.isNetworkError)
        {
            HBLog.Warning("error: " + www.error);
        }
        else
        {
            try
            {
                JsonData head = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)head["iRet"];
                if (iRet == 1)              // {"iRet":1,"data":[
                {
                    JsonData data = head["data"];
                    if (data != null)
                    {
                        for (int i = 0; i < data.Count; i++)
                        {
                            // A per-entry try, so a malformed entry is logged and skipped while
                            // the rest are still read.
                            try
                            {
                                VoiceItem item = new VoiceItem();
                                string typeName = (string)data[i]["type"];
                                item.type = GetVoiceTypeByName(typeName);
                                if (item.type != VoiceType.None)
                                {
                                    item.voiceUrl = (string)data[i]["path"];
                                    // The server may send duration as a JSON number or as a
                                    // numeric string.
                                    if (data[i]["duration"].IsInt)
                                    {
                                        item.duration = (int)data[i]["duration"];
                                    }
                                    else
                                    {
                                        item.duration = int.Parse((string)data[i]["duration"]);
                                    }
                                    voiceList.Add(item);
                                }
                            }
                            catch (System.Exception e1)
                            {
                                HBLog.Error(e1.Message);
                            }
                        }
                    }
                }
                else
                {
                    // Any iRet other than 1 is treated as "no voices", and the reply's info text
                    // is logged.
                    HBLog.Info("Voice Info: " + (string)head["info"]);
                }
            }
            catch (System.Exception e1)
            {
                HBLog.Error(e1.Message);
            }
        }
    }

    /// <summary>
    /// Maps the server's "type" string to a VoiceType, e.g. "top-table" gives MainTable; unknown
    /// names give None, which RequestVoiceInfo drops.
    /// </summary>
    public VoiceType GetVoiceTypeByName(string name)
    {
        VoiceType type = VoiceType.None;

        switch (name)
        {
            case "feast":
                type = VoiceType.Hall;
                break;
            case "runway":
                type = VoiceType.TStage;
                break;
            case "stage":
                type = VoiceType.Stage;
                break;
            case "top-table":
                type = VoiceType.MainTable;
                break;
            case "customer-table":
                type = VoiceType.GuestTable;
                break;
            case "greet":
                type = VoiceType.Welcome;
                break;
            case "sign":
                type = VoiceType.Sign;
                break;
            case "sweet":
                type = VoiceType.Food;
                break;
            default:
                break;
        }

        return type;
    }

}
