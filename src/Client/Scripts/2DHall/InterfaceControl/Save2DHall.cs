/*
 * Runs the save / save-as dialog for the 2D hall layout. ShowSaveCasePanel disables scene
 * operation and mouse control. A coroutine then hides the surrounding UI, captures the centred
 * hall to a temporary cover PNG, loads it as the preview and fills the fields from WeddingManager
 * before revealing the dialog body. Saving passes the names and trimmed description to
 * updatingTipPanel.ShowUpdating2DHallPanel and hides the dialog, which also restores the controls.
 * The save button is interactable only while both the hotel and hall names are non-empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 保存2D户型
/// </summary>
public class Save2DHall : MonoBehaviour
{
    public Text topTitleText;

    public Button saveButton;       //保存
    public Button canleButton;      //取消

    public GameObject backGround;

    public Image previewImage;
    public InputField hotelNameField;

    public InputField hallNameField;
    public GameObject errorhotelNameTipObj;
    public GameObject errorhallNameTipObj;

    public InputField describeField;


    /// <summary>
    /// Save2DHall prefills the current hall's names; any other value shows the save-as title and
    /// leaves them blank.
    /// </summary>
    private UpdataDataType updataType;
    /// <summary>
    /// Whether mouseControl was enabled when the panel opened; OnHidePanelClick re-enables it only
    /// in that case.
    /// </summary>
    private bool isMouseControll = false;
    private string updataTipStr = "正在保存2D户型...";

    #region 重写脚本
    // Use this for initialization
    void Awake()
    {
        saveButton.onClick.AddListener(OnSave2DHallClick);
        canleButton.onClick.AddListener(OnHidePanelClick);
        hotelNameField.onValueChanged.AddListener(OnHotelNameInputChange);
        hallNameField.onValueChanged.AddListener(OnHallNameInputChange);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        saveButton.onClick.RemoveListener(OnSave2DHallClick);
        canleButton.onClick.RemoveListener(OnHidePanelClick);
        hotelNameField.onValueChanged.RemoveListener(OnHotelNameInputChange);
        hallNameField.onValueChanged.RemoveListener(OnHallNameInputChange);
    }
    #endregion

    #region 窗口显示按钮
    /// <summary>
    /// 显示面板
    /// </summary>
    public void ShowSaveCasePanel(UpdataDataType type)
    {
        FindUIObject.operationControll.enabled = false;
        isMouseControll = FindUIObject.mouseControl.enabled;
        FindUIObject.mouseControl.enabled = false;

        this.updataType = type;
        this.gameObject.SetActive(true);

        // The dialog body stays hidden until the capture and field setup at the end of
        // ShowSave2DHanll finish.
        backGround.SetActive(false);

        StartCoroutine(ShowSave2DHanll());
    }

    IEnumerator ShowSave2DHanll()
    {
        // Yielding the nested IEnumerator makes Unity wait for the capture, so the preview loads
        // from a file that has already been written.
        yield return Shoot2DHallImage();

        AsyncImageDownload.Instance.SetAsyncLocalImage(AsyncThingUpload.Instance.TempHall2DCoverFilePath(), previewImage);

        //显示表元素
        OperationControll.CreateTableByStage();

        //初始化数据
        InitPanelData();

        backGround.SetActive(true);
    }

    public IEnumerator Shoot2DHallImage()
    {
        // These UI roots are hidden for the capture and shown again afterwards, so the screenshot
        // contains the hall only.
        FindUIObject.topPanelManage.gameObject.SetActive(false);
        FindUIObject.topShadowObj.SetActive(false);
        FindUIObject.ui2DPlaneRooot.SetActive(false);

        //将场景缩放适应屏幕居中
        OperationControll.FocusScale2DDrawHallCenter();

        //截图保存
        yield return RTShowThing.SaveHall2DToPng(AsyncThingUpload.Instance.TempHall2DCoverFilePath());

        FindUIObject.topPanelManage.gameObject.SetActive(true);
        FindUIObject.topShadowObj.SetActive(true);
        FindUIObject.ui2DPlaneRooot.SetActive(true);
    }

    /// <summary>
    /// 初始化面板数据
    /// </summary>
    private void InitPanelData()
    {
        errorhotelNameTipObj.SetActive(false);
        errorhallNameTipObj.SetActive(false);
        hotelNameField.text = string.Empty;
        hallNameField.text = string.Empty;
        describeField.text = string.Empty;
        // Without a WeddingManager the fields stay empty and the title keeps its previous text.
        if (WeddingManager.Instance != null)
        {
            if (updataType == UpdataDataType.Save2DHall)
            {
                hallNameField.text = WeddingManager.Instance.EditHallName;
                hotelNameField.text = WeddingManager.Instance.EditHallHotelName;

                topTitleText.text = "保存户型";
            }
            else
            {
                topTitleText.text = "另存户型";
            }
            describeField.text = WeddingManager.Instance.EditHallDescription;
        }
        RTShowThing.ToDisplayCase();

        // Sets the button from the prefilled names; with save-as both names are empty, so the
        // button starts disabled.
        OnSaveButtonState();
    }

    /// <summary>
    /// 保存按钮状态改变
    /// </summary>
    void OnSaveButtonState()
    {
        if (!string.IsNullOrEmpty(hallNameField.text) && !string.IsNullOrEmpty(hotelNameField.text))
        {
            saveButton.interactable = true;
        }
        else
        {
            saveButton.interactable = false;
        }
    }
    #endregion

    #region UI点击事件
    /// <summary>
    /// 保存户型
    /// </summary>
    public void OnSave2DHallClick()
    {
        // The hotel name is not rechecked here; the button's interactable state already requires
        // it.
        if (!string.IsNullOrEmpty(hallNameField.text))
        {
            // Leading and trailing whitespace is removed before the description is sent.
            describeField.text = describeField.text.TrimStart();
            describeField.text = describeField.text.TrimEnd();

            //开始上传
            FindUIObject.updatingTipPanel.ShowUpdating2DHallPanel(updataTipStr, hotelNameField.text, hallNameField.text, describeField.text, updataType);

            //隐藏面板
            OnHidePanelClick();
        }
        else
        {
            errorhallNameTipObj.SetActive(true);
        }
    }

    /// <summary>
    /// 隐藏面板
    /// </summary>
    public void OnHidePanelClick()
    {
        RTShowThing.ToHide();

        // Clearing the fields fires onValueChanged, which runs OnSaveButtonState and disables the
        // save button for the next opening.
        hotelNameField.text = string.Empty;
        describeField.text = string.Empty;
        hallNameField.text = string.Empty;

        FindUIObject.operationControll.enabled = true;
        if (isMouseControll)
        {
            FindUIObject.mouseControl.enabled = true;
        }
        this.gameObject.SetActive(false);
    }

    public void OnHotelNameInputChange(string value)
    {
        OnSaveButtonState();
    }

    public void OnHallNameInputChange(string value)
    {
        OnSaveButtonState();
    }
    #endregion
}
