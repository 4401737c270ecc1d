/*
 * Runs a video view with play and pause, a progress slider, time labels and a full-screen mode.
 * InitData runs once to route audio and add button listeners. InitVideoState runs on each clip
 * change: it resets the flags and re-prepares the player. The Prepard callback then sets the
 * duration and plays, pausing 0.1 s later when isNoPause is set. Update moves the slider and time
 * label during playback, detects the end, and in full screen hides the controls after six seconds.
 * Full screen reparents maxShowRect onto the help panel, and offmin and offmax restore its
 * original layout.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoPlayerTeach : MonoBehaviour
{
    public VideoPlayer vPlayer;

    public RawImage rawImage;

    public Button playerBut;

    public Text curTimeText;

    public Text totalTimeText;

    public Text showTitleText;

    public Text showContentText;

    //显示播放状态
    public Sprite playSprite;
    //显示暂停状态
    public Sprite pauseSprite;
    //播放进度
    public Slider sliderVideo;

    public RectTransform rawImageRect;
    public RectTransform bottomRect;
    public RectTransform maxShowRect;
    public Button playerMaxButton;
    public Button closeButton;
    /// <summary>
    /// Offsets of maxShowRect captured in InitData, used to restore it when leaving full screen.
    /// </summary>
    Vector2 offmin;
    Vector2 offmax;
    private Button rawTextureBut;
    private AudioSource audioSource;

    public bool isPlayer = false;//是否处于播放状态,true时showImage为暂停，false时showImage显示为播放
    public bool isMaxShow = false;//是否放大显示
    public bool isVideo = false;//是否播放状态，true为不是在播放但暂停的状态下,false正常播放
    private bool isContineShow;//是否持续显示，true播放状态且鼠标是在显示区域
    int minute = 0; int second = 0;
    private float time = 0;
    private float curentTime = 0;//显示时间
    /// <summary>
    /// Read by Prepard. When true, playback started after preparing is paused 0.1 s later.
    /// OnPlayerClick clears it before re-preparing a finished clip, so that clip keeps playing.
    /// </summary>
    private bool isNoPause = true;//是否是不暂停的状态

    //第一次加载
    public void InitData(VideoClip clip)
    {
        offmin = maxShowRect.offsetMin;
        offmax = maxShowRect.offsetMax;
        rawTextureBut = rawImage.GetComponent<Button>();

        // A new AudioSource and four listeners are added per call, so calling InitData more than
        // once duplicates them.
        audioSource = vPlayer.gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        vPlayer.playOnAwake = false;
        vPlayer.clip = clip;

        vPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        // 设置目标通道音频源
        vPlayer.SetTargetAudioSource(0, audioSource);
        InitVideoState();
        playerBut.onClick.AddListener(OnPlayerClick);
        playerMaxButton.onClick.AddListener(OnPlayerMaxClick);
        closeButton.onClick.AddListener(OnCloseMovieClick);
        rawTextureBut.onClick.AddListener(OnRawTextShowButClick);
    }
    //初始化视频
    public void InitVideoState()
    {
        isPlayer = false;
        isVideo = false;
        isMaxShow = false;
        isContineShow = false;
        isNoPause = true;
        playerBut.GetComponent<Image>().sprite = playSprite;
        playerMaxButton.GetComponent<Image>().sprite = playSprite;
        bottomRect.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);
        playerMaxButton.gameObject.SetActive(true);
        sliderVideo.value = 0f;
        // Removing the handler before adding it keeps exactly one subscription, however often this
        // method runs.
        vPlayer.prepareCompleted -= Prepard;
        vPlayer.prepareCompleted += Prepard;
        vPlayer.Prepare();
    }
    /// <summary>
    /// 关闭播放返回主界面
    /// </summary>
    public void OnCloseMovieClick()
    {
        // Acts only in full screen. It stops and rewinds playback, puts maxShowRect back with its
        // saved offsets and resets the buttons. isVideo marks the clip as finished, so the next
        // play re-prepares from the start.
        if (isMaxShow)
        {
            vPlayer.frame = (long)vPlayer.frameCount;
            vPlayer.Stop();
            isMaxShow = false;
            isPlayer = false;
            isVideo = true;
            isNoPause = false;
            vPlayer.time = sliderVideo.value = 0f;
            maxShowRect.SetParent(transform);
            maxShowRect.anchoredPosition = new Vector2(0f, 0f);
            maxShowRect.anchorMin = new Vector2(0f, 0f);
            maxShowRect.anchorMax = new Vector2(1f, 1f);
            maxShowRect.offsetMin = offmin;
            maxShowRect.offsetMax = offmax;
            maxShowRect.localScale = Vector3.one;
            playerBut.GetComponent<Image>().sprite = playSprite;
            playerMaxButton.GetComponent<Image>().sprite = playSprite;
            bottomRect.gameObject.SetActive(false);
            closeButton.gameObject.SetActive(false);
            playerMaxButton.gameObject.SetActive(true);
        }
    }
    public void SetShowLable(string title,string content)
    {
        showTitleText.text = title;
        showContentText.text = content;
    }

    private void OnDestroy()
    {
        playerBut.onClick.RemoveListener(OnPlayerClick);
        playerMaxButton.onClick.RemoveListener(OnPlayerMaxClick);
        closeButton.onClick.RemoveListener(OnCloseMovieClick);
        rawTextureBut.onClick.RemoveListener(OnRawTextShowButClick);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Treats the clip as ended once the time is within 0.11 s of the duration held in
        // sliderVideo.maxValue. Example: duration 30.0 and time 29.9 differ by 0.1, which counts
        // as finished. Setting isVideo then stops the progress branch below.
        if (Mathf.Abs((float)vPlayer.time- sliderVideo.maxValue)<=0.11f)
        {
            vPlayer.frame = (long)vPlayer.frameCount;
            sliderVideo.value = sliderVideo.maxValue;
            vPlayer.Stop();
            isPlayer = false;
            isVideo = true;
            playerBut.GetComponent<Image>().sprite = playSprite;
            playerMaxButton.GetComponent<Image>().sprite = playSprite;
            playerMaxButton.gameObject.SetActive(true);
        }//播放结束
        else if (!isVideo&&vPlayer.isPlaying)
        {
            sliderVideo.value = (float)vPlayer.time;
            time = (float)vPlayer.time;
            // The cast applies before the division. Example: 125.7 s becomes 125, giving minute 2
            // and second 5, shown as "02:05".
            minute =(int)time / 60 ; second =(int) time % 60 ;
            curTimeText.text = string.Format("{0}:{1}", minute.ToString("D2"), second.ToString("D2"));
        }

        if (isMaxShow)
        {
            // A click inside the control bar turns off the auto-hide timer for that bar.
            if (Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint(bottomRect, Input.mousePosition))
            {//判断一个屏幕坐标是否在RectTransform里
                isContineShow = false;
            }
            if (isContineShow&&bottomRect.gameObject.activeSelf)
            {
                curentTime += Time.deltaTime;
                // After six seconds of continuous display, the cursor, control bar and close
                // button are hidden, and the timer restarts at zero.
                if (curentTime > 6)
                {//大于六秒则隐藏
                    UnityEngine.Cursor.visible = false;
                     curentTime = 0; 
                     bottomRect.gameObject.SetActive(false);
                     closeButton.gameObject.SetActive(false);
                }
            }
        }
    }
    public void OnRawTextShowButClick()
    {
        // Toggles the control bar, makes the close button follow it, and restarts the six-second
        // hide timer.
        bottomRect.gameObject.SetActive(!bottomRect.gameObject.activeSelf);
        closeButton.gameObject.SetActive(bottomRect.gameObject.activeSelf);
        curentTime = 0;
        isContineShow = true;
    }
    public void OnPlayerClick()
    {
        // Toggles between play and pause. The full-screen button is shown only while paused.
        if (!isPlayer)
        {
            vPlayer.Play();
            isPlayer = true;
            isNoPause = true;
            playerBut.GetComponent<Image>().sprite = pauseSprite;
            playerMaxButton.GetComponent<Image>().sprite = pauseSprite;
            playerMaxButton.gameObject.SetActive(false);
        }
        else
        {
            vPlayer.Pause();
            isPlayer = false;
            isNoPause = false;
            playerBut.GetComponent<Image>().sprite = playSprite;
            playerMaxButton.GetComponent<Image>().sprite = playSprite;
            playerMaxButton.gameObject.SetActive(true);
        }
        // After the clip has ended, it re-prepares and rewinds to 0. isNoPause is false, so
        // Prepard keeps playing instead of pausing.
        if (isVideo)
        {
            isNoPause = false;
            vPlayer.Prepare();
            vPlayer.time = sliderVideo.value = 0f;
            isVideo = false;
        }
    }
    /// <summary>
    /// Starts playback unconditionally, unlike the toggle in OnPlayerClick.
    /// </summary>
    public void OnPlayerView()
    {
        vPlayer.Play();
        isPlayer = true;
        isNoPause = true;
        playerBut.GetComponent<Image>().sprite = pauseSprite;
        playerMaxButton.GetComponent<Image>().sprite = pauseSprite;
        playerMaxButton.gameObject.SetActive(false);
    }
    public void OnPlayerMaxClick()
    {
        // Enters full screen only if not already in it, then always toggles playback. Calling this
        // while in full screen and playing therefore pauses.
        if (!isMaxShow)
        {
            OnMaxViewOnClick();
            isContineShow = true;
            playerMaxButton.gameObject.SetActive(false);
            closeButton.gameObject.SetActive(true);
            bottomRect.gameObject.SetActive(true);
        }
        OnPlayerClick();
    }
    /// <summary>
    /// 全屏缩放
    /// </summary>
    public void OnMaxViewOnClick()
    {
        if (isMaxShow)
        {
            maxShowRect.SetParent(transform);
            maxShowRect.anchoredPosition = new Vector2(0f, 0f);
            maxShowRect.anchorMin = new Vector2(0f, 0f);
            maxShowRect.anchorMax = new Vector2(1f, 1f);
            maxShowRect.offsetMin = offmin;
            maxShowRect.offsetMax = offmax;
            maxShowRect.localScale = Vector3.one;
            isMaxShow = false;
        }
        else
        {
            // Reparenting under the help panel with stretched anchors and zero offsets makes the
            // video fill the panel.
            maxShowRect.SetParent(FindUIObject.helpPanelManage.transform);
            maxShowRect.anchoredPosition = new Vector2(0f, 0f);
            maxShowRect.anchorMin = new Vector2(0f, 0f);
            maxShowRect.anchorMax = new Vector2(1f, 1f);
            maxShowRect.offsetMin = new Vector2(0f, 0f);
            maxShowRect.offsetMax = new Vector2(0f, 0f);
            maxShowRect.sizeDelta = new Vector2();
            maxShowRect.localScale = Vector3.one;
            isMaxShow = true;
        }

    }
    /// <summary>
    /// 按下滑动条,如果按下时是播放的则暂停
    /// </summary>
    public void OnPointDown()
    {
        vPlayer.Pause();
        // The cast to long truncates to whole seconds. Example: a slider value of 12.8 seeks to
        // 12.
        vPlayer.time = (long)sliderVideo.value;
        time = (float)vPlayer.time;
        minute = (int)time / 60; second = (int)time % 60;
        curTimeText.text = string.Format("{0}:{1}", minute.ToString("D2"), second.ToString("D2"));
    }
    /// <summary>
    /// 抬起滑动条，滑动条操作结束
    /// </summary>
    public void OnPointUp()
    {
        // Always resumes playback when the slider is released, even if the video was paused before
        // the drag.
        vPlayer.Play();
        isPlayer = true;
        playerBut.GetComponent<Image>().sprite = pauseSprite;
        playerMaxButton.GetComponent<Image>().sprite = pauseSprite;
        playerMaxButton.gameObject.SetActive(false);
        isNoPause = true;
    }
    //拖拽
    public void OnDragSlider()
    {
        vPlayer.Pause();
        // Same truncating seek as OnPointDown: the video stays paused while dragging and the time
        // label follows the slider.
        vPlayer.time = (long)sliderVideo.value;
        time = (float)vPlayer.time;
        minute = (int)time / 60; second = (int)time % 60;
        curTimeText.text = string.Format("{0}:{1}", minute.ToString("D2"), second.ToString("D2"));
    }

    private void Prepard(VideoPlayer player)
    {
        rawImage.texture = vPlayer.targetTexture;
        // Duration is frameCount divided by frameRate. Example: 900 frames at 30 fps gives 30 s,
        // shown as "00:30".
        sliderVideo.maxValue = (float)vPlayer.frameCount / vPlayer.frameRate;
        time = sliderVideo.maxValue;
        minute = (int)time / 60; second = (int)time % 60;
        totalTimeText.text = string.Format("{0}:{1}", minute.ToString("D2"), second.ToString("D2"));
        curTimeText.text = "00:00";
        // Playback starts on every completed prepare. When isNoPause is true, WaitPause stops it
        // at the start 0.1 s later.
        player.Play();
        if (isNoPause)
        {
            StartCoroutine(WaitPause());
        }
        
    }

    private IEnumerator WaitPause()
    {
        yield return new WaitForSeconds(0.1f);
        vPlayer.Pause();
        isPlayer = false;
        // Rewinds both the player and the slider to 0 after the short play that follows
        // preparation.
        vPlayer.time = sliderVideo.value = 0f;
    }
}
