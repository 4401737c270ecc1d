/*
 * Shows a spinning wait indicator that hides itself after a timeout. ShowLoadingPanel starts the
 * timer and chooses which of two images spins; Update turns that image, counts time only while the
 * timer is on, and after endTime seconds shows a timeout message and reports the failure through
 * WeddingManager. HideLoadingPanel stops and resets the timer.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 加载等待界面
/// </summary>
public class LoadingWait : MonoBehaviour
{

    private Transform imageTrans;
    private Transform imageLeftTrans;
    /// <summary>
    /// Degrees per second passed to Rotate; at 100, a full turn takes about 3.6 seconds.
    /// </summary>
    private float speedAngel = 100;
    private float currTime = 0;
    private bool isStartTiming = false;
    private bool isMiddleAnim = true;//中间图片转动
    /// <summary>
    /// Measured in scaled seconds, and counted only while the object is active, because Update does
    /// not run on an inactive object.
    /// </summary>
    private float endTime = 60;//返回超时结束等待界面时间
    void Awake()
    {
        imageTrans = transform.Find("RotateImage");
        imageLeftTrans = transform.Find("Node/RotateImage_Left");
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnDestroy()
    {
        SetTimingState();
    }

    // Update is called once per frame
    void Update()
    {
        if (isMiddleAnim)
        {
            imageLeftTrans.gameObject.SetActive(false);
            imageTrans.gameObject.SetActive(true);
            if (imageTrans != null)
            {
                imageTrans.Rotate(imageTrans.transform.forward, Time.deltaTime * speedAngel);
            }
        }
        else
        {
            imageLeftTrans.gameObject.SetActive(true);
            imageTrans.gameObject.SetActive(false);
            if (imageLeftTrans != null)
            {
                imageLeftTrans.Rotate(imageTrans.transform.forward, Time.deltaTime * speedAngel);
            }
        }
        if (isStartTiming)
        {
            currTime += Time.deltaTime;
            // With endTime 60, the timeout fires on the first frame where more than 60 seconds
            // have added up since the last SetTimingState(true).
            if (currTime > endTime)
            {
                SetTimingState();//关闭等待计时
                gameObject.SetActive(false);
                UnityEngine.Events.UnityAction upLoadCase = FindUIObject.messageTipShow.HidePanel;
                FindUIObject.messageTipShow.ShowButnAndAddEvent(upLoadCase, false, null, 460, 200);
                FindUIObject.messageTipShow.SetShowLable("请求超时，加载失败", "确定", "取消", "提示");
                if (WeddingManager.Instance != null)
                {
                    WeddingManager.Instance.SubmitException();//向服务器上传请求超时错误信息
                }
            }
        }
    }
    private void SetTimingState(bool isTiming = false)
    {
        isStartTiming = isTiming;
        currTime = 0;
    }
    public void ShowLoadingPanel(bool middleAnim = true)
    {
        // Calling this again while the panel is already shown restarts the timeout count from
        // zero.
        SetTimingState(true);
        isMiddleAnim = middleAnim;
        gameObject.SetActive(true);
    }
    public void HideLoadingPanel()
    {
        SetTimingState();
        gameObject.SetActive(false);
    }
}
