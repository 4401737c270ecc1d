/*
 * Case功能主界面，负责初始化数据
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the case library screen. The two source toggles choose between MyCase and ServerCase, and
/// each switch rebuilds the category menu row. The static fields let CaseMenuItem and
/// CaseItemManage reach the shared list manager, scroll bar, pager and selected category id without
/// holding a reference to this object.
/// </summary>
public class CaseFuctionManage : MonoBehaviour
{
    private RectTransform gridGroupTran;//grid的rectTransform组件
    private float leftWidth;//grid左边的宽度
    private float spaceWidth = 0;//item之间的宽度
    private float cellWidth;//item的宽度

    /// <summary>
    /// Static, so it outlives any one panel. It is cleared at the start of every menu reload, and
    /// ChangeGridGroupWidth sizes the row from its Count.
    /// </summary>
    public static List<ThingCategoryItem> gridItemList = new List<ThingCategoryItem>();//添加的item的集合
    public static CaseItemManage caseItemManage;//请求数据管理
    /// <summary>
    /// Read by CaseItemManage.LoadCaseListData to pick which request variant to send, so it must be
    /// set before a category toggle turns on.
    /// </summary>
    public static CaseLibraryType caseLibraryType = CaseLibraryType.ServerCase;//案例库类型

    private Toggle myCaseToggle;//我的相册开关
    private Toggle serverToggle;//服务器开关
    private Color preTextColor;//开关上的字体颜色

    private Transform caseBackGroundTran;


    public static int caseClassfiyId = 0;//案例分类id
    public static Scrollbar scrollBar;//条数
    public static PagingManage casePagingManage;//上一页下一页管理

    //关闭案例
    private Button closeButton;

    /// <summary>
    /// Every child is reached by a fixed hierarchy path, so renaming or moving an object under
    /// BackGround breaks the lookup here.
    /// </summary>
    void Awake()
    {
        caseBackGroundTran = transform.Find("BackGround");
        gridGroupTran = caseBackGroundTran.Find("MiddleShowArea/MenuPanel/Viewport/MenuShow").GetComponent<RectTransform>();
        //初始化位置
        gridGroupTran.anchoredPosition = Vector3.zero;
        //初始化宽度
        GridLayoutGroup gridLayout = gridGroupTran.GetComponent<GridLayoutGroup>();
        // Cell width and spacing come from the GridLayoutGroup itself, so the row width computed
        // later follows whatever the layout is set to in the editor.
        cellWidth = gridLayout.cellSize.x;
        spaceWidth = gridLayout.spacing.x;

        caseItemManage = caseBackGroundTran.Find("CaseListShowArea").GetComponent<CaseItemManage>();
        scrollBar = caseItemManage.transform.Find("ShowCaseItemGroup/Scrollbar Vertical").GetComponent<Scrollbar>();
        myCaseToggle = caseBackGroundTran.Find("TopShowArea/MyCase").GetComponent<Toggle>();
        serverToggle = caseBackGroundTran.Find("TopShowArea/ServerCase").GetComponent<Toggle>();
        // RemoveAllListeners also drops any handler wired in the Inspector, so each toggle calls
        // only the handler added here.
        myCaseToggle.onValueChanged.RemoveAllListeners();
        myCaseToggle.onValueChanged.AddListener(OnMyCaseChange);
        serverToggle.onValueChanged.RemoveAllListeners();
        serverToggle.onValueChanged.AddListener(OnServerCaseChange);
        closeButton = caseBackGroundTran.Find("TopShowArea/Close").GetComponent<Button>();

        // Captured before either toggle recolours its label, so an unselected toggle can return to
        // the original colour.
        preTextColor = myCaseToggle.transform.Find("Text").GetComponent<Text>().color;

        //分页管理
        casePagingManage = caseItemManage.transform.Find("BottomPanel").GetComponent<PagingManage>();
        // The pager is prepared but kept hidden until LoadCaseListData shows it for page 1.
        casePagingManage.InitData();
        casePagingManage.HidePagingPanle();
        // Reset here and in OnDestroy because the field is static and would otherwise carry a
        // stale category into the next panel.
        caseClassfiyId = 0;
    }

    // Use this for initialization
    void Start()
    {
        //编辑模式下不允许编辑
        if (MySettings.CanEditThing)
        {
            // In edit mode the panel starts hidden, and HideCasePanle also turns the server toggle
            // off.
            HideCasePanle();
        }
        else
        {
            // Outside edit mode the panel opens without its close button, and showing it switches
            // the server toggle on, which starts the first load.
            FindUIObject.isShowCaseHallCloseBut = false;
            ShowHallManage.loadHallType = LoadHallType.CaseAndHall;
            ShowCasePanle();
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 初始化一些数据
    /// </summary>
    private void InitData(bool value)
    {
        //初始化为右开关被选中状态
        serverToggle.isOn = value;
        //滑块至于最上面
        scrollBar.value = 1;
    }

    void OnDestroy()
    {
        // Listeners are removed one by one because the toggles may outlive this component; the
        // static id is reset for the next instance.
        caseClassfiyId = 0;
        myCaseToggle.onValueChanged.RemoveListener(OnMyCaseChange);
        serverToggle.onValueChanged.RemoveListener(OnServerCaseChange);
    }

    /// <summary>
    /// 初始化请求资源服务器的数据,并创建UI
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadMenuCategoryData()
    {
        // Both the data list and the old menu objects are cleared before loading, so the width
        // calculation never counts entries from a previous source.
        gridItemList.Clear();
        ClearPreData();//清除前面UI组件
        //初始化默认为分类0
        yield return LoadCategory();
        //宽度自适应
        ChangeGridGroupWidth();

    }

    /// <summary>
    /// 加载分类
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadCategory()
    {
        // Uses the cached categories and sends a full request only when the cache is empty, then
        // reads the cache again.
        List<ThingCategoryItem> categoryList = ThingCategoryManager.GetCaseCategoryList();
        if (categoryList.Count <= 0)
        {
            yield return ThingCategoryManager.RequestAllCategory(false);
            categoryList = ThingCategoryManager.GetCaseCategoryList();
        }
        //正在UI显示上加载
        LoadCaseMenuUI(categoryList);
    }

    /// <summary>
    /// 加载案例分类显示的UI
    /// </summary>
    /// <param name="list"></param>
    void LoadCaseMenuUI(List<ThingCategoryItem> list)
    {
        //显示分类默认全部,设置为当前选中
        GameObject childItemAllObj = GameObject.Instantiate(Resources.Load<GameObject>("UIPrefabs/CaseMenuItem"));
        // The extra "全部" entry uses id 0. CaseMenuItem.InitData switches on the entry with Id 0,
        // which starts loading page 1 of all cases.
        if (childItemAllObj)
        {
            childItemAllObj.transform.SetParent(gridGroupTran);
            childItemAllObj.transform.localScale = Vector3.one;
            CaseMenuItem caseMenuAllItem = childItemAllObj.GetComponent<CaseMenuItem>();
            //默认数据给0就表示全部
            ThingCategoryItem caseItemAll = new ThingCategoryItem("全部", 0);
            // The shared ToggleGroup makes the menu entries mutually exclusive, so selecting one
            // category switches the previous one off.
            caseMenuAllItem.InitData(caseItemAll, gridGroupTran.GetComponent<ToggleGroup>());
            gridItemList.Add(caseItemAll);
        }

        for (int i = 0; i < list.Count; i++)
        {
            GameObject childItemObj = GameObject.Instantiate(Resources.Load<GameObject>("UIPrefabs/CaseMenuItem"));
            if (childItemObj)
            {
                childItemObj.transform.SetParent(gridGroupTran);
                childItemObj.transform.localScale = Vector3.one;
                CaseMenuItem caseMenuItem = childItemObj.GetComponent<CaseMenuItem>();
                caseMenuItem.InitData(list[i], gridGroupTran.GetComponent<ToggleGroup>());
            }
            // Added even when the prefab fails to instantiate, so the width still reserves a slot
            // for every category.
            gridItemList.Add(list[i]);
        }
    }


    /// <summary>
    /// 改变grid的长度,进行自适应
    /// </summary>
    void ChangeGridGroupWidth()
    {
        if (gridItemList.Count > 0)
        {
            // Example: the "全部" entry plus four categories gives 5 items; with cell 120 and
            // spacing 10 the width is 5 * 130 + leftWidth = 650 + leftWidth.
            float gridWidth = gridItemList.Count * (cellWidth + spaceWidth) + leftWidth;
            gridGroupTran.sizeDelta = new Vector2(gridWidth, gridGroupTran.sizeDelta.y);
        }

    }

    /// <summary>
    /// 清除前面旧的menu
    /// </summary>
    void ClearPreData()
    {
        // Children are copied out first because DestroyImmediate removes a child at once, which
        // would shift the indices while looping over childCount.
        ArrayList objListArray = new System.Collections.ArrayList();
        for (int i = 0; i < gridGroupTran.childCount; i++)
        {
            objListArray.Add(gridGroupTran.GetChild(i).gameObject);
        }
        foreach (GameObject item in objListArray)
        {
            GameObject.DestroyImmediate(item);
        }
    }

    /// <summary>
    /// 我的相册点击开关
    /// </summary>
    /// <param name="value"></param>
    public void OnMyCaseChange(bool value)
    {
        // The loading panel shown here is hidden by CaseItemManage.LoadCaseListData. That call
        // runs when the rebuilt "全部" entry switches on.
        if (value)
        {
            FindUIObject.loadingWait.ShowLoadingPanel(true);
            myCaseToggle.transform.Find("Text").GetComponent<Text>().color = Color.white;
            //当前案例中的具体操作
            caseLibraryType = CaseLibraryType.MyCase;
            StartCoroutine(LoadMenuCategoryData());
        }
        else
        {
            myCaseToggle.transform.Find("Text").GetComponent<Text>().color = preTextColor;
        }
    }

    /// <summary>
    /// 云端搜索
    /// </summary>
    /// <param name="value"></param>
    public void OnServerCaseChange(bool value)
    {
        // Same flow as OnMyCaseChange, but for the server source. The label turns white while the
        // toggle is on and goes back to preTextColor when it is off.
        if (value)
        {
            FindUIObject.loadingWait.ShowLoadingPanel(true);
            serverToggle.transform.Find("Text").GetComponent<Text>().color = Color.white;
            caseLibraryType = CaseLibraryType.ServerCase;
            StartCoroutine(LoadMenuCategoryData());
        }
        else
        {
            serverToggle.transform.Find("Text").GetComponent<Text>().color = preTextColor;
        }
    }


    /// <summary>
    /// 显示案例界面
    /// </summary>
    public void ShowCasePanle()
    {
        // Scene operation control is disabled while the panel is open, and HideCasePanle enables
        // it again.
        if (FindUIObject.operationControll)
        {
            FindUIObject.operationControll.enabled = false;
        }
        caseBackGroundTran.gameObject.SetActive(true);
        // The close button is visible only when FindUIObject.isShowCaseHallCloseBut is set; Start
        // clears that flag for the non-edit path.
        if (FindUIObject.isShowCaseHallCloseBut)
        {
            closeButton.gameObject.SetActive(true);
        }
        else
        {
            closeButton.gameObject.SetActive(false);
        }
        //刷新数据
        InitData(true);
    }

    /// <summary>
    /// 关闭案例界面
    /// </summary>
    public void HideCasePanle()
    {
        // Mirrors ShowCasePanle. Turning the server toggle off here means the next ShowCasePanle
        // changes its value again, which fires a fresh load.
        if (FindUIObject.operationControll)
        {
            FindUIObject.operationControll.enabled = true;
        }
        caseBackGroundTran.gameObject.SetActive(false);
        InitData(false);
    }
}
