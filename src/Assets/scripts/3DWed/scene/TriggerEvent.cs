/*
 * Plays location audio as the player enters trigger zones. When ReadTriggerInfo.isTriggerAudio is
 * set, entering a collider starts a download of a clip named after that collider's object. On
 * success the clip is stored in ReadTriggerInfo.updataClip, and the shared player button is shown
 * with the area's label. Leaving any trigger hides that button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerEvent : MonoBehaviour {
    /// <summary>
    /// Base address for remote clips; the lowercase collider name and a format extension are
    /// appended to it.
    /// </summary>
    string netWorkPath = "http://case3d.example/test10/music/c26/";

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void OnTriggerEnter(Collider other)
    {
        if (ReadTriggerInfo.isTriggerAudio)
        {
            // The collider object's name is the key for both the download file and the label, so
            // trigger objects must be named after the ReadTriggerInfo constants.
            StartCoroutine(LoadMuic(other.gameObject.name));
        }
    }

    public void OnTriggerExit(Collider other)
    {
        ReadTriggerInfo.playerButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps a trigger name to a clip in the Resources folder TriggerInfo/Audio/c26-lotus. The
    /// guest-table and welcome areas share the Welcome clip, and the main-table and sign areas
    /// share Sign.
    /// </summary>
    public AudioClip LoadAudioClip(string name)
    {
        string name_up = string.Empty;
        switch (name)
        {
            case ReadTriggerInfo.stage_tg:
                name_up = "Stage";
                break;
            case ReadTriggerInfo.tstage_tg:
                name_up = "TStage";
                break;
            case ReadTriggerInfo.mainTable_tg:
                name_up = "Sign";
                break;
            case ReadTriggerInfo.guestTable_tg:
                name_up = "Welcome";
                break;
            case ReadTriggerInfo.food_tg:
                name_up = "Food";
                break;
            case ReadTriggerInfo.welcome_tg:
                name_up = "Welcome";
                break;
            case ReadTriggerInfo.sign_tg:
                name_up = "Sign";
                break;
            case ReadTriggerInfo.hall_tg:
                name_up = "Hall";
                break;
        }
        return Resources.Load<AudioClip>("TriggerInfo/Audio/c26-lotus/" + name_up);
    }

    /// <summary>
    /// Returns the on-screen label for a trigger name, or an empty string when the name matches no
    /// trigger constant.
    /// </summary>
    public string GetAudioName(string name)
    {
        string name_up = string.Empty;
        switch (name)
        {
            case ReadTriggerInfo.stage_tg:
                name_up = "舞台";
                break;
            case ReadTriggerInfo.tstage_tg:
                name_up = "T台";
                break;
            case ReadTriggerInfo.mainTable_tg:
                name_up = "主桌";
                break;
            case ReadTriggerInfo.guestTable_tg:
                name_up = "客桌";
                break;
            case ReadTriggerInfo.food_tg:
                name_up = "甜品区";
                break;
            case ReadTriggerInfo.welcome_tg:
                name_up = "迎宾区";
                break;
            case ReadTriggerInfo.sign_tg:
                name_up = "签到区";
                break;
            case ReadTriggerInfo.hall_tg:
                name_up = "宴会厅";
                break;
        }
        return name_up;
    }

    IEnumerator LoadMuic(string name)
    {
        // No download is attempted unless ReadTriggerInfo.audioUrl holds at least one entry.
        if (ReadTriggerInfo.audioUrl == null ||ReadTriggerInfo.audioUrl.Count <=0)
        {
            yield break;
        }

        string url = netWorkPath + name.ToLower();

        // Relies on RuntimePlatform enum order. Values up to WindowsEditor cover the desktop
        // editors and players, which get .ogg; Android, iOS and later values get .mp3.
        if (Application.platform <= RuntimePlatform.WindowsEditor)
        {
            url += ".ogg";
        } else
        {
            url += ".mp3";
        }

        WWW www = new WWW(url);
        yield return www;
        // On failure the error is logged, and the button and stored clip are left unchanged.
        if (string.IsNullOrEmpty(www.error))
        {
            AudioClip audioClip = www.GetAudioClip();
            ReadTriggerInfo.playerText.text = GetAudioName(name);
            ReadTriggerInfo.playerButton.gameObject.SetActive(true);

            ReadTriggerInfo.updataClip = audioClip;
        }
        else
        {
            Debug.LogError("loading music error " + www.error);
        }
    }
}
