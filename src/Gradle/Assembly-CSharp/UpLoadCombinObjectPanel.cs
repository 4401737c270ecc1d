/*
 * Drives a modal panel that saves the thing being edited, saves it under a new name, or merges the
 * current selection into a new thing, depending on the UpdataDataType passed to
 * ShowSaveCombinePanel. Showing the panel resets the shared LeftPanelFuctionManage ids and
 * disables mouseControl. InitPanelData then fills in the name and title, sends the objects to
 * RTShowThing for a turnable, zoomable preview, and calls InitStyleDropDown to build the two-level
 * category menus from ThingCategoryManager. Saving checks the name and the second-level choice,
 * records the chosen category ids, hands everything to updatingTipPanel, and closes through
 * RecoveryStateValue; cancelling closes through OnHidePanelClick.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UpLoadCombinObjectPanel : MonoBehaviour
{
    public Text TopTitleText;
    public Button leftRotateButton;
    public Button rightRotateButton;
    public Slider scalePriviewSlider;
    public Button saveButton;
    public Button canleButton;

    public InputField nameInputField;
    public Dropdown oneMenuDropDown;
    public Dropdown secondMenuDropDown;

    public GameObject errorNameTipObj;//输入错误提示UI
    public GameObject errorSecondMenuTipObj;

    /// <summary>
    /// False while InitStyleDropDown sets menu values in code, so OnOneMenuChangeClick does not
    /// rebuild the second menu halfway through setup; true the rest of the time.
    /// </summary>
    bool isListen = false;

    string updataStr = "正在上传婚礼素材...";
    /// <summary>
    /// Set on each showing by ShowSaveCombinePanel; InitPanelData, InitStyleDropDown and
    /// OnSaveCombineObjectClick all branch on it.
    /// </summary>
    UpdataDataType updataType = UpdataDataType.SaveThing;

    void Awake()
    {
        errorNameTipObj.SetActive(false);
        errorSecondMenuTipObj.SetActive(false);

        // The int and string given to Get come back as param1 and param2 in the handlers, and both
        // buttons share one handler pair. The "Left"/"Right" tag is what picks the turn direction:
        // pressing starts the turn and releasing stops it.
        EventTriggerListener.Get(leftRotateButton.gameObject, 0, "Left").onDown = OnLeftRightRotatButtonClick;
        EventTriggerListener.Get(leftRotateButton.gameObject, 0, "Left").onUp = OnLeftRightRotatButtonUp;

        EventTriggerListener.Get(rightRotateButton.gameObject, 0, "Right").onDown = OnLeftRightRotatButtonClick;
        EventTriggerListener.Get(rightRotateButton.gameObject, 0, "Right").onUp = OnLeftRightRotatButtonUp;

        saveButton.onClick.AddListener(OnSaveCombineObjectClick);
        canleButton.onClick.AddListener(OnHidePanelClick);

        oneMenuDropDown.onValueChanged.AddListener(OnOneMenuChangeClick);

        //-------------------调整预览视角
        scalePriviewSlider.minValue = 0f;
        // The preview distance runs over 0..1; OnScalePreviewClick steps it by 0.05 and
        // InitPanelData starts it at 0.5.
        scalePriviewSlider.maxValue = 1f;
        scalePriviewSlider.onValueChanged.AddListener(OnScalPreviewRenderTexture);

        //调整预览视角---------------------------End

        nameInputField.onValueChanged.AddListener(OnNameInputChange);
    }

    // Use this for initialization
    void Start()
    {
        
    }

    void OnDestroy()
    {
        saveButton.onClick.RemoveListener(OnSaveCombineObjectClick);
        canleButton.onClick.RemoveListener(OnHidePanelClick);

        oneMenuDropDown.onValueChanged.RemoveListener(OnOneMenuChangeClick);

        scalePriviewSlider.onValueChanged.RemoveListener(OnScalPreviewRenderTexture);

        nameInputField.onValueChanged.RemoveListener(OnNameInputChange);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //-------输入监听
    public void OnNameInputChange(string name)
    {
        // The save button stays usable only while the name is non-empty; OnSaveCombineObjectClick
        // still checks the name again on its own.
        if (!string.IsNullOrEmpty(name))
        {
            saveButton.interactable = true;
        }
        else
        {
            saveButton.interactable = false;
        }
    }
    //输入监听---------------------------

    //-------调整预览视角
    public void OnScalPreviewRenderTexture(float value)
    {
       RTShowThing.AdjustDistance(value);
    }


    public void OnScalePreviewClick(bool bAdd)
    {
        if (bAdd)
        {
            // Slider clamps its value to the 0..1 range, and each change fires
            // OnScalPreviewRenderTexture. So 20 clicks cover the whole range, and going from 0.5
            // to 1.0 takes 10.
            scalePriviewSlider.value += 0.05f;
        }
        else
        {
            scalePriviewSlider.value -= 0.05f;
        }
    }

    public void OnViewAngleClick(int value)
    {
        RTShowThing.SetViewAngle(value);
    }

    public void OnLeftRightRotatButtonClick(GameObject go, int param1, string param2)
    {
        if (param2 == "Left")
        {
            RTShowThing.TurnStart(true);
        }
        else if(param2 == "Right")
        {
            RTShowThing.TurnStart(false);
        }
    }

    public void OnLeftRightRotatButtonUp(GameObject go, int param1, string param2)
    {
        RTShowThing.TurnStop();
    }

    public void InitStyleDropDown()
    {
        // Setting a Dropdown's value raises onValueChanged, which would call OnOneMenuChangeClick
        // and rebuild the second menu; this flag holds that off until the end of this method.
        isListen = false;

        oneMenuDropDown.ClearOptions();
        secondMenuDropDown.ClearOptions();
         // Top-level options follow the order of the category list, so a dropdown index is also an
         // index into GetCategoryList(); every later lookup in this class depends on that.
         for (int i = 0; i < ThingCategoryManager.GetCategoryList().Count; i++)
        {
            ThingCategoryItem item = ThingCategoryManager.GetCategoryList()[i];
            Dropdown.OptionData OptionData = new Dropdown.OptionData();
            OptionData.text = item.Name;
            oneMenuDropDown.options.Add(OptionData);
        }

        if(updataType == UpdataDataType.SaveThing || updataType == UpdataDataType.SaveAsThing)
        {
            // Picks the top-level entry that holds the parent of the category being edited; if no
            // category or no match is found it stays 0. For example, if that parent is the third
            // entry, thingIndex becomes 2 (the last match wins).
            int thingIndex = 0;
            ThingCategoryItem thingCategoryItem = ThingCategoryManager.GetCategoryItem(WeddingManager.Instance.EditThingCategoryId);
            if(thingCategoryItem != null)
            {
                for (int j = 0; j < ThingCategoryManager.GetCategoryList().Count; j++)
                {
                    ThingCategoryItem parentThingCategoryItem = ThingCategoryManager.GetCategoryList()[j];
                    if(thingCategoryItem.Parent.Id == parentThingCategoryItem.Id)
                    {
                        thingIndex = j;
                    }
                }
            }

            oneMenuDropDown.value = thingIndex;
        }
        else if(updataType == UpdataDataType.SaveThingGroup)
        {
            oneMenuDropDown.value = 0;
        }

        // The caption is written straight from the option text; indexing the options here assumes
        // there is at least one top-level category.
        oneMenuDropDown.captionText.text = oneMenuDropDown.options[oneMenuDropDown.value].text;

        for (int i = 0; i < ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Childs.Count; i++)
        {
            ThingCategoryItem item = ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Childs[i];
            Dropdown.OptionData OptionData = new Dropdown.OptionData();
            OptionData.text = item.Name;
            secondMenuDropDown.options.Add(OptionData);
        }

        if (updataType == UpdataDataType.SaveThing || updataType == UpdataDataType.SaveAsThing)
        {
            // Same search one level down: the position of the edited category among the chosen
            // parent's children, or 0 if it is not found.
            int thingSecondIndex = 0;
            ThingCategoryItem thingCategoryItem = ThingCategoryManager.GetCategoryItem(WeddingManager.Instance.EditThingCategoryId);
            if (thingCategoryItem != null)
            {
                for (int m = 0; m < ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Childs.Count; m++)
                {
                    ThingCategoryItem parentThingCategoryItem = ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Childs[m];
                    if (thingCategoryItem.Id == parentThingCategoryItem.Id)
                    {
                        thingSecondIndex = m;
                    }
                }

            }

            secondMenuDropDown.value = thingSecondIndex;
        }
        else if (updataType == UpdataDataType.SaveThingGroup)
        {
            secondMenuDropDown.value = 0;
        }

        // A top-level category can have no children, which leaves the second menu empty; in that
        // case the caption and the second-level id are left as they are.
        if (secondMenuDropDown.options.Count > 0)
        {
            secondMenuDropDown.captionText.text = secondMenuDropDown.options[secondMenuDropDown.value].text;
        }

        // Publishes the preselected ids; ShowSaveCombinePanel set them to -1 just before.
        LeftPanelFuctionManage.thingOneMenuId = ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Id;
        if (secondMenuDropDown.options.Count > 0)
        {
            LeftPanelFuctionManage.thingSecondMenuId = ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Childs[secondMenuDropDown.value].Id;
        }
        isListen = true;
    }

    /// <summary>
    /// Reads oneMenuDropDown.value instead of the argument and shows the first child as the
    /// caption. If the new parent has no children, the second menu is only cleared.
    /// </summary>
    void OnOneMenuChangeClick(int value)
    {
        if(isListen)
        {
            secondMenuDropDown.ClearOptions();
            if (ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Childs.Count > 0)
            {
                for (int i = 0; i < ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Childs.Count; i++)
                {
                    ThingCategoryItem item = ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Childs[i];
                    Dropdown.OptionData OptionData = new Dropdown.OptionData();
                    OptionData.text = item.Name;
                    secondMenuDropDown.options.Add(OptionData);
                } 

                secondMenuDropDown.captionText.text = secondMenuDropDown.options[0].text;
            }
        }

    }

    void InitPanelData()
    {
        errorSecondMenuTipObj.SetActive(false);
        errorNameTipObj.SetActive(false);

        nameInputField.text = string.Empty;
        // Only a plain save fills in the current name; save-as and group saves start blank, so a
        // new name has to be typed.
        if (updataType == UpdataDataType.SaveThing)
        {
            nameInputField.text = WeddingManager.Instance.EditThingName;
        }

        if (updataType == UpdataDataType.SaveThing || updataType == UpdataDataType.SaveAsThing)
        {
            // Title choice: one title when the selection holds an original thing; otherwise a
            // plain save with no current name falls back to the save-as title.
            if (SelectThing.IsHaveOringThingInEditorThing())
            {
                TopTitleText.text = "保存为婚礼素材";
            }
            else if (updataType == UpdataDataType.SaveThing)
            {
                if (string.IsNullOrEmpty(WeddingManager.Instance.EditThingName))
                {
                    TopTitleText.text = "另存婚礼素材";
                }
                else
                {
                    TopTitleText.text = "保存婚礼素材";
                }
            }
            else
            {
                TopTitleText.text = "另存婚礼素材";
            }
            
            RTShowThing.ToDisplay(WeddingManager.Instance.GetArea(WeddingAreaType.Thing).gameObject, WeddingManager.Instance.HasPrintbox(), WeddingManager.Instance.PrintboxPosition());

        }
        else if (updataType == UpdataDataType.SaveThingGroup)
        {
            TopTitleText.text = "存组婚礼素材";
              
                // A group preview gets the GameObject of every selected thing, while a single save
                // shows the whole thing area.
                List<GameObject> tempGoList = new List<GameObject>();
                for (int k = 0; k < SelectThing.GetCurrSelectList().Count; k++)
                {
                    tempGoList.Add(SelectThing.GetCurrSelectList()[k].gameObject);
                }

            RTShowThing.ToDisplay(tempGoList, WeddingManager.Instance.HasPrintbox(), WeddingManager.Instance.PrintboxPosition());

                tempGoList.Clear();
        }

        // Set here directly because assigning text that has not changed raises no onValueChanged,
        // so OnNameInputChange might not run.
        if (!string.IsNullOrEmpty(nameInputField.text))
        {
            saveButton.interactable = true;
        }
        else
        {
            saveButton.interactable = false;
        }

        scalePriviewSlider.value = 0.5f;

        // Runs last so the menus reflect updataType and the category being edited.
        InitStyleDropDown();
    }

    public void ShowSaveCombinePanel(UpdataDataType type)
    {
        //--------重置选择索引
        LeftPanelFuctionManage.oneDropMenuId = -1;
        // Cleared on every showing so ids from an earlier session do not carry over; a successful
        // save sets oneDropMenuId and secondDropMenuId again.
        LeftPanelFuctionManage.secondDropMenuId = -1;
        LeftPanelFuctionManage.thingOneMenuId = -1;
        LeftPanelFuctionManage.thingSecondMenuId = -1;
        //--------重置选择索引--------End

        FindUIObject.mouseControl.enabled = false;
        // updataType must be set before InitPanelData, which branches on it. Activating the object
        // before InitPanelData lets Awake add the listeners on the first showing before any values
        // are set. mouseControl stays off until OnHidePanelClick or RecoveryStateValue turns it
        // back on.
        updataType = type;
        this.gameObject.SetActive(true);
        InitPanelData();
    }

    public void OnSaveCombineObjectClick()
    {
        if(!string.IsNullOrEmpty(nameInputField.text))
        {
            // An empty second-level caption counts as no category chosen, so the error tip is
            // shown instead of saving.
            if (!string.IsNullOrEmpty(secondMenuDropDown.captionText.text))
            {
                // thingSecondIndex gets the Id of the chosen second-level category, and that Id is
                // what updatingTipPanel receives.
                int thingSecondIndex = ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Childs[secondMenuDropDown.value].Id;

                LeftPanelFuctionManage.oneDropMenuId = ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Id;
                LeftPanelFuctionManage.secondDropMenuId = ThingCategoryManager.GetCategoryList()[oneMenuDropDown.value].Childs[secondMenuDropDown.value].Id;

                if (updataType == UpdataDataType.SaveThing)
                {
                    FindUIObject.updatingTipPanel.ShowUpdatingThingPanel(updataStr, nameInputField.text, thingSecondIndex, updataType, null, "0");

                    RecoveryStateValue();
                }
                else if (updataType == UpdataDataType.SaveThingGroup)
                {
                    // A group is first merged into a new ThingObject; if that comes back null,
                    // nothing is sent and the panel stays open.
                    ThingObject tempCreatNewThingObject = SelectThing.MakeCombineNewObject();
                    if (tempCreatNewThingObject != null)
                    {
                        FindUIObject.updatingTipPanel.ShowUpdatingThingPanel(updataStr, nameInputField.text, thingSecondIndex, updataType, tempCreatNewThingObject, "0");
                        
                        RecoveryStateValue();
                    }
                }
                else if (updataType == UpdataDataType.SaveAsThing)
                {
                    FindUIObject.updatingTipPanel.ShowUpdatingThingPanel(updataStr, nameInputField.text, thingSecondIndex, updataType, null, "0");
                    
                    RecoveryStateValue();
                }
            }
            else
            {
                errorSecondMenuTipObj.SetActive(true);
            }
        }
        else
        {
            errorNameTipObj.SetActive(true);
        }

        // Runs on every path, so the preview is hidden even when a check fails and the panel stays
        // open.
        RTShowThing.ToHide();
    }

    public void OnHidePanelClick()
    {
        RTShowThing.ToHide();
        nameInputField.text = string.Empty;
        // Because isListen is true here, this raises OnOneMenuChangeClick, which rebuilds the
        // second menu for the first category.
        oneMenuDropDown.value = 0;
        oneMenuDropDown.captionText.text = oneMenuDropDown.options[0].text;
        FindUIObject.mouseControl.enabled = true;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes the panel after a save the same way OnHidePanelClick does, except that hiding the
    /// preview is left to OnSaveCombineObjectClick.
    /// </summary>
    public void RecoveryStateValue()
    {
        nameInputField.text = string.Empty;
        oneMenuDropDown.value = 0;
        oneMenuDropDown.captionText.text = oneMenuDropDown.options[0].text;
        FindUIObject.mouseControl.enabled = true;
        this.gameObject.SetActive(false);
    }
}
