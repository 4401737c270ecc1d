/*
 * Shows a spinning wait panel while a save runs, and closes it when the upload finishes or a
 * timeout passes. Each Show method starts the timer, shows the panel and sets the text; for a
 * matching type it also starts the save coroutine on this component. Update polls AsyncThingUpload
 * every frame. When the upload is done, Update refreshes the thing lists for thing saves, reports
 * any error, updates the top panel names and hides the panel; if the timeout passes first, it
 * shows a timeout message instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdatingTipPanel : MonoBehaviour
{
    private Image rotateimage;
    private Text tipText;
    private Transform buttonTrans;
    private Button closeButton;
    private float speedAngel = 100;
    private float currTime;
    private bool isStartTiming;
    private UpdataDataType updataDataType = UpdataDataType.SaveThing;
    /// <summary>
    /// The timeout in seconds, measured by adding up Time.deltaTime while timing is on.
    /// </summary>
    private float endTime = 60;
    void Awake()
    {
        rotateimage = transform.Find("BackeGround/ShowRect/RotateImage").GetComponent<Image>();
        tipText = transform.Find("BackeGround/ShowRect/TipText").GetComponent<Text>();
        buttonTrans = transform.Find("BackeGround/BottomButton");
        closeButton = buttonTrans.Find("MakeSure").GetComponent<Button>();
        closeButton.onClick.AddListener(OnHidePanelClick);
        // The confirm row starts hidden, and SetShowText hides it again each time the panel is
        // shown.
        buttonTrans.gameObject.SetActive(false);

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        rotateimage.transform.Rotate(-rotateimage.transform.forward, Time.deltaTime * speedAngel);

        // Completion is polled rather than signalled, so the panel closes on the first frame after
        // the upload reports done.
        if (AsyncThingUpload.Instance.IsDone())//上传模式
        {
            #region 保存成功后的小物件界面创建和回退操作
            // Only the thing-saving types refresh the bottom panel, group node and classify menu.
            // Case and hall saves go straight to the name update.
            if (updataDataType == UpdataDataType.SaveThing || updataDataType==UpdataDataType.SaveThingGroup|| updataDataType == UpdataDataType.SaveAsThing)//保存了小物件
            {
                FindUIObject.bottomPanelInputSlider.ShowUIWithTransform();

                SelectThing.AddUIItemToGroupNodeWithMissUI();
                LeftPanelFuctionManage.RefeshClassifyMenu(updataDataType);
            }
            #endregion
            #region
            // A failed upload still counts as done, so the refresh above runs before the error
            // dialog appears.
            if (AsyncThingUpload.Instance.IsFailed())
            {
                //上传错误则弹框弹框
                UnityEngine.Events.UnityAction sureClick = new UnityEngine.Events.UnityAction(FindUIObject.messageTipShow.HidePanel);
                FindUIObject.messageTipShow.ShowButnAndAddEvent(sureClick, false, null, 460, 200);
                FindUIObject.messageTipShow.SetShowLable(AsyncThingUpload.Instance.GetErrorInfo(), "确定", "取消", "提示");
            }
            #endregion
            FindUIObject.topPanelManage.SetCaseOrThingName();//设置保存后名字和描述的显示
            // Deactivating the object stops Update and any coroutine this component started.
            gameObject.SetActive(false);
        }
        if (isStartTiming)
        {
            currTime += Time.deltaTime;
            // The check is strictly greater than endTime, so the timeout fires on the first frame
            // after 60 accumulated seconds.
            if (currTime > endTime)
            {
                // Stops timing so the timeout dialog is raised only once.
                SetTimingState(false);
                gameObject.SetActive(false);
                //请求超时则弹框
                UnityEngine.Events.UnityAction sureClick = new UnityEngine.Events.UnityAction(FindUIObject.messageTipShow.HidePanel);
                FindUIObject.messageTipShow.ShowButnAndAddEvent(sureClick, false, null, 460, 200);
                FindUIObject.messageTipShow.SetShowLable("请求超时，保存失败", "确定", "取消", "提示");

                if (WeddingManager.Instance != null)
                {
                    // The exception report is skipped when no wedding manager instance exists.
                    WeddingManager.Instance.SubmitException();
                }
            }
        }
    }
    private void OnDestroy()
    {
        // Called with its default argument, this stops timing and zeroes the elapsed time.
        SetTimingState();
        closeButton.onClick.RemoveListener(OnHidePanelClick);
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void OnHidePanelClick()
    {
        SetTimingState();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 设置超时计时
    /// </summary>
    private void SetTimingState(bool isTiming = false)
    {
        isStartTiming = isTiming;
        currTime = 0;
    }
    /// <summary>
    /// 显示上传物件
    /// </summary>
    /// <param name="tipStr"></param>
    public void ShowUpdatingThingPanel(string tipStr, string name, int cateId, UpdataDataType type, ThingObject thing = null, string id = "0")
    {
        // Timing starts before the coroutine, so a save that never reports done still ends in the
        // timeout dialog.
        SetTimingState(true);
        gameObject.SetActive(true);
        SetShowText(tipStr);
        updataDataType = type;
        if (type == UpdataDataType.SaveThingGroup)
        {
            // The group save goes through ThingManager with the passed thing and id. The other two
            // thing saves use the wedding manager and do not use thing or id.
            StartCoroutine(ThingManager.SaveThingGroup(thing, name, cateId, id));
        }
        else if (type == UpdataDataType.SaveThing)
        {
            StartCoroutine(WeddingManager.Instance.SaveThing(name, cateId));
        }
        else if (type == UpdataDataType.SaveAsThing)
        {
            StartCoroutine(WeddingManager.Instance.SaveAsThing(name, cateId));
        }
    }
    /// <summary>
    /// 提交上传案例
    /// </summary>
    /// <param name="tipStr"></param>    
    public void ShowUpdatingCasePanel(string tipStr, string name, string describe, int castId, UpdataDataType type)
    {
        SetTimingState(true);
        gameObject.SetActive(true);
        SetShowText(tipStr);
        updataDataType = type;
        if (type == UpdataDataType.SaveCase)
        {
            StartCoroutine(WeddingManager.Instance.SaveCase(name, describe, castId));
        }
        else if (type == UpdataDataType.SaveAsCase)
        {
            StartCoroutine(WeddingManager.Instance.SaveAsCase(name, describe, castId));
        }
    }
    /// <summary>
    /// 显示上传2D大厅
    /// </summary>
    /// <param name="tipStr"></param>
    public void ShowUpdating2DHallPanel(string tipStr, string hotelname, string hallname, string describe, UpdataDataType type)
    {
        SetTimingState(true);
        gameObject.SetActive(true);
        SetShowText(tipStr);
        updataDataType = type;
        if (type == UpdataDataType.Save2DHall)
        {
            StartCoroutine(WeddingManager.Instance.SaveHallLayout(hallname, hotelname,describe));
        }
        else if (type == UpdataDataType.SaveAs2DHall)
        {
            StartCoroutine(WeddingManager.Instance.SaveAsHallLayout(hallname,hotelname,describe));
        }
    }
    private void SetShowText(string tipStr)
    {
        // Sets the spinner image back to full alpha while keeping its colour.
        rotateimage.color = new Color(rotateimage.color.r, rotateimage.color.g, rotateimage.color.b, 1);
        buttonTrans.gameObject.SetActive(false);
        tipText.text = tipStr;
    }
}
