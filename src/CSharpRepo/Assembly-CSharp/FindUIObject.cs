/*
 * Finds or creates the scene's shared UI panels once and keeps each in a static field, so other
 * classes can reach any panel through this class name. Awake sets up the wedding manager singleton
 * and the shader property table, then runs InitFindObject and, last, InitDrawHallData for the 2D
 * hall tools. Most panels either come from fixed child paths under this object or are instantiated
 * from Resources prefabs. Most prefab panels are stretched to fill this object and start hidden.
 * The static helpers switch between the 3D and 2D UI roots, open the 2D hall save dialog and check
 * whether an anchor thing exists. All the static references are valid only after Awake has run,
 * and a second instance would overwrite them.
 */
using UnityEngine;
using System.Collections;
using Thing_Save;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// UI管理类
/// </summary>
public class FindUIObject : MonoBehaviour
{
    public CONTROL_EVENT cONTROL_EVENT;
    /// <summary>
    /// Set per scene instance; only when true does InitFindObject create the help and
    /// quick-operation panels, so ShowHelpPanel relies on this flag.
    /// </summary>
    public bool isDemoVersion;
    /// <summary>
    /// Found by name as the "Environmental" object and moved to the world origin; the coordinate
    /// axis and the measuring line are parented under it.
    /// </summary>
    public static Transform sceneObjParentNode;//场景中添加对象的父物体
    public static InputSliderManage bottomPanelInputSlider;//场景底部窗口
    public static Transform axisTrans;//坐标轴控件
    public static ColorPicker colorPicker;//调色板
    public static Transform sorptionNode;//吸附节点
    public static MouseRightShowPanel mouseRightShowPanel;//鼠标右击物体弹出的窗口
    public static UpLoadCombinObjectPanel upLoadCombinObjectPanel;//组合物体保存并上传窗口
    public static UpdatingTipPanel updatingTipPanel;//保存信息上传中。。。提示窗口
    public static LoadingProgress loadingProgress;//加载资源皮
    public static LoadingWait loadingWait;//加载等待皮

    public static TopFuctionPanelManage topPanelManage;//顶部窗口
    public static CaseFuctionManage casePanelManage;//案例保存窗口
    public static CaseSaveUpLoading caseSaveUpLoading;//案例保存窗口
    public static bool isShowCaseHallCloseBut = true;//是否显示隐藏案例类型面板
    public static Transform mesuringDistaneTran;//测距workspace物体
    public static TopMiddlePanelManage topMiddlePanelManage;
    public static BottomMiddlePanelManage bottomMiddleManage;
    public static ShowHallManage showHallManage;
    public static MessageTipShow messageTipShow;//信息提醒
    private static ShowObectListManage obectListManage;//显示已近添加的对象列表数据管理类
    /// <summary>
    /// 底部菜单公用显示物体管理类
    /// </summary>
    public static MouseRightMenu mouseRightMenu;
    public static MouseControl mouseControl;//鼠标放在模型属性上的UI显示检索
    public static QuickCombineManage quickCombine;//快速组合
    public static Color copyColor = new Color();//复制颜色
    /// <summary>
    /// Reset to false by every InitFindObject call, so no copied colour is pending right after the
    /// UI is set up.
    /// </summary>
    public static bool copyColorState = false;//是否复制颜色
    public static LeftPanelFuctionManage leftPanelFuction;//左侧窗口管理类
    public static ShareFuctionManage shareFuctionManage;
    public static CookieShowManage cookieShowManage;
    public static ShortCutManage shortCutManage;//放这里为了防止鼠标穿透，遮挡射线点击
    public static GameObject uI3DRootObj;
    public static GameObject ui2DRootObj;
    public static GameObject topShadowObj;//顶部阴影
    public static HelpPanelManange helpPanelManage;//帮助窗口
    public static QuickOperatorManage quickOperatorManange;//快捷操作窗口
    public static CaseAniManageTime animateTime;
    public static RectTransform uiRoot;
    public static OperationControll operationControll;
    public static RectTransform pointAreaRect;
    public static RectTransform lineAreaRect;
    public static RectTransform planeAreaRect;
    public static RectTransform thingElement;
    public static RectTransform showCopyImageRect;//显示拷贝模型
    public static ScalePointManage scalePointManage;   //缩放点控件管理类
    public static RectTransform screenNode;
    public static RectTransform screenNodeParent;
    public static Show2DPropertyManage show2DProperty;
    public static List<string> areaList = new List<string>() { "未命名", "宴会厅", "迎宾区" };
    public static List<string> wallList = new List<string>() { "普通", "虚拟墙", "隐形墙" };
    public static Save2DHall save2DHall;
    public static ScreenShowLine screenShowLine;
    public static TipLableMessage tipLable;
    public static DrawClassifManage drawClassicManage;
    public static GameObject ui2DPlaneRooot;
    public const float constSpace = 0.1f;//浮点型比较值
    public static UIMeasuring uIMeasuring;  //尺寸标注类
    public static SetScaleRatio setScaleRatio;//设置比例类
    public static bool IsHallCopyImage = false;//是否显示
    public static bool IsShowCopyImage = false;
    public static float copyImageAlpha = 0.4f;//拷贝图片透明度
    public static bool isBestTable = true;
    /// <summary>
    /// 柱子远离墙距离值
    /// </summary>
    public static int pillarSpaceWall = 1;//1为1米间隔
    public static StyleManange styleManange;
    // Use this for initialization
    void Awake()
    {
        // Running in Awake means the static references exist before any Start method in the scene,
        // because Unity calls every Awake of the loaded objects before the first Start.
        WeddingManager.CreateSingleton();
        ShaderPropertyTable.InitShaderProperty();
        InitFindObject();
    }
    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine; the style data starts loading only after the
    /// common halo data has finished, because each yield waits for the previous load.
    /// </summary>
    IEnumerator Start()
    {
        yield return ThingManager.LoadHaloCommon();
        yield return UtilityStruct.Instance.LoadStyleData();
    }
    /// <summary>
    /// 初始化场景找到对象，防止直接加载场景中场景挨个寻找查找到UI根节点对象
    /// </summary>
    public void InitFindObject()
    {
        // Every lookup below uses a fixed hierarchy path; if a child is renamed or moved, Find
        // returns null and the following GetComponent or member access throws.
        copyColorState = false;
        topShadowObj = transform.Find("TopShadow").gameObject;
        topPanelManage = transform.Find("TopPanel").GetComponent<TopFuctionPanelManage>();
        // InitData runs right after the lookup, before the other panels are found, so the top
        // panel is initialised first.
        topPanelManage.InitData();
        // Unlike transform.Find, this searches the whole scene for an active MouseControl instead
        // of following a child path.
        mouseControl = FindObjectOfType<MouseControl>();
        topMiddlePanelManage = transform.Find("TopPanel/ControllFuction/3DSceene/TopMiddlePanel").GetComponent<TopMiddlePanelManage>();
        #region 顶层UI处理方式
        uI3DRootObj = transform.Find("3DUIRoot").gameObject;
        leftPanelFuction = uI3DRootObj.transform.Find("LeftPanel").GetComponent<LeftPanelFuctionManage>();
        leftPanelFuction.InitData();
        bottomMiddleManage = uI3DRootObj.transform.Find("BottomMiddlePanel").GetComponent<BottomMiddlePanelManage>();

        bottomPanelInputSlider = uI3DRootObj.transform.Find("RightPanel/ViewPort/BottomPanel").GetComponent<InputSliderManage>();
        bottomPanelInputSlider.InitData();
        obectListManage = uI3DRootObj.transform.Find("RightPanel/ViewPort/TopPanel").GetComponent<ShowObectListManage>();
        obectListManage.InitData();
        // GameObject.Find looks up an active object by name anywhere in the scene, not only under
        // this transform.
        sceneObjParentNode = GameObject.Find("Environmental").transform;
        sceneObjParentNode.transform.position = Vector3.zero;
        // The axis and measuring line are 3D helpers, so they go under the scene parent rather
        // than the canvas and stay hidden until a tool shows them.
        axisTrans = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/CoordAxis")).transform;
        axisTrans.SetParent(sceneObjParentNode);
        axisTrans.gameObject.SetActive(false);
        mesuringDistaneTran = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/MeasuringLine")).transform;
        mesuringDistaneTran.SetParent(sceneObjParentNode);
        mesuringDistaneTran.gameObject.SetActive(false);
        colorPicker = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/Picker")).GetComponent<ColorPicker>();
        // SetParentAndAnchors makes the picker a child of this canvas, stretches it to full size
        // and leaves it inactive.
        SetParentAndAnchors(colorPicker.transform);
        cookieShowManage = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/CookieShowPanle")).GetComponent<CookieShowManage>();
        SetParentAndAnchors(cookieShowManage.transform);
        mouseRightShowPanel = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/MousRightShow")).GetComponent<MouseRightShowPanel>();
        // Parented without the anchor reset, so this panel keeps the size and anchors from its
        // prefab; it is hidden until a right click shows it.
        mouseRightShowPanel.transform.SetParent(transform);
        mouseRightShowPanel.gameObject.SetActive(false);
        mouseRightMenu = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/MouseRightTipMenu")).GetComponent<MouseRightMenu>();
        mouseRightMenu.transform.SetParent(transform);
        mouseRightMenu.gameObject.SetActive(false);
        shortCutManage = transform.Find("ShortCutPanle").GetComponent<ShortCutManage>();
        shortCutManage.HidePlane();
        upLoadCombinObjectPanel = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/UpLoadPanel")).GetComponent<UpLoadCombinObjectPanel>();
        SetParentAndAnchors(upLoadCombinObjectPanel.transform);
        showHallManage = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/BanquetHall")).GetComponent<ShowHallManage>();
        SetParentAndAnchors(showHallManage.transform);
        caseSaveUpLoading = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/SaveCasePanel")).GetComponent<CaseSaveUpLoading>();
        SetParentAndAnchors(caseSaveUpLoading.transform);
        quickCombine = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/QuickCombineManage")).GetComponent<QuickCombineManage>();
        SetParentAndAnchors(quickCombine.transform);
        shareFuctionManage = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/ShareToPhonePanle")).GetComponent<ShareFuctionManage>();
        SetParentAndAnchors(shareFuctionManage.transform);
        updatingTipPanel = GameObject.Instantiate(Resources.Load<GameObject>("UIPrefabs/UpdatingTip")).GetComponent<UpdatingTipPanel>();
        SetParentAndAnchors(updatingTipPanel.transform);
        save2DHall = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("2DHall/UIPrefabe/Save2DHallPanel")).GetComponent<Save2DHall>();
        SetParentAndAnchors(save2DHall.transform);
        // The help and quick-operation panels exist only in the demo build; otherwise these fields
        // are not assigned here.
        if (isDemoVersion)
        {
            helpPanelManage = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/HelpPanel")).GetComponent<HelpPanelManange>();
            helpPanelManage.InitData();
            SetParentAndAnchors(helpPanelManage.transform);
            quickOperatorManange = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/QuickOpertaorPanel")).GetComponent<QuickOperatorManage>();
            SetParentAndAnchors(quickOperatorManange.transform);
        }

        // SetParent adds each panel as the last child, and later siblings draw over earlier ones.
        // The loading panels and, after them, the message tip are created late, so they render
        // above the panels created before them.
        loadingProgress = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/loadingProgress")).GetComponent<LoadingProgress>();
        SetParentAndAnchors(loadingProgress.transform);
        loadingWait = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/LoadingWaitPanel")).GetComponent<LoadingWait>();
        SetParentAndAnchors(loadingWait.transform);

        // Found by path under the same Environmental object that was reset to the origin above.
        sorptionNode = GameObject.Find("Environmental/SorptionNode").transform;
        casePanelManage = transform.Find("CaseShowPanel").GetComponent<CaseFuctionManage>();
        messageTipShow = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/MessageTipShow")).GetComponent<MessageTipShow>();
        SetParentAndAnchors(messageTipShow.transform);
        #endregion
        // Read from this same GameObject; it is null if no CaseAniManageTime component is
        // attached.
        animateTime = GetComponent<CaseAniManageTime>();
        
        InitDrawHallData();
    }

    

    /// <summary>
    /// Wires up the 2D hall drawing UI under the "2DDrawHall" child. The four area rects must be
    /// found before SetNodeSize, which sizes them. The control points and the measuring tool keep
    /// their prefab layout under thingElement. The scale-ratio and style panels are stretched over
    /// uiRoot and hidden.
    /// </summary>
    void InitDrawHallData()
    {
        ui2DRootObj = transform.Find("2DDrawHall").gameObject;
        uiRoot = ui2DRootObj.transform.Find("UIRoot").GetComponent<RectTransform>();
        ui2DPlaneRooot = uiRoot.transform.Find("UIPlaneRoot").gameObject;
        operationControll = uiRoot.GetComponent<OperationControll>();
        screenShowLine = uiRoot.transform.Find("ScreenLine").GetComponent<ScreenShowLine>();
        screenShowLine.InitData();
        // InitData runs while the object is still active, and only then is the object hidden.
        screenShowLine.gameObject.SetActive(false);
        screenNode = ui2DRootObj.transform.Find("UIRoot/ScaleParentNode/ScreenNode").GetComponent<RectTransform>();
        screenNodeParent = ui2DRootObj.transform.Find("UIRoot/ScaleParentNode").GetComponent<RectTransform>();
        thingElement = screenNode.Find("ThingElement").GetComponent<RectTransform>();
        pointAreaRect = screenNode.Find("PointArea").GetComponent<RectTransform>();
        lineAreaRect = screenNode.Find("LineArea").GetComponent<RectTransform>();
        planeAreaRect = screenNode.Find("PlaneArea").GetComponent<RectTransform>();
        showCopyImageRect = screenNode.Find("CopyImage").GetComponent<RectTransform>();
        SetNodeSize();
        // The drag points are hidden before they are placed under thingElement, so they do not
        // appear until a selection needs them.
        scalePointManage = GameObject.Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/ControllPoint")).GetComponent<ScalePointManage>();
        scalePointManage.InitData();
        scalePointManage.HideDragPoint();
        scalePointManage.transform.SetParent(thingElement);
        uIMeasuring = GameObject.Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/UIMeasuring")).GetComponent<UIMeasuring>();
        uIMeasuring.InitData();
        uIMeasuring.Hide();
        uIMeasuring.transform.SetParent(thingElement);
        setScaleRatio = GameObject.Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/SetScaleRatioNode")).GetComponent<SetScaleRatio>();
        setScaleRatio.InitData();
        Set2DParentAnchors(setScaleRatio.transform, uiRoot);
        // This moves the scale-ratio panel to the end of uiRoot's children at this point; the
        // style panel and the tip label are parented to uiRoot afterwards, so they still end up
        // after it.
        setScaleRatio.transform.SetAsLastSibling();
        show2DProperty = ui2DRootObj.transform.Find("UIRoot/UIPlaneRoot/AttributePlane").GetComponent<Show2DPropertyManage>();
        show2DProperty.InitData();
        show2DProperty.HideAtrribute();
        drawClassicManage = ui2DRootObj.transform.Find("UIRoot/UIPlaneRoot/ShowUIThing").GetComponent<DrawClassifManage>();
        drawClassicManage.InitData();
        styleManange = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("2DHall/UIPrefabe/StyleShowPanle")).GetComponent<StyleManange>();
        Set2DParentAnchors(styleManange.transform, uiRoot);
        tipLable = GameObject.Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/LableTipMessage")).GetComponent<TipLableMessage>();
        tipLable.transform.SetParent(uiRoot);
        tipLable.gameObject.SetActive(false);
    }



    void Update()
    {

    }
    /// <summary>
    /// 显示帮助窗口
    /// </summary>
    public void ShowHelpPanel()
    {
        // helpPanelManage is assigned only in InitFindObject when isDemoVersion is true, so this
        // call needs that flag to have been set.
        helpPanelManage.ShowPanel();
    }

    /// <summary>
    /// 设置拉拽
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="parent"></param>
    void Set2DParentAnchors(Transform trans, Transform parent)
    {
        // With worldPositionStays left at its default, SetParent keeps the world transform, which
        // can change the local scale, so the scale is reset to one below. Anchors 0..1 with zero
        // offsets make the rect match its parent exactly. This variant always leaves the object
        // inactive.
        trans.SetParent(parent);
        RectTransform rectTrans = trans.GetComponent<RectTransform>();
        rectTrans.anchoredPosition = new Vector2(0, 0);
        rectTrans.anchorMin = new Vector2(0, 0);
        rectTrans.anchorMax = new Vector2(1, 1);
        rectTrans.offsetMin = new Vector2(0, 0);
        rectTrans.offsetMax = new Vector2(0, 0);
        rectTrans.localScale = Vector3.one;
        trans.gameObject.SetActive(false);
    }
    /// <summary>
    /// 2d场景视角改变大小
    /// </summary>
    static void SetNodeSize()
    {
        // Sizes the four 2D layers to the screen size in pixels at the time of the call; for
        // example, a 1920 by 1080 screen gives each a sizeDelta of (1920, 1080).
        pointAreaRect.sizeDelta = new Vector2(Screen.width, Screen.height);
        lineAreaRect.sizeDelta = new Vector2(Screen.width, Screen.height);
        planeAreaRect.sizeDelta = new Vector2(Screen.width, Screen.height);
        showCopyImageRect.sizeDelta = new Vector2(Screen.width, Screen.height);
    }
    /// <summary>
    /// 设置父物体，且scale设置为一
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="isShow"></param>
    void SetParentAndAnchors(Transform trans, bool isShow = false)
    {
        // Same full-stretch setup as Set2DParentAnchors, but always under this object and with a
        // choice of visibility; the default false leaves the panel hidden.
        trans.SetParent(transform);
        RectTransform rectTrans = trans.GetComponent<RectTransform>();
        rectTrans.anchoredPosition = new Vector2(0, 0);
        rectTrans.anchorMin = new Vector2(0, 0);
        rectTrans.anchorMax = new Vector2(1, 1);
        rectTrans.offsetMin = new Vector2(0, 0);
        rectTrans.offsetMax = new Vector2(0, 0);
        rectTrans.localScale = Vector3.one;
        trans.gameObject.SetActive(isShow);
    }
    /// <summary>
    /// 显示三维场景的ui面板
    /// </summary>
    /// <param name="value"></param>
    /// <param name="copyImageUrl"></param>
    public static void Show3DSceneUIPlane(bool value = true, string copyImageUrl = "")
    {
        // The 2D/3D toggle node is refreshed first. Exactly one root is then active: true shows
        // the 3D UI and false shows the 2D drawing UI. The copy image URL goes on to the top panel
        // along with the same flag.
        ShowToggle2DAnd3D();
        uI3DRootObj.gameObject.SetActive(value);
        ui2DRootObj.gameObject.SetActive(!value);
        topPanelManage.controllFuction.Show2DHallOr3DHall(value, copyImageUrl);
    }
    /// <summary>
    /// 设置二维与三维切换节点的显示
    /// </summary>
    static void ShowToggle2DAnd3D()
    {
        topMiddlePanelManage.SetAreaShowHide();
        // The 2D/3D toggle is offered only for a hall-layout session; in that case the table
        // generator's best-layout toggle is also reset.
        if (!WeddingManager.Instance.IsHallLayout)
        {
            topPanelManage.controllFuction.modle2DAnd3DNode.SetActive(false);
        }
        else
        {
            topPanelManage.controllFuction.modle2DAnd3DNode.SetActive(true);
            show2DProperty.tableGenerate.SetInitBestToggle();
        }
    }
    /// <summary>
    /// Swaps only the two roots, without refreshing the toggle node or telling the top panel,
    /// unlike Show3DSceneUIPlane.
    /// </summary>
    public static void Show2DOr3DUIPlaneNode(bool value = true)
    {
        uI3DRootObj.gameObject.SetActive(value);
        ui2DRootObj.gameObject.SetActive(!value);
    }
    /// <summary>
    /// 保存宴会厅
    /// </summary>
    public static void TipSave2DDrawHall()
    {
        // Switches to the 2D UI with the top panel's current copy URL, opens the save panel in
        // plain-save mode and closes the message tip; TipSaveAs2DDrawHall differs only in passing
        // the save-as type.
        Show3DSceneUIPlane(false, topPanelManage.controllFuction.copyUrl);
        save2DHall.ShowSaveCasePanel(UpdataDataType.Save2DHall);
        messageTipShow.HidePanel();
    }
    public static void TipSaveAs2DDrawHall()
    {
        Show3DSceneUIPlane(false, topPanelManage.controllFuction.copyUrl);
        save2DHall.ShowSaveCasePanel(UpdataDataType.SaveAs2DHall);
        messageTipShow.HidePanel();
    }
    /// <summary>
    /// 获取某物体是否加载完成
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isShowMessage"></param>
    /// <param name="message"></param>
    /// <returns></returns>
    public static bool CheckAnchorLoad(FenvoVan.CRThingType type, bool isShowMessage = false, string message = "")
    {
        // Returns true whenever the anchor thing of this type is found. The optional message is
        // shown only on that true path, in a 460 by 200 tip whose button action just hides the
        // tip. When no thing is found, the method returns false and shows nothing.
        FenvoVan.CRThing thing = FenvoVan.CloseRegionManager.Instance.GetThingAnchor(type, true);
        if (thing!=null)
        {
            if (isShowMessage)
            {
                messageTipShow.ShowButnAndAddEvent(messageTipShow.HidePanel, false, null, 460, 200);
                messageTipShow.SetShowLable(message, "确定", "取消", "提示");
            }
            return true;
        }
        return false;
    }

}
