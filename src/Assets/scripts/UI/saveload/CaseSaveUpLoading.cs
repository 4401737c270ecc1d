/*
 * 保存或者另存为案例界面,
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 模型保存和上传
/// </summary>
public class CaseSaveUpLoading : MonoBehaviour
{
    /// <summary>
    /// InitPanelData sets this to 保存设计 for a save and to 另存设计 for a save-as.
    /// </summary>
    public Text topTitleText;
    //保存按钮
    public Button saveButton;
    public Button canleButton;
    //当前输入的名称
    public InputField nameInputField;
    //名称错误提示
    public GameObject errorNameTipObj;
    //下拉框
    public Dropdown styleDropDown;
    public GameObject errorStyleObj;
    //描述
    public InputField describeField;
    //保存类型
    private UpdataDataType updataType;
    /// <summary>
    /// Passed to the updating tip panel as the message shown while the save runs.
    /// </summary>
    private string updataTipStr = "正在保存婚礼方案...";

    private void Awake()
    {
        // Listeners are added once here and removed in OnDestroy, so reopening the panel with
        // SetActive does not stack handlers.
        saveButton.onClick.AddListener(OnSaveCaseClick);
        canleButton.onClick.AddListener(OnHidePanelClick);
        nameInputField.onValueChanged.AddListener(OnNameInputChange);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 名称输入监听
    /// </summary>
    public void OnNameInputChange(string name)
    {
        //没有名称选择不了保存
        if (!string.IsNullOrEmpty(name))
        {
            // Saving needs a non-empty name, so the button follows the field on every edit.
            saveButton.interactable = true;
        }
        else
        {
            saveButton.interactable = false;
        }
    }

    void OnDestroy()
    {
        saveButton.onClick.RemoveListener(OnSaveCaseClick);
        canleButton.onClick.RemoveListener(OnHidePanelClick);
        nameInputField.onValueChanged.RemoveListener(OnNameInputChange);
    }


    /// <summary>
    /// 初始化界面数据
    /// </summary>
    private void InitPanelData()
    {
        errorNameTipObj.SetActive(false);
        errorStyleObj.SetActive(false);
        //初始化案例名称
        nameInputField.text = string.Empty;
        describeField.text = string.Empty;
        // Without a WeddingManager, the fields stay empty and the title keeps its previous text.
        if (WeddingManager.Instance != null)
        {
            // Only a plain save pre-fills the current name; a save-as starts with an empty name,
            // so a new one must be typed.
            if (updataType == UpdataDataType.SaveCase)
            {
                //保存编辑案例
                nameInputField.text = WeddingManager.Instance.EditCaseName;
                topTitleText.text = "保存设计";
            }
            else
            {
                //另存为编辑
                topTitleText.text = "另存设计";
            }

            describeField.text = WeddingManager.Instance.EditCaseDescription;
        }

        //屏蔽当前相机
        RTShowThing.ToDisplayCase();

        // The button state is set directly from the pre-filled name instead of waiting for a user
        // edit.
        if (!string.IsNullOrEmpty(nameInputField.text))
        {
            saveButton.interactable = true;
        }
        else
        {
            saveButton.interactable = false;
        }

        InitDropDown();
    }

    /// <summary>
    /// 初始化下拉框数据
    /// </summary>
    private void InitDropDown()
    {
        //初始化本地数据
        styleDropDown.options.Clear();
        // Options are rebuilt from the cached case categories in list order, so a dropdown index
        // maps straight back to a category through GetCaseCategoryList.
        List<ThingCategoryItem> list = ThingCategoryManager.GetCaseCategoryList();
        for (int i = 0; i < list.Count; i++)
        {
            Dropdown.OptionData option = new Dropdown.OptionData(list[i].Name);
            styleDropDown.options.Add(option);
        }
        // An edited case with a category id selects the option whose Id matches. A category id of
        // 0 falls back to the first option.
        if (WeddingManager.Instance.EditCaseItem.category_id != 0)
        {
            ThingCategoryItem caseCategoryItem = ThingCategoryManager.GetCaseCategoryItem(WeddingManager.Instance.EditCaseItem.category_id);
            for (int i = 0; i < list.Count; i++)
            {
                if (caseCategoryItem.Id == list[i].Id)
                {
                    styleDropDown.value = i;
                }
            }
        }
        else
        {
            styleDropDown.value = 0;
        }
        // The caption is written from the selected option so the closed dropdown shows the chosen
        // style.
        styleDropDown.captionText.text = styleDropDown.options[styleDropDown.value].text;
    }



    /// <summary>
    /// 显示保存案例界面
    /// </summary>
    public void ShowSaveCasePanel(UpdataDataType type)
    {
        // Mouse control is disabled while the panel is open; OnHidePanelClick enables it again.
        FindUIObject.mouseControl.enabled = false;
        this.updataType = type;
        gameObject.SetActive(true);
        InitPanelData();
    }


    /// <summary>
    /// 保存当前婚礼案例
    /// </summary>
    public void OnSaveCaseClick()
    {
        //当前名称不为空时候才能保存
        if (!string.IsNullOrEmpty(nameInputField.text))
        {
            //是已经选择了分类
            if (styleDropDown.value >= 0 && styleDropDown.value < ThingCategoryManager.GetCaseCategoryList().Count)
            {
                //字符串末位空格处理
                describeField.text = describeField.text.TrimStart(new char[0]);
                // With an empty char array, TrimStart and TrimEnd remove white space, so leading
                // and trailing blanks never reach the saved description.
                describeField.text = describeField.text.TrimEnd(new char[0]);

                //保存的updata类型
                FindUIObject.updatingTipPanel.ShowUpdatingCasePanel(updataTipStr, nameInputField.text, describeField.text, ThingCategoryManager.GetCaseCategoryList()[styleDropDown.value].Id, updataType);
                // The category id sent above comes from indexing the same GetCaseCategoryList that
                // InitDropDown used to fill the options. The range check before it keeps that
                // index inside the list.
                FindUIObject.bottomPanelInputSlider.HideInputObjectInfoPanel();
                //关闭面板
                OnHidePanelClick();
            }
            else
            {
                //分类错误
                errorStyleObj.SetActive(true);
            }
        }
        else
        {
            //名称错误
            errorNameTipObj.SetActive(true);
        }
        //开启相机拍摄
        RTShowThing.ToHide();
    }


    /// <summary>
    /// 隐藏面板
    /// </summary>
    public void OnHidePanelClick()
    {
        // A successful save reaches this through OnSaveCaseClick. When validation fails, the panel
        // stays open with the matching error marker shown.
        RTShowThing.ToHide();
        //初始化案例名称
        nameInputField.text = string.Empty;
        describeField.text = string.Empty;
        // Resets the form so the next open starts from the first style; InitPanelData sets the
        // selection again anyway.
        styleDropDown.value = 0;
        styleDropDown.captionText.text = styleDropDown.options[0].text;
        FindUIObject.mouseControl.enabled = true;
        gameObject.SetActive(false);
    }
}
