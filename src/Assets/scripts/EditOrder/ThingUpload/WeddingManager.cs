/*
 * Coordinates the whole editor as one scene-persistent component that owns two editing areas: a
 * standalone thing area, and a case area tied to a loaded hall scene with its 3D hall and camera
 * path. Start builds both areas, loads the default hall scene, then sets up the 3D hall and the
 * move path, and ends with UpdateHallScene. Case, hall and thing operations are coroutines or
 * calls that clear or unload first and then load. Saves write XML to AsyncThingUpload's temp path,
 * post the data, and adopt the returned id when the item was new. Separate edit flags for things,
 * cases and layout regions decide which save prompt CloseApp shows before quitting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Xml;
using FenvoVan;
using DG.Tweening;

//--------------
//--全局管理类
//--------------
public class WeddingManager : MonoBehaviour {

    /// <summary>
    /// Assigned only by CreateSingleton; Start does not set it, so a component added any other way
    /// leaves this unchanged.
    /// </summary>
    static public WeddingManager Instance = null;

    // -------- 方案管理 --------
    private bool m_IsCaseMode = false;      // 编辑方案模式
    private WeddingAreaThing m_ThingArea;   // 独立素材区域（不关联宴会厅）
    private WeddingAreaCase m_CaseArea;     // 场景方案区域（关联宴会厅）
    // -------- 方案宴会厅 -------- 
    private bool m_IsHallLayoutMode = false;// 宴会厅-户型编辑模式
    private Hall3D m_Hall3D;                // 宴会厅3D效果
    private SceneObject m_HallScene;        // 宴会厅场景
    // -------- 方案编辑状态 --------
    private RDCaseItem m_EditCaseItem;
    private RDHallItem m_EditHallItem;
    /// <summary>
    /// Set by SetEdited, SwitchCase and SwitchHall; cleared by ClearCase, UnloadCase and after
    /// SaveCase posts.
    /// </summary>
    private bool m_IsCaseEdited = false;    // 方案有编辑，切换需提示保存
    // -------- 素材编辑状态 --------
    private string m_EditThingId = string.Empty;
    private string m_EditThingName = string.Empty;
    private int m_EditThingCategoryId = 0;  // 编辑素材的分类id
    /// <summary>
    /// True after loading a raw thing, or a simple thing opened for editing; CanSaveThing then
    /// accepts a single thing and SaveThing uploads only the first one.
    /// </summary>
    private bool m_IsEditThingSimple = false;   // 编辑原始素材还是编辑后的素材(原始素材上传还是复合素材上传)
    private bool m_IsThingEdited = false;
    // -------- 状态和接口 --------
    private bool m_IsLightOff = false;      // 灭灯
    /// <summary>
    /// Has effect only together with m_IsLightOff: Update animates the cookie light and
    /// SwitchLightOff/SwitchLightAnim enable it only when both are true.
    /// </summary>
    private bool m_IsLightAnim = false;     // 会灯灯光光斑
    private bool m_IsCameraTopView = false; // 相机正交，平面场景
    // -------- 路径动画 --------
    private GameObject playerRoot;
    private MovePath m_MovePath;
    private Vector3 savePlayerPosition;
    private Quaternion savePlayerRotate;
    /// <summary>
    /// Path playback state: 1 after a play request, 2 once the begin callback runs, 3 after a stop
    /// request, 0 after the end callback; CheckMovePath acts only in state 2.
    /// </summary>
    private int m_MovePathState = 0;
    /// <summary>
    /// Seconds spent in state 2; reset on each play request so the 3 second movement check starts
    /// over.
    /// </summary>
    private float m_MovePathPlayTime = 0;
    private AudioSource lightOffMusic;

    public bool IsEditThingMode { get { return !m_IsCaseMode; } }
    public WeddingArea WorkingArea
    {
        get
        {
            // In case mode this returns the case area's current sub-area, so the result depends on
            // the last type passed to SwitchWorkingArea.
            return m_IsCaseMode ? m_CaseArea.WorkingArea : (WeddingArea)m_ThingArea;
        }
    }
    // 方案宴会厅
    public bool IsHallLayoutMode { get { return m_IsHallLayoutMode; } }
    /// <summary>
    /// Valid only after Start has created the hall scene object.
    /// </summary>
    public string HallSceneName { get { return m_HallScene.SceneName; } }
    // 场景方案属性
    public RDCaseItem EditCaseItem { get { return m_EditCaseItem; } }
    public string EditCaseName { get { return (m_EditCaseItem != null) ? m_EditCaseItem.name : string.Empty; } }
    public string EditCaseDescription { get { return (m_EditCaseItem != null) ? m_EditCaseItem.description : string.Empty; } }
    /// <summary>
    /// A case with an empty id is new; SaveCase fills the id from the server reply after the first
    /// post.
    /// </summary>
    public bool IsNewCase { get { return (m_EditCaseItem != null) ? string.IsNullOrEmpty(m_EditCaseItem.id) : true; } }

    // 宴会厅编辑属性
    public bool IsHallLayout { get { return (m_EditHallItem != null) ? m_EditHallItem.is_layout : false; } }
    public string EditHallName { get { return (m_EditHallItem != null) ? m_EditHallItem.name : string.Empty; } }
    public string EditHallHotelName { get { return (m_EditHallItem != null) ? m_EditHallItem.hotel_name : string.Empty; } }
    public string EditHallDescription { get { return (m_EditHallItem != null) ? m_EditHallItem.description : string.Empty; } }
    public bool IsNewHall { get { return (m_EditHallItem != null) ? string.IsNullOrEmpty(m_EditHallItem.id) : true; } }

    // 素材属性
    public string EditThingId { get { return m_EditThingId; } }
    public string EditThingName { get { return m_EditThingName; } }
    /// <summary>
    /// Becomes false once SaveThing adopts the returned id or LoadThing opens an existing item for
    /// editing.
    /// </summary>
    public bool IsNewThing { get { return string.IsNullOrEmpty(m_EditThingId); } }
    public int EditThingCategoryId { get { return m_EditThingCategoryId; } }
    public bool IsEditThingSimple { get { return m_IsEditThingSimple; } }

    // 控制
    public bool IsLightOff { get { return m_IsLightOff; } }
    public bool IsLightAnim { get { return m_IsLightAnim; } }
    public bool IsCameraTopView { get { return m_IsCameraTopView; } }

    //-----------------
    // 创建控制类WeddingManager
    //-----------------
    static public WeddingManager CreateSingleton() {
        // 脚本挂在游戏对象
        GameObject managerOjbect = GameObject.Find("WeddingManager");
        // Reuses an existing object with this name; only a newly created object is marked to
        // survive scene loads.
        if (managerOjbect == null) {
            managerOjbect = new GameObject("WeddingManager");
            GameObject.DontDestroyOnLoad(managerOjbect);
        }
        // AddComponent always adds a new component, so a second call on the same object adds
        // another manager and Instance points to the newest.
        Instance = managerOjbect.AddComponent<WeddingManager>();

        return Instance;
    }

    /// <summary>
    /// Runs as a coroutine over several frames. The hall 3D object and the move path are created
    /// only after the default scene load finishes, and the default case is assigned only then as
    /// well.
    /// </summary>
    IEnumerator Start() {
        // 方案搭建区域
        m_ThingArea = new GameObject("WaThing").AddComponent<WeddingAreaThing>();
        m_ThingArea.InitArea("WaThing", "素材", WeddingAreaType.Thing);
        m_CaseArea = new GameObject("WaCase").AddComponent<WeddingAreaCase>();
        m_CaseArea.InitCase("WaCase", "方案", false);
        // 宴会厅场景
        m_HallScene = new GameObject("WsHall").AddComponent<SceneObject>();
        // The default hall scene comes from an asset bundle plus a separate lightmap-data bundle
        // in streaming assets.
        string filePath = Application.streamingAssetsPath + "/console02.unity3d";
        string lmd_filePath = Application.streamingAssetsPath + "/console02_lmd.unity3d";
        yield return m_HallScene.LoadFromFile(filePath, lmd_filePath);
        // 宴会厅3D效果
        m_Hall3D = new GameObject("WsHall3D").AddComponent<Hall3D>();
        // 方案寻路
        InitMovePath();

        // 默认场景方案，包含默认大厅
        m_EditCaseItem = new RDCaseItem(true);
        // The default case's hall becomes the edited hall, so IsHallLayout reflects that hall for
        // the first UpdateHallScene.
        m_EditHallItem = m_EditCaseItem.hallItem;

        // 默认不灭灯
        m_IsLightOff = false;
        // The light state is mirrored into static flags read by light and thing code;
        // SwitchLightOff keeps the same three values in step.
        LightProperty.enableLight = m_IsLightOff;
        ThingObject.isLightOff = m_IsLightOff;

        // 刷新宴会厅，根据实际户型选择最优视角
        UpdateHallScene();
    }

    void Update() {
        // update cookie light & chande
        if(m_IsLightOff && m_IsLightAnim) {
            m_HallScene.CookieLightUpdate();
        }

        // check move path to stop
        CheckMovePath();
    }

    /// <summary>
    /// Registers the quit handler under the "main" key; OnDisable removes it under the same key.
    /// </summary>
    void OnEnable() {
        // 客户端退出提示
        UITitleBar.RegisterCloseEvent(CloseApp, "main");
    }

    void OnDisable() {
        UITitleBar.UnregisterCloseEvent(CloseApp, "main");
    }

    /// <summary>
    /// Prompts in this order: unsaved things in thing mode, otherwise unsaved hall layout, then
    /// unsaved case, and quits directly when nothing needs saving. For example, in thing mode with
    /// one composite piece placed and edited, NeedSaveThing is true but CanSaveThing needs more
    /// than one, so the app quits without a prompt.
    /// </summary>
    void CloseApp() {
        // 提示保存(优先级：户型数据 => case need save => quit app)
        if(IsEditThingMode) {
            if(NeedSaveThing()) {
                // A simple-thing session is always offered a save, without the count check that
                // composite sessions get.
                if (IsEditThingSimple) {
                    // 提示保存单组件素材
                    FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveThing, true, OnQuitApp);
                    FindUIObject.messageTipShow.SetShowLable("当前原始素材未保存，是否保存", "是", "否", "提示");
                } else if (CanSaveThing()) {
                    // 提示保存复合素材
                    FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveThing, true, OnQuitApp);
                    FindUIObject.messageTipShow.SetShowLable("当前婚礼素材未保存，是否保存", "是", "否", "提示");
                } else {
                    // 素材个数不满足保存条件
                    OnQuitApp();
                }
            } else {
                OnQuitApp();
            }
        } else if(IsHallLayoutMode) {
            // Line drawing in the 2D layout editor is stopped before the save prompt appears.
            PointLineManage.SetNotDrawLineState();
            QuitAppTipSave();
        } else {
            // Outside layout mode the hall save callback comes from FindUIObject instead of the
            // top function panel.
            QuitAppTipSave(false);
        }
    }

    /// <summary>
    /// Falls back to quitting at once when no message box exists.
    /// </summary>
    void QuitAppTip() {
        // 提示退出
        if(FindUIObject.messageTipShow != null) {
            FindUIObject.messageTipShow.ShowButnAndAddEvent(OnQuitApp, true);
            FindUIObject.messageTipShow.SetShowLable("确定退出客户端", "确定", "取消");
        } else {
            OnQuitApp();
        }
    }

    void OnQuitApp () {
        Application.Quit();
    }

    void QuitAppTipSave(bool isLayoutMode = true) {
        // The hall layout check runs before the case check, so an unsaved layout is prompted first
        // even when the case also changed.
        if(NeedSaveHallLaoyout()) {
            // 提示保存户型
            if(isLayoutMode)
                FindUIObject.messageTipShow.ShowButnAndAddEvent(TopFuctionPanelManage.TipSave2DDrawHall, true, OnQuitApp);
            else
                FindUIObject.messageTipShow.ShowButnAndAddEvent(FindUIObject.TipSave2DDrawHall, true, OnQuitApp);

            FindUIObject.messageTipShow.SetShowLable("当前宴会厅户型未保存，请先保存", "是", "否", "提示");
        } else if(NeedSaveCase()) {
            // 提示保存方案
            FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveCase, true, OnQuitApp);
            FindUIObject.messageTipShow.SetShowLable("当前婚礼方案未保存，是否保存", "是", "否", "提示");
        } else {
            OnQuitApp();
        }
    }

    //--------------
    // 方案的加载、保存等
    //--------------
    public IEnumerator NewCase() {
        // A fresh default case replaces the current one before clearing, so the cleared state
        // belongs to the new item.
        m_EditCaseItem = new RDCaseItem(true);
        m_EditHallItem = m_EditCaseItem.hallItem;
        // 默认回到宴会厅场景
        SwitchWorkingArea(WeddingAreaType.Hall);
        // 清空场景方案成果
        yield return ClearCase();
    }

    /// <summary>
    /// Unlike UnloadCase, this also unloads the hall scene and 3D hall, and calls ClearThings with
    /// its default argument.
    /// </summary>
    private IEnumerator ClearCase() {
        HBLog.Debug("--> to clear case");
        m_IsCaseEdited = false;
        // 清空现有场景方案
        m_CaseArea.ClearThings();
        // One frame passes between clearing things and unloading the hall.
        yield return null;
        // 清空现有宴会厅场景
        yield return UnloadHall();
        // 卸载素材assetbundle
        ThingManager.UnloadAssetBundles();
    }

    private IEnumerator UnloadCase() {
        HBLog.Debug("--> to unload case");
        m_IsCaseEdited = false;
        // Passes false to ClearThings and keeps the current hall loaded, which SwitchCase relies
        // on to reuse that hall.
        m_CaseArea.ClearThings(false);
        yield return null;
        // 卸载素材assetbundle
        ThingManager.UnloadAssetBundles();
    }

    /// <summary>
    /// Loads the hall, waits a fixed second, then loads the case's things into that hall.
    /// </summary>
    public IEnumerator LoadCase(RDCaseItem item) {
        yield return LoadCaseHall(item);

        yield return new WaitForSeconds(1.0f);

        yield return LoadCaseThings(item);
    }

    public IEnumerator LoadCaseHall(RDCaseItem item) {
        // 清空现有场景方案
        yield return ClearCase();
        // 加载新的宴会厅
        m_EditCaseItem = item;
        m_EditHallItem = m_EditCaseItem.hallItem;
        // Forces lights off before loading; LoadHall ends in UpdateHallScene, which applies this
        // through SwitchLightOff, so a loaded case starts dark.
        m_IsLightOff = true;
        yield return LoadHall(item.hallItem);
    }

    /// <summary>
    /// Only WeddingCase items read an XML file; other types skip to switching the area and
    /// anchoring the move path. The whole load is bracketed by profiling.
    /// </summary>
    public IEnumerator LoadCaseThings(RDCaseItem item) {
        HBProfileManager.Instance.StartProfile();
        HBLog.Debug("--> to load things of case: " + item.id);
        if (item.type == RDThingType.WeddingCase) {
            string filePath = ThingDownload.GetThingLocalFile(item.id, item.xml_file, item.type);
            yield return LoadCaseFromXml(filePath, item);
        }
        yield return null;
        SwitchWorkingArea(WeddingAreaType.Hall);
        // The camera path is anchored again after the things are placed.
        m_CaseArea.SetMovePathWithAnchor(m_MovePath, IsHallLayout);
        HBProfileManager.Instance.EndProfile();
        HBProfileManager.Instance.ShowProfile();
    }

    /// <summary>
    /// 使用现有素材加载新方案
    /// </summary>
    /// <param name="item">目标方案</param>
    /// <param name="loadThing">默认加载素材</param>
    /// <returns></returns>
    public IEnumerator SwitchCase(RDCaseItem item, bool loadThing = true) {
        // 卸载现有场景方案(务必先于m_EditCaseItem赋值)
        yield return UnloadCase();
        // Hall match mode is turned on before the new case's things are loaded into the existing
        // hall.
        m_CaseArea.hallMatchMode = true;
        // The case counts as edited because it is now paired with a hall other than the one it was
        // saved with.
        m_IsCaseEdited = true;
        // 加载新方案
        m_EditCaseItem = item;
        // The new case takes over the hall already loaded, so no hall scene is reloaded here.
        m_EditCaseItem.hallItem = m_EditHallItem;       // 使用当前宴会厅
        yield return null;
        if(loadThing) {
            yield return LoadCaseThings(item);
        }
    }

    /// <summary>
    /// 切换宴会厅
    /// </summary>
    /// <param name="hallItem"></param>
    /// <returns></returns>
    public IEnumerator SwitchHall(RDHallItem hallItem) {
        // Marked edited first, so a case left with a new hall prompts for saving even if loading
        // stops later.
        m_IsCaseEdited = true;
        // 卸载现有宴会厅(务必先于m_EditHallItem)
        yield return UnloadHall();
        yield return null;
        // 加载宴会厅
        yield return LoadHall(hallItem);
        yield return null;
        // 切换宴会厅成功，切换场景方案区域
        SwitchWorkingArea(WeddingAreaType.Hall);
    }

    // hall
    public IEnumerator LoadHall(RDHallItem item, bool bBestMode = true) {
        // 切换场景方案区域
        HBLog.Info("--> to load hall: " + item.id);
        // The hall area is made active before loading, and painting-file import is reset for the
        // new hall.
        SwitchWorkingArea(WeddingAreaType.Hall);
        AsyncThingUpload.Instance.importPaintingFile = false;
        yield return null;

        // 加载xml，xml中包含了户型和大厅level2关系
        m_EditHallItem = item;
        // A hall with an empty id, such as the default or a new item, loads no scene here but
        // still refreshes the view below.
        if (!string.IsNullOrEmpty(m_EditHallItem.id)) {
            // 1. 户型结构
            if (m_EditHallItem.is_layout) {
                // 根据户型模式，加载户型
                yield return LoadHallLayoutScene();
                // 加载区域和装饰
                string filePath = ThingDownload.GetThingLocalFile(item.id, item.asset_file, item.type);
                // Layout halls load the prebuilt layout scene, then restore regions and decoration
                // from XML, then build the 3D hall from those regions; the 3D build needs the
                // regions first.
                yield return LoadHallFromXml(filePath, item);
                // 户型3D
                m_Hall3D.MakeHall3D();
            }
            // 2. 小程序大厅
            else {
                // Non-layout halls load their own scene bundle together with a lightmap bundle.
                string filePath = ThingDownload.GetThingLocalFile(item.id, item.asset_file, item.type);
                string lmd_filePath = ThingDownload.GetThingLocalFile(item.id, item.asset_file_lm, item.type);
                yield return m_HallScene.LoadFromFile(filePath, lmd_filePath);
            }
        }

        // 刷新视角
        UpdateHallScene(bBestMode);
    }

    /// <summary>
    /// The 3D hall is cleared before the scene it sits in is unloaded.
    /// </summary>
    private IEnumerator UnloadHall() {
        // 清除3D效果
        m_Hall3D.ClearHall3D();
        // 清空现有宴会厅场景
        yield return m_HallScene.UnloadScene();
    }

    /// <summary>
    /// Sets area anchors from the hall and then applies camera, path, roof and light state. Layout
    /// halls anchor from the 2D region data and use the table list, falling back to the max table
    /// list when it is empty or when best mode is off. Other halls anchor from a "MakeScene" object
    /// when one exists.
    /// </summary>
    private void UpdateHallScene (bool bBestMode = true) {
        if (IsHallLayout) {
            CRRegion regionScene = CloseRegionManager.Instance.GetRegionWithType(true);
            List<CRThing> tableList = CloseRegionManager.Instance.tableList;
            if (tableList.Count == 0 || !bBestMode)
                tableList = CloseRegionManager.Instance.tableMaxList;
            m_CaseArea.SetAreaAnchorFromHall2D(CloseRegionManager.Instance.thingList, tableList, regionScene, m_Hall3D.hallRootPosition);
        } else {
            // When no such object exists, both areas keep their previous anchors.
            GameObject hall_3d = GameObject.Find("MakeScene");
            if (hall_3d) {
                m_ThingArea.SetAreaAnchorFromNode(hall_3d.transform);
                m_CaseArea.SetAreaAnchorFromNode(hall_3d.transform);
            }
        }
        // The camera anchor is restored after the anchors change, so the view matches the new
        // hall.
        WorkingArea.RestoreCameraAnchor();
        // 根据户型，调整相机位置(避免出视角)
        m_CaseArea.SetMovePathWithAnchor(m_MovePath, IsHallLayout);
        // 平面图隐藏屋顶
        if (m_IsCameraTopView) {
            // Acts only in top view; SwitchCameraMode sets the roof for both camera modes.
            m_HallScene.ShowHallRoof(!m_IsCameraTopView);
        }
        // 隐藏灯
        SwitchLightOff(m_IsLightOff);
    }

    /// <summary>
    /// Load state and progress come from the hall scene and case area for callers that poll while
    /// the coroutines run.
    /// </summary>
    public bool IsHallLoadDone () {
        return m_HallScene.IsLoadDone;
    }

    public float GetHallLoadProgress() {
        return m_HallScene.LoadProgresss();
    }

    public bool IsThingsLoadDone() {
        return m_CaseArea.IsLoadDone;
    }

    public float GetThingsLoadProgress() {
        return m_CaseArea.LoadedProgress();
    }

    /// <summary>
    /// Needs both at least one placed thing and the edited flag, so an edited but empty case never
    /// prompts.
    /// </summary>
    public bool NeedSaveCase() {
        return m_CaseArea.GetThingNums() > 0 && m_IsCaseEdited;
    }

    // single case
    public IEnumerator SaveCase(string name, string description, int cate_id) {
        // The cover image and the case XML go to AsyncThingUpload's temp paths before the data is
        // posted.
        RTShowThing.SaveCaseToPng(AsyncThingUpload.Instance.TempCoverFilePath());
        SaveToXml(AsyncThingUpload.Instance.TempXmlFilePath());
        // Clearing the id of a case owned by someone else makes the post create a new case owned
        // by the current user.
        if (!m_EditCaseItem.isOwn) {
            // 非自己的方案，存在我的方案
            m_EditCaseItem.id = string.Empty;
            m_EditCaseItem.SetOwn();
        }
        m_EditCaseItem.name = name;
        m_EditCaseItem.description = description;
        m_EditCaseItem.category_id = cate_id;
        PostDataItem data = new PostDataItem(PDThingType.WeddingCase);
        data.id = m_EditCaseItem.id;
        data.name = m_EditCaseItem.name;
        data.description = m_EditCaseItem.description;
        data.category_id = m_EditCaseItem.category_id;
        data.hall_is_layout = m_EditHallItem.is_layout;
        data.hall_id = m_EditHallItem.id;
        // Child ids come from every thing in the case area.
        data.childs = m_CaseArea.AllThingIds;
        yield return AsyncThingUpload.Instance.PostData(data);
        // Cleared once the post coroutine completes.
        m_IsCaseEdited = false;

        // Only a new case adopts the returned id; an existing case keeps its id.
        if (string.IsNullOrEmpty(m_EditCaseItem.id)) {
            // 上传成功后，换新id
            m_EditCaseItem.id = AsyncThingUpload.Instance.GetReturnId();
        }
    }

    /// <summary>
    /// Clearing the id first makes SaveCase post a new case; the returned id is read again
    /// afterwards.
    /// </summary>
    public IEnumerator SaveAsCase(string name, string description, int cate_id) {
        m_EditCaseItem.id = string.Empty;
        yield return SaveCase(name, description, cate_id);
        m_EditCaseItem.id = AsyncThingUpload.Instance.GetReturnId();
    }

    /// <summary>
    /// schema:
    /// <WeddingCase>
    ///	    <Version>201604051008</Version>
    ///	    <WeddingHall>
    ///	        <Hall id="6" type="1"/>
    ///	        <Scene type="0" file="console02.unity3d">
    ///	    </WeddingHall>
    ///	    <WeddingAreas>
    ///	    <WeddingArea type="0" name="WaCase">
    ///		    <Thing ID="24" Type="0" Position="0.9670395,0,3.8016" Rotation="0,0,0" Scale="1,1,1"/>
    ///		    <Thing ID="n10006171" Position="2.366783,0.06694588,-3.459053" Rotation="0,0,0" Scale="0.9999997,0.9999997,0.9999997"/>
    ///		    <Thing ID="StandardModel_7_1" Type="cuboid" Position="1.701681,-1.316834,-2.033593" Rotation="0,0,0" Scale="0.1298225,0.1298225,0.1298225">
    ///	            <Param>0.3,0.6,0.3</Param>
    ///	            <Color>128,20,58,255</Color>
    ///	        </Thing>
    ///	        <Thing ID="StandardModel_3_1" Type="sphere" Position="0,0,0" Rotation="0,0,0" Scale="1,1,1">
    ///	            <Param>0.2</Param>
    ///	            <Color>174,2,3,255</Color>
    ///	        </Thing>
    ///	        <Thing ID="-1" Type="Light" Name="Directional Light" Position="0,0,0" Rotation="0,0,0" Scale="1,1,1">
    ///             <Light type="Directional" intensity="1" color="1,1,1,1" shadow="0" shadowStrength="0.4"/>
    ///	            <LightCookie size="0,0" color="1,1,1,1"/>
    ///	        </Thing>
    ///	        <Thing ID="-1" Type="Light" Name="Spot Light" Position="2,2,2" Rotation="0,0,0" Scale="0.1,0.1,0.1">
    ///	            <Light type="Spot" range="10" spotAngle="30" color="1,1,1,1" shadow="0" shadowStrength="0.4"/>
    ///	            <LightCookie size="2,2" color="1,1,1,1"/>
    ///	        </Thing>
    ///	    </WeddingArea>
    ///	    </WeddingAreas>
    /// </WeddingCase>
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    private bool SaveToXml(string filePath) {
        // Builds the root with version, hall (id plus type 1 for layout halls, 0 otherwise, plus
        // the scene's own node) and the case area nodes, in the order LoadCaseFromXml reads them.
        // It always returns true.
        XmlDocument xmlDoc = new XmlDocument();
        // 1. head
        XmlElement headNode = xmlDoc.CreateElement("WeddingCase");
        XmlElement versionNode = xmlDoc.CreateElement("Version");
        versionNode.InnerText = MyGlobal.DATA_Version;
        headNode.AppendChild(versionNode);
        // 2. hall
        XmlElement hallNode = xmlDoc.CreateElement("WeddingHall");
        XmlElement hallInfo = xmlDoc.CreateElement("Hall");
        hallInfo.SetAttribute("id", m_EditHallItem.id);
        hallInfo.SetAttribute("type", (m_EditHallItem.is_layout ? 1 : 0).ToString());
        hallNode.AppendChild(hallInfo);
        XmlElement sceneNode = m_HallScene.SaveToXml(xmlDoc);
        hallNode.AppendChild(sceneNode);
        headNode.AppendChild(hallNode);
        // 3. thing
        XmlElement caseNode = m_CaseArea.SaveToXml(xmlDoc);
        headNode.AppendChild(caseNode);
        // 4. append
        xmlDoc.AppendChild(headNode);
        xmlDoc.Save(filePath);
        HBLog.Debug("save xml: " + filePath + " hall:" + m_EditHallItem.id);
        return true;
    }

    /// <summary>
    /// A missing file ends the load with no change. Only the Scene node under WeddingHall is read;
    /// the hall itself comes from the case's hall item through LoadCaseHall. Version is parsed with
    /// int.Parse, so it must be a plain integer.
    /// </summary>
    private IEnumerator LoadCaseFromXml(string filePath, RDCaseItem item) {
        if (!System.IO.File.Exists(filePath))
            yield break;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(filePath);
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("WeddingCase").ChildNodes;
        foreach (XmlElement xe in nodeList) {
            if (xe.Name == "WeddingHall") {
                foreach (XmlElement ns in xe) {
                    if(ns.Name == "Scene") {
                        m_HallScene.LoadFromXml(ns);
                    }
                }
            }
            else if (xe.Name == "WeddingAreas") {
                yield return m_CaseArea.LoadFromXml(xe, item);
            } else if (xe.Name == "Version") {
                m_CaseArea.DataVersion = int.Parse(xe.InnerText);
            }
            // Waits one frame after each root child.
            yield return null;
        }
    }

    /// <summary>
    /// Writes a WeddingHall root with version, the region manager's nodes appended straight into
    /// the root, and the decoration area nodes.
    /// </summary>
    private bool SaveHallToXml(string filePath) {
        XmlDocument xmlDoc = new XmlDocument();
        // 1. head
        XmlElement headNode = xmlDoc.CreateElement("WeddingHall");
        XmlElement versionNode = xmlDoc.CreateElement("Version");
        versionNode.InnerText = MyGlobal.DATA_Version;
        headNode.AppendChild(versionNode);

        // 2. CloseRegionManager
        CloseRegionManager.Instance.SaveToXml(xmlDoc, headNode);

        // 3. decorate
        XmlElement decorateNode = m_CaseArea.SaveDecorateToXml(xmlDoc);
        headNode.AppendChild(decorateNode);
        // 4. append
        xmlDoc.AppendChild(headNode);
        xmlDoc.Save(filePath);
        HBLog.Debug("save hall xml: " + filePath + " hall:" + m_EditHallItem.id);
        return true;
    }

    /// <summary>
    /// All root children go to the region manager first, then only WeddingAreas children feed the
    /// decoration loader, one frame apart.
    /// </summary>
    private IEnumerator LoadHallFromXml(string filePath, RDHallItem item) {
        if (!System.IO.File.Exists(filePath))
            yield break;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(filePath);
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("WeddingHall").ChildNodes ;
        CloseRegionManager.Instance.LoadFromXml(nodeList, true);     
        foreach (XmlElement xe in nodeList) {
            if (xe.Name == "WeddingAreas") {
                yield return m_CaseArea.LoadDecorateFromXml(xe, item);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Unloads the hall, loads the base layout scene, resets regions and undo, then creates a new
    /// hall item. The item must be assigned before SwitchHallLayoutMode, which only acts when
    /// IsHallLayout is true for it.
    /// </summary>
    public IEnumerator NewHallLayout() {
        // 清空场景方案成果
        yield return UnloadHall();
        yield return null;

        // 预载一个基础户型3D场景
        yield return LoadHallLayoutScene();

        // 清空户型管理
        CloseRegionManager.Instance.ClearAll();
        CRUndoManager.Instance.Reset();
        AsyncThingUpload.Instance.importPaintingFile = false;

        // 新建户型条目
        m_EditHallItem = new RDHallItem(true);

        // 默认回到宴会厅场景
        SwitchWorkingArea(WeddingAreaType.Hall);
        // 切换到户型编辑模式
        SwitchHallLayoutMode(true);
    }

    /// <summary>
    /// Needs at least one region and the region manager's edited flag.
    /// </summary>
    public bool NeedSaveHallLaoyout() {
        return CloseRegionManager.Instance.regionList.Count > 0 && CloseRegionManager.Instance.isEdited;
    }

    /// <summary>
    /// Writes the hall XML, copies the text fields to the item, posts them with ids from every
    /// decoration thing and a comma-joined style list, and adopts the returned id when the hall was
    /// new.
    /// </summary>
    public IEnumerator SaveHallLayout(string name, string hotel_name, string description) {
        // 元素存储xml
        SaveHallToXml(AsyncThingUpload.Instance.TempXmlFilePath());
        // item数据准备
        m_EditHallItem.name = name;
        m_EditHallItem.hotel_name = hotel_name;
        m_EditHallItem.description = description;
        PostDataItem data = new PostDataItem(PDThingType.HallLayout);
        data.id = m_EditHallItem.id;
        data.name = m_EditHallItem.name;
        data.hotel_name = m_EditHallItem.hotel_name;
        data.description = m_EditHallItem.description;
        data.painting_file = m_EditHallItem.painting_file;

        // 附带的子级元素，关联起来
        List<string> allDecorateList = new List<string>();
        WeddingArea decorateArea = this.GetArea(WeddingAreaType.Decorate);
        // GetThingAllIds adds each decoration thing's ids into one shared list.
        foreach (ThingObject to in decorateArea.ThingList) {
            to.GetThingAllIds(allDecorateList);
        }
        data.childs = allDecorateList;
        // style范围
        List<string> allStyleList = CloseRegionManager.Instance.houseStyleList ;
        string stylesInfo = string.Empty;
        // Joins styles with commas: ["a","b","c"] gives "a,b,c", and an empty list leaves an empty
        // string.
        for (int i = 0; i < allStyleList.Count; i++) {
            if (i == 0) {
                stylesInfo = allStyleList[i];
            }
            else {
                 stylesInfo = stylesInfo + "," + allStyleList[i];
            }
        }
        data.styles = stylesInfo;

        // 发送给服务器
        yield return AsyncThingUpload.Instance.PostData(data);

        // An existing hall keeps its id; only a new one takes the server's id.
        if (string.IsNullOrEmpty(m_EditHallItem.id)) {
            // 上传成功后，换新id
            m_EditHallItem.id = AsyncThingUpload.Instance.GetReturnId();
        }

        yield return null;
    }

    public IEnumerator SaveAsHallLayout(string name, string hotel_name, string description) {
        // An empty id makes SaveHallLayout post a new hall and take the returned id.
        m_EditHallItem.id = string.Empty;
        yield return SaveHallLayout(name, hotel_name, description);
    }

    // 切换方案编辑和户型编辑
    public void SwitchHallLayoutMode(bool isLayoutMode, bool bBestMode = true) {
        HBLog.Debug("-- switch hall layout: " + isLayoutMode);
        // 进入户型编辑模式，条件：户型条目、当前是方案模式和当前不是户型模式
        if (IsHallLayout && isLayoutMode != IsHallLayoutMode) {
            // Reached only for a layout hall when the requested mode differs, so repeated calls
            // with the same value do nothing. The case area is hidden while editing the layout.
            m_IsHallLayoutMode = isLayoutMode;
            // 隐藏方案区域
            m_CaseArea.Toggle(!IsHallLayoutMode, false);
            // 退出户型模式，刷新户型3D和方案摆放
            if(!IsHallLayoutMode) {
                // Leaving layout mode rebuilds the 3D hall from the edited regions before
                // re-anchoring the case and camera.
                m_Hall3D.MakeHall3D();
                UpdateHallScene(bBestMode);
                // 切换场景方案
                SwitchWorkingArea(WeddingAreaType.Hall);
            }
        }
    }

    /// <summary>
    /// Loads the platform-specific layout base scene, which has no lightmap bundle.
    /// </summary>
    private IEnumerator LoadHallLayoutScene() {
        // 加载预置的户型搭建场景
        string filePath = Application.streamingAssetsPath + "/" + Utility.GetPlatformName() + "/WeddingHall/diyhotel.unity3d";
        yield return m_HallScene.LoadFromFile(filePath);
    }

    //--------------
    // 素材的加载、保存等
    //--------------
    public void NewThing () {
        // 清空素材区域成果
        ClearThings();
        // 默认回到素材区域
        SwitchWorkingArea(WeddingAreaType.Thing);
    }

    /// <summary>
    /// Resets every thing-edit field to the state of a new, unsaved thing; DeleteThing repeats the
    /// same resets when the area becomes empty.
    /// </summary>
    private void ClearThings () {
        HBLog.Debug("--> to clear things");
        m_IsThingEdited = false;
        m_IsEditThingSimple = false;
        m_EditThingId = string.Empty;
        m_EditThingName = string.Empty;
        m_EditThingCategoryId = 0;
        // 清空现有素材
        m_ThingArea.ClearThings();
        // 卸载素材assetbundle
        ThingManager.UnloadAssetBundles();
    }

    /// <summary>
    /// Counts with GetThingAllNum: a simple session can save with 1, a composite needs 2 or more.
    /// For example, 1 composite piece gives false and 2 give true.
    /// </summary>
    public bool CanSaveThing () {
        // 1. 满足条件的素材，才允许保存：1个原始素材，大于1个组合素材
        bool can_save = false;
        int thingNums = m_ThingArea.GetThingAllNum();
        if (m_IsEditThingSimple) {
            can_save = thingNums > 0;           // 手机上允许不摆放素材，只组合一个组件
        } else {
            can_save = thingNums > 1;
        }

        HBLog.Debug(">>>> save ? " + can_save + " | " + thingNums);
       return can_save;
    }

    /// <summary>
    /// Uses only the top-level list count, while CanSaveThing uses GetThingAllNum.
    /// </summary>
    public bool NeedSaveThing() {
        return m_ThingArea.ThingList.Count > 0 && m_IsThingEdited;
    }

    /// <summary>
    /// A simple session uploads the first thing in the area, so the area must not be empty; a
    /// composite session merges all things into one group first. An empty m_EditThingId uploads a
    /// new item, otherwise it overwrites that id.
    /// </summary>
    public IEnumerator SaveThing(string name, int cate_id) {
        m_EditThingName = name;
        m_EditThingCategoryId = cate_id;
        List<ThingObject> thingObjList = m_ThingArea.ThingList;
        if (m_IsEditThingSimple) {
            // 覆盖非覆盖 覆盖的话就是修改 上传name = ”“
            ThingObject thing = thingObjList[0];
            yield return ThingManager.SaveThingSimple(thing, m_EditThingName, m_EditThingCategoryId, m_EditThingId);
        } else {
            // 复合素材，转为组合加图片
            ThingObject thing = ThingManager.MakeThingGroup(thingObjList);
            yield return ThingManager.SaveThingGroup(thing, m_EditThingName, m_EditThingCategoryId, m_EditThingId);
        }
        // Cleared after the upload coroutine completes.
        m_IsThingEdited = false;
        // 覆盖保存
        if (string.IsNullOrEmpty(m_EditThingId)) {
            // A new thing adopts the server's id so later saves overwrite it.
            m_EditThingId = AsyncThingUpload.Instance.GetReturnId();
        }
    }

    public IEnumerator SaveAsThing(string name, int cate_id) {
        // An empty id makes SaveThing upload a new item.
        m_EditThingId = string.Empty;
        yield return SaveThing(name, cate_id);
    }

    /// <summary>
    /// 加载素材
    /// </summary>
    /// <param name="item">素材行</param>
    /// <param name="isEdit">是否用于编辑</param>
    /// <returns></returns>
    public ThingObject LoadThing(RDThingItem item, bool isEdit = false) {
        // 编辑模式，加载素材时需要切换到原始素材
        if (IsEditThingMode) {
            // In thing mode the area is cleared before an edit, during a simple session, or for a
            // raw item, so those start alone. A composite session keeps adding: loading a simple
            // item without isEdit appends it and leaves the simple flag false.
            if (isEdit || m_IsEditThingSimple || item.type == RDThingType.ThingRaw) {
                ClearThings();
            }
            // 编辑原始素材
            if (item.type == RDThingType.ThingRaw) {
                m_IsEditThingSimple = true;
            } else if (item.type == RDThingType.ThingSimple && isEdit) {
                // 如果编辑的是原始素材类型
                m_IsEditThingSimple = true;
            }
        }

        // Loads into the current working area; a null result skips all state changes.
        ThingObject thing = ThingManager.LoadThing(item, WorkingArea);
        if (thing != null) {
            // 通知瓦片区域处理素材
            WorkingArea.HasEdited = true;
            ThingManager.DoThingEvent(thing, WorkingArea, ThingEventType.Create);
            if (IsEditThingMode) {
                // Editing a simple or group item adopts its id, category and name, so the next
                // save overwrites it. Otherwise, while no id is set, each added item's category
                // replaces the stored one.
                if (item.type == RDThingType.ThingSimple || item.type == RDThingType.ThingGroup) {
                    if (isEdit) {
                        m_EditThingId = item.id;
                        m_EditThingCategoryId = item.category_id;
                        m_EditThingName = item.name;
                    } else if (string.IsNullOrEmpty(m_EditThingId)) {
                        // 组合生成？
                        m_EditThingCategoryId = item.category_id;
                    }
                }
            } else {
                // In case mode the load marks the case, or the layout when the decoration area is
                // active, as edited.
                SetEdited();
            }
        }
        return thing;
    }

    /// <summary>
    /// 删除素材
    /// </summary>
    /// <param name="to"></param>
    public void DeleteThing(ThingObject to) {
        // 支持场景方案素材的和瓦片素材，不包含墙面或地面
        // 判断该元素在何区域
        WeddingArea area = WeddingAreaCase.GetThingArea(to);
        if (area != null) {
            area.RemoveThing(to);
            SetEdited();
            // Emptying the thing area resets the thing-edit state, like ClearThings but without
            // unloading bundles.
            if (IsEditThingMode && area.ThingList.Count < 1) {
                // 瓦片区域删除所有素材，还原修改状态
                m_IsThingEdited = false;
                m_IsEditThingSimple = false;
                m_EditThingId = string.Empty;
                m_EditThingName = string.Empty;
                m_EditThingCategoryId = 0;
            }
        }
    }

    // 素材操作
    public ThingObject CopyThing(ThingObject selectedThing) {
        // 拷贝
        ThingObject cloneObj = selectedThing.Clone();
        // 绑定目标父级区域
        cloneObj.ParentThing = selectedThing.ParentThing;
        // The clone gets the same parent thing but no transform parent; each copy also marks the
        // current mode as edited.
        SetEdited();
        // 后续由ui面板和拖动执行
        return cloneObj;
    }

    /// <summary>
    /// Each element goes through CopyThing, so every copy sets the edited flag; an empty list
    /// returns an empty list and changes nothing.
    /// </summary>
    public List<ThingObject> CopyThings(List<ThingObject> selectedThings) {
        List<ThingObject> thingList = new List<ThingObject>();
        foreach (ThingObject to in selectedThings) {
            ThingObject newThing = CopyThing(to);
            thingList.Add(newThing);
        }
        // 后续由ui面板和拖动执行

        return thingList;
    }

    /// <summary>
    /// Wraps the selection in a new group at its local position and places copyNum objects on a
    /// circle of this radius around that point. The loop runs from the last index down, so the
    /// original is placed last at index 0. For copyNum 4, angles step by π/2: clones go to (0,0,r),
    /// (r,0,0), (0,0,-r) and the original to (-r,0,0).
    /// </summary>
    public ThingObject CopyThingWithRound(ThingObject selectedThing, int copyNum, float radius, float rotateAngle = 0) {
        // 1. 包一层group，作为操作对象
        ThingObject group = ThingManager.CreateEmpty(selectedThing.name + " Group");
        group.ParentThing = selectedThing.ParentThing;  // >> selectedThing.parent
        group.gameOjbect.transform.parent = selectedThing.ParentThing.gameOjbect.transform;
        group.gameOjbect.transform.localPosition = selectedThing.gameObject.transform.localPosition;

        // 2. 涉及复制数量，限制100个元素，序列碰撞
        copyNum = Mathf.Clamp(copyNum, 1, 100);
        // 把360分成copyNum份
        float interval_angle = (2 * Mathf.PI) / copyNum;
        float angle = 0;
        for (int i = copyNum - 1; i >= 0; i--) {
            ThingObject to = null;
            if (i == 0) {
                to = selectedThing;
            } else {
                to = selectedThing.Clone();
                // Clones are put on the 3D thing layer; the original keeps its own layer.
                to.gameObject.layer = MyGlobal.Layer_3DThing;
            }
            to.ParentThing = group;
            to.gameOjbect.transform.parent = group.gameOjbect.transform;
            Vector3 normal = new Vector3(radius * Mathf.Sin(angle), 0, radius * Mathf.Cos(angle));
            to.transform.localPosition = normal;
            // Rotate adds to the current rotation; for an unrotated object, 180 degrees plus the
            // angle turns its forward axis toward the circle's center, then rotateAngle is added.
            to.transform.Rotate(Vector3.up, 180 + angle * Mathf.Rad2Deg + rotateAngle);

            angle += interval_angle;
        }

        // 3. 其他操作返回
        return group;
    }

    /// <summary>
    /// Arranges rowNums by colNums objects centered on the group origin: rows step along x, columns
    /// along z, and the original fills the first cell. Counts above 20 are reduced to 20.
    /// </summary>
    public ThingObject CopyThingWithRect(ThingObject selectedThing, int rowNums, int colNums, float rowSpace, float colSpace) {

        // 1. 限制数量
        if (rowNums > 20) {
            rowNums = 20;
        }
        if (colNums > 20) {
            colNums = 20;
        }

        // 2. 包一层group，作为操作对象
        ThingObject group = ThingManager.CreateEmpty(selectedThing.name + " Group");
        group.ParentThing = selectedThing.ParentThing;  // >> selectedThing.parent
        group.gameOjbect.transform.parent = selectedThing.ParentThing.gameOjbect.transform;
        group.gameOjbect.transform.localPosition = selectedThing.gameObject.transform.localPosition;

        // halfDist centers the grid; with 3 rows, 2 columns, rowSpace 1 and colSpace 2 it is
        // (1,0,1), giving x in {-1,0,1} and z in {-1,1}.
        Vector3 halfDist = new Vector3((rowNums - 1) * rowSpace * 0.5f, 0, (colNums - 1) * colSpace * 0.5f);
        for (int i = 0; i < rowNums; i++) {
            for (int j = 0; j < colNums; j++) {
                // The first cell is skipped here because the original is moved into it below.
                if (i > 0 || j > 0) {
                    ThingObject to = null;
                    to = selectedThing.Clone();
                    to.gameObject.layer = MyGlobal.Layer_3DThing;
                    to.ParentThing = group;
                    to.gameOjbect.transform.parent = group.gameOjbect.transform;
                    Vector3 normal = new Vector3(i * rowSpace, 0, j * colSpace);
                    to.transform.localPosition = normal - halfDist;
                }
            }
        }
        selectedThing.ParentThing = group;
        selectedThing.gameOjbect.transform.parent = group.gameOjbect.transform;
        // The original moves to the first cell, at minus halfDist.
        selectedThing.transform.localPosition = Vector3.zero - halfDist;

        // 3. 其他操作返回
        return group;
    }

    // 替换素材
    public bool ReplaceThing(ThingObject oldThing, ThingObject newThing) {
        // The new thing takes the old one's parents, local transform and layer before the old one
        // is deleted; DeleteThing also marks the edit. It returns true in every case.
        newThing.ParentThing = oldThing.ParentThing;
        newThing.gameOjbect.transform.parent = oldThing.gameOjbect.transform.parent;
        newThing.transform.localPosition = oldThing.transform.localPosition;
        newThing.transform.localScale = oldThing.transform.localScale;
        newThing.transform.localRotation = oldThing.transform.localRotation;
        newThing.SetLayer(oldThing.layer, true);
        DeleteThing(oldThing);
        return true;
    }

    // 添加灯光
    public ThingObject CreateLight(string name, LightType type) {
        // 只有素材支持灯光
        if (WorkingArea.AreaType == WeddingAreaType.Hall) {
            // Lights are refused while the hall area is active, and null is returned.
            return null;
        }

        ThingObject thingObj = ThingManager.CreateLight(name, type);
        if (thingObj != null) {
            // 绑定目标父级区域，表示editor新建
            thingObj.ParentThing = WorkingArea;
            // The light is parented to the current working area; unlike LoadThing, the create
            // event is raised with a null area.
            thingObj.gameOjbect.transform.parent = WorkingArea.gameOjbect.transform;
            // 标记区域修改
            WorkingArea.HasEdited = true;
            ThingManager.DoThingEvent(thingObj, null, ThingEventType.Create);
            // 编辑标记
            SetEdited();
        }
        // 后续由ui面板和拖动执行
        return thingObj;
    }

    // 切换编辑模式
    public void SwitchAreaMode(bool isCaseMode) {
        // Case mode goes to the case area itself, not the hall area.
        SwitchWorkingArea(isCaseMode ? WeddingAreaType.Case : WeddingAreaType.Thing);
    }

    //-----------------
    // 外部管理接口
    //-----------------
    public void SwitchWorkingArea(WeddingAreaType areaType) {
        HBLog.Debug("-- switch area to " + areaType);
        // 切换方案/素材
        m_IsCaseMode = areaType != WeddingAreaType.Thing;
        m_ThingArea.Toggle(!m_IsCaseMode);
        // The case area is shown in case mode unless a layout hall is in layout mode.
        m_CaseArea.Toggle(m_IsCaseMode && (!IsHallLayout || !m_IsHallLayoutMode));
        // 切换场景方案区域
        if (areaType > WeddingAreaType.Case) {
            m_CaseArea.SwitchWorkingArea(areaType);
        }
    }

    /// <summary>
    /// Thing and Case return the two top-level areas; other types are looked up inside the case
    /// area.
    /// </summary>
    public WeddingArea GetArea(WeddingAreaType areaType) {
        if(areaType == WeddingAreaType.Thing) {
            return m_ThingArea;
        } else if(areaType == WeddingAreaType.Case) {
            return m_CaseArea;
        } else {
            return m_CaseArea.GetArea(areaType);
        }
    }

    // 编辑模式切换后，状态设置编辑需要入库，需区分方案和素材
    public void SetEdited() {
        // Thing mode marks the thing, a decoration area marks the hall layout through the region
        // manager, and any other case area marks the case.
        if(IsEditThingMode) {
            m_IsThingEdited = true;
        } else if(WorkingArea.AreaType == WeddingAreaType.Decorate) {
            CloseRegionManager.Instance.SetEdited();
        } else {
            m_IsCaseEdited = true;
        }
    }

    /// <summary>
    /// Stores the flag, switches scene lights and the cookie light, mirrors the flag into the
    /// static light flags, and resets both areas so their things pick up the new light state.
    /// </summary>
    public void SwitchLightOff(bool bLightOff) {
        m_IsLightOff = bLightOff;
        m_HallScene.SwitchLightOff(m_IsLightOff);
        m_HallScene.SwitchCookieLight(m_IsLightOff && m_IsLightAnim);
        // 打开灯光后，方案中添加额外的灯光
        LightProperty.enableLight = m_IsLightOff;
        ThingObject.isLightOff = m_IsLightOff;
        m_CaseArea.ForceResetWithLight();
        m_ThingArea.ForceResetWithLight();
    }

    public void SwitchCameraMode(bool isOrthographic) {
        // Top view uses an orthographic camera in the working area and hides the hall roof;
        // leaving it shows the roof again.
        m_IsCameraTopView = isOrthographic;
        // 平行投影
        WorkingArea.SwitchCameraMode(m_IsCameraTopView);
        // sceneobj
        m_HallScene.ShowHallRoof(!m_IsCameraTopView);
    }

    /// <summary>
    /// Light color get and set pass through to the hall scene with the same light-on and in-hall
    /// selectors.
    /// </summary>
    public void SetLightColor(Color color, bool bLightOn, bool bInhall) {
        m_HallScene.SetLightColor(color, bLightOn, bInhall);
    }

    public Color GetLightColor(bool bLightOn, bool bInhall) {
        return m_HallScene.GetLightColor(bLightOn, bInhall);
    }

    public void SwitchLightAnim(bool bLightAnim) {
        m_IsLightAnim = bLightAnim;
        // The cookie light only turns on if lights are already off.
        m_HallScene.SwitchCookieLight(m_IsLightOff && m_IsLightAnim);
    }

    // 通用宴会厅机位，仅复制户型部分复制机位(参考原先户型搭建中HallLayout的思路)
    public bool HasPrintbox() {
        // Printbox data comes from the loaded hall scene.
        return m_HallScene.hasPrintbox;
    }

    public Vector3 PrintboxPosition() {
        return m_HallScene.printboxPosition;
    }

    // 路径动画:故事模式
    private void InitMovePath() {
        // 初始化，需要注意路径中心点变化
        playerRoot = GameObject.FindGameObjectWithTag("Player");
        // Requires an object tagged Player that has a parent and a MovePath component; the music
        // source is optional and is looked up as a child of that parent.
        Transform tMusic = playerRoot.transform.parent.Find("LightOffMusic");
        if (tMusic) {
            lightOffMusic = tMusic.GetComponent<AudioSource>();
        }
        m_MovePath = playerRoot.GetComponent<MovePath>();
        m_MovePath.InitMoveObject(playerRoot.transform);
        // The begin and end callbacks drive the state values that CheckMovePath reads.
        m_MovePath.OnPlayBegin += OnMovePathBegin;
        m_MovePath.OnPlayEnd += OnMovePathEnd;
        m_MovePath.InitMovePath("diy_hotel_01", "diy_hotel_01");
    }

    private void OnMovePathBegin() {
        Debug.Log("-- move path begin..");
        // 移动起点调整
        Camera camera = Camera.main;
        // The camera's local pose is saved so OnMovePathEnd can restore it, then reset to a fixed
        // eye height of 0.6 facing forward.
        savePlayerPosition = camera.transform.localPosition;
        savePlayerRotate = camera.transform.localRotation;
        camera.transform.localPosition = new Vector3(0, 0.6f, 0);
        camera.transform.localRotation = Quaternion.identity;

        // 隐藏canvas
        Transform root = GameObject.Find("Root").transform;
        // The UI canvas under Root is hidden for playback; OnMovePathEnd shows it again.
        root.Find("Canvas").gameObject.SetActive(false);

        m_MovePathState = 2;
        PlayMusic(true);
    }

    private void OnMovePathEnd() {
        Debug.Log("-- move path end..");
        // 还原视角
        Camera camera = Camera.main;
        camera.transform.localPosition = savePlayerPosition;
        camera.transform.localRotation = savePlayerRotate;
        // The player root returns to its parent's origin with no rotation after playback.
        playerRoot.transform.localPosition = Vector3.zero;
        playerRoot.transform.localRotation = Quaternion.identity;

        Transform root = GameObject.Find("Root").transform;
        root.Find("Canvas").gameObject.SetActive(true);
        m_MovePathState = 0;

        PlayMusic(false);
    }

    public void MovePathToPlay(bool bPlay) {
        // The state changes only when MovePath accepts the request.
        if (m_MovePath && m_MovePath.PlayMovePath(bPlay)) {
            if (bPlay) {
                m_MovePathState = 1;
                m_MovePathPlayTime = 0;
            } else {
                m_MovePathState = 3;
            }
        }
    }

    public bool IsMovePathPlaying() {
        return m_MovePath != null ? m_MovePath.IsPlaying : false;
    }

    /// <summary>
    /// Stops playback on a left click, or on movement after more than 3 seconds of play. For
    /// example, movement at 2 seconds is ignored, while movement at 3.1 seconds stops playback.
    /// </summary>
    private void CheckMovePath() {
        // 鼠标左键点击 且大于3秒
        if (m_MovePathState == 2) {
            m_MovePathPlayTime += Time.deltaTime;
            if (Input.GetMouseButtonDown(0) || ((m_MovePathPlayTime > 3.0f) && (CheckPlayerMoving()))) {
                MovePathToPlay(false);
            }
        }
    }

    private bool CheckPlayerMoving() {
        bool moving = false;
        float mx = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
        float mz = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
        float phx = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X");
        float phy = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse Y");
        // Any of the four input axes beyond 0.01 in either direction counts as moving.
        if (Mathf.Abs(mx) > 0.01f || Mathf.Abs(mz) > 0.01f || Mathf.Abs(phx) > 0.01f || Mathf.Abs(phy) > 0.01f) {
            moving = true;
        }
        return moving;
    }

    private void PlayMusic(bool bPlay) {
        // Without a music source nothing happens; play and stop run only when they would change
        // the playing state.
        if (lightOffMusic != null) {
            if (bPlay && !lightOffMusic.isPlaying) {
                lightOffMusic.Play();
            }
            if (!bPlay && lightOffMusic.isPlaying) {
                lightOffMusic.Stop();
            }
        }
    }

    // 提交bug
    public void SubmitException() {
        // The upload state is reset before the debug submission coroutine starts on this manager.
        AsyncThingUpload.Instance.ForceReset();
        StartCoroutine(AsyncThingUpload.Instance.SubmitDebug());
    }
}
