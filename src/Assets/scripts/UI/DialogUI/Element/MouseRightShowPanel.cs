/*
 * Context menu shown on right-click. Awake finds each named child button and hooks its click to an
 * action, and OnDestroy removes those same hooks. ShowPanelPos enables or greys out the buttons
 * based on the selection type and on WeddingManager's edit-thing mode. It then shows the panel
 * beside the click point, flipping to the left or upward when it would run past the right or
 * bottom screen edge. Every click handler calls its SelectThing or save-panel action and then
 * hides the panel, so one click closes the menu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 右键弹出面板管理
/// </summary>
public class MouseRightShowPanel : MonoBehaviour {

    private Button buttonCombinGroup;
    private Button buttonRemoveGroup;
    private Button buttonStorageGroup;
    private RectTransform mouseRightPanelRect;
    private Button buttonSplitGroup;
    private Button copyButton;

    private Button deleteButton;

    private Button reNameButton;

    private Button autoGeneratButton;

    private Button replaceButton;
    /// <summary>
    /// Gap added to the half-size offset in ShowPanelPos, so the panel's near edge sits this far
    /// from the click point instead of under the cursor.
    /// </summary>
    private float spaceDis = 2;
    /// <summary>
    /// Opaque grey, 118 of 255 on each channel, set on the labels of disabled buttons. Both colours
    /// are public, so they can be set in the Inspector, and they are read on every call to
    /// DisableAndActiveButton.
    /// </summary>
    public Color disableColor = new Color(118/255f,118/255f,118/255f,1);
    public Color activeColor = Color.white;
    /// <summary>
    /// Each child must exist under exactly these names. Otherwise transform.Find returns null,
    /// GetComponent throws, and the rest of Awake is skipped.
    /// </summary>
    void Awake()
    {
        // This rect serves two roles: its children are scanned in ShowPanelPos, and its width and
        // height drive the edge checks and offsets.
        mouseRightPanelRect = transform.GetComponent<RectTransform>();
        buttonCombinGroup = transform.Find("Combin_Group").GetComponent<Button>();
        buttonRemoveGroup = transform.Find("Remove_Group").GetComponent<Button>();
        buttonStorageGroup = transform.Find("Storage_Group").GetComponent<Button>();
        buttonSplitGroup = transform.Find("Split_Group").GetComponent<Button>();
        copyButton = transform.Find("Copy").GetComponent<Button>();
        deleteButton = transform.Find("Delete").GetComponent<Button>();
        reNameButton = transform.Find("ReName").GetComponent<Button>();
        autoGeneratButton = transform.Find("AutoGenerat").GetComponent<Button>();

        replaceButton = transform.Find("Replace").GetComponent<Button>();
        buttonCombinGroup.onClick.AddListener(OnCombinGroupClick);
        buttonRemoveGroup.onClick.AddListener(OnRemoveGroupClick);
        buttonStorageGroup.onClick.AddListener(OnStorageGroupClick);
        buttonSplitGroup.onClick.AddListener(OnSplitThingPrefabGroupClick);
        copyButton.onClick.AddListener(OnCloneThingClick);
        deleteButton.onClick.AddListener(OnDeleteThingClick);
        reNameButton.onClick.AddListener(ReNameGroupThing);
        autoGeneratButton.onClick.AddListener(OnAutoGenerateClick);
        replaceButton.onClick.AddListener(OnReplaceClick);
    }

    void Start ()
    {
    }
	
	void OnDestroy ()
    {
        // Removes the same method groups added in Awake. Delegates built from the same instance
        // method compare equal, so each RemoveListener matches its AddListener.
        buttonCombinGroup.onClick.RemoveListener(OnCombinGroupClick);
        buttonRemoveGroup.onClick.RemoveListener(OnRemoveGroupClick);
        buttonStorageGroup.onClick.RemoveListener(OnStorageGroupClick);
        buttonSplitGroup.onClick.RemoveListener(OnSplitThingPrefabGroupClick);
        copyButton.onClick.RemoveListener(OnCloneThingClick);
        deleteButton.onClick.RemoveListener(OnDeleteThingClick);
        reNameButton.onClick.RemoveListener(ReNameGroupThing);
        autoGeneratButton.onClick.RemoveListener(OnAutoGenerateClick);
        replaceButton.onClick.RemoveListener(OnReplaceClick);
    }

	void Update () {
		
	}

    /// <summary>
    /// 显示面板位置 isScreenPos 是否是屏幕位置
    /// </summary>
    public void ShowPanelPos(Vector3 pos, SelectThingType type, bool isScreenPos = false)
    {
        // Buttons are matched by child object name, not through the cached fields, and children
        // without a Button are skipped. A type missing from this switch leaves every button as the
        // previous call set it.
        switch (type)
        {
            case SelectThingType.SampleThing://场景预设或手动摆放物体
                for (int i = 0; i < mouseRightPanelRect.childCount; i++)
                {
                    Transform childTrans = mouseRightPanelRect.GetChild(i);
                    Button childButton = childTrans.GetComponent<Button>();
                    if (childButton)
                    {
                        // For a single placed object only Copy, Delete, AutoGenerat and Replace
                        // can be enabled; every other button is greyed out.
                        if (childTrans.name == "Copy" || childTrans.name == "Delete" || childTrans.name == "AutoGenerat" || childTrans.name== "Replace")
                        {
                            //创作模式下
                            if (childTrans.name=="Replace")
                            {
                                // Replace is enabled only when IsEditThingMode is false. In
                                // edit-thing mode it is greyed out like the unrelated buttons.
                                if (!WeddingManager.Instance.IsEditThingMode)
                                {
                                   DisableAndActiveButton(childButton, true);
                                }
                                else
                                {
                                    DisableAndActiveButton(childButton, false);
                                }
                            }
                            else {
                                DisableAndActiveButton(childButton, true);
                            }
                        }
                        else
                        {
                            DisableAndActiveButton(childButton, false);
                        }
                    }
                }
                break;
            case SelectThingType.ThingPrefab:
                for (int i = 0; i < mouseRightPanelRect.childCount; i++)
                {
                    Transform childTrans = mouseRightPanelRect.GetChild(i);
                    Button childButton = childTrans.GetComponent<Button>();
                    if (childButton)
                    {
                        // Same rules as SampleThing, plus Split_Group, so a prefab made of parts
                        // can be broken up.
                        if (childTrans.name == "Split_Group" || childTrans.name=="Copy" || childTrans.name == "Delete" || childTrans.name == "AutoGenerat" || childTrans.name == "Replace")
                        {
                            //创作模式下
                            if (childTrans.name == "Replace")
                            {
                                if (!WeddingManager.Instance.IsEditThingMode)
                                {
                                    DisableAndActiveButton(childButton, true);
                                }
                                else
                                {
                                    DisableAndActiveButton(childButton, false);
                                }
                            }
                            else
                            {
                                DisableAndActiveButton(childButton, true);
                            }

                        }
                        else
                        {
                            DisableAndActiveButton(childButton, false);
                        }
                    }
                }
                break;
            case SelectThingType.MakeGroup:
                for (int i = 0; i < mouseRightPanelRect.childCount; i++)
                {
                    Transform childTrans = mouseRightPanelRect.GetChild(i);
                    Button childButton = childTrans.GetComponent<Button>();
                    if (childButton)
                    {
                        // A pending group enables everything except Split_Group, ReName,
                        // AutoGenerat and Replace. That includes Combin_Group, Remove_Group,
                        // Storage_Group, Copy and Delete.
                        if (childTrans.name == "Split_Group" || childTrans.name == "ReName" || childTrans.name == "AutoGenerat" || childTrans.name == "Replace")
                        {
                            DisableAndActiveButton(childButton, false);
                        }
                        else
                        {
                            DisableAndActiveButton(childButton, true);
                        }
                    }
                }
                break;
            case SelectThingType.ThingGroup:
                for (int i = 0; i < mouseRightPanelRect.childCount; i++)
                {
                    Transform childTrans = mouseRightPanelRect.GetChild(i);
                    Button childButton = childTrans.GetComponent<Button>();
                    if (childButton)
                    {
                        // An existing group cannot be split or combined again. Replace follows the
                        // same edit-mode rule as above, and every other button is enabled.
                        if (childTrans.name == "Split_Group" || childTrans.name == "Combin_Group")
                        {
                            DisableAndActiveButton(childButton, false);
                        }
                        else if (childTrans.name == "Replace") {
                            if (!WeddingManager.Instance.IsEditThingMode)
                            {
                                DisableAndActiveButton(childButton, true);
                            }
                            else
                            {
                                DisableAndActiveButton(childButton, false);
                            }
                        }
                        else {
                            DisableAndActiveButton(childButton, true);
                        }
                    }
                }
                break;
            case SelectThingType.AreaNode:
                for (int i = 0; i < mouseRightPanelRect.childCount; i++)
                {
                    Transform childTrans = mouseRightPanelRect.GetChild(i);
                    Button childButton = childTrans.GetComponent<Button>();
                    if (childButton)
                    {
                        // Every button is disabled, yet the panel is still shown below with no
                        // usable entries.
                        DisableAndActiveButton(childButton, false);
                    }
                }
                break;
            case SelectThingType.AreaDifferent:
            case SelectThingType.SearchUI:
                for (int i = 0; i < mouseRightPanelRect.childCount; i++)
                {
                    Transform childTrans = mouseRightPanelRect.GetChild(i);
                    Button childButton = childTrans.GetComponent<Button>();
                    if (childButton)
                    {
                        // AreaDifferent and SearchUI share this branch through the case
                        // fall-through. Only Copy and Delete are enabled.
                        if (childTrans.name == "Copy" || childTrans.name == "Delete")
                        {
                            DisableAndActiveButton(childButton, true);
                        }
                        else
                        {
                            DisableAndActiveButton(childButton, false);
                        }
                    }
                }
                break;
        }

        // The panel is activated before it is moved, so the rect it is positioned with is the live
        // one.
        gameObject.SetActive(true);
        Vector3 screenPos = pos;
        //中  世界点坐标高于UI坐标的问题
        if (!isScreenPos)
        {
            // World points are projected through Camera.main, so a main camera must exist. Callers
            // that already hold mouse coordinates pass isScreenPos true to skip this step.
            screenPos = Camera.main.WorldToScreenPoint(pos);
        }

        // The checks compare the full panel size against the screen edges, while the offsets move
        // it by half its size plus spaceDis. With a centred pivot, the panel therefore sits
        // entirely to one side of the click. Example: screen width 1920, panel 200x300, click at
        // (1800, 500). 1800+200 ≥ 1920, so it opens to the left; 500-300 = 200 > 0, so it opens
        // downward. Its centre lands at (1800-102, 500-152) = (1698, 348).
        if ((screenPos.x + mouseRightPanelRect.rect.width) >= Screen.width)//右侧越界
        {
            // Screen y grows upward. If opening downward would reach y ≤ 0, the panel opens above
            // the click point instead.
            if ((screenPos.y - mouseRightPanelRect.rect.height) <= 0)//下面越界
            {
                transform.position = new Vector3(screenPos.x - (mouseRightPanelRect.rect.width * 0.5f + spaceDis), screenPos.y + (mouseRightPanelRect.rect.height * 0.5f + spaceDis), 0f);
            }
            else {//以Pivot为向上
                transform.position = new Vector3(screenPos.x - (mouseRightPanelRect.rect.width*0.5f+spaceDis), screenPos.y - (mouseRightPanelRect.rect.height*0.5f+spaceDis), 0f);
            }
        }
        else//右侧没有越界
        {
            if ((screenPos.y - mouseRightPanelRect.rect.height) <= 0)//下面越界
            {
                // Room on the right but not below: the panel goes to the right and upward.
                transform.position = new Vector3(screenPos.x + (mouseRightPanelRect.rect.width*0.5f + spaceDis), screenPos.y + (mouseRightPanelRect.rect.height*0.5f + spaceDis), 0f);
            }
            else
            {
                // Default placement: to the right of and below the click point.
                transform.position = new Vector3(screenPos.x + (mouseRightPanelRect.rect.width*0.5f + spaceDis), screenPos.y - (mouseRightPanelRect.rect.height*0.5f + spaceDis), 0f);
            }
        }

        
    }

    /// <summary>
    /// Only deactivates the panel. Button states stay as they are until the next ShowPanelPos.
    /// </summary>
    public void HidePanel()
    {
        gameObject.SetActive(false);
    }


    public void OnCombinGroupClick()
    {
        SelectThing.MakeCombineNewObject();
        gameObject.SetActive(false);
    }

    public void OnRemoveGroupClick()
    {
        SelectThing.SetRemoveGroupCurrentSelect();
        gameObject.SetActive(false);
    }

    public void OnStorageGroupClick()
    {
        // Unlike the other handlers, this does not act on the selection itself. It opens the save
        // panel in SaveThingGroup mode, and that panel carries out the saving.
        FindUIObject.upLoadCombinObjectPanel.ShowSaveCombinePanel(UpdataDataType.SaveThingGroup);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 分解组合物体
    /// </summary>
    public void OnSplitThingPrefabGroupClick()
    {
        // Reachable only while Split_Group is enabled, which ShowPanelPos allows just for
        // ThingPrefab selections.
        SelectThing.SplitThingPrefab();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 拷贝一个物体
    /// </summary>
    public void OnCloneThingClick()
    {
        SelectThing.CloneSelectCurrentThingObject();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 删除物体
    /// </summary>
    public void OnDeleteThingClick()
    {
        SelectThing.DestroySelectObject();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 面板显示重命名
    /// </summary>
    public void ReNameGroupThing() {
        SelectThing.OpenReNameGroupThing();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 自动生成圈
    /// </summary>
    public void OnAutoGenerateClick() {
        SelectThing.AutoGeneratCircle();
        gameObject.SetActive(false);
    }

    public void OnReplaceClick() {
        // ShowPanelPos enables Replace only outside edit-thing mode, for single objects, prefabs
        // and groups.
        SelectThing.ReplaceMakerThingObj();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Requires "Name" and "ShortCut" children with Text components under each button. Setting
    /// interactable to false stops the button's onClick from firing, so a greyed entry cannot run
    /// its handler.
    /// </summary>
    public void DisableAndActiveButton(Button button,bool active) {
        Transform childTrans = button.transform;
        if (active)
        {
            childTrans.Find("Name").GetComponent<Text>().color = activeColor;
            childTrans.Find("ShortCut").GetComponent<Text>().color = activeColor;
            button.interactable = true;
        }
        else {
            childTrans.Find("Name").GetComponent<Text>().color = disableColor;
            childTrans.Find("ShortCut").GetComponent<Text>().color = disableColor;
            button.interactable = false;
        }
    }
}
