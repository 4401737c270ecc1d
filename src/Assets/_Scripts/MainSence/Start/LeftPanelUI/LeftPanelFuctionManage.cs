/*
 * Drives the left-hand panel of the main scene. It switches between the original library, object
 * management (with middle, mine and collection sub-views) and tools, slides the panel in and out,
 * and runs search. InitData must run first: it finds every child by path, wires listeners and
 * publishes several managers through static fields, so static methods such as RefeshClassifyMenu
 * can reload the image list. The current category and menu ids also live in statics, and the
 * toggle handlers read them to decide whether to clear the image list or reload it. A timer in
 * Update hides a direction tip.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 
/// @ Descapition:左侧面板功能视图管理器
/// </summary>
public class LeftPanelFuctionManage : MonoBehaviour
{

    //左侧物体管理视图中的选择按钮
    private static Toggle sourceToggle;
    //左侧工具管理视图中的选择按钮
    private static Toggle toolToggle;
    //资源分类中的选择按钮（原始库）
    private static Toggle originalToggle;

    //资源分类中一级菜单视图
    public static FirstMenuManage firstMenuManage;
    //资源分类中二级菜单视图
    public static GameObject secondMenu;
    //资源分类中展示Image视图的RectTransform组件
    private RectTransform menuAndImageRect;

    //资源分类中展示Image的管理器
    public static ShowImageManage showImageManage;

    //一级菜单资源分类中分页管理(用于展示中间栏和我的资源)
    public static PagingManage sourcePagingManage;

    //搜索Filed组件
    public static InputField searchInputField;

    //搜索的按钮
    private Button searchButton;
    //物体管理的视图
    private GameObject thingManagePanleObj;
    //物体资源管理的视图
    private GameObject thingManageObj;
    //工具管理的视图
    private GameObject toolPanelObj;

    //1级菜单的普通颜色
    private Color normalColor;
    //方案搜藏中一级菜单视图
    private FirstMenuManage collecfirstMenu;
    //方案收藏中二级菜单视图
    public static GameObject collectSecondMenu;
    //方案收藏中展示Image视图
    private GameObject collectMenuAndImageObj;
    //方案收藏中展示菜单的视图
    public static ShowImageManage collectShowImageManage;
    //方案收藏中分页菜单的视图
    public static PagingManage collectPagingManage;
    //左侧面板的RectTransform组件
    private RectTransform rectTrans;

    //收回和伸出动画时间
    private const float animatTime = 0.5f;
    //点击收回左侧面板的Button
    private Button hideButton;
    //点击展示左侧面板的Button
    private Button showButton;

    //物体资源管理的当前分类
    public static ClassifyType classifyType = ClassifyType.ORIGINAL;
    /// <summary>
    /// Sub-toggles under ThingManage, each selecting SOURCE, MYSOURCE or COLLECTSOURCE in their
    /// handlers.
    /// </summary>
    private Toggle midSourceToggle;
    private Toggle myToggle;
    private Toggle collectionToggle;
    //字体高亮颜色值
    private static Color heightColor = new Color(254f / 255, 62f / 255, 98f / 255);
    /// <summary>
    /// Unhighlighted text color for the three sub-toggles, read from the middle toggle's Text in
    /// InitData and restored when any of them turns off.
    /// </summary>
    private Color preColor;

    /// <summary>
    /// Page loaded after a switch of category, a restored selection or a new search.
    /// </summary>
    public static readonly int defaultPagNum = 1;
    /// <summary>
    /// Last of SOURCE or MYSOURCE chosen; coming back from the collection view clears the image
    /// list only when the other of the two was last, so returning to the same kind keeps what was
    /// shown.
    /// </summary>
    private ClassifyType recordToggleType = ClassifyType.SOURCE;


    //收回的面板的高度
    private float notShowButHeight = -80;
    //伸出的面板的高度
    private float showButHeight = -100;

    #region
    //一级菜单记录
    public static OneMenuItem currSelectItem = null;
    /// <summary>
    /// Reset to null together with currSelectItem in InitValueData and SearchFuction.
    /// </summary>
    public static OneMenuItem preSelectItem = null;
    /// <summary>
    /// -1 means nothing selected; LoadPreShowImageItemData and reshClassifySelectPaging read these,
    /// and a set secondMenuId takes priority over oneMenuId.
    /// </summary>
    public static int oneMenuId = -1;
    //二级菜单记录
    public static int secondMenuId = -1;


    /// <summary>
    /// Compared with oneMenuId and secondMenuId when the refresh type is SaveAsThing or
    /// SaveThingGroup.
    /// </summary>
    public static int oneDropMenuId = -1;
    public static int secondDropMenuId = -1;

    /// <summary>
    /// Compared with oneMenuId and secondMenuId when the refresh type is SaveThing.
    /// </summary>
    public static int thingOneMenuId = -1;
    public static int thingSecondMenuId = -1;
    #endregion

    //存储右侧选中的物体信息
    public static ThingObject rightEditorThingObj;

    /// <summary>
    /// When true, Update advances currentTime and hides tipDirectionObj once it reaches endTime.
    /// </summary>
    public static bool isTiming = false;
    private GameObject tipDirectionObj;

    /// <summary>
    /// Seconds counted by Update; endTime is the limit, 60 by default, set to 0 by Start when
    /// editing is allowed so the tip hides on the first timed frame.
    /// </summary>
    private float currentTime;
    private float endTime = 60;


    /// <summary>
    /// Must run before any handler or static refresh, since they use the references found here;
    /// each path must exist or the GetComponent chain throws.
    /// </summary>
    public void InitData()
    {


        rectTrans = transform.GetComponent<RectTransform>();
        // x of 0 is the fully shown position; OnHideLeftPanel moves it to minus its own width.
        rectTrans.anchoredPosition = new Vector2(0, rectTrans.anchoredPosition.y);

        sourceToggle = transform.Find("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").GetComponent<Toggle>();
        toolToggle = transform.Find("ViewPort/LeftTotalToggle/ToggleGroup/ToolToggle").GetComponent<Toggle>();
        originalToggle = transform.Find("ViewPort/LeftTotalToggle/ToggleGroup/OriginalToggle").GetComponent<Toggle>();

        thingManagePanleObj = transform.Find("ViewPort/ThingMangePanel").gameObject;
        menuAndImageRect = transform.Find("ViewPort/MenuAndImagePanel").GetComponent<RectTransform>();
        thingManageObj = thingManagePanleObj.transform.Find("ThingManage").gameObject;

        secondMenu = transform.Find("ViewPort/MenuAndImagePanel/SecondMenu").gameObject;
        // The second-level menu starts hidden for both the source menu and, below, the collection
        // menu.
        secondMenu.SetActive(false);

        showImageManage = menuAndImageRect.transform.Find("ShowImagePanel").GetComponent<ShowImageManage>();
        showImageManage.InitData();

        firstMenuManage = transform.Find("ViewPort/MenuAndImagePanel/OneMenu").GetComponent<FirstMenuManage>();
        firstMenuManage.InitData();

        sourcePagingManage = menuAndImageRect.transform.Find("BottomPanel").GetComponent<PagingManage>();
        sourcePagingManage.InitData();
        // Paging is hidden until a load shows results.
        sourcePagingManage.HidePagingPanle();

        toolPanelObj = transform.Find("ViewPort/ToolPanel").gameObject;

        searchInputField = transform.Find("ViewPort/ThingMangePanel/SearchAndFilter/Search/InputField").GetComponent<InputField>();
        // onEndEdit restores mouse control and may search; onValueChanged disables mouse control
        // while the user types.
        searchInputField.onEndEdit.AddListener(OnInputFieldSumbit);
        searchInputField.onValueChanged.AddListener(OnSearchChange);

        searchButton = searchInputField.transform.parent.Find("SearchButton").GetComponent<Button>();
        searchButton.onClick.AddListener(OnSearchClick);

        //方案收藏中初始化菜单
        collecfirstMenu = transform.Find("ViewPort/CollectImagePanel/OneMenu").GetComponent<FirstMenuManage>();
        collecfirstMenu.InitData();
        collectSecondMenu = transform.Find("ViewPort/CollectImagePanel/SecondMenu").gameObject;
        collectSecondMenu.SetActive(false);

        collectMenuAndImageObj = transform.Find("ViewPort/CollectImagePanel").gameObject;
        collectShowImageManage = collectMenuAndImageObj.transform.Find("ShowImagePanel").GetComponent<ShowImageManage>();
        collectShowImageManage.InitData();

        collectPagingManage = collectMenuAndImageObj.transform.Find("BottomPanel").GetComponent<PagingManage>();
        collectPagingManage.InitData();
        collectPagingManage.HidePagingPanle();
        // The collection view stays hidden until OncollectionChange selects it.
        collectMenuAndImageObj.SetActive(false);



        // Runs before the toggle listeners are attached, so setting isOn inside InitState doesn't
        // fire the handlers.
        InitState();

        originalToggle.onValueChanged.AddListener(OnOriginalSourceChange);
        sourceToggle.onValueChanged.AddListener(OnSourceToggleChangeClick);
        toolToggle.onValueChanged.AddListener(OnToolToggleChangeClick);

        hideButton = transform.Find("ViewPort/LeftTotalToggle/HideButton/Button").GetComponent<Button>();
        showButton = transform.Find("LeftShowButton/Button").GetComponent<Button>();
        hideButton.onClick.AddListener(OnHideLeftPanel);
        showButton.onClick.AddListener(OnShowLeftPanel);

        // The show button's parent is only shown after the hide animation completes.
        showButton.transform.parent.gameObject.SetActive(false);

        tipDirectionObj = transform.Find("TipDirection").gameObject;
        // Stays visible until the Update timer ends; if isTiming is false it is never hidden here.
        tipDirectionObj.SetActive(true);

        midSourceToggle = transform.Find("ViewPort/ThingMangePanel/ThingManage/Thing").GetComponent<Toggle>();
        myToggle = transform.Find("ViewPort/ThingMangePanel/ThingManage/MyThing").GetComponent<Toggle>();
        collectionToggle = transform.Find("ViewPort/ThingMangePanel/ThingManage/Collector").GetComponent<Toggle>();

        midSourceToggle.onValueChanged.AddListener(OnMiddSourceChange);
        myToggle.onValueChanged.AddListener(OnMySourceChange);
        collectionToggle.onValueChanged.AddListener(OncollectionChange);

        // Read before any sub-toggle handler recolors the text, so it holds the unhighlighted
        // color.
        preColor = midSourceToggle.transform.Find("Text").GetComponent<Text>().color;

        // Statics outlive this component, so ids and selections from an earlier instance are
        // cleared here.
        InitValueData();
    }

    private void Start()
    {
        // Without edit permission the timer is off and the tip stays; with it, endTime 0 hides the
        // tip on the next Update. If InitData runs after Start, InitValueData puts endTime back to
        // 60.
        if (!MySettings.CanEditThing)
        {
            isTiming = false;
        }
        else
        {
            isTiming = true;
            endTime = 0;
        }
    }


    /// <summary>
    /// 初始化状态
    /// </summary>
    public void InitState()
    {
        // Original library starts selected. normalColor is taken from its label before
        // highlighting and is reused to unhighlight the source and tool toggles.
        originalToggle.isOn = true;
        normalColor = originalToggle.transform.Find("Label").GetComponent<Text>().color;
        originalToggle.transform.Find("Label").GetComponent<Text>().color = heightColor;

        sourceToggle.isOn = false;
        toolToggle.isOn = false;
        toolPanelObj.SetActive(false);


        thingManagePanleObj.SetActive(true);
        thingManageObj.SetActive(false);
        menuAndImageRect.gameObject.SetActive(true);
        // -80 is the top offset while the ThingManage row is hidden; OnSourceToggleChangeClick
        // uses -100 while it is shown, moving the top edge down by 20 units.
        menuAndImageRect.offsetMax = new Vector2(menuAndImageRect.offsetMax.x, notShowButHeight);
    }

    private void InitValueData()
    {
        // Puts every shared selection back to the no-selection value -1 or null, and the timer to
        // its defaults.
        rightEditorThingObj = null;
        currSelectItem = null;
        preSelectItem = null;

        oneMenuId = -1;
        secondMenuId = -1;

        oneDropMenuId = -1;
        secondDropMenuId = -1;

        thingOneMenuId = -1;
        thingSecondMenuId = -1;
        recordToggleType = ClassifyType.SOURCE;
        currentTime = 0;
        endTime = 60;
    }

    void OnDestroy()
    {


        // Detaches the handlers before the statics are reset, so the static toggles and fields
        // don't keep state from this instance.
        sourceToggle.onValueChanged.RemoveListener(OnSourceToggleChangeClick);
        toolToggle.onValueChanged.RemoveListener(OnToolToggleChangeClick);
        originalToggle.onValueChanged.RemoveListener(OnOriginalSourceChange);

        hideButton.onClick.RemoveListener(OnHideLeftPanel);
        showButton.onClick.RemoveListener(OnShowLeftPanel);
        midSourceToggle.onValueChanged.RemoveListener(OnMiddSourceChange);
        myToggle.onValueChanged.RemoveListener(OnMySourceChange);
        collectionToggle.onValueChanged.RemoveListener(OncollectionChange);
        InitValueData();
    }

    private void Update()
    {
        if (isTiming)
        {
            // Frame time accumulates until it reaches endTime, then the timer resets, stops and
            // hides the tip once.
            currentTime += Time.deltaTime;
            if (currentTime >= endTime)
            {
                currentTime = 0;
                isTiming = false;
                tipDirectionObj.SetActive(false);
            }
        }

    }

    /// <summary>
    /// 点击按钮隐藏左侧面板
    /// </summary>
    public void OnHideLeftPanel()
    {
        // Slides left by the panel's own width with a 0.5 s OutCubic ease; the show button appears
        // only when the tween completes.
        rectTrans.DOAnchorPosX(-rectTrans.rect.width, animatTime).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            //开启显示的按钮
            showButton.transform.parent.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// 展示左侧面板
    /// </summary>
    public void OnShowLeftPanel()
    {
        // The show button hides at once while the panel slides back to x 0.
        rectTrans.DOAnchorPosX(0, animatTime).SetEase(Ease.OutCubic);
        showButton.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新分类
    /// </summary>
    /// <param name="type"></param>
    public static void RefeshClassifyMenu(UpdataDataType type)
    {
        // Picks the paging whose current page to reload by category; in ORIGINAL nothing is
        // refreshed.
        if (classifyType == ClassifyType.SOURCE || classifyType == ClassifyType.MYSOURCE)
        {
            reshClassifySelectPaging(classifyType, type, sourcePagingManage.currSelectIndex);
        }
        else if (classifyType == ClassifyType.COLLECTSOURCE)
        {
            reshClassifySelectPaging(classifyType, type, collectPagingManage.currSelectIndex);
        }
    }

    private static void reshClassifySelectPaging(ClassifyType classifyType, UpdataDataType type, int pagNum)
    {
        // Refreshes only when every id except secondMenuId is set; SearchFuction resets them all
        // to -1, so after a search nothing here overwrites the search results.
        if (oneDropMenuId != -1 && secondDropMenuId != -1 && oneMenuId != -1 && thingOneMenuId != -1 && thingSecondMenuId != -1)
        {
            if (secondMenuId != -1)
            {
                // SaveThing matches the thing ids and the other save types match the drop ids.
                // Example: oneMenuId 3, secondMenuId 7, thingOneMenuId 3, thingSecondMenuId 7,
                // SaveThing in SOURCE on page 2 loads showImageManage with id 7, page 2.
                if (type == UpdataDataType.SaveThing)
                {
                    if (thingOneMenuId == oneMenuId && thingSecondMenuId == secondMenuId)
                    {
                        if (classifyType != ClassifyType.COLLECTSOURCE)
                        {
                            showImageManage.LoadThingDataAndShowImageItem(secondMenuId, pagNum, string.Empty);
                        }
                        else
                        {
                            // The collection list is always loaded with id 0 and no search text,
                            // only the page changing.
                            collectShowImageManage.LoadThingDataAndShowImageItem(0, pagNum, string.Empty);
                        }

                    }
                }
                else if (type == UpdataDataType.SaveAsThing || type == UpdataDataType.SaveThingGroup)
                {
                    if (oneDropMenuId == oneMenuId && secondDropMenuId == secondMenuId)
                    {
                        if (classifyType != ClassifyType.COLLECTSOURCE)
                        {
                            showImageManage.LoadThingDataAndShowImageItem(secondMenuId, pagNum, string.Empty);
                        }
                        else
                        {
                            collectShowImageManage.LoadThingDataAndShowImageItem(0, pagNum, string.Empty);
                        }
                    }
                }
            }
            else
            {
                // With no second menu selected, matches and reloads by the first-level id alone.
                if (type == UpdataDataType.SaveThing)
                {
                    if (thingOneMenuId == oneMenuId)
                    {
                        showImageManage.LoadThingDataAndShowImageItem(oneMenuId, pagNum, string.Empty);
                    }
                }
                else if (type == UpdataDataType.SaveAsThing || type == UpdataDataType.SaveThingGroup)
                {
                    if (oneDropMenuId == oneMenuId)
                    {
                        if (classifyType != ClassifyType.COLLECTSOURCE)
                        {
                            showImageManage.LoadThingDataAndShowImageItem(oneMenuId, pagNum, string.Empty);
                        }
                        else
                        {
                            collectShowImageManage.LoadThingDataAndShowImageItem(0, pagNum, string.Empty);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 物体管理
    /// </summary>
    public void OnSourceToggleChangeClick(bool value)
    {
        // Shows the ThingManage row with the lower top offset and collapses the second menu.
        if (value)
        {
            thingManagePanleObj.SetActive(true);
            menuAndImageRect.gameObject.SetActive(true);
            menuAndImageRect.offsetMax = new Vector2(menuAndImageRect.offsetMax.x, showButHeight);

            thingManageObj.SetActive(true);

            secondMenu.SetActive(false);

            // Only when coming from ORIGINAL: setting midSourceToggle on fires OnMiddSourceChange,
            // which switches to SOURCE; then the first menu categories load.
            if (classifyType == ClassifyType.ORIGINAL)
            {
                midSourceToggle.isOn = true;

                firstMenuManage.LoadMenuCategoryData();

            }
            sourceToggle.transform.Find("Label").GetComponent<Text>().color = heightColor;
        }
        else
        {
            thingManagePanleObj.SetActive(false);
            menuAndImageRect.gameObject.SetActive(false);

            sourceToggle.transform.Find("Label").GetComponent<Text>().color = normalColor;
        }


    }

    /// <summary>
    /// 加载物体数据(原始库)
    /// </summary>
    public void OnOriginalSourceChange(bool value)
    {
        // Hides the collection view and shows the source image panel without the ThingManage row.
        if (value)
        {
            collectMenuAndImageObj.SetActive(false);
            menuAndImageRect.gameObject.SetActive(true);
            secondMenu.SetActive(false);

            thingManagePanleObj.SetActive(true);
            menuAndImageRect.gameObject.SetActive(true);
            thingManageObj.SetActive(false);
            secondMenu.SetActive(false);

            menuAndImageRect.offsetMax = new Vector2(menuAndImageRect.offsetMax.x, notShowButHeight);

            // Leaving another category turns midSourceToggle off, which only recolors its text,
            // then clears images and paging and reloads the first menu.
            if (classifyType != ClassifyType.ORIGINAL)
            {
                midSourceToggle.isOn = false;
                classifyType = ClassifyType.ORIGINAL;

                showImageManage.ClearAll();
                sourcePagingManage.HidePagingPanle();
                firstMenuManage.LoadMenuCategoryData();
            }

            originalToggle.transform.Find("Label").GetComponent<Text>().color = heightColor;
        }
        else
        {
            thingManagePanleObj.SetActive(false);
            menuAndImageRect.gameObject.SetActive(false);
            originalToggle.transform.Find("Label").GetComponent<Text>().color = normalColor;
        }
    }
    /// <summary>
    /// 工具管理的选择
    /// </summary>
    public void OnToolToggleChangeClick(bool value)
    {
        if (value)
        {
            // The collection view is hidden so it doesn't show over the tool panel.
            collectMenuAndImageObj.SetActive(false);
            toolPanelObj.SetActive(true);
            toolToggle.transform.Find("Label").GetComponent<Text>().color = heightColor;
        }
        else
        {
            toolPanelObj.SetActive(false);
            toolToggle.transform.Find("Label").GetComponent<Text>().color = normalColor;
        }
    }

    /// <summary>
    /// 偏好中间栏(主要站在点击鼠标事件前判断偏好值，点击之后判断当前offValue值),如果不进行判断会出现问题
    /// </summary>
    /// <param name="value"></param>
    public void OnMiddSourceChange(bool value)
    {
        if (value)
        {
            // Does nothing when SOURCE is already current, so repeated true events don't reload.
            if (classifyType != ClassifyType.SOURCE)
            {
                if (classifyType == ClassifyType.COLLECTSOURCE)
                {
                    collectMenuAndImageObj.SetActive(false);
                    menuAndImageRect.gameObject.SetActive(true);
                }

                // Clears when MYSOURCE was last shown or when coming from ORIGINAL; returning from
                // the collection after SOURCE keeps the earlier images.
                if (recordToggleType == ClassifyType.MYSOURCE || classifyType == ClassifyType.ORIGINAL)
                {
                    showImageManage.ClearAll();
                    sourcePagingManage.HidePagingPanle();
                }



                classifyType = ClassifyType.SOURCE;
                recordToggleType = ClassifyType.SOURCE;

                // Reloads the earlier menu selection, if any, on page 1.
                LoadPreShowImageItemData();
            }

            midSourceToggle.transform.Find("Text").GetComponent<Text>().color = Color.white;
        }
        else
        {
            midSourceToggle.transform.Find("Text").GetComponent<Text>().color = preColor;
        }
    }

    /// <summary>
    /// 保留以前的选择，如果之前没有选择则不查询
    /// </summary>
    private void LoadPreShowImageItemData()
    {
        // Example: oneMenuId 4, secondMenuId -1 loads id 4; secondMenuId 9 loads id 9 whatever
        // oneMenuId is; both -1 loads nothing.
        if (oneMenuId != -1 || secondMenuId != -1)
        {
            if (secondMenuId == -1)
            {
                showImageManage.LoadThingDataAndShowImageItem(oneMenuId, defaultPagNum, string.Empty);
            }
            else
            {
                showImageManage.LoadThingDataAndShowImageItem(secondMenuId, defaultPagNum, string.Empty);
            }
        }
    }


    /// <summary>
    /// 偏好自己的资源
    /// </summary>
    /// <param name="value"></param>
    public void OnMySourceChange(bool value)
    {
        if (value)
        {
            if (classifyType != ClassifyType.MYSOURCE)
            {

                if (classifyType == ClassifyType.COLLECTSOURCE)
                {
                    collectMenuAndImageObj.SetActive(false);
                    menuAndImageRect.gameObject.SetActive(true);
                }

                // Same rule as the middle toggle: clear only when the other kind was last shown.
                if (recordToggleType == ClassifyType.SOURCE)
                {
                    showImageManage.ClearAll();
                    sourcePagingManage.HidePagingPanle();
                }

                classifyType = ClassifyType.MYSOURCE;
                recordToggleType = ClassifyType.MYSOURCE;
                LoadPreShowImageItemData();

            }

            myToggle.transform.Find("Text").GetComponent<Text>().color = Color.white;
        }
        else
        {
            myToggle.transform.Find("Text").GetComponent<Text>().color = preColor;
        }
    }

    /// <summary>
    /// 方案收藏中的选择
    /// </summary>
    /// <param name="value"></param>
    public void OncollectionChange(bool value)
    {
        if (value)
        {
            // Swaps to the collection panel and loads id 0 at the collection paging's current
            // page, not page 1.
            if (classifyType != ClassifyType.COLLECTSOURCE)
            {
                classifyType = ClassifyType.COLLECTSOURCE;


                collectMenuAndImageObj.SetActive(true);
                menuAndImageRect.gameObject.SetActive(false);

                 collectPagingManage.HidePagingPanle();
                collectShowImageManage.LoadThingDataAndShowImageItem(0, collectPagingManage.currSelectIndex, string.Empty);

            }
            collectionToggle.transform.Find("Text").GetComponent<Text>().color = Color.white;
        }
        else
        {
            collectionToggle.transform.Find("Text").GetComponent<Text>().color = preColor;
        }
    }


    // 获取搜索的文本域
    public void OnSearchChange(string value)
    {
        // Mouse control is off while the field is edited, so typing doesn't also drive it.
        FindUIObject.mouseControl.enabled = false;

    }

   // 获取搜索的文本域
    public void OnInputFieldSumbit(string text)
    {
        // Mouse control comes back on every end of edit, whether or not a search follows.
        FindUIObject.mouseControl.enabled = true;

        // onEndEdit also fires when the field loses focus; this check keeps the search to Return
        // or keypad Enter.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {

            if (!string.IsNullOrEmpty(searchInputField.text))
            {
                SearchFuction();
            }


        }
    }

    /// <summary>
    /// 搜索的实现方法
    /// </summary>
    private void SearchFuction()
    {
  
        // A search drops the menu highlight and every id, so LoadPreShowImageItemData and
        // RefeshClassifyMenu have nothing to restore afterwards.
        if (currSelectItem != null)
        {
            currSelectItem.HideHightLight();
        }

        currSelectItem = null;
        preSelectItem = null;

        oneMenuId = -1;
        secondMenuId = -1;


        oneDropMenuId = -1;
        secondDropMenuId = -1;

        thingOneMenuId = -1;
        thingSecondMenuId = -1;
        if (classifyType != ClassifyType.COLLECTSOURCE)
        {
            sourcePagingManage.HidePagingPanle();
            // A search loads with id 0, page 1 and the field's text, in the collection panel when
            // that category is current.
            showImageManage.LoadThingDataAndShowImageItem(0, defaultPagNum, searchInputField.text);
        }
        else
        {
            collectPagingManage.HidePagingPanle();
            collectShowImageManage.LoadThingDataAndShowImageItem(0, defaultPagNum, searchInputField.text);
        }
    }

    /// <summary>
    /// 搜索物体资源
    /// </summary>
    public void OnSearchClick()
    {
        if (!string.IsNullOrEmpty(searchInputField.text))
        {
            SearchFuction();
        }
    }


    /// <summary>
    /// 设置更新模型信息，打开物体管理控件和资源分类菜单
    /// </summary>
    public static void EditorThingToggleShow()
    {
        // Makes the original library toggle visible again.
        originalToggle.gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭设计方案时隐藏资源分类（原始库）菜单
    /// </summary>
    public static void EditorCaseToggleShow()
    {
        // If the original library is selected, selection moves to the source toggle, running its
        // handler, before the original toggle is hidden.
        if (originalToggle.isOn)
        {
            sourceToggle.isOn = true;
        }
        originalToggle.gameObject.SetActive(false);
    }

    /// <summary>
    /// 提示上传物体
    /// </summary>
    public static void TipSaveThing()
    {
     

        // Opens the save panel in SaveThing mode and closes the message tip.
        FindUIObject.upLoadCombinObjectPanel.ShowSaveCombinePanel(UpdataDataType.SaveThing);
        FindUIObject.messageTipShow.HidePanel();
    }

    /// <summary>
    /// 提示上传方案
    /// </summary>
    public static void TipSaveCase()
    {
        // Opens the case save panel in SaveCase mode and closes the message tip.
        FindUIObject.caseSaveUpLoading.ShowSaveCasePanel(UpdataDataType.SaveCase);
        FindUIObject.messageTipShow.HidePanel();
    }
}
