/*
 * Builds a drop-down menu under a parent MainMenuItem and routes its clicks into the editor's
 * open, create, save, quit, axis and hall/case actions. LoadDropItemUI adds an item or separator
 * prefab under the BackGround child, resizes the panel from measured row heights and padding, then
 * binds the item's Button to a handler picked by the item's name. Each instance handler returns
 * early unless isListen is set, then reads WeddingManager's mode flags. When a material, hall
 * layout or case is unsaved, it shows a message tip carrying a save routine and a proceed
 * callback; otherwise it proceeds directly. Static helpers such as openCase, createCase,
 * changeHall, changCase and HidePreShowPlane need no instance. Row heights are measured once per
 * instance and reset in OnDestroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using HotFix_Project;
using Utage;
using HotFix_Project.Scene_Main;
using UnityEngine.EventSystems;

/// <summary>
/// 管理与 DropItem 相关的 事件
/// </summary>
public class DropItemList : MonoBehaviour, IPointerEnterHandler
{
    /// <summary>
    /// Name reserved for separator rows: LoadDropItemUI builds a separator instead of a button when
    /// given this name, and GetLineCount counts children carrying it.
    /// </summary>
    private string lineName = "Line";
    /// <summary>
    /// Parent menu entry, resolved in InitData; OnPointerEnter and HideListPanel call into it, so
    /// the list must sit directly under a MainMenuItem.
    /// </summary>
    private MainMenuItem mainMenuItem;
    private Transform backTrans;
    private RectTransform rectTransform;

    public static readonly float fontExtraWidth = 20f;

    /// <summary>
    /// -1 means the heights have not been measured yet; InitData measures only while both are
    /// negative, and OnDestroy puts them back to -1.
    /// </summary>
    private float lineHeight = -1;
    private float itemHeight = -1;
    /// <summary>
    /// Panel width after the latest LoadDropItemUI call; GetCompleteLoadTotalHeight returns this
    /// value.
    /// </summary>
    private float totalWidth;
    /// <summary>
    /// Gate for every click handler and for HideListPanel. It stays false until AddButtonClickEvent
    /// first finishes, and it is shared by all rows of this list.
    /// </summary>
    private bool isListen;

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        // References are fetched again on every call because LoadDropItemUI calls InitData before
        // each row it adds.
        mainMenuItem = transform.parent.GetComponent<MainMenuItem>();
        backTrans = transform.Find("BackGround");
        rectTransform = transform.GetComponent<RectTransform>();

        // Runs only for the first row. The panel size is zeroed here so that later width checks
        // start from nothing and grow to the widest item.
        if (this.lineHeight < 0 && this.itemHeight < 0)
        {
            rectTransform.sizeDelta = Vector2.zero;
            // Temporary copies exist only to read the prefab rect heights; DestroyImmediate
            // removes them at once so they never appear or get laid out.
            GameObject itemObj = Instantiate(Resources.Load<GameObject>("UIPrefabs/DropListItem"));
            GameObject lineObj = Instantiate(Resources.Load<GameObject>("UIPrefabs/DropListLine"));
            itemHeight = itemObj.GetComponent<RectTransform>().rect.height;
            lineHeight = lineObj.GetComponent<RectTransform>().rect.height;

            DestroyImmediate(itemObj);
            DestroyImmediate(lineObj);
        }
    }
    /// <summary>
    /// 鼠标进入树状UI区域事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Moving the pointer into the list area clears the parent entry's highlight.
        mainMenuItem.HideHeightColor();
    }

    /// <summary>
    /// 获取背景图片子节点下 lineName 对象的个数
    /// </summary>
    /// <returns></returns>
    public int GetLineCount()
    {
        // Counts only direct children of BackGround, so a separator nested deeper would be counted
        // as an item in the height formula.
        int num = 0;
        for (int i = 0; i < backTrans.childCount; i++)
        {
            if (backTrans.GetChild(i).name == lineName)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// 根据消息名称生成对应的树状对象
    /// </summary>
    /// <param name="byname"></param>
    /// <param name="showName"></param>
    public void LoadDropItemUI(string byname, string showName)
    {
        // InitData must run first: backTrans, rectTransform and the two measured heights are all
        // used below.
        InitData();
        if (byname != lineName)
        {
            GameObject obj = Instantiate(Resources.Load<GameObject>("UIPrefabs/DropListItem"));
            obj.transform.SetParent(backTrans);
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            // The name is what both AddButtonClickEvent and DestoryButtonClickEvent switch on, so
            // it must match one of their cases for the row to respond.
            obj.name = byname;
            //这里是获得 DropItem的原因是需要设置行高，避免有的时候 DropItem重叠的问题
            DropItem dropItem = obj.GetComponent<DropItem>();
            dropItem.SetShowName(showName, this.rectTransform);
            // The parent's GameObject name is the key into TopFuctionPanelManage.dicAllMenuItem;
            // if that key is absent, the new row is simply not registered there.
            string name = this.transform.parent.name;
            if (TopFuctionPanelManage.dicAllMenuItem.ContainsKey(name))
            {
                TopFuctionPanelManage.dicAllMenuItem[name].Add(dropItem);
            }

            VerticalLayoutGroup verticalLayoutGroup = backTrans.GetComponent<VerticalLayoutGroup>();
            // Required width is the text width from GetShowText plus the layout group's left and
            // right padding.
            float drowListWidth = dropItem.GetShowText() + verticalLayoutGroup.padding.left + verticalLayoutGroup.padding.right;
            // The new row is already parented, so it is included in the counts. For example, with
            // itemHeight 30, lineHeight 2, five children of which one is a separator, and padding
            // 5 top and 5 bottom: 30*4 + 2*1 + 10 = 132.
            float drowListHeigh = itemHeight * (backTrans.childCount - GetLineCount()) + lineHeight * GetLineCount()
                                     + verticalLayoutGroup.padding.top + verticalLayoutGroup.padding.bottom;

            //设置树状UI的宽度，高度自动增加
            if (rectTransform.rect.width < drowListWidth)
            {
                // Width only ever grows: a narrower item leaves the existing width in place, so
                // the panel ends at its widest row.
                rectTransform.sizeDelta = new Vector2(drowListWidth, rectTransform.sizeDelta.y);
            }
            // Height is always replaced with the freshly computed total, whatever it was before.
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, drowListHeigh);

            //添加按键事件
            AddButtonClickEvent(obj.name, obj.GetComponent<Button>());
        }
        else
        {
            // Separator rows get no DropItem handling, no dictionary registration and no button
            // binding.
            GameObject obj = Instantiate(Resources.Load<GameObject>("UIPrefabs/DropListLine"));
            obj.transform.SetParent(backTrans);
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            obj.name = byname;
            //设置树状UI的高度
            float drowListHeigh = itemHeight * (backTrans.childCount - GetLineCount()) + lineHeight * GetLineCount();
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, drowListHeigh);
        }


        // Recorded after either branch, so it always reflects the width after the most recent row.
        totalWidth = rectTransform.sizeDelta.x;
    }

    public float GetCompleteLoadTotalHeight()
    {
        return totalWidth;
    }


    /// <summary>
    /// 控件绑定事件
    /// </summary>
    /// <param name="byname">通过该参数来区分所绑定的按键</param>
    /// <param name="button"></param>
    public void AddButtonClickEvent(string byname, Button button)
    {
        // Handlers are gated off while rebinding. Clearing all listeners first keeps a reused
        // button from being bound twice.
        this.isListen = false;
        button.onClick.RemoveAllListeners();
        if (button)
        {
            // Each recognised name maps to exactly one handler. Names outside this list leave the
            // button with no listener.
            switch (byname)
            {
                case "OpenCase":
                    button.onClick.AddListener(OnOpenCaseClick); break;
                case "CreateCase":
                    button.onClick.AddListener(OnCreateCaseClick); break;
                case "SaveCase":
                    button.onClick.AddListener(OnSaveCaseClick); break;
                case "SaveNewCase":
                    button.onClick.AddListener(OnSaveNewCaseClick); break;
                case "CreateThing":
                    button.onClick.AddListener(OnCreateThingClick); break;
                case "SaveThing":
                    button.onClick.AddListener(OnSaveThingClick); break;
                case "SaveNewThing":
                    button.onClick.AddListener(OnSaveNewThingClick); break;
                case "Quit":
                    button.onClick.AddListener(OnQuitClick); break;
                case "Move":
                    button.onClick.AddListener(OnAxisMoveClick); break;
                case "Rotate":
                    button.onClick.AddListener(OnAxisRotateClick); break;
                case "Scale":
                    button.onClick.AddListener(OnAxisScaleClick); break;
                case "ChangeHall":
                    button.onClick.AddListener(OnChangeHallClick); break;
                case "ChangeCase":
                    button.onClick.AddListener(OnChangeCaseClick); break;
                case "ClientShortCut":
                    button.onClick.AddListener(OnClientShortCutClick); break;
                default:
                    break;
            }
        }
        // From here on, every handler of this list responds.
        this.isListen = true;
    }
    /// <summary>
    /// 销毁按键事件
    /// </summary>
    public void DestoryButtonClickEvent()
    {
        // Mirrors the bindings in AddButtonClickEvent by walking BackGround's children by name;
        // separators and unmatched names fall through to default.
        for (int i = 0; i < backTrans.childCount; i++)
        {
            Button button = backTrans.GetChild(i).GetComponent<Button>();
            if (button)
            {
                switch (backTrans.GetChild(i).name)
                {
                    case "OpenCase":
                        button.onClick.RemoveListener(OnOpenCaseClick); break;
                    case "CreateCase":
                        button.onClick.RemoveListener(OnCreateCaseClick); break;
                    case "SaveCase":
                        button.onClick.RemoveListener(OnSaveCaseClick); break;
                    case "SaveNewCase":
                        button.onClick.RemoveListener(OnSaveNewCaseClick); break;
                    case "CreateThing":
                        button.onClick.RemoveListener(OnCreateThingClick); break;
                    case "SaveThing":
                        button.onClick.RemoveListener(OnSaveThingClick); break;
                    case "SaveNewThing":
                        button.onClick.RemoveListener(OnSaveNewThingClick); break;
                    case "Quit":
                        button.onClick.RemoveListener(OnQuitClick); break;
                    case "Move":
                        button.onClick.RemoveListener(OnAxisMoveClick); break;
                    case "Rotate":
                        button.onClick.RemoveListener(OnAxisRotateClick); break;
                    case "Scale":
                        button.onClick.RemoveListener(OnAxisScaleClick); break;
                    case "ChangeHall":
                        button.onClick.RemoveListener(OnChangeHallClick); break;
                    case "ChangeCase":
                        button.onClick.RemoveListener(OnChangeCaseClick); break;
                    case "ClientShortCut":
                        button.onClick.RemoveListener(OnClientShortCutClick); break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Unbinds the row buttons and restores the -1 sentinels so that a later InitData would measure
    /// again.
    /// </summary>
    private void OnDestroy()
    {
        DestoryButtonClickEvent();
        itemHeight = -1;
        lineHeight = -1;
    }

    public void OnOpenCaseClick()
    {
        // A click arriving while isListen is false does nothing, and the list stays open.
        if (!this.isListen)
            return;
        openCase();
        HideListPanel();
    }

    /// <summary>
    /// Decision tree shared by the open flow. In thing-edit mode with an unsaved material, it
    /// prompts with wording chosen by IsEditThingSimple or CanSaveThing, and otherwise opens
    /// directly. In hall-layout mode it stops line drawing before prompting. In any other mode it
    /// checks for an unsaved layout or case.
    /// </summary>
    public static void openCase()
    {
        if (WeddingManager.Instance.IsEditThingMode)
        {
            if (WeddingManager.Instance.NeedSaveThing())
            {
                if (WeddingManager.Instance.IsEditThingSimple)
                {
                    FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveThing
                        , true, OpenCaseGiveUpSave);
                    FindUIObject.messageTipShow.SetShowLable("当前原始素材未保存，是否保存", "是", "否", "提示");
                }
                else if (WeddingManager.Instance.CanSaveThing())
                {
                    FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveThing
                        , true, OpenCaseGiveUpSave);
                    FindUIObject.messageTipShow.SetShowLable("当前婚礼素材未保存，是否保存", "是", "否", "提示");
                }
                else
                {
                    OpenCase();
                }
            }
            else
            {
                OpenCase();
            }
        }
        else if (WeddingManager.Instance.IsHallLayoutMode)
        {
            // Line drawing is switched off before the prompt appears.
            PointLineManage.SetNotDrawLineState();
            OpeenCaseTipSave(true);
        }
        else
        {
            OpeenCaseTipSave(false);
        }
    }

    /// <summary>
    /// Callback passed to every open prompt: it performs the open and also closes the tip.
    /// </summary>
    public static void OpenCaseGiveUpSave()
    {
        OpenCase();
        FindUIObject.messageTipShow.HidePanel();
    }
    /// <summary>
    /// Unsaved hall layout takes priority over an unsaved case, and only one prompt is shown
    /// because each branch returns. isLayoutMode selects whether the TopFuctionPanelManage or the
    /// FindUIObject hall-save routine is attached.
    /// </summary>
    static void OpeenCaseTipSave(bool isLayoutMode = true )
    {
        //  提示 保存 当前的文件
        if (WeddingManager.Instance.NeedSaveHallLaoyout())
        {
            if (isLayoutMode)
            {
                FindUIObject.messageTipShow.ShowButnAndAddEvent(TopFuctionPanelManage.TipSave2DDrawHall
                    , true , OpenCaseGiveUpSave);
            }
            else
            {
                FindUIObject.messageTipShow.ShowButnAndAddEvent(FindUIObject.TipSave2DDrawHall
                                    , true , OpenCaseGiveUpSave);
            }
            
            FindUIObject.messageTipShow.SetShowLable("当前宴会厅户型未保存，请先保存", "是", "否", "提示");
            return;
        }
        else if (WeddingManager.Instance.NeedSaveCase())
        {
            FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveCase 
                , true, OpenCaseGiveUpSave);
            FindUIObject.messageTipShow.SetShowLable("当前婚礼方案未保存，是否保存", "是", "否", "提示");
            return;
        }
        OpenCase();
    }

    /// <summary>
    /// Hides the other guide panels, then sets the static loadHallType before ShowCasePanle is
    /// called, so the case panel opens with CaseAndHall set.
    /// </summary>
    static void OpenCase()
    {
        HidePreShowPlane();
        ShowHallManage.loadHallType = LoadHallType.CaseAndHall;
        FindUIObject.casePanelManage.ShowCasePanle();
        FindUIObject.messageTipShow.HidePanel();
    }

    // 保存 婚礼 方案
    public void OnSaveCaseClick()
    {
        if (!this.isListen)
            return;
        HidePreShowPlane();
        FindUIObject.topMiddlePanelManage.OnShowEditorScenePlatform();
        // Three paths. In layout mode the 2D hall save panel opens. With IsHallLayout set and the
        // layout unsaved, a tip offers only the hall save routine, with no proceed callback. In
        // every other case the case save panel opens.
        if (WeddingManager.Instance.IsHallLayoutMode)
        {
            FindUIObject.save2DHall.ShowSaveCasePanel(UpdataDataType.Save2DHall);
        }
        else if (WeddingManager.Instance.IsHallLayout)
        {
            if (WeddingManager.Instance.NeedSaveHallLaoyout()) 
            {
                // Passing false and null means there is no proceed callback, so saving the case
                // cannot continue from this prompt.
                FindUIObject.messageTipShow.ShowButnAndAddEvent(FindUIObject.TipSave2DDrawHall, false, null);
                FindUIObject.messageTipShow.SetShowLable("当前宴会厅户型未保存，请先保存", "确定", "取消", "提示");
            }
            else 
            {
                FindUIObject.caseSaveUpLoading.ShowSaveCasePanel(UpdataDataType.SaveCase);
            }
        }
        else
        {
            FindUIObject.caseSaveUpLoading.ShowSaveCasePanel(UpdataDataType.SaveCase);
        }
        HideListPanel();
    }
    // 另存为 婚礼方案
    public void OnSaveNewCaseClick()
    {
        if (!this.isListen)
            return;
        HidePreShowPlane();
        FindUIObject.topMiddlePanelManage.OnShowEditorScenePlatform();
        // Same branching as OnSaveCaseClick, but with the save-as data types and the save-as hall
        // routine.
        if (WeddingManager.Instance.IsHallLayoutMode)
        {
            FindUIObject.save2DHall.ShowSaveCasePanel(UpdataDataType.SaveAs2DHall);
        }
        else if (WeddingManager.Instance.IsHallLayout)
        {
            if (WeddingManager.Instance.NeedSaveHallLaoyout()) 
            {
                FindUIObject.messageTipShow.ShowButnAndAddEvent(FindUIObject.TipSaveAs2DDrawHall, false, null);
                FindUIObject.messageTipShow.SetShowLable("当前宴会厅户型未保存，请先保存", "确定", "取消", "提示");
            } 
            else
            {
                FindUIObject.caseSaveUpLoading.ShowSaveCasePanel(UpdataDataType.SaveAsCase);
            }
        } 
        else
        {
            FindUIObject.caseSaveUpLoading.ShowSaveCasePanel(UpdataDataType.SaveAsCase);
        }
        HideListPanel();
    }
    /// <summary>
    /// 退出 应用程序
    /// </summary>
    public void OnQuitClick()
    {
        if (!this.isListen)
            return;
        // Same mode checks as openCase, but every path ends at QuitAppTip, so the user still has
        // to confirm the quit after dealing with unsaved work.
        if (WeddingManager.Instance.IsEditThingMode)
        {
            if (WeddingManager.Instance.NeedSaveThing())
            {
                if (WeddingManager.Instance.IsEditThingSimple)
                {
                    FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveThing
                        , true, QuitAppTip);
                    FindUIObject.messageTipShow.SetShowLable("当前原始素材未保存，是否保存", "是", "否", "提示");
                }
                else if (WeddingManager.Instance.CanSaveThing())
                {
                    FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveThing
                        , true, QuitAppTip);
                    FindUIObject.messageTipShow.SetShowLable("当前婚礼素材未保存，是否保存", "是", "否", "提示");
                }
                else
                {
                    QuitAppTip();
                }
            }
            else 
            {
                QuitAppTip();
            }
        }
        else if (WeddingManager.Instance.IsHallLayoutMode)
        {
            PointLineManage.SetNotDrawLineState();
            QuitAppTipSave(true);
        }
        else
        {
            QuitAppTipSave(false);
        }
    }
    /// <summary>
    /// Same priority as OpeenCaseTipSave: an unsaved hall layout is checked before an unsaved case,
    /// and QuitAppTip is the callback for both prompts.
    /// </summary>
    private void QuitAppTipSave(bool isLayoutMode = true)
    {
        //  提示 保存 当前的文件
        if (WeddingManager.Instance.NeedSaveHallLaoyout())
        {
            if (isLayoutMode)
            {
                FindUIObject.messageTipShow.ShowButnAndAddEvent(TopFuctionPanelManage.TipSave2DDrawHall
                    , true, QuitAppTip);
            }
            else
            {
                FindUIObject.messageTipShow.ShowButnAndAddEvent(FindUIObject.TipSave2DDrawHall
                    , true, QuitAppTip);
            }
            FindUIObject.messageTipShow.SetShowLable("当前宴会厅户型未保存，请先保存", "是", "否", "提示");
            return;
        }
        else if (WeddingManager.Instance.NeedSaveCase())
        {
            FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveCase,
                true, QuitAppTip);
            FindUIObject.messageTipShow.SetShowLable("当前婚礼方案未保存，是否保存", "是", "否", "提示");
            return;
        }

        QuitAppTip();
    }

    /// <summary>
    /// Final confirmation step; OnQuitApp is attached as the action and there is no second
    /// callback.
    /// </summary>
    private void QuitAppTip()
    {
        FindUIObject.messageTipShow.ShowButnAndAddEvent(OnQuitApp, true, null);
        FindUIObject.messageTipShow.SetShowLable("确定退出客户端", "确定", "取消", "提示");
    }
    private void OnQuitApp()
    {
        //退出程序在 手机上 不能生效
        Application.Quit();
    }

    /// <summary>
    /// Uses the same isListen gate. It deactivates this list and clears the parent menu toggle so
    /// the menu no longer shows as selected.
    /// </summary>
    private void HideListPanel()
    {
        if (!this.isListen)
            return;
        // 隐藏菜单树状UI
        transform.gameObject.SetActive(false);
        mainMenuItem.SetMenuToggleSelectState(false);
    }

    public void OnCreateCaseClick()
    {
        if (!this.isListen)
            return;
        // The list hides right after createCase returns, even while a save prompt is still
        // showing.
        createCase();
        HideListPanel();
    }

    // 新建 婚礼方案
    public static void createCase()
    {
        // Same decision tree as openCase, with CreatCaseGiveUpSave as the proceed callback and
        // CreateCase as the direct path.
        if (WeddingManager.Instance.IsEditThingMode)
        {
            if (WeddingManager.Instance.NeedSaveThing())
            {
                if (WeddingManager.Instance.IsEditThingSimple)
                {
                    FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveThing
                        , true, CreatCaseGiveUpSave);
                    FindUIObject.messageTipShow.SetShowLable("当前原始素材未保存，是否保存", "是", "否", "提示");
                }
                else if (WeddingManager.Instance.CanSaveThing())
                {
                    FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveThing
                        , true, CreatCaseGiveUpSave);
                    FindUIObject.messageTipShow.SetShowLable("当前婚礼素材未保存，是否保存", "是", "否", "提示");
                }
                else
                {
                    CreateCase();
                }
            }
            else
            {
                CreateCase();
            }
        }
        else if (WeddingManager.Instance.IsHallLayoutMode)
        {
            PointLineManage.SetNotDrawLineState();
            CreateCaseTipSave(true);
        }
        else 
        {
            CreateCaseTipSave(false);
        }
    }

    /// <summary>
    /// Callback passed to every create prompt: it performs the create and also closes the tip.
    /// </summary>
    public static void CreatCaseGiveUpSave()
    {
        CreateCase();
        FindUIObject.messageTipShow.HidePanel();
    }
    /// <summary>
    /// An unsaved hall layout is prompted before an unsaved case; isLayoutMode chooses which
    /// hall-save routine is attached.
    /// </summary>
    private static void CreateCaseTipSave(bool isLayoutMode = true)
    {
        //  提示 保存 当前的文件
        if (WeddingManager.Instance.NeedSaveHallLaoyout())
        {
            if (isLayoutMode)
            {
                FindUIObject.messageTipShow.ShowButnAndAddEvent(TopFuctionPanelManage.TipSave2DDrawHall
                    , true, CreatCaseGiveUpSave);
            }
            else
            {

                FindUIObject.messageTipShow.ShowButnAndAddEvent(FindUIObject.TipSave2DDrawHall
                    , true, CreatCaseGiveUpSave);
            }
            FindUIObject.messageTipShow.SetShowLable("当前宴会厅户型未保存，请先保存", "是", "否", "提示");
            return;
        }
        else if (WeddingManager.Instance.NeedSaveCase())
        {
            FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveCase
                , true, CreatCaseGiveUpSave);
            FindUIObject.messageTipShow.SetShowLable("当前婚礼方案未保存，是否保存", "是", "否", "提示");
            return;
        }
        CreateCase();
    }

    /// <summary>
    /// Clears the current selection and hides the guide panels, then sets loadHallType to
    /// CreatEmptyHall before showing the hall panel.
    /// </summary>
    private static void CreateCase()
    {
        SelectThing.HideAllSelectState();
        HidePreShowPlane();
        ShowHallManage.loadHallType = LoadHallType.CreatEmptyHall;
        FindUIObject.showHallManage.ShowHallPanel();
        FindUIObject.messageTipShow.HidePanel();
    }

    public void OnAxisMoveClick()
    {
        if (!this.isListen)
            return;
        // Takes effect only while the axis gizmo is active. It sets the gizmo mode and keeps the
        // toolbar toggle in step with it; the list hides either way.
        if (FindUIObject.axisTrans.gameObject.activeSelf)
        {
            FindUIObject.axisTrans.GetComponent<CoordAxisControl>().coordTypeValue = CoordTypeValue.Positon;
            FindUIObject.topPanelManage.controllFuction.ChangeAxisShowToggle(CoordTypeValue.Positon);
        }
        HideListPanel();
    }

    public void OnAxisRotateClick()
    {
        if (!this.isListen)
            return;
        if (FindUIObject.axisTrans.gameObject.activeSelf)
        {
            FindUIObject.axisTrans.GetComponent<CoordAxisControl>().coordTypeValue = CoordTypeValue.Rotation;
            FindUIObject.topPanelManage.controllFuction.ChangeAxisShowToggle(CoordTypeValue.Rotation);
        }
        HideListPanel();
    }

    public void OnAxisScaleClick()
    {
        if (!this.isListen)
            return;
        if (FindUIObject.axisTrans.gameObject.activeSelf)
        {
            FindUIObject.axisTrans.GetComponent<CoordAxisControl>().coordTypeValue = CoordTypeValue.Scale;
            FindUIObject.topPanelManage.controllFuction.ChangeAxisShowToggle(CoordTypeValue.Scale);
        }
        HideListPanel();
    }


    public void OnCreateThingClick()
    {
        if (!this.isListen)
            return;
        // Same save checks as createCase, but the callbacks are instance methods, so this path
        // needs a live DropItemList.
        if (WeddingManager.Instance.IsEditThingMode)
        {
            if (WeddingManager.Instance.NeedSaveThing())
            {
                if (WeddingManager.Instance.IsEditThingSimple)
                {
                    FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveThing
                        , true, CreatGiveUpSave);
                    FindUIObject.messageTipShow.SetShowLable("当前原始素材未保存，是否保存", "是", "否", "提示");
                }
                else if (WeddingManager.Instance.CanSaveThing())
                {
                    FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveThing
                        , true, CreatGiveUpSave);
                    FindUIObject.messageTipShow.SetShowLable("当前婚礼素材未保存，是否保存", "是", "否", "提示");
                }
                else
                {
                    CreateThing();
                }
            }
            else
            {
                CreateThing();
            }
        }
        else if (WeddingManager.Instance.IsHallLayoutMode)
        {
            PointLineManage.SetNotDrawLineState();
            CreateThingTipSave(true);
        }
        else
        {
            CreateThingTipSave(false);
        }
        HideListPanel();
    }

    /// <summary>
    /// Proceed callback for the create-material prompts: it runs CreateThing and closes the tip.
    /// </summary>
    private void CreatGiveUpSave()
    {
        CreateThing();
        FindUIObject.messageTipShow.HidePanel();
    }
    /// <summary>
    /// Same priority order as the other TipSave helpers, ending in CreateThing when nothing is
    /// unsaved.
    /// </summary>
    private void CreateThingTipSave(bool isLayoutMode = true)
    {
      //  提示 保存 当前的文件
        if (WeddingManager.Instance.NeedSaveHallLaoyout())
        {
            if (isLayoutMode)
            {
                FindUIObject.messageTipShow.ShowButnAndAddEvent(TopFuctionPanelManage.TipSave2DDrawHall
                    , true , CreatGiveUpSave);
            }
            else
            {
                FindUIObject.messageTipShow.ShowButnAndAddEvent(FindUIObject.TipSave2DDrawHall
                    , true , CreatGiveUpSave);
            }
            FindUIObject.messageTipShow.SetShowLable("当前宴会厅户型未保存，请先保存", "是", "否", "提示");
            return;
        }
        else if (WeddingManager.Instance.NeedSaveCase())
        {
            FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveCase
                , true, CreatGiveUpSave);
            FindUIObject.messageTipShow.SetShowLable("当前婚礼方案未保存，是否保存", "是", "否", "提示");
            return;
        }
        CreateThing();
    }

    /// <summary>
    /// The loading panel is shown and hidden within this one call. In between, it switches to the
    /// thing-editing platform, destroys the current object platform and refreshes the displayed
    /// case or material name.
    /// </summary>
    private void CreateThing()
    {
        FindUIObject.loadingWait.ShowLoadingPanel(true);
        FindUIObject.topMiddlePanelManage.OnShowEditorThingPlatform(true);
        ShowObectListManage.DestoryObjectThingPlatform();
        FindUIObject.topPanelManage.SetCaseOrThingName();
        HidePreShowPlane();
        FindUIObject.loadingWait.HideLoadingPanel();
        FindUIObject.messageTipShow.HidePanel();
    }

    public void OnSaveThingClick()
    {
        ToSaveThing(false);
    }

    public void OnSaveNewThingClick()
    {
        ToSaveThing(true);
    }

    /// <summary>
    /// Shared by save and save-as; isSaveAs only picks SaveAsThing or SaveThing for the combine
    /// panel.
    /// </summary>
    private void ToSaveThing(bool isSaveAs)
    {
        if (!this.isListen)
            return;
        if (WeddingManager.Instance.CanSaveThing())
        {
            if (isSaveAs)
            {
                FindUIObject.upLoadCombinObjectPanel.ShowSaveCombinePanel(UpdataDataType.SaveAsThing);                
            }
            else
            {
                FindUIObject.upLoadCombinObjectPanel.ShowSaveCombinePanel(UpdataDataType.SaveThing);
            }
            HidePreShowPlane();
        }
        else
        {            
            HidePreShowPlane();            
            // When the material cannot be saved, an information tip opens whose action just hides
            // the tip again.
            FindUIObject.messageTipShow.ShowButnAndAddEvent(FindUIObject.messageTipShow.HidePanel, false, null);
            FindUIObject.messageTipShow.SetShowLable("当前婚礼素材不能保存", "确定", "取消", "提示");
        }
        HideListPanel();
    }

    public void OnChangeHallClick()
    {
        if (!this.isListen)
            return;
        changeHall();
        HideListPanel();
    }

    /// <summary>
    /// Does nothing in thing-edit mode. No unsaved-work prompt is shown before the hall panel opens
    /// with the ChangeHall type.
    /// </summary>
    public static void changeHall()
    {
        if (!WeddingManager.Instance.IsEditThingMode)
        {
            SelectThing.HideAllSelectState();
            HidePreShowPlane();
            ShowHallManage.loadHallType = LoadHallType.ChangeHall;
            FindUIObject.showHallManage.ShowHallPanel();
        }
    }

    public void OnChangeCaseClick()
    {
        if (!this.isListen)
            return;
        changCase();
        HideListPanel();
    }

    /// <summary>
    /// Does nothing in thing-edit mode; otherwise it opens the case panel with loadHallType set to
    /// OnlyCase.
    /// </summary>
    public static void changCase()
    {
        if (!WeddingManager.Instance.IsEditThingMode)
        {
            SelectThing.HideAllSelectState();
            HidePreShowPlane();
            ShowHallManage.loadHallType = LoadHallType.OnlyCase;
            FindUIObject.casePanelManage.ShowCasePanle();
        }
    }

    public void OnClientShortCutClick()
    {
        if (!this.isListen)
            return;
          // Other guide panels are hidden first, so the shortcut panel is the only one visible.
          HidePreShowPlane();
        FindUIObject.shortCutManage.ShowShortCutPlane();
        HideListPanel();
    }


    /// <summary>
    /// 隐藏引导面板
    /// </summary>
    public static void HidePreShowPlane()
    {
        // Hides the case, hall, share and shortcut panels. The actions above call this before
        // opening one of them, so they do not stack.
        FindUIObject.casePanelManage.HideCasePanle();
        FindUIObject.showHallManage.HideHallPanel();
        FindUIObject.shareFuctionManage.HidePanle();
        FindUIObject.shortCutManage.HidePlane();
    }
}
