/*
 * Drives the desktop list screen that shows VR cases, either as a paged grid or, in hotel mode, as
 * hotels and their halls on the left with the selected hall's cases on the right. ResetListView
 * clears everything, fills caseList and hotelList from the web API (manage mode while online) or
 * from the local DbModel store, and then rebuilds the UI from those lists. Each entry's idx is its
 * position in caseList, and click handlers, updateItemButton and updateItemHide use it to find the
 * entry. Downloads run a DownFile on a worker thread while Update polls it each frame, unzips
 * finished archives under persistentDataPath/Windows and records the result in the database.
 * Static fields keep mode, page and selected hall across scene loads, and startLoader hands the
 * chosen scene to the loader scene through PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VR;
using UnityEngine.Experimental.Networking;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Threading;

public class MainPage : MonoBehaviour
{
    /// <summary>
    /// Values of CaseItem.type: plain cases, halls that group cases, and hotels that group halls.
    /// Hotels are kept in hotelList and the other two in caseList, with parentsn pointing one level
    /// up.
    /// </summary>
    public const int ItemTypeCase = 0;
    public const int ItemTypeHall = 1;
    public const int ItemTypeHotel = 2;

    /// <summary>
    /// Static, so it keeps its value across scene reloads. When true, ResetListView never requests
    /// the web API, ReadLocalData does not accept records saved under another checksum, and Start
    /// shows the OnlineMode marker.
    /// </summary>
    public static bool offline = true;

    /// <summary>
    /// Like the other statics here, these survive scene loads, so coming back from the loader or
    /// the VR scene reopens the page in the same mode, on the same page and with the same hall.
    /// </summary>
    public static bool hotelMode = false;
    public static bool manageMode = false;
    public static string token;    // 验证成功后的返回标识，暂时设为全局，其他逻辑中在使用
    public static int selectedPage = 1; // 当前页码
    /// <summary>
    /// sn of the hall last picked in hotel mode. ResetHotelList selects it again, and
    /// UpdateInterfaceCaseData exports only its cases.
    /// </summary>
    public static string selectedHallsn = string.Empty;

    // UI组件配置
    public RectTransform listViewTrans;
    /// <summary>
    /// Parent of the grid items. Update slides it horizontally by whole page widths to change page,
    /// and ClearCaseList puts it back at x 0.
    /// </summary>
    public RectTransform listPanelTrans;
    /// <summary>
    /// Holds one dot per page, created by ResetPageInfo and destroyed by ClearCaseList.
    /// </summary>
    public RectTransform pagePanelTrans;
    private Transform onlineTrans;
    private Transform manageTrans;
    private Transform fullScreenTrans;
    private Text logoutText;
    private Transform caseTab;
    private Transform hotelTab;
    /// <summary>
    /// Shown instead of listViewTrans in hotel mode. hotelLeftTrans receives hotel bars and hall
    /// boxes stacked downwards, and hotelRightTrans receives the cases of the selected hall.
    /// </summary>
    public RectTransform hotelPanelTrans;
    public RectTransform hotelLeftTrans;
    public RectTransform hotelRightTrans;

    // 全局变量
    private GameObject loadingImage;
    /// <summary>
    /// The grid is pageRow by pageCol, so six items fit on a page. CreateListItem divides anchors
    /// by pageRow - 1 and pageCol - 1, so both values must stay above 1.
    /// </summary>
    private const int pageRow = 2;
    private const int pageCol = 3;
    private int totalPage = 1;
    private int curPage = 1;
    /// <summary>
    /// Unscaled item size and gap. CreateListItem multiplies them by scaleRate when the view is
    /// narrower than 1100.
    /// </summary>
    private float itemWidth = 680;
    private float itemHeight = 480;
    private float itemSpace = 40;
    private float pageWidth;
    private float pageHeight;
    /// <summary>
    /// Stand means idle. PagePrevious and PageNext only start a move from Stand, and SetCurPage
    /// sets it back when the slide ends.
    /// </summary>
    private PageMoveMode pageMove = PageMoveMode.Stand;
    /// <summary>
    /// Slide speed. Update moves the panel deltaTime * 100 * pageMoveSpeed units per frame, so at
    /// 60 frames per second and a speed of 20 it moves about 33 units per frame.
    /// </summary>
    public float pageMoveSpeed = 20;
    private ArrayList dotList = new ArrayList();
    /// <summary>
    /// All CaseItem entries of the current view. ClearCaseList empties it before every rebuild so
    /// that indices restart at 0.
    /// </summary>
    private ArrayList caseList = new ArrayList();
    private ArrayList hotelList = new ArrayList();
    public static string deviceUI = string.Empty;
    /// <summary>
    /// Hash codes that Start computes from the stored username: checksum also includes the device
    /// id, while checksum2 includes only the username. Both are saved with each downloaded record,
    /// and ReadLocalData compares them to decide whether a record belongs to this user and device.
    /// </summary>
    private int checksum = 0;
    private int checksum2 = 0;
    /// <summary>
    /// Stored flag read in Start. A value of 0 hides the hotel tab.
    /// </summary>
    private int hotelAuth = 0;

    /// <summary>
    /// Number of case columns in the hotel right panel. It must stay above 1 because CreateListItem
    /// divides by hotelPageCol - 1.
    /// </summary>
    private int hotelPageCol = 2;
    /// <summary>
    /// Stays 1 unless the list view is narrower than 1100, in which case it is width / 1100. For
    /// example, a view 880 wide gives 0.8.
    /// </summary>
    private float scaleRate = 1;

    /// <summary>
    /// One page indicator dot. idx is its zero-based page number.
    /// </summary>
    public class DotItem
    {
        public int idx;
        public GameObject obj;
    }

    /// <summary>
    /// One entry of caseList or hotelList, built from the web API or a database record and merged
    /// by sn with the other source.
    /// </summary>
    public class CaseItem
    {
        // 列表数据
        public int idx;
        public string sn;
        public string title;
        public string subtitle;
        public string cover;
        public string scenename;
        public string version;
        public string downurl;
        
        // 本地下载信息
        public int downstate;
        /// <summary>
        /// downstate codes as used here: 0 not downloaded, 1 downloaded and unzipped, 2
        /// downloading, 3 failed. totalsize and downsize come from the DownFile and are saved to
        /// the database.
        /// </summary>
        public int totalsize;
        public int downsize;
        /// <summary>
        /// 1 hides a downloaded item outside manage mode, 0 shows it. onItemHideClick toggles it.
        /// </summary>
        public int hide = 0;
        
        // 按钮状态
        public CaseStateMode state;

        // 界面元素
        public GameObject obj;
        /// <summary>
        /// Set when a download starts. Update and OnDisable poll it only while downstate is 2.
        /// </summary>
        public DownFile downfile;

        // 酒店使用
        public int type;
        /// <summary>
        /// sn of the owning hall for a case, or of the owning hotel for a hall.
        /// </summary>
        public string parentsn;   // 酒店用
        /// <summary>
        /// The clickable box on the left side of the hotel panel. Only halls get one, and
        /// onHallBoxClick relies on it being set to find them.
        /// </summary>
        public GameObject selectBox;
    }

    /// <summary>
    /// Button state shown by updateItemButton. NotDown is set when the scene name or version has
    /// one character or less, and such items get no button click handler.
    /// </summary>
    public enum CaseStateMode
    {
        NeedDown,
        HasDown,
        NeedUpdate,
        NeedReDown,
        Downloading,
        DownFail,
        NotDown
    }

    /// <summary>
    /// Direction of the page slide animation run in Update.
    /// </summary>
    public enum PageMoveMode
    {
        Stand,
        MoveLeft,
        MoveRight,
    }

    // Initialization
    void Start()
    {
        // deviceUI is static, so the network interfaces are only scanned on the first Start.
        if(deviceUI == string.Empty)
        {
            deviceUI = MyGetDeviceUniqueId();
        }
        string str1 = PlayerPrefs.GetString("username") + "|vr|" + deviceUI;
        checksum = str1.GetHashCode();
        string str2 = PlayerPrefs.GetString("username") + "|vr|case";
        checksum2 = str2.GetHashCode();
        hotelAuth = PlayerPrefs.GetInt("hotelauth");

        // 计算pageview的长宽和缩放
        if (listViewTrans != null)
        {
            RectTransform pageViewRTrans = listViewTrans.GetComponent<RectTransform>();
            pageWidth = pageViewRTrans.rect.width;
            pageHeight = pageViewRTrans.rect.height;
            // Below 1100 units of width, everything shrinks by pageWidth / 1100, including the two
            // hotel columns. At 880 wide, for example, the columns become 288 and 592.
            if(pageWidth < 1100)
            {
                scaleRate = pageWidth / 1100;
                hotelLeftTrans.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(360 * scaleRate, 0);
                hotelRightTrans.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(740 * scaleRate, 0);
            }
        }
        Debug.Log("view w/h: " + pageWidth + "/" + pageHeight + " item w/h: " + itemWidth + "/" + itemHeight + " scale:" + scaleRate);

        // Top-Layer
        Transform topTrans = gameObject.transform.Find("Top");
        if (topTrans != null)
        {
            manageTrans = topTrans.Find("Manage");
            fullScreenTrans = topTrans.Find("FullScreen");

            Transform logoutTrans = topTrans.Find("Logout/Text");
            if (logoutTrans != null)
            {
                logoutText = logoutTrans.GetComponent<Text>();
            }

            onlineTrans = topTrans.Find("OnlineMode");
            if(offline)
            {
                onlineTrans.gameObject.SetActive(true);
            }
            else
            {
                onlineTrans.gameObject.SetActive(false);
            }

            Transform uidTrans = topTrans.Find("UserName");
            if (uidTrans != null)
            {
                Text uidText = uidTrans.GetComponent<Text>();
                uidText.text = PlayerPrefs.GetString("companyname");
            }
            UpdateFullScreenText(Screen.fullScreen);
        }
        Transform tabTrans = gameObject.transform.Find("TabGroup");
        if (tabTrans != null)
        {
            caseTab = tabTrans.Find("CaseTab");
            hotelTab = tabTrans.Find("HotelTab");
            // Without hotel authorisation the hotel tab stays hidden, so SwitchToHotel cannot be
            // reached from it.
            if (hotelAuth == 0)
            {
                hotelTab.gameObject.SetActive(false);
            }
        }
        loadingImage = gameObject.transform.Find("Loading").gameObject;
        
        Dropdown dropdown = VrSelectDown();
        if (dropdown != null)
        {
            // Restores the last VR choice, which startLoader saves. Only 0 to 2 are accepted, and
            // 2 is the default.
            int selectVr = PlayerPrefs.GetInt("selectvr", 2);
            if (selectVr >= 0 && selectVr <= 2)
            {
                dropdown.value = selectVr;
            }
        }

        // 关闭VR选项
        VRSettings.enabled = false;
        SteamVR.enabled = false;
        
        // 布局菜单相关操作先全部处理完，再开始布局
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        AsyncImageDownload.CreateSingleton();   // 准备好图片异步下载对象

        // These calls dereference logoutText, manageTrans, fullScreenTrans, caseTab and hotelTab,
        // so they must run after the lookups above. ResetListView then does the single layout
        // pass.
        SetManageMode(manageMode);      // 不触发布局
        SetHotelMode(hotelMode);        // 不触发布局
        ResetListView();

        // With nothing downloaded locally the normal view would be empty, so the page opens in
        // manage mode, which fetches the online list unless offline is set.
        if (!manageMode && caseList.Count < 1)
        {
            SetManageMode(true);
            ResetListView();
        }
    }

    void Update()
    {
        // 页面跳转动画控制
        if (pageMove == PageMoveMode.MoveLeft || pageMove == PageMoveMode.MoveRight)
        {
            // MoveLeft shows the previous page: the panel x grows until it reaches -(curPage - 2)
            // * pageWidth, is snapped there, and SetCurPage ends the move. With pageWidth 1000 and
            // curPage 3, x goes from -2000 to -1000 and the page becomes 2. MoveRight mirrors this
            // towards -curPage * pageWidth.
            float length = Time.deltaTime * 100 * pageMoveSpeed;
            Vector2 panelPos = listPanelTrans.anchoredPosition;
            if (pageMove == PageMoveMode.MoveLeft)
            {
                panelPos.x += length;
                if (panelPos.x >= -(curPage - 2) * pageWidth)
                {
                    panelPos.x = -(curPage - 2) * pageWidth;
                    SetCurPage(curPage - 1);
                }
            }
            else if (pageMove == PageMoveMode.MoveRight)
            {
                panelPos.x -= length;
                if (panelPos.x <= -curPage * pageWidth)
                {
                    panelPos.x = -curPage * pageWidth;
                    SetCurPage(curPage + 1);
                }
            }
            listPanelTrans.anchoredPosition = panelPos;
        }

        // loading动画控制
        if (loadingImage != null && loadingImage.activeSelf)
        {
            // Spins the loading image around its z axis while it is shown.
            loadingImage.transform.Rotate(-Vector3.forward * 500 * Time.deltaTime);
        }

        // 有项目正在下载时，更新下载进度
        for (int i = 0; i < caseList.Count; i++)
        {
            // Downloads are polled here on the main thread, while the DownFile work runs on the
            // thread started in onItemButtonClick. All UI and database changes for a download
            // happen in this loop.
            CaseItem item = (CaseItem)caseList[i];
            if (item.downstate == 2 && item.downfile != null)
            {
                if(item.downfile.IsDone())
                {
                    // 下载成功
                    bool isFail = false;
                    try
                    {
                        // Extracts into the Windows folder. ReadLocalData later treats a record as
                        // valid only if LocalScenePath for it exists there.
                        ZipUtil.Unzip(LocalZipFilePath(item.scenename), Application.persistentDataPath + "/Windows");
                    }
                    catch (System.Exception ex)
                    {
                        Debug.Log(ex.ToString());
                        isFail = true;
                    }
                    if (isFail)
                    {
                        // A failed unzip sets downstate 3 without writing to the database.
                        item.downstate = 3;
                        item.state = MainPage.CaseStateMode.DownFail;
                        updateItemButton(item.idx);
                    }
                    else
                    {
                        item.downstate = 1;
                        item.state = MainPage.CaseStateMode.HasDown;
                        updateItemButton(item.idx);
                        updateItemHide(item.idx);
                        // 更新数据库
                        DbModel db = new DbModel();
                        db.OpenDB();
                        // Saved with both current checksums, so ReadLocalData accepts the record
                        // for this user and device.
                        db.UpdateCaseState(item.sn, item.downstate, (int)item.downfile.TotalSize(),
                            (int)item.downfile.DownloadSize(), checksum, checksum2, hotelMode);
                        db.CloseDB();
                        if(item.type == ItemTypeHall)
                        {
                            // Cases of a hall only show their buttons once the hall itself is
                            // downloaded.
                            UpdateHotelCaseButton(item.sn, true);
                        }
                    }
                }
                else if (item.downfile.IsFailed())
                {
                    item.downstate = 3;
                    item.state = MainPage.CaseStateMode.DownFail;
                    updateItemButton(item.idx);
                }
                else
                {
                    // 正在下载
                    Transform trans = (item.obj != null) ? item.obj.transform.Find("Slider") : null;
                    if (trans != null)
                    {
                        Slider slider = trans.GetComponent<Slider>();
                        // Progress is the downloaded size divided by the total size, which fits
                        // the slider's 0 to 1 range.
                        slider.value = (float)item.downfile.DownloadSize() / (float)item.downfile.TotalSize();
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
        // F12 toggles full screen. V writes the downloaded cases to MyInterfaceData and then opens
        // the VR list scene.
        if (Input.GetKeyDown(KeyCode.F12))
        {
            SwitchFullScreen();
        }

        if (Input.GetKeyUp(KeyCode.V))
        {
            UpdateInterfaceCaseData();
            SceneManager.LoadScene("VRMainPage");
        }
    }

    void OnDisable()
    {
        // Stops every running download and saves its byte counts with downstate 2, so its progress
        // stays in the database. ClearCaseList also calls this before it empties caseList.
        Debug.Log("--- disable ---");
        DbModel db = new DbModel();
        db.OpenDB();
        for (int i = 0; i < caseList.Count; i++)
        {
            CaseItem item = (CaseItem)caseList[i];
            if (item.downstate == 2 && item.downfile != null)
            {
                item.downfile.Stop();
                db.UpdateCaseState(item.sn, item.downstate, (int)item.downfile.TotalSize(),
                    (int)item.downfile.DownloadSize(), checksum, checksum2, hotelMode);
            }
        }
        db.CloseDB();
    }

    // UI控件函数
    public void Logout()
    {
        // In manage mode the button works as a way back to the normal list. Outside manage mode it
        // quits the application.
        if (manageMode)
        {
            SwitchManage();
        }
        else
        {
            Application.Quit();
        }
    }

    public void SwitchFullScreen()
    {
        Debug.Log("fullscreen switch");
        // The label is set from the new value because Screen.fullScreen is only assigned on the
        // next line.
        UpdateFullScreenText(!Screen.fullScreen);
        Screen.fullScreen = !Screen.fullScreen;
    }

    private void UpdateFullScreenText(bool isFull)
    {
        if (fullScreenTrans != null)
        {
            Transform trans = fullScreenTrans.Find("Text");
            Text text = trans.GetComponent<Text>();
            if(isFull)
            {
                // The label names the mode the button switches to, not the current one.
                text.text = "窗口";
            }
            else
            {
                text.text = "全屏";
            }
        }
    }

    public void SwitchManage()
    {
        // Flips the mode and rebuilds the list. Leaving manage mode reads only the local database.
        SetManageMode(!manageMode);
        ResetListView();
    }

    private void SetManageMode(bool isManage)
    {
        // Changes only labels and visibility. Callers must call ResetListView themselves to
        // rebuild.
        manageMode = isManage;
        if (manageMode)
        {
            logoutText.text = "返回";
            manageTrans.gameObject.SetActive(false);
            fullScreenTrans.gameObject.SetActive(false);
        }
        else
        {
            logoutText.text = "退出";
            manageTrans.gameObject.SetActive(true);
            fullScreenTrans.gameObject.SetActive(true); // 非管理模式下右上角的管理和全屏区域显示
        }
    }

    public void SwitchToHotel(bool isHotel)
    {
        // Tab callback that rebuilds the view for the chosen mode.
        SetHotelMode(isHotel);
        ResetListView();
    }

    private void SetHotelMode(bool isHotel)
    {
        // Highlights the chosen tab and swaps the grid for the hotel panel.
        hotelMode = isHotel;
        Transform tabBackCase = caseTab.Find("Background");
        Transform tabBackHotel = hotelTab.Find("Background");
        if (hotelMode)
        {
            tabBackCase.gameObject.SetActive(false);
            tabBackHotel.gameObject.SetActive(true);
            listViewTrans.gameObject.SetActive(false);
            hotelPanelTrans.gameObject.SetActive(true);
        }
        else
        {
            tabBackCase.gameObject.SetActive(true);
            tabBackHotel.gameObject.SetActive(false);
            listViewTrans.gameObject.SetActive(true);
            hotelPanelTrans.gameObject.SetActive(false);
        }
    }

    public void PagePrevious()
    {
        // Ignored while a slide runs or on the first page. Update finishes the move and changes
        // curPage.
        if (pageMove == PageMoveMode.Stand && curPage > 1)
        {
            pageMove = PageMoveMode.MoveLeft;
        }
    }

    public void PageNext()
    {
        if (pageMove == PageMoveMode.Stand && curPage < totalPage)
        {
            pageMove = PageMoveMode.MoveRight;
        }
    }

    private void GotoPage(int page)
    {
        // Jumps without animation to x = -(curPage - 1) * pageWidth, so page 1 sits at 0 and page
        // 3 at -2 * pageWidth.
        SetCurPage(page);
        Vector2 panelPos = listPanelTrans.anchoredPosition;
        panelPos.x = -(curPage - 1) * pageWidth;
        listPanelTrans.anchoredPosition = panelPos;
    }

    private void SetCurPage(int page)
    {
        // Clamps the page into 1 to totalPage, moves the highlighted dot, and stores the page in
        // the static selectedPage so a later ResetPageInfo returns to it.
        if (page < 1)
        {
            page = 1;
        }
        else if (page > totalPage)
        {
            page = totalPage;
        }
        SetPageDotFocus(curPage - 1, false);
        SetPageDotFocus(page - 1, true);
        curPage = page;
        selectedPage = page;
        pageMove = PageMoveMode.Stand;
    }
    // 控件函数 結束


    // 图形函数
    private void ResetPageInfo()
    {
        // Dots are 20 apart and centred on 0, with firstPos half their span. Three pages give
        // firstPos 20 and dots at -20, 0 and 20.
        float firstPos = (20 * totalPage - 20) / 2;
        for (int i = 0; i < totalPage; i++)
        {
            GameObject obj = Instantiate(Resources.Load("DotItem")) as GameObject;
            obj.transform.SetParent(pagePanelTrans);
            RectTransform rectTrans = obj.transform.GetComponent<RectTransform>();
            rectTrans.anchoredPosition = new Vector2(i * 20 - firstPos, 0);
            DotItem item = new DotItem();
            item.idx = i;
            item.obj = obj;
            dotList.Add(item);
        }
        // Focuses dot 0 first. GotoPage below then moves the focus to selectedPage, which
        // SetCurPage clamps to the new totalPage.
        SetPageDotFocus(0, true);

        Transform leftArrow = gameObject.transform.Find("Arrow-L");
        if (leftArrow != null)
        {
            // The arrows are shown only when there is more than one page.
            leftArrow.gameObject.SetActive(totalPage > 1);
        }
        Transform rightArrow = gameObject.transform.Find("Arrow-R");
        if (rightArrow != null)
        {
            rightArrow.gameObject.SetActive(totalPage > 1);
        }

        GotoPage(selectedPage);
    }

    private void SetPageDotFocus(int idx, bool isFocus)
    {
        // Indices outside the dot list are ignored, for example curPage - 1 while no dots exist.
        if (idx >= 0 && idx < dotList.Count)
        {
            DotItem item = (DotItem)dotList[idx];
            RawImage dotImage = item.obj.gameObject.GetComponent<RawImage>();
            if (isFocus)
            {
                dotImage.color = new Color(220 / 255f, 60 / 255f, 130 / 255f);  // hotpink around 220 60 130
            }
            else
            {
                dotImage.color = new Color(53 / 255f, 52 / 255f, 52 / 255f);    // gray
            }
        }
    }

    private void ShowLoading(bool isShow)
    {
        loadingImage.SetActive(isShow);
    }

    private void ShowErrorInfo(bool isShow, string text = "")
    {
        Transform errInfoTrans;
        // Shows or hides the error text under Content. ClearCaseList hides and empties it on every
        // rebuild.
        errInfoTrans = gameObject.transform.Find("Content/ErrorInfo");
        if (errInfoTrans != null)
        {
            errInfoTrans.gameObject.SetActive(isShow);
            Text errText = errInfoTrans.GetComponent<Text>();
            errText.text = text;
        }
    }

    IEnumerator GetCaseFromUrl(string url)
    {
        // Sends a GET request with the bearer token. On a network error it only shows a message
        // and leaves the list empty. Otherwise, parse errors are caught so that the local merge
        // and layout below still run.
        ShowLoading(true);
        Debug.Log("--- GetCaseFromUrl ---");
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.Send();

        if (www.error != null)
        {
            Debug.Log("error: " + www.error);
            ShowLoading(false);
            ShowErrorInfo(true, "网络异常");
        }
        else
        {
            try
            {
                JsonData jd = JsonMapper.ToObject(www.downloadHandler.text);
                // The reply is used only when iRet is 1, and then data is an array of cases. Any
                // other value shows the server's info text.
                int iRet = (int)jd["iRet"];
                if (iRet == 1)
                {
                    JsonData jdData = jd["data"];

                    for (int i = 0; i < jdData.Count; i++)
                    {
                        CaseItem item = new CaseItem();
                        item.type = ItemTypeCase;
                        item.idx = i;
                        // id may arrive as a number or a string. Both end up as the string sn used
                        // to match database records.
                        if(jdData[i]["id"].IsInt)
                        {
                            item.sn = "" + (int)jdData[i]["id"];
                        }
                        else
                        {
                            item.sn = (string)jdData[i]["id"];
                        }
                        item.title = (string)jdData[i]["name"];
                        item.subtitle = (string)jdData[i]["subtitle"];
                        item.cover = (string)jdData[i]["cover"];
                        item.scenename = (string)jdData[i]["vr_name"];
                        item.version = (string)jdData[i]["version"];
                        item.downurl = (string)jdData[i]["url"];
                        item.downstate = 0;
                        // A scene name or version of one character or less marks an entry that
                        // cannot be downloaded.
                        if (item.scenename.Length > 1 && item.version.Length > 1)
                        {
                            item.state = CaseStateMode.NeedDown;
                        }
                        else
                        {
                            item.state = CaseStateMode.NotDown;
                        }
                        caseList.Add(item);
                    }
                }
                else
                {
                    Debug.Log("error: " + (string)jd["info"]);
                    ShowErrorInfo(true, (string)jd["info"]);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
                ShowErrorInfo(true, "数据错误");
            }

            // Merges the download state from the database into the fetched items without adding
            // items found only in the database, then builds the grid and dots.
            ReadLocalData(false);
            ResetCaseList();
            ResetPageInfo();

            ShowLoading(false);
        }
    }

    /// <summary>
    /// Merges stored records into caseList. With toAdd false it only updates items that are already
    /// listed. With toAdd true it also appends valid records that have no matching item, which is
    /// how the local-only views are built. In hotel mode with toAdd, it also lists the stored
    /// hotels that own at least one listed hall.
    /// </summary>
    private void ReadLocalData(bool toAdd)
    {
        Debug.Log("--- ReadLocalData ---");
        DbModel db = new DbModel();
        db.OpenDB();

        ArrayList localList = db.GetCaseList("downstate = 1", hotelMode);
        for (int i = 0; i < localList.Count; i++)
        {
            // 比较云端列表上有无下载完成的列表，加入listview中
            bool validData = true;
            DbModel.CaseModel model = (DbModel.CaseModel)localList[i];
            if (model.downstate == 1)
            {
                // A record whose unzipped folder has gone is deleted from the database and treated
                // as not downloaded.
                if (!System.IO.Directory.Exists(LocalScenePath(model.scenename)))
                {
                    validData = false;
                    model.downstate = 0;
                    db.DeleteCase(model.sn, hotelMode);
                }
                else if (model.checksum != checksum)
                {
                    // The record was saved under another user or device. When online, a record
                    // with the same checksum2 (same user) or with none is taken over by rewriting
                    // it with the current checksums. Offline, or for another user, the record is
                    // not added.
                    if (!offline)
                    {
                        if(model.checksum2 == checksum2 || model.checksum2 == 0)
                        {
                            db.UpdateCaseState(model.sn, model.downstate, model.totalsize, model.downsize, checksum, checksum2, hotelMode);
                        }
                        else
                        {
                            validData = false;
                        }
                    }
                    else
                    {
                        validData = false;
                    }
                }
            }

            // Hidden records are left out except in manage mode, where they can be shown again.
            if (validData && !manageMode && model.hide > 0)
            {
                validData = false;
            }

            // A listed item is refreshed from its record even when validData is false. Only
            // appending new items depends on validData.
            CaseItem item = FindCaseBySn(model.sn);
            if (item != null)
            {
                item.downstate = model.downstate;
                item.totalsize = model.totalsize;
                item.downsize = model.downsize;
                item.hide = model.hide;
                // Rewrites records whose checksum2 differs so that they carry the current user's
                // checksums.
                if(model.checksum2 != checksum2)
                {
                    db.UpdateCaseState(model.sn, model.downstate, model.totalsize, model.downsize, checksum, checksum2, hotelMode);
                }
            }
            else if (toAdd && validData)
            {
                item = new CaseItem();
                // A new item goes at the end, so its idx stays equal to its position in caseList.
                item.idx = caseList.Count;

                item.sn = model.sn;
                item.title = model.title;
                item.subtitle = model.subtitle;
                item.cover = model.cover;
                item.scenename = model.scenename;
                item.version = model.version;
                item.downurl = model.downurl;
                item.downstate = model.downstate;
                item.totalsize = model.totalsize;
                item.downsize = model.downsize;
                item.hide = model.hide;
                item.type = model.type;
                item.parentsn = model.parent;
                caseList.Add(item);
            }

            // Same scene name and version with downstate 1 gives HasDown. A different scene or
            // version from the server gives NeedUpdate for downstate 1 and NeedReDown for
            // downstate 2. Everything else gives NeedDown. Items created from the record itself
            // always match, so they end up as HasDown or NeedDown.
            if (item != null)
            {
                item.state = CaseStateMode.NeedDown;
                if (model.scenename == item.scenename && model.version == item.version)
                {
                    if (item.downstate == 1)
                    {
                        item.state = CaseStateMode.HasDown;
                    }
                }
                else
                {
                    if (item.downstate == 1)
                    {
                        item.state = CaseStateMode.NeedUpdate;
                    }
                    else if (item.downstate == 2)
                    {
                        item.state = CaseStateMode.NeedReDown;
                    }
                }
            }
        }

        // 添加酒店列表数据
        if (hotelMode && toAdd)
        {
            // Hotels are stored as records of type 2. Only those with a hall now in caseList are
            // listed, and they are numbered from 0 in hotelList.
            localList.Clear();
            localList = db.GetCaseList("type = 2", hotelMode);
            int idx = 0;
            for (int i = 0; i < localList.Count; i++)
            {
                DbModel.CaseModel model = (DbModel.CaseModel)localList[i];
                bool isChild = false;
                for (int j = 0; j < caseList.Count; j++)
                {
                    CaseItem tmpItem = (CaseItem)caseList[j];
                    if (tmpItem.type == ItemTypeHall && tmpItem.parentsn == model.sn)
                    {
                        isChild = true;
                        break;
                    }
                }

                if (isChild)
                {
                    CaseItem item = new CaseItem();
                    item.type = ItemTypeHotel;
                    item.idx = idx++;
                    item.sn = model.sn;
                    item.title = model.title;
                    item.subtitle = model.subtitle;
                    item.cover = model.cover;
                    hotelList.Add(item);
                }
            }
        }

        db.CloseDB();
    }

    /// <summary>
    /// Linear search that returns the first entry with that sn, or null.
    /// </summary>
    private CaseItem FindCaseBySn(string sn)
    {
        for (int i = 0; i < caseList.Count; i++)
        {
            CaseItem item = (CaseItem)caseList[i];
            if (item.sn == sn)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same request and error flow as GetCaseFromUrl but flattens a three-level reply.
    /// Each hotel goes to hotelList, and its halls and their cases go to caseList, with parentsn
    /// linking each hall to its hotel and each case to its hall. idx is read from caseList.Count
    /// before each add, so it always equals the entry's position.
    /// </summary>
    IEnumerator GetHotelFromUrl(string url)
    {
        ShowLoading(true);
        Debug.Log("--- GetHotelFromUrl ---");
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.Send();

        if (www.error != null)
        {
            Debug.Log("error: " + www.error);
            ShowLoading(false);
            ShowErrorInfo(true, "网络异常");
        }
        else
        {
            try
            {
                JsonData jd = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)jd["iRet"];
                if (iRet == 1)
                {
                    JsonData jdData = jd["data"];

                    for (int i = 0; i < jdData.Count; i++)
                    {
                        CaseItem hotelItem = new CaseItem();
                        hotelItem.type = ItemTypeHotel;
                        hotelItem.idx = i;
                        if (jdData[i]["id"].IsInt)
                        {
                            hotelItem.sn = "" + (int)jdData[i]["id"];
                        }
                        else
                        {
                            hotelItem.sn = (string)jdData[i]["id"];
                        }
                        hotelItem.title = (string)jdData[i]["name"];
                        hotelItem.cover = (string)jdData[i]["cover"];
                        // A missing or non-string subtitle only gets logged and leaves the field
                        // unset.
                        try
                        {
                            hotelItem.subtitle = (string)jdData[i]["subtitle"];
                        }
                        catch(System.Exception ex)
                        {
                            Debug.Log(ex.Message);
                        }
                        hotelList.Add(hotelItem);

                        JsonData hallData = jdData[i]["halls"];

                        for (int j = 0; j < hallData.Count; j++)
                        {
                            CaseItem hallItem = new CaseItem();
                            hallItem.type = ItemTypeHall;
                            hallItem.parentsn = hotelItem.sn;
                            hallItem.idx = caseList.Count;
                            if(hallData[j]["id"].IsInt)
                            {
                                hallItem.sn = "" + (int)hallData[j]["id"];
                            }
                            else
                            {
                                hallItem.sn = (string)hallData[j]["id"];
                            }
                            hallItem.title = (string)hallData[j]["name"];
                            hallItem.cover = (string)hallData[j]["cover"];
                            hallItem.scenename = (string)hallData[j]["vr_name"];
                            hallItem.version = (string)hallData[j]["version"];
                            hallItem.downurl = (string)hallData[j]["url"];
                            try
                            {
                                hotelItem.subtitle = (string)jdData[i]["subtitle"];
                            }
                            catch (System.Exception ex)
                            {
                                Debug.Log(ex.Message);
                            }
                            hallItem.downstate = 0;
                            if (hallItem.scenename.Length > 1 && hallItem.version.Length > 1)
                            {
                                hallItem.state = CaseStateMode.NeedDown;
                            }
                            else
                            {
                                hallItem.state = CaseStateMode.NotDown;
                            }
                            caseList.Add(hallItem);

                            JsonData caseData = hallData[j]["cases"];

                            for (int k = 0; k < caseData.Count; k++)
                            {
                                CaseItem caseItem = new CaseItem();
                                caseItem.type = ItemTypeCase;
                                caseItem.parentsn = hallItem.sn;
                                caseItem.idx = caseList.Count;
                                if(caseData[k]["id"].IsInt)
                                {
                                    caseItem.sn = "" + (int)caseData[k]["id"];
                                }
                                else
                                {
                                    caseItem.sn = (string)caseData[k]["id"];
                                }
                                caseItem.title = (string)caseData[k]["title"];
                                caseItem.subtitle = (string)caseData[k]["subtitle"];
                                caseItem.cover = (string)caseData[k]["cover"];
                                caseItem.scenename = (string)caseData[k]["vr_name"];
                                caseItem.version = (string)caseData[k]["version"];
                                caseItem.downurl = (string)caseData[k]["url"];
                                caseItem.downstate = 0;
                                if (caseItem.scenename.Length > 1 && caseItem.version.Length > 1)
                                {
                                    caseItem.state = CaseStateMode.NeedDown;
                                }
                                else
                                {
                                    caseItem.state = CaseStateMode.NotDown;
                                }
                                caseList.Add(caseItem);
                            }
                        }
                    }
                }
                else
                {
                    Debug.Log("error: " + (string)jd["info"]);
                    ShowErrorInfo(true, (string)jd["info"]);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
                ShowErrorInfo(true, "数据错误");
            }

            // Merges the database state into the fetched halls and cases, then builds both hotel
            // columns.
            ReadLocalData(false);
            ResetHotelList();
            ShowLoading(false);
        }
    }

    /// <summary>
    /// Searches hotelList by sn and returns the first match or null.
    /// </summary>
    private CaseItem FindHotelBySn(string sn)
    {
        for (int i = 0; i < hotelList.Count; i++)
        {
            CaseItem item = (CaseItem)hotelList[i];
            if (item.sn == sn)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the current view from scratch. The web API is used only in manage mode while
    /// online, and because that request runs as a coroutine the list fills later. In every other
    /// case the database alone supplies the items, synchronously.
    /// </summary>
    private void ResetListView()
    {
        ClearCaseList();

        if ((manageMode && !offline)) // exit manage mode will not request internet
        {
            if (!hotelMode)
            {
                // The device id is sent with the list request.
                string path = MySettings.API_CaseListUrl + "&client=pc&imei=" + deviceUI;
                StartCoroutine(GetCaseFromUrl(path));
            }
            else
            {
                string path = MySettings.API_HotelListUrl + "&client=pc&imei=" + deviceUI;
                StartCoroutine(GetHotelFromUrl(path));
            }
        }
        else
        {
            if (!hotelMode)
            {
                ReadLocalData(true);
                ResetCaseList();
                ResetPageInfo();
            }
            else
            {
                ReadLocalData(true);
                ResetHotelList();
            }
        }
    }

    private void ClearCaseList()
    {
        // Children are collected first and destroyed afterwards, because DestroyImmediate removes
        // them at once and would shift the child indices of a running loop.
        ArrayList removeList = new ArrayList();
        for (int i = 0; i < listPanelTrans.childCount; i++)
        {
            removeList.Add(listPanelTrans.GetChild(i).gameObject);
        }
        foreach (GameObject obj in removeList)
        {
            DestroyImmediate(obj);
        }
        removeList.Clear();
        for (int i = 0; i < pagePanelTrans.childCount; i++)
        {
            removeList.Add(pagePanelTrans.GetChild(i).gameObject);
        }
        foreach (GameObject obj in removeList)
        {
            DestroyImmediate(obj);
        }
        Transform leftArrow = gameObject.transform.Find("Arrow-L");
        if (leftArrow != null)
        {
            leftArrow.gameObject.SetActive(false);
        }
        Transform rightArrow = gameObject.transform.Find("Arrow-R");
        if (rightArrow != null)
        {
            rightArrow.gameObject.SetActive(false);
        }

        Vector2 pos = listPanelTrans.anchoredPosition;
        pos.x = 0;
        listPanelTrans.anchoredPosition = pos;
        // Must come before caseList.Clear, since it saves the running downloads it finds in
        // caseList.
        OnDisable();    // 停止并保存正在下载的项目
        caseList.Clear();
        dotList.Clear();
        totalPage = 1;
        curPage = 1;

        removeList.Clear();
        for (int i = 0; i < hotelLeftTrans.childCount; i++)
        {
            removeList.Add(hotelLeftTrans.GetChild(i).gameObject);
        }
        foreach (GameObject obj in removeList)
        {
            DestroyImmediate(obj);
        }
        removeList.Clear();
        for (int i = 0; i < hotelRightTrans.childCount; i++)
        {
            removeList.Add(hotelRightTrans.GetChild(i).gameObject);
        }
        foreach (GameObject obj in removeList)
        {
            DestroyImmediate(obj);
        }
        hotelList.Clear();

        ShowErrorInfo(false, string.Empty);
    }

    private void ResetCaseList()
    {
        pagePanelTrans.gameObject.SetActive(true);
        // Integer division gives 1 page for 0 to 6 items, 2 pages for 7 to 12 items, and 3 pages
        // for 13 items.
        totalPage = (caseList.Count - 1) / (pageRow * pageCol) + 1;
        Debug.Log("case count: " + caseList.Count + " page:" + totalPage);
        // All objects are created before any button is updated, because updateItemButton looks up
        // item.obj by index.
        for (int i = 0; i < caseList.Count; i++)
        {
            CaseItem item = (CaseItem)caseList[i];
            item.obj = CreateListItem(item, i, listPanelTrans);
        }

        for (int i = 0; i < caseList.Count; i++)
        {
            updateItemButton(i);
            if (manageMode)
            {
                updateItemHide(i);
            }
        }
    }

    /// <summary>
    /// Instantiates a CaseItem prefab under parentTrans, places and scales it, fills in the title,
    /// subtitle and cover, and wires the button and, in manage mode, the hide toggle. Both handlers
    /// receive caseItem.idx as their parameter.
    /// </summary>
    private GameObject CreateListItem(CaseItem caseItem, int idx, RectTransform parentTrans)
    {
        GameObject obj = Instantiate(Resources.Load("CaseItem")) as GameObject;
        obj.transform.SetParent(parentTrans);
        RectTransform rectTrans = obj.transform.GetComponent<RectTransform>();
        if(!hotelMode)
        {
            // idx / pageCol gives the grid line and the remainder gives the column, and lines are
            // split into pages of pageRow. For idx 7: col 2, row 1, pageIdx 1, rowIdx 0, which
            // gives anchor (0.5, 1) and an x offset of one pageWidth, the top middle of page 2.
            // Anchor and pivot are equal, so the outer columns sit flush with the page edges.
            int col = idx / pageCol;
            int row = idx - col * pageCol;
            int pageIdx = col / pageRow;
            int rowIdx = col - pageIdx * pageRow;
            float anchorX = (float)row / (float)(pageCol - 1);
            float anchorY = 1 - (float)rowIdx / (float)(pageRow - 1);
            rectTrans.anchorMin = new Vector2(anchorX, anchorY);
            rectTrans.anchorMax = new Vector2(anchorX, anchorY);
            rectTrans.pivot = new Vector2(anchorX, anchorY);
            rectTrans.anchoredPosition = new Vector2(pageIdx * pageWidth, 0);
        }
        else
        {
            if (caseItem.type == ItemTypeCase)
            {
                // Hotel cases fill two columns from the top down. For idx 3: col 1, row 1, anchor
                // x 1, and y = -20 - 1 * (240 + 40) = -300, which is then multiplied by scaleRate.
                int col = idx / hotelPageCol;
                int row = idx - col * hotelPageCol;
                float anchorX = (float)row / (float)(hotelPageCol - 1);
                rectTrans.anchorMin = new Vector2(anchorX, 1);
                rectTrans.anchorMax = new Vector2(anchorX, 1);
                rectTrans.pivot = new Vector2(anchorX, 1);
                float yPos = -itemSpace/2 - col*(itemHeight/2 + itemSpace);
                rectTrans.anchoredPosition = new Vector2(0, yPos * scaleRate);
            }
            else if(caseItem.type == ItemTypeHall)
            {
                // A hall is centred inside its SelectBox.
                rectTrans.anchorMin = new Vector2(0.5f, 0.5f);
                rectTrans.anchorMax = new Vector2(0.5f, 0.5f);
                rectTrans.pivot = new Vector2(0.5f, 0.5f);
                rectTrans.anchoredPosition = new Vector2(0, 0);
            }            
        }
        rectTrans.sizeDelta = new Vector2(itemWidth, itemHeight);
        // The size stays unscaled, and the scaling is applied through localScale.
        rectTrans.localScale *= scaleRate;

        Transform titleTrans = obj.transform.Find("Title");
        if (titleTrans != null)
        {
            Text title = titleTrans.GetComponent<Text>();
            title.text = caseItem.title;
        }

        Transform subtitleTrans = obj.transform.Find("SubTitle");
        if (subtitleTrans != null)
        {
            Text subtitle = subtitleTrans.GetComponent<Text>();
            subtitle.text = caseItem.subtitle;
        }

        Transform imageTrans = obj.transform.Find("RawImage");
        if (imageTrans != null)
        {
            RawImage image = imageTrans.GetComponent<RawImage>();
            AsyncImageDownload.Instance.SetAsyncImage(caseItem.cover, image, true);
        }
        Transform butTrans = obj.transform.Find("Button");
        // NotDown items get no click handler on their button.
        if (caseItem.state != CaseStateMode.NotDown && butTrans != null)
        {
            Button button = butTrans.GetComponent<Button>();
            EventTriggerListener.Get(button.gameObject, caseItem.idx, caseItem.scenename).onClick = onItemButtonClick;
        }
        if (manageMode)
        {
            Transform hit = obj.transform.Find("Hide");
            if(hit != null)
            {
                Button hbtn = hit.GetComponent<Button>();
                EventTriggerListener.Get(hbtn.gameObject, caseItem.idx, caseItem.scenename).onClick = onItemHideClick;
            }
        }

        return obj;
    }

    /// <summary>
    /// Stacks, top down in hotelLeftTrans, one HotelBar per hotel followed by a SelectBox for each
    /// of its halls. Each element is offset by the heights of those above it, and the total becomes
    /// the panel height so the column can scroll.
    /// </summary>
    private void ResetHotelList()
    {
        pagePanelTrans.gameObject.SetActive(false);

        // Ends as the caseList index of the hall named by selectedHallsn if it is listed,
        // otherwise of the first hall, and stays -1 when there are no halls.
        int firstSn = -1;

        float hStartPos = 0;
        for (int i = 0; i < hotelList.Count; i++)
        {
            CaseItem hItem = (CaseItem)hotelList[i];
            GameObject hObj = Instantiate(Resources.Load("HotelBar")) as GameObject;
            hObj.transform.SetParent(hotelLeftTrans);
            RectTransform rTrans = hObj.transform.GetComponent<RectTransform>();
            rTrans.anchorMin = new Vector2(0, 1);
            rTrans.anchorMax = new Vector2(1, 1);
            rTrans.pivot = new Vector2(0.5f, 1);
            rTrans.anchoredPosition = new Vector2(0, -hStartPos);
            hStartPos += rTrans.sizeDelta.y;
            Transform hTitleTrans = hObj.transform.Find("Title");
            if (hTitleTrans != null)
            {
                Text hTitle = hTitleTrans.GetComponent<Text>();
                hTitle.text = hItem.title;
            }

            for (int j = 0; j < caseList.Count; j++)
            {
                CaseItem sItem = (CaseItem)caseList[j];
                if (sItem.type == ItemTypeHall && sItem.parentsn == hItem.sn)
                {
                    GameObject sObj = Instantiate(Resources.Load("SelectBox")) as GameObject;
                    sObj.transform.SetParent(hotelLeftTrans);
                    RectTransform rsTrans = sObj.transform.GetComponent<RectTransform>();
                    rsTrans.anchoredPosition = new Vector2(0, -hStartPos);
                    if(scaleRate < 1)
                    {
                        rsTrans.sizeDelta = new Vector2(rsTrans.sizeDelta.x, rsTrans.sizeDelta.y * scaleRate);
                    }
                    Button btn = sObj.transform.GetComponent<Button>();
                    // The lambda captures sItem, which is declared inside the loop body, so each
                    // box keeps its own hall's sn.
                    btn.onClick.AddListener(() => onHallBoxClick(btn.gameObject, sItem.sn));

                    sItem.selectBox = sObj;
                    // Hall items are centred in their box whatever idx is, so passing j only
                    // matters for the handlers.
                    sItem.obj = CreateListItem(sItem, j, rsTrans);

                    hStartPos += rsTrans.sizeDelta.y;

                    if (firstSn < 0 || selectedHallsn == sItem.sn)
                    {
                        firstSn = j;
                    }                    
                }
            }
        }
        hotelLeftTrans.sizeDelta = new Vector2(0, hStartPos);
        hotelRightTrans.sizeDelta = new Vector2(0, 0);   // 监听滑动面板，发起长度变化，满足滑动需求

        // Selecting the chosen hall builds the right-hand case grid.
        if (firstSn >= 0)
        {
            CaseItem item = (CaseItem)caseList[firstSn];
            onHallBoxClick(item.obj, item.sn);
        }

        for (int i = 0; i < caseList.Count; i++)
        {
            CaseItem item = (CaseItem)caseList[i];
            if (item.type == ItemTypeHall && item.obj != null)
            {
                updateItemButton(i);
                if (manageMode)
                {
                    updateItemHide(i);
                }
            }
        }
    }

    /// <summary>
    /// Destroys the right panel and recreates the cases whose parentsn is hallsn. The item.obj ==
    /// null check also passes for items whose objects were just destroyed, because Unity objects
    /// compare equal to null after destruction.
    /// </summary>
    private void ResetHotelCaseList(string hallsn)
    {
        ArrayList removeList = new ArrayList();
        for (int i = 0; i < hotelRightTrans.childCount; i++)
        {
            removeList.Add(hotelRightTrans.GetChild(i).gameObject);
        }
        foreach (GameObject obj in removeList)
        {
            DestroyImmediate(obj);
        }

        int idx = 0;
        for (int i = 0; i < caseList.Count; i++)
        {
            CaseItem item = (CaseItem)caseList[i];
            if (item.parentsn == hallsn && item.obj == null)
            {
                item.obj = CreateListItem(item, idx++, hotelRightTrans);
                updateItemButton(i);
                if (manageMode)
                {
                    updateItemHide(i);
                }
            }
        }
        for(int i = 0; i < caseList.Count; i++)
        {
            CaseItem item = (CaseItem)caseList[i];
            if(item.type == ItemTypeHall && item.sn == hallsn)
            {
                // Case buttons are shown only when the hall is HasDown.
                UpdateHotelCaseButton(hallsn, (item.state == CaseStateMode.HasDown) ? true : false);
            }
        }

        // The height follows the row count. Five cases give 3 rows, so 3 * (240 + 40) * scaleRate,
        // minus half a gap when there is more than one row. Zero cases still count as 1 row.
        int numRow = (idx - 1) / hotelPageCol + 1;
        float totalHeight = numRow * (itemHeight / 2 + itemSpace) * scaleRate;
        hotelRightTrans.sizeDelta = new Vector2(-itemSpace / 2, (numRow > 1)? (totalHeight - scaleRate*itemSpace/2) : totalHeight);
    }

    private void UpdateHotelCaseButton(string hallsn, bool isShow)
    {
        for (int i = 0; i < caseList.Count; i++)
        {
            CaseItem item = (CaseItem)caseList[i];
            if (item.type == ItemTypeCase && item.parentsn == hallsn && item.obj)
            {
                Transform butTrans = item.obj.transform.Find("Button");
                if (butTrans != null)
                {
                    butTrans.gameObject.SetActive(isShow);
                }
            }
        }
    }

    /// <summary>
    /// Sets the text, colour, progress slider, cover mask and info group of an item from its state.
    /// idx is the caseList position, and items without an object or button are skipped.
    /// </summary>
    private void updateItemButton(int idx)
    {
        if (idx >= 0 && idx < caseList.Count)
        {
            CaseItem item = (CaseItem)caseList[idx];
            Transform butTrans = (item.obj != null) ? item.obj.transform.Find("Button") : null;
            if (butTrans != null)
            {
                string butText = "下载";
                bool isDown = false;
                bool isButton = true;
                bool isNotDown = false;

                // NotDown turns grey and shows the info group. HasDown turns pink, drops the mask
                // unless hidden, and hides a hall's button. NeedDown, NeedUpdate and NeedReDown
                // keep the default colour and leave the slider and mask as they are.
                if (item.state == CaseStateMode.NotDown)
                {
                    isDown = true;
                    isNotDown = true;
                    Image image = butTrans.GetComponent<Image>();
                    image.color = new Color(0x7d / 255f, 0x7d / 255f, 0x7d / 255f);
                }
                else if (item.state == CaseStateMode.HasDown)
                {
                    butText = "进入";
                    isDown = true;
                    isButton = false;
                    Image image = butTrans.GetComponent<Image>();
                    image.color = new Color(0xfe / 255f, 0x47 / 255f, 0x99 / 255f);    // FE4799 dark pink
                    if (item.type == ItemTypeHall)
                    {
                        butTrans.gameObject.SetActive(false);
                    }
                }
                else if (item.state == CaseStateMode.NeedUpdate)
                {
                    butText = "更新";
                }
                else if (item.state == CaseStateMode.Downloading)
                {
                    butText = "下载中";
                    Transform proTrans = item.obj.transform.Find("Slider");
                    proTrans.gameObject.SetActive(true);
                }
                else if (item.state == CaseStateMode.DownFail)
                {
                    butText = "失败";
                    isDown = true;
                }

                Button button = butTrans.GetComponent<Button>();
                button.GetComponentInChildren<Text>(true).text = butText;

                // isDown marks the states that show no progress slider.
                if (isDown)
                {
                    Transform proTrans = item.obj.transform.Find("Slider");
                    proTrans.gameObject.SetActive(false);
                }
                if (!isButton && item.hide == 0)
                {
                    Transform maskTrans = item.obj.transform.Find("CoverMask");
                    maskTrans.gameObject.SetActive(false);
                }
                if (isNotDown)
                {
                    Transform infoTrans = item.obj.transform.Find("InfoGroup");
                    infoTrans.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// param1 is the caseList index given in CreateListItem. A downloaded item is launched, and any
    /// other state starts a new download of its zip.
    /// </summary>
    private void onItemButtonClick(GameObject go, int param1, string param2)
    {
        if (param1 >= 0 && param1 < caseList.Count)
        {
            CaseItem item = (CaseItem)caseList[param1];
            if (item.state == CaseStateMode.HasDown)
            {
                UpdateInterfaceCaseData();
                string scene = "file:///" + Application.persistentDataPath;
                string hotelname = string.Empty;
                if (hotelMode)
                {
                    // In hotel mode the parent hall's scene name is passed on as hotelname.
                    if (item.parentsn.Length > 0)
                    {
                        CaseItem sItem = FindCaseBySn(item.parentsn);
                        if (sItem != null)
                        {
                            hotelname = sItem.scenename;
                        }
                    }
                }
                startLoader(item.scenename, scene, hotelname);
            }
            else
            {
                // Refuses a scene name whose zip path or unpacked folder would resolve outside
                // persistentDataPath, and marks the item as failed.
                if (!IsSceneNameInDataPath(item.scenename))
                {
                    Debug.Log("invalid scene name: " + item.scenename);
                    item.downstate = 3;
                    item.state = CaseStateMode.DownFail;
                    updateItemButton(item.idx);
                    return;
                }

                if (item.state == CaseStateMode.NeedUpdate || item.state == CaseStateMode.NeedReDown)
                {
                    string zipfile = LocalZipFilePath(item.scenename);
                    if (System.IO.File.Exists(zipfile))
                    {
                        System.IO.File.Delete(zipfile);
                    }
                }

                // The download runs on its own thread, while Update polls this DownFile from the
                // main thread.
                item.downfile = new DownFile(LocalZipFilePath(item.scenename), item.downurl);
                Thread subThread = new Thread(item.downfile.Down);
                subThread.Start();

                item.downstate = 2;
                item.state = CaseStateMode.Downloading;
                updateItemButton(item.idx);

                DbModel db = new DbModel();
                db.OpenDB();
                // The record is stored with downstate 2, so that OnDisable and Update later update
                // the same sn.
                DbModel.CaseModel model = new DbModel.CaseModel();
                model.sn = item.sn;
                model.title = item.title;
                model.subtitle = item.subtitle;
                model.cover = item.cover;
                model.scenename = item.scenename;
                model.version = item.version;
                model.downurl = item.downurl;
                model.downstate = item.downstate;
                model.type = item.type;
                model.parent = item.parentsn;
                db.InsertCase(model, hotelMode);
                // For a hall, the owning hotel is stored too, so that ReadLocalData's type 2 query
                // can list it without the web API.
                if (hotelMode && item.type == ItemTypeHall)
                {
                    CaseItem hotelCase = FindHotelBySn(item.parentsn);
                    if (hotelCase != null)
                    {
                        DbModel.CaseModel hModel = new DbModel.CaseModel();
                        hModel.type = hotelCase.type;
                        hModel.sn = hotelCase.sn;
                        hModel.title = hotelCase.title;
                        hModel.subtitle = hotelCase.subtitle;
                        hModel.cover = hotelCase.cover;
                        db.InsertCase(hModel, hotelMode);
                    }
                }
                db.CloseDB();
            }
        }
    }

    /// <summary>
    /// Only downloaded items show the hide toggle. hide &gt; 0 shows the close icon and the mask,
    /// otherwise the open icon is shown without the mask.
    /// </summary>
    private void updateItemHide(int idx)
    {
        if (idx >= 0 && idx < caseList.Count)
        {
            CaseItem item = (CaseItem)caseList[idx];
            Transform hit = (item.obj != null) ? item.obj.transform.Find("Hide") : null;
            if (hit != null && item.state == CaseStateMode.HasDown)
            {
                hit.gameObject.SetActive(true);
                Transform mask = item.obj.transform.Find("CoverMask");
                if (item.hide > 0)
                {
                    hit.Find("open").gameObject.SetActive(false);
                    hit.Find("close").gameObject.SetActive(true);
                    mask.gameObject.SetActive(true);
                }
                else
                {
                    hit.Find("open").gameObject.SetActive(true);
                    hit.Find("close").gameObject.SetActive(false);
                    mask.gameObject.SetActive(false);
                }
            }
        }
    }

    private void onItemHideClick(GameObject go, int param1, string param2)
    {
        if (param1 >= 0 && param1 < caseList.Count)
        {
            CaseItem item = (CaseItem)caseList[param1];
            // Toggles hide between 0 and 1, redraws the toggle and saves it.
            item.hide = (item.hide == 0) ? 1 : 0;
            updateItemHide(param1);
            DbModel db = new DbModel();
            db.OpenDB();
            db.UpdateCaseHide(item.sn, item.hide, hotelMode);
            db.CloseDB();
        }
    }

    /// <summary>
    /// Highlights only the box of the hall whose sn is param1, remembers that hall in
    /// selectedHallsn, and rebuilds the right panel for it.
    /// </summary>
    private void onHallBoxClick(GameObject go, string param1)
    {
        for (int i = 0; i < caseList.Count; i++)
        {
            CaseItem item = (CaseItem)caseList[i];
            if (item.selectBox)
            {
                if (item.sn == param1)
                {
                    selectedHallsn = item.sn;
                    item.selectBox.transform.Find("Background").gameObject.SetActive(true);
                }
                else
                {
                    item.selectBox.transform.Find("Background").gameObject.SetActive(false);
                }
            }
        }
        ResetHotelCaseList(param1);
    }
    // 图形函数結束

    // 辅助函数
    private Dropdown VrSelectDown()
    {
        // Returns the Dropdown under Bottom/Dropdown, or null when either object is missing.
        Transform selTrans = gameObject.transform.Find("Bottom");
        if (selTrans != null)
        {
            Transform ddTrans = selTrans.Find("Dropdown");
            if (ddTrans != null)
            {
                Dropdown dd = ddTrans.GetComponent<Dropdown>();
                return dd;
            }
        }
        return null;
    }

    /// <summary>
    /// The archive lives at persistentDataPath/&lt;scenename&gt;.zip, and LocalScenePath gives the
    /// folder it unpacks to.
    /// </summary>
    private string LocalZipFilePath(string scenename)
    {
        return Application.persistentDataPath + "/" + scenename + ".zip";
    }

    private string LocalScenePath(string scenename)
    {
        return Application.persistentDataPath + "/Windows/" + scenename;
    }

    private bool IsSceneNameInDataPath(string scenename)
    {
        // Empty names are rejected. Both the archive and the unpacked folder must resolve inside
        // their own folders.
        if (string.IsNullOrEmpty(scenename))
        {
            return false;
        }
        return IsUnderFolder(LocalZipFilePath(scenename), Application.persistentDataPath)
            && IsUnderFolder(LocalScenePath(scenename), Application.persistentDataPath + "/Windows");
    }

    /// <summary>
    /// Both paths are resolved with GetFullPath, which collapses segments such as "..". The root
    /// gets exactly one trailing separator, so a sibling such as Windows2 does not count as inside
    /// Windows. Any exception from an invalid path yields false.
    /// </summary>
    private static bool IsUnderFolder(string path, string folder)
    {
        try
        {
            char sep = System.IO.Path.DirectorySeparatorChar;
            string root = System.IO.Path.GetFullPath(folder).TrimEnd(sep, System.IO.Path.AltDirectorySeparatorChar) + sep;
            return System.IO.Path.GetFullPath(path).StartsWith(root, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    // 输出场景信息给客户端界面
    private void UpdateInterfaceCaseData()
    {
        // Publishes the downloaded cases for the VR list scene: all of them outside hotel mode, or
        // only those of the selected hall, together with its scene as hotelname. Image URLs point
        // to ImageCache files named by the cover URL's hash code.
        MyInterfaceData interfaceData = MyInterfaceData.getInstance();
        interfaceData.ClearCaseData();
        if (!hotelMode)
        {
            foreach (CaseItem caseData in caseList)
            {
                if (caseData.state == CaseStateMode.HasDown)
                {
                    string imgurl = "file:///" + Application.persistentDataPath + "/ImageCache/" + caseData.cover.GetHashCode();
                    interfaceData.AddCaseData(caseData.title, caseData.subtitle, imgurl, caseData.scenename);
                }
            }
        }
        else
        {
            if (selectedHallsn.Length > 0)
            {
                CaseItem hallItem = FindCaseBySn(selectedHallsn);
                if (hallItem != null)
                {
                    interfaceData.hotelname = hallItem.scenename;
                    foreach (CaseItem caseData in caseList)
                    {
                        if (caseData.state == CaseStateMode.HasDown && caseData.parentsn == selectedHallsn)
                        {
                            string imgurl = "file:///" + Application.persistentDataPath + "/ImageCache/" + caseData.cover.GetHashCode();
                            interfaceData.AddCaseData(caseData.title, caseData.subtitle, imgurl, caseData.scenename);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses the scene the loader returns to, saves the VR choice, and passes the scene, document
    /// path and hotel through PlayerPrefs before loading the loader scene.
    /// </summary>
    void startLoader(string sceneName, string docPath, string hotelName)
    {
        if (manageMode)
        {
            SDK.MenuSceneName = "MainPage"; // 管理状态下的启动器返回到此页面
        }
        else
        {
            SDK.MenuSceneName = "VRMainPage";  // 正常模式下的启动器直接返回VR列表
        }
        Dropdown vrSelectDrop = VrSelectDown();
        if (vrSelectDrop != null)
        {
            PlayerPrefs.SetInt("selectvr", vrSelectDrop.value);
            LoadScenes.SelectVR = vrSelectDrop.value;
        }
        PlayerPrefs.SetString("scenename", sceneName);
        PlayerPrefs.SetString("docpath", docPath);
        PlayerPrefs.SetString("hotelname", hotelName);

        Debug.Log("loading -- scene name: " + sceneName + " -- doc path: " + docPath + 
            " -- hotel: " + hotelName);
        SceneManager.LoadScene("c0-loader");
    }

    /// <summary>
    /// Returns the physical address of the first Ethernet-type interface in enumeration order, or
    /// "UNKNOWN" if there is none. The value feeds checksum and the API URLs.
    /// </summary>
    public static string MyGetDeviceUniqueId()
    {
        string id = "UNKNOWN";
        System.Net.NetworkInformation.NetworkInterface[] nis = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        foreach (System.Net.NetworkInformation.NetworkInterface ni in nis)
        {
            System.Net.NetworkInformation.NetworkInterfaceType tnat = ni.NetworkInterfaceType;
            Debug.Log("pa: " + ni.GetPhysicalAddress().ToString() + "|" + tnat);
            if (tnat == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet
                    || tnat == System.Net.NetworkInformation.NetworkInterfaceType.GigabitEthernet
                    || tnat == System.Net.NetworkInformation.NetworkInterfaceType.FastEthernetFx)
            {
                // Only the first matching interface is kept. Later matches are logged but ignored.
                if(id == "UNKNOWN")
                {
                    id = ni.GetPhysicalAddress().ToString();
                }
            }

        }
        Debug.Log("ui: " + id);
        return id;
    }
}
