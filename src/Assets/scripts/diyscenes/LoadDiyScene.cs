/*
 * Loads a DIY wedding scene and hands it to the scene controller once loading ends. Start reads
 * settings from PlayerPrefs and creates the hall, case-area, 3D-hall and grow-animation objects,
 * then LoadScene runs each stage in turn: it copies bundled asset files, refreshes common data,
 * downloads the case, loads the hall and its things, and then enables the player. Each stage first
 * calls SetLoadingStageValue with a cumulative percentage and then SetUpdateProgress with a 0–1
 * fraction within that stage. A failure flag set by an early stage skips the later stages and
 * leads back to the "first" scene. GotoSwitch parses a message and can start SwitchCase, which
 * loads a new case's things into the hall that is already loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using DG.Tweening;

using FenvoVan;

public class LoadDiyScene : MonoBehaviour
{
    /// <summary>
    /// When true, Start reads the table count, the loading-UI switch and the house info from
    /// PlayerPrefs. The flag is also passed to CaseCheckForUpdate, and LoadScene uses it to decide
    /// whether the hall name replaces the house name.
    /// </summary>
    public static bool IsLoadFromApp = false;

    /// <summary>
    /// Replaced by the "diycaseid" PlayerPrefs value when that is non-empty, and by
    /// StartSwitchCase.
    /// </summary>
    public string caseId = "22";
    /// <summary>
    /// Parsed from "diyhouseid"; only a non-empty value there turns on hall match mode.
    /// </summary>
    public int houseId;
    /// <summary>
    /// Number of tables passed to SetAreaAnchorFromHall2D in layout mode; set from "diytables" or
    /// from the "tables" key of a GotoSwitch message.
    /// </summary>
    public int tableNum;
    public bool enableGrowAnimate;
    public bool showLoadingUI = true;

    /// <summary>
    /// Stays active from Awake until a load finishes; SwitchCase shows it again.
    /// </summary>
    public GameObject loader;
    public GameObject gameplay;
    private Transform playerController;

    public GameObject loadingGroup;
    public Text loadingTitle;
    public Text loadingText;
    public Text errorText;
    public Slider loadingProgress;
    public GameObject alertDialog;

    /// <summary>
    /// Set by UpdateCommon or DownloadCase; nothing in this class sets it back to false.
    /// </summary>
    private bool isLoadFailed = false;
    /// <summary>
    /// Cumulative percentage at the end of the current stage, while curLoadingValue holds that
    /// stage's width; SetUpdateProgress combines the two for the SDK report.
    /// </summary>
    private float totalLoadingValue = 0f;
    private float curLoadingValue = 0f;
    /// <summary>
    /// Smoothing state read by Update: the bar rises at progressStepSpeed per second until it
    /// reaches progressTargetValue.
    /// </summary>
    private bool isProgressStep = false;
    private float progressStepSpeed = 1f;
    private float progressTargetValue = 0f;
    /// <summary>
    /// Starts at DateTime.MinValue, so the first SetUpdateProgress call always sends a report.
    /// </summary>
    private DateTime lastSendLoadingTime;

    /// <summary>
    /// True while LoadCase or SwitchLoadCase runs, so Update can poll hall and case-area progress
    /// between their yields.
    /// </summary>
    private bool m_IsLoadingCase = false;
    private SceneObject m_HallScene = null;
    private WeddingAreaCase m_CaseArea = null;
    private RDCaseItem m_EditCaseItem = null;
    private Hall3D m_Hall3D = null;

    /// <summary>
    /// Layout mode is set when the hall item has is_layout; match mode is set when a house id was
    /// stored.
    /// </summary>
    private bool m_IsHallLayoutMode = false;
    private bool m_IsHallMatchMode = false;

    private diyScene m_diyScene;
    CaseAniManageTime m_growAnimate = null;
    public static int SelectVR = 0;

	/// <summary>
	/// Shows the loader and turns off the first-person controller and camerarotate, so the player
	/// cannot move or look around during loading; the end of LoadScene and SwitchCase turns them
	/// back on.
	/// </summary>
	void Awake()
    {
        MyGlobal.gameMode = MyGlobal.GameMode.Game;

        ShaderPropertyTable.InitShaderProperty();

        loader.SetActive(true);

        Transform player = gameplay.transform.Find("Player");
        if (null != player)
        {
            playerController = player.Find("FPSController");
        }
        if (playerController)
        {
            playerController.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = false;

            camerarotate theCamera = playerController.GetComponent<camerarotate>();
            if (theCamera)
            {
                theCamera.enabled = false;
            }
        }
    }

    void Start()
    {
        // PlayerPrefs are read before the scene objects are created because InitCase needs the
        // match-mode flag.
        string diyCaseId = PlayerPrefs.GetString("diycaseid", string.Empty);
        string diyHouseId = PlayerPrefs.GetString("diyhouseid", string.Empty);
        if (diyCaseId.Length > 0)
        {
            caseId = diyCaseId;
        }
        if (diyHouseId.Length > 0)
        {
            int.TryParse(diyHouseId, out houseId);
            m_IsHallMatchMode = true;
        }
        if (gameplay)
        {
            m_diyScene = gameplay.GetComponent<diyScene>();
            // Gets the raw PlayerPrefs value, which may be empty even when caseId keeps its
            // default.
            m_diyScene.diyCaseId = diyCaseId;
            m_diyScene.isHallMatchMode = m_IsHallMatchMode;
        }

        int intv = 0;
        // A missing key gives "0"; TryParse also gives 0 for an unparsable value, so growth
        // animation is only on for a positive number.
        int.TryParse(PlayerPrefs.GetString("diyGrowAnimate", "0"), out intv);
        enableGrowAnimate = intv > 0;
        GrowThingManager.Instance.EnableGrow = enableGrowAnimate;

        if (IsLoadFromApp)
        {
            int.TryParse(PlayerPrefs.GetString("diytables", "0"), out tableNum);
            intv = 1;
            // intv is preset to 1, but TryParse writes 0 when parsing fails, so only a missing key
            // ("1") or a positive number keeps the loading UI visible.
            int.TryParse(PlayerPrefs.GetString("diyShowLoading", "1"), out intv);
            showLoadingUI = intv > 0;

            m_diyScene.houseInfoName = PlayerPrefs.GetString("houseName", string.Empty);
            m_diyScene.houseInfoArea = PlayerPrefs.GetString("houseArea", string.Empty);
            m_diyScene.houseInfoHeight = PlayerPrefs.GetString("houseHeight", string.Empty);
            m_diyScene.houseInfoTables = PlayerPrefs.GetString("houseTables", string.Empty);
            m_diyScene.houseInfoPillars = PlayerPrefs.GetString("housePillars", string.Empty);

            if (loadingGroup && !showLoadingUI)
            {
                loadingGroup.SetActive(false);
            }
        }

        // These objects are shared by every later stage and by the case-switch path.
        m_HallScene = new GameObject("WsHall").AddComponent<SceneObject>();
        m_CaseArea = new GameObject("WaCase").AddComponent<WeddingAreaCase>();
        m_CaseArea.InitCase("WaCase", "方案", m_IsHallMatchMode);
        m_Hall3D = new GameObject("WsHall3D").AddComponent<Hall3D>();
        m_growAnimate = new GameObject("GrowAnimate").AddComponent<CaseAniManageTime>();
        m_growAnimate.durationTime = 0.3f;
        m_growAnimate.stageEase = Ease.OutSine;
        m_growAnimate.tableEase = Ease.OutSine;
        StartCoroutine(LoadScene());
    }

    void Update()
    {
        // Advances the bar toward the target at progressStepSpeed per second. For example, at
        // speed 2 the bar goes from 0.3 to 1.0 in 0.35 s, and the last step is clamped to the
        // target.
        if (isProgressStep)
        {
            float fv = loadingProgress.value + Time.deltaTime * progressStepSpeed;
            if (fv >= progressTargetValue)
            {
                fv = progressTargetValue;
                isProgressStep = false;
            }
            SetProgressValue(fv);
        }
        // Hall progress is shown until the hall reports done, then case-area progress; both are
        // applied at once with no smoothing.
        if (null != m_EditCaseItem && m_IsLoadingCase)
        {
            if (!m_HallScene.IsLoadDone)
            {
                SetUpdateProgress(m_HallScene.LoadProgresss(), 0f);
            }
            else if (!m_CaseArea.IsLoadDone)
            {
                SetUpdateProgress(m_CaseArea.LoadedProgress(), 0f);
            }
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Releases the loaded asset bundles and stops pending downloads when the scene goes away.
    /// </summary>
    void OnDestroy()
    {
        ThingManager.UnloadAssetBundles();
        ThingManager.UnloadCommonAssetBundles();
        ThingDownload.CancelAllDownload();
    }

    /// <summary>
    /// Copies the listed bundle files from streaming assets into the DLC pak folder, one at a time.
    /// A file that already exists there is left as it is.
    /// </summary>
    IEnumerator CopyStreamingAssets()
    {
        string dstPath = Utility.GetDLCPakPath();
        string[] fileList = {
            "Common/Common_3_lm-UNfdCHQO4WbcGo_UzWYFBBUor.unity3d",
            "Common/Common_4_FilqOGGwZxtjNpxu56GrcpPEtC9j.unity3d",
            "Common/Common_5_FkBiCbVM-u0GG8f4pQ46c5qLA4cG.unity3d",
            "Common/Common_6_Fv3Lg4ICsNOxLcLx_rk7Qa0uJ4ig.unity3d",
            "WeddingHall/WH_11_Fg8pIJlqDw_qK-knOoDhW4z7uhXt.unity3d",
            "WeddingHall/WH_11_FjNXgf2LoZuuTOQSAQCAs_cZ-NZz.unity3d",
            "WeddingHall/diyhotel.unity3d",
            "HouseThing/HT_outside_FiHEAZElRtT92KTwR6Emfm0-_w_2.unity3d",
        };
        string srcPath = Application.streamingAssetsPath + "/" + Utility.GetPlatformName() + "/";

        // The three subfolders must exist before File.Create writes into them.
        if (!System.IO.Directory.Exists(dstPath + "Common"))
        {
            System.IO.Directory.CreateDirectory(dstPath + "Common");
        }
        if (!System.IO.Directory.Exists(dstPath + "WeddingHall"))
        {
            System.IO.Directory.CreateDirectory(dstPath + "WeddingHall");
        }
        if (!System.IO.Directory.Exists(dstPath + "HouseThing"))
        {
            System.IO.Directory.CreateDirectory(dstPath + "HouseThing");
        }

        for (int ii = 0; ii < fileList.Length; ++ii)
        {
            if (!System.IO.File.Exists(dstPath + fileList[ii]))
            {
                yield return www_copy(srcPath + fileList[ii], dstPath + fileList[ii]);
            }
        }

        yield return null;
    }
    /// <summary>
    /// Reads the source with WWW because streaming assets may not be plain files on some platforms.
    /// On error it only logs, and no destination file is written.
    /// </summary>
    IEnumerator www_copy(string srcfile, string dstfile)
    {
        WWW www = new WWW(srcfile);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("error: " + www.error + " | " + srcfile);
        }
        else
        {
            System.IO.FileStream sw = System.IO.File.Create(dstfile);
            sw.Write(www.bytes, 0, www.bytes.Length);
            sw.Flush();
            sw.Close();
            HBLog.Debug("copy file >> "+ System.IO.File.Exists(dstfile));
        }
    }
    void SetErrorInfo(string text)
    {
        HBLog.Warning(text);
        errorText.text = text;
    }
    void SetLoadingTitle(string text)
    {
        HBLog.Info(text);
        loadingTitle.text = text;
    }
    void SetLoadingStageValue(float value)
    {
        // Records how wide the stage that is starting is. For example, moving from 45 to 60 gives
        // curLoadingValue 15 and totalLoadingValue 60.
        curLoadingValue = value - totalLoadingValue;
        totalLoadingValue = value;
    }
    void SetUpdateProgress(float value, float stepSpeed = 0f)
    {
        // Only a step speed above 0.1 turns on smoothing in Update; otherwise the bar jumps
        // straight to the value.
        if (stepSpeed > 0.1f)
        {
            isProgressStep = true;
            progressStepSpeed = stepSpeed;
        }
        else
        {
            isProgressStep = false;
        }
        progressTargetValue = value;
        if (!isProgressStep)
        {
            SetProgressValue(progressTargetValue);
        }

        // Reports at most once every two seconds.
        if ((DateTime.Now - lastSendLoadingTime).TotalMilliseconds > 2000f)
        {
            lastSendLoadingTime = DateTime.Now;
            // Maps the fraction into the overall percentage. At stage 45→60 with a fraction of
            // 0.5, this gives 60 − 15 + 7.5 = 52.
            int ivalue = (int)(totalLoadingValue - curLoadingValue + curLoadingValue * progressTargetValue);
            string callmstr = "loading:" + ivalue + "%";
            SDK.ActivateButton0(callmstr);
        }
    }
    void SetProgressValue(float value)
    {
        // The slider gets the same 0–1 fraction, and the text shows the whole percent with the
        // fraction dropped, e.g. 0.537 shows "53%".
        float pv = value * 100f;
        loadingProgress.value = (pv / 100f);
        loadingText.text = "loading... " + (int)pv + "%";
    }

    IEnumerator LoadScene()
    {
        HBLog.Info("-- to load case: " + caseId);
        m_EditCaseItem = new RDCaseItem(false);
        m_EditCaseItem.id = caseId;

        // The first stage (0→2) covers the file copy and is shown as full right away.
        SetLoadingStageValue(2);
        SetUpdateProgress(1f);

        yield return CopyStreamingAssets();

        //---------------------------------
        SetLoadingStageValue(4);
        // Consecutive calls keep only the last width: after 2, calling 4 and then 5 leaves a width
        // of 1 and a total of 5.
        SetLoadingStageValue(5);
        SetUpdateProgress(0f);

        if (!isLoadFailed)
        {
            SetLoadingTitle("正在更新公共数据...");

            yield return ThingCategoryManager.RequestCategory(ThingCategoryType.Thing, false);
            SetUpdateProgress(1f);
            // UpdateCommon sets its own stage marks of 10 and 15 before the 45 set below.
            yield return UpdateCommon();

            yield return ThingManager.LoadHaloCommon();
            yield return UtilityStruct.Instance.LoadStyleData();
        }

        //---------------------------------
        SetLoadingStageValue(45);
        // From here 45→60 covers the case download, 60→98 the hall and 98→100 the case things.
        SetUpdateProgress(0f);

        if (!isLoadFailed)
        {
            yield return DownloadCase();
        }

        //---------------------------------
        SetLoadingStageValue(60);
        SetUpdateProgress(0f);

        if (!isLoadFailed)
        {
            yield return LoadCase();
        }

        //---------------------------------
        if (!isLoadFailed)
        {
            SetLoadingTitle("正在启动...");
            SetLoadingStageValue(100);
            SetUpdateProgress(1f);
            yield return null;

            if (loader)
            {
                loader.gameObject.SetActive(false);
            }
            if (m_diyScene)
            {
                // A house name passed in from the app is kept unless it is empty; otherwise the
                // name of the case's hall is used.
                if (string.IsNullOrEmpty(m_diyScene.houseInfoName) || !IsLoadFromApp)
                {
                    m_diyScene.houseInfoName = m_EditCaseItem.hallItem.name;
                }
                // The move path is chosen by hall scene name, and the layout flag is passed with
                // it.
                string pathName = "diy_" + m_HallScene.SceneName;
                m_diyScene.SetMovePathName(pathName, m_IsHallLayoutMode);

                // "good" is the music used when the hall names no light-off music.
                string loops = "good";
                if (!string.IsNullOrEmpty(m_HallScene.lightOffMusicName))
                {
                    loops = m_HallScene.lightOffMusicName;
                }
                m_diyScene.SetMusicName(loops, true);
                m_diyScene.enabled = true;
            }
            if (playerController)
            {
                playerController.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = true;

                camerarotate theCamera = playerController.GetComponent<camerarotate>();
                if (theCamera)
                {
                    theCamera.enabled = true;
                }
            }
        }
        else
        {
            // Reports the failure, waits two seconds, then returns to the "first" scene.
            SDK.ActivateButton0("loaderror");
            yield return new WaitForSeconds(2f);
            UnityEngine.SceneManagement.SceneManager.LoadScene("first");
        }
    }
    
	IEnumerator UpdateCommon()
    {
        yield return RequestData.RequestCommon(false);
        SetLoadingStageValue(10);
        SetUpdateProgress(0.2f);

        // An empty common list is fatal. An empty house-thing list below is just skipped, and that
        // request runs even after a common failure.
        if (RequestData.GetCommonList().Count < 1)
        {
            isLoadFailed = true;
            SetErrorInfo("错误：更新公共数据失败");
        }
        else
        {
            DownloadFileQueue downloadQueue = ThingDownload.DownloadCommon(RequestData.GetCommonList());
            // Polls the queue about every 0.8 s and maps its progress into 0.2–1.0, so a queue
            // that is half done shows 0.6.
            while (!downloadQueue.IsDone)
            {
                downloadQueue.Update();
                SetUpdateProgress(0.2f + downloadQueue.downloadProgresss * 0.8f);

                if (!downloadQueue.IsDone)
                {
                    yield return new WaitForSeconds(0.8f);
                }
                else
                {
                    yield return null;
                }
            }
        }

        yield return RequestData.RequestHouseThing(false);
        SetLoadingStageValue(15);
        SetUpdateProgress(0.2f);

        if (RequestData.GetHouseThingList().Count > 0)
        {
            DownloadFileQueue downloadQueue = ThingDownload.DownloadHouseThing(RequestData.GetHouseThingList(), false);
            while (!downloadQueue.IsDone)
            {
                downloadQueue.Update();
                SetUpdateProgress(0.2f + downloadQueue.downloadProgresss * 0.8f);

                if (!downloadQueue.IsDone)
                {
                    yield return new WaitForSeconds(0.8f);
                }
                else
                {
                    yield return null;
                }
            }
        }
    }

    IEnumerator DownloadCase()
    {
        SetLoadingTitle("正在更新婚礼方案...");

        // The update check fills the case item that GameDownloadCase then uses; an empty xml_file
        // afterwards means the case failed.
        yield return ThingDownload.CaseCheckForUpdate(m_EditCaseItem, houseId, IsLoadFromApp);
        SetUpdateProgress(0.1f);

        ThingDownload.GameDownloadCase(m_EditCaseItem);
        if (string.IsNullOrEmpty(m_EditCaseItem.xml_file))
        {
            isLoadFailed = true;
            SetErrorInfo("错误：更新婚礼方案失败");
        }
        else
        {
            // Polls the download while it is in the Downloading state and maps its progress into
            // 0.1–1.0, e.g. 0.5 shows 0.55.
            while (m_EditCaseItem.downstate == RDThingState.Downloading)
            {
                ThingDownload.GameUpdateCase(m_EditCaseItem);
                SetUpdateProgress(0.1f + m_EditCaseItem.downprogress * 0.9f);

                if (m_EditCaseItem.downstate == RDThingState.Downloading)
                {
                    yield return new WaitForSeconds(0.8f);
                }
                else
                {
                    yield return null;
                }
            }
        }
    }

    IEnumerator LoadCase()
    {
        HBProfileManager.Instance.StartProfile();
        m_IsLoadingCase = true;

        // The hall must be loaded before the things because UpdateHallScene sets the anchors that
        // the case area uses.
        yield return LoadHall(m_EditCaseItem.hallItem);
        SetLoadingStageValue(98);
        SetUpdateProgress(0f);
        yield return null;

        yield return LoadCaseThings(m_EditCaseItem);
        m_IsLoadingCase = false;

        HBProfileManager.Instance.EndProfile();
        HBProfileManager.Instance.ShowProfile();
    }
    /// <summary>
    /// A layout hall loads the generic diyhotel bundle copied earlier, reads the hall XML into
    /// CloseRegionManager and the area decorations, then builds the 3D hall. Any other hall loads
    /// its own bundle together with its lightmap file. An empty id skips loading, but
    /// UpdateHallScene still runs.
    /// </summary>
    IEnumerator LoadHall(RDHallItem item)
    {
        DateTime starttime = DateTime.Now;

        SetLoadingTitle("正在加载宴会厅...");
        yield return null;

        if (!string.IsNullOrEmpty(item.id))
        {
            if (item.is_layout)
            {
                m_IsHallLayoutMode = true;
                yield return LoadHallLayoutScene();

                string filePath = ThingDownload.GetThingLocalFile(item.id, item.asset_file, item.type);
                yield return LoadHallFromXml(filePath, item);

                m_Hall3D.MakeHall3D();
            }
            else
            {
                string filePath = ThingDownload.GetThingLocalFile(item.id, item.asset_file, item.type);
                string lmd_filePath = ThingDownload.GetThingLocalFile(item.id, item.asset_file_lm, item.type);
                yield return m_HallScene.LoadFromFile(filePath, lmd_filePath);
            }
        }
        UpdateHallScene();

        DateTime endtime = DateTime.Now;
        int usedtime = (int)(endtime - starttime).TotalMilliseconds;
        HBLog.Debug("*** load hall used time: " + usedtime / 1000f);
    }
    IEnumerator LoadHallLayoutScene()
    {
        string dpath = Utility.GetDLCPakPath();
        string filePath = dpath + "WeddingHall/diyhotel.unity3d";
        yield return m_HallScene.LoadFromFile(filePath, string.Empty);
    }
    void UpdateHallScene()
    {
        // Layout mode anchors the case area to the 2D hall regions; otherwise the anchor is the
        // "MakeScene" object, if the loaded scene has one.
        if (m_IsHallLayoutMode)
        {
            CRRegion region = CloseRegionManager.Instance.GetRegionWithType(true);

            List<CRThing> tableList = CloseRegionManager.Instance.tableList;
            // Uses the larger table list when the normal list is empty, or when more tables are
            // asked for than it holds and the max list is bigger. With 10 normal and 20 max
            // tables, asking for 15 picks the max list and asking for 8 keeps the normal list.
            if (tableList.Count == 0 || (tableNum > tableList.Count && CloseRegionManager.Instance.tableMaxList.Count > tableList.Count))
            {
                tableList = CloseRegionManager.Instance.tableMaxList;
            }
            m_CaseArea.SetAreaAnchorFromHall2D(CloseRegionManager.Instance.thingList, tableList, region, m_Hall3D.hallRootPosition, tableNum);
        }
        else
        {
            GameObject anchorNode = GameObject.Find("MakeScene");
            if (anchorNode)
            {
                m_CaseArea.SetAreaAnchorFromNode(anchorNode.transform);
            }
        }
    }

    IEnumerator LoadCaseThings(RDCaseItem item)
    {
        DateTime starttime = DateTime.Now;

        SetLoadingTitle("正在加载婚礼素材...");

        // Only WeddingCase items parse a case XML; other types go straight to switching the
        // working area.
        if (item.type == RDThingType.WeddingCase)
        {
            string filePath = ThingDownload.GetThingLocalFile(item.id, item.xml_file, item.type);
            yield return LoadCaseFromXml(filePath, item);
        }

        yield return null;
        m_CaseArea.SwitchWorkingArea(WeddingAreaType.Hall);

        DateTime endtime = DateTime.Now;
        int usedtime = (int)(endtime - starttime).TotalMilliseconds;
        HBLog.Debug("*** load things used time: " + usedtime / 1000f);
    }
    /// <summary>
    /// A missing file ends the method quietly and does not set the failure flag. Scene elements
    /// under WeddingHall go to the hall scene and WeddingAreas go to the case area, with a frame
    /// yielded after each top-level child.
    /// </summary>
    IEnumerator LoadCaseFromXml(string filePath, RDCaseItem item)
    {
        if (!System.IO.File.Exists(filePath))
        {
            yield break;
        }
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(filePath);
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("WeddingCase").ChildNodes;

        foreach (XmlElement node in nodeList)
        {
            if (node.Name == "WeddingHall")
            {
                foreach (XmlElement ele in node)
                {
                    if (ele.Name == "Scene")
                    {
                        m_HallScene.LoadFromXml(ele);
                    }
                }
            }
            else if (node.Name == "WeddingAreas")
            {
                yield return m_CaseArea.LoadFromXml(node, item);
            }
            yield return null;
        }
    }
    IEnumerator LoadHallFromXml(string filePath, RDHallItem item)
    {
        if (!System.IO.File.Exists(filePath))
        {
            yield break;
        }
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(filePath);
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("WeddingHall").ChildNodes;

        // CloseRegionManager receives all children before the area decorations are read, and
        // UpdateHallScene later reads its table lists.
        CloseRegionManager.Instance.LoadFromXml(nodeList, true);

        foreach (XmlElement node in nodeList)
        {
            if (node.Name == "WeddingAreas")
            {
                yield return m_CaseArea.LoadDecorateFromXml(node, item);
            }
            yield return null;
        }
    }


    /// <summary>
    /// Clears the stage totals so the percentages of the new run start from zero.
    /// </summary>
    public void StartSwitchCase(string CaseId)
    {
        caseId = CaseId;
        totalLoadingValue = 0f;
        curLoadingValue = 0f;
        StartCoroutine(SwitchCase());
    }
    /// <summary>
    /// Runs a shorter version of LoadScene: it skips the file copy, the common data update and the
    /// hall load. It pauses the scene controller during loading and sends "loaded" when the load
    /// succeeds.
    /// </summary>
    IEnumerator SwitchCase()
    {
        HBLog.Info("-- to switch case: " + caseId);
        m_EditCaseItem = new RDCaseItem(false);
        m_EditCaseItem.id = caseId;

        if (loader)
        {
            loader.gameObject.SetActive(true);
            if (loadingGroup)
            {
                loadingGroup.SetActive(showLoadingUI);
            }
        }
        m_diyScene.PauseGame();
        m_diyScene.enabled = false;

        // Stage 0→5 is shown as full straight away because this path has no copy step.
        SetLoadingStageValue(5);
        SetUpdateProgress(1f);

        //---------------------------------
        SetLoadingStageValue(45);
        SetUpdateProgress(0f);

        if (!isLoadFailed)
        {
            yield return DownloadCase();
        }

        //---------------------------------
        SetLoadingStageValue(60);
        SetUpdateProgress(0f);

        if (!isLoadFailed)
        {
            yield return SwitchLoadCase();
        }

        //---------------------------------
        if (!isLoadFailed)
        {
            SetLoadingTitle("正在启动...");
            SetLoadingStageValue(100);
            SetUpdateProgress(1f);
            yield return null;

            if (loader)
            {
                loader.gameObject.SetActive(false);
            }
            if (m_diyScene)
            {
                string pathName = "diy_" + m_HallScene.SceneName;
                m_diyScene.SetMovePathName(pathName, m_IsHallLayoutMode);

                string loops = "good";
                if (!string.IsNullOrEmpty(m_HallScene.lightOffMusicName))
                {
                    loops = m_HallScene.lightOffMusicName;
                }
                m_diyScene.SetMusicName(loops, true);
                m_diyScene.enabled = true;
                m_diyScene.ResumeGame();
            }
            if (playerController)
            {
                playerController.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = true;

                camerarotate theCamera = playerController.GetComponent<camerarotate>();
                if (theCamera)
                {
                    theCamera.enabled = true;
                }
            }
            yield return null;

            SDK.ActivateButton0("loaded");
        }
        else
        {
            SDK.ActivateButton0("loaderror");
            yield return new WaitForSeconds(2f);
            UnityEngine.SceneManagement.SceneManager.LoadScene("first");
        }
    }
    IEnumerator UnloadCase()
    {
        HBLog.Debug("--> to unload case");
        // Things are cleared first, and their bundles are unloaded one frame later.
        m_CaseArea.ClearThings(false);
        yield return null;
        ThingManager.UnloadAssetBundles();
    }
    IEnumerator SwitchLoadCase()
    {
        yield return UnloadCase();
        // Match mode is forced on so the new case is placed against the hall that is already
        // loaded.
        m_CaseArea.hallMatchMode = true;

        HBProfileManager.Instance.StartProfile();
        m_IsLoadingCase = true;

        SetLoadingStageValue(98);
        SetUpdateProgress(0f);
        yield return null;

        yield return LoadCaseThings(m_EditCaseItem);
        m_IsLoadingCase = false;
        HBProfileManager.Instance.EndProfile();
        HBProfileManager.Instance.ShowProfile();
    }

    /// <summary>
    /// Parses a message of '|'-separated key=value pairs, e.g. "case=12|tables=8|grow=1". Pairs
    /// with an empty value, or without exactly one '=', are ignored.
    /// </summary>
    void GotoSwitch(string msg)
    {
        string msgCaseId = string.Empty;
        // Growth animation is turned off unless the message has a positive "grow" value.
        enableGrowAnimate = false;
        char[] charSeparators = new char[] { '|' };
        char[] charSeparators2 = new char[] { '=' };
        string[] msgg = msg.Split(charSeparators);
        for (int ii=0; ii<msgg.Length; ++ii)
        {
            string[] mmm = msgg[ii].Split(charSeparators2);
            if (mmm.Length == 2 && !string.IsNullOrEmpty(mmm[1]))
            {
                Debug.Log(mmm[0] + "=" + mmm[1]);
                if (mmm[0] == "case")
                {
                    msgCaseId = mmm[1];
                }
                else if (mmm[0] == "tables")
                {
                    int.TryParse(mmm[1], out tableNum);
                    // In layout mode the new table count is applied to the anchors immediately,
                    // using the same list choice as UpdateHallScene.
                    if (m_IsHallLayoutMode)
                    {
                        CRRegion region = CloseRegionManager.Instance.GetRegionWithType(true);

                        List<CRThing> tableList = CloseRegionManager.Instance.tableList;
                        if (tableList.Count == 0 || (tableNum > tableList.Count && CloseRegionManager.Instance.tableMaxList.Count > tableList.Count))
                        {
                            tableList = CloseRegionManager.Instance.tableMaxList;
                        }
                        m_CaseArea.SetAreaAnchorFromHall2D(CloseRegionManager.Instance.thingList, tableList, region, m_Hall3D.hallRootPosition, tableNum);
                    }
                }
                else if (mmm[0] == "sloading")
                {
                    int vv = showLoadingUI ? 1 : 0;
                    // TryParse writes 0 when parsing fails, so an unparsable value hides the
                    // loading UI.
                    int.TryParse(mmm[1], out vv);
                    showLoadingUI = vv > 0;
                }
                else if (mmm[0] == "grow")
                {
                    int vv = enableGrowAnimate ? 1 : 0;
                    int.TryParse(mmm[1], out vv);
                    enableGrowAnimate = vv > 0;
                }
            }
        }
        GrowThingManager.Instance.EnableGrow = enableGrowAnimate;
        // Only a case id above zero starts a switch; a non-numeric case value makes int.Parse
        // throw.
        if (!string.IsNullOrEmpty(msgCaseId) && int.Parse(msgCaseId) > 0)
        {
            StartSwitchCase(msgCaseId);
        }
    }
}
