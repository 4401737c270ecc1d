/// <summary>
/// Runs the hall library panel, switching between the user's own halls and server halls, requesting
/// one page at a time and filling a grid with ShowHallItem cards. Awake calls InitData, which wires
/// the buttons and toggles, caches the grid cell and spacing sizes and prepares the static
/// PagingManage. Turning a toggle on sets the static caseLibraryType and starts OnLoadHallList(1),
/// which clears the grid, requests that page for the chosen type, builds the cards and resizes the
/// content so the scroll range fits them. ShowHallPanel and HideHallPanel open and close the panel
/// and disable or re-enable operationControll.
/// </summary>
public class ShowHallManage : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Static, so other code reaches this panel's paging bar; each InitData call overwrites it with
    /// its own instance's bar.
    /// </summary>
    public static PagingManage hallPagManage = null;
    public static LoadHallType loadHallType;
    private UnityEngine.Transform showHallContentTran;
    private UnityEngine.UI.GridLayoutGroup gridLayout;
    private UnityEngine.UI.Button closeButton;
    private UnityEngine.UI.Button newDesignButton;
    private UnityEngine.UI.Toggle myHallToggle;
    private UnityEngine.UI.Toggle serverHallToggle;
    private System.Collections.Generic.List<UnityEngine.RectTransform> showItemList = new System.Collections.Generic.List<UnityEngine.RectTransform>();
    public static CaseLibraryType caseLibraryType;
    private UnityEngine.Color preTextColor;
    public static UnityEngine.UI.Scrollbar scrollBar;
    /// <summary>
    /// Grid metrics cached from the GridLayoutGroup in InitData and read only by
    /// OnChangeShowImagePanleSize to compute the content height.
    /// </summary>
    private float imageWidth;
    private float imageHeight;
    private float spaceWidth;
    private float spaceHeight;
    private float lefteSpace;
    private float topSpace;
    private void Awake() {
        this.InitData();
    }
    private void Start() {
    }
    private void Update() {
    }
    private void OnDestroy() {
        this.closeButton.onClick.RemoveListener(this.HideHallPanel);
        this.newDesignButton.onClick.RemoveListener(this.OnNewDesignClick);
        this.myHallToggle.onValueChanged.RemoveListener(new UnityEngine.Events.UnityAction<bool>(this.OnMyHallChange));
        this.serverHallToggle.onValueChanged.RemoveListener(new UnityEngine.Events.UnityAction<bool>(this.OnServerHallChange));
    }
    public void InitData() {
        this.showHallContentTran = base.transform.Find("BackGround/ShowImagePanel/Viewport/Content");
        ShowHallManage.scrollBar = base.transform.Find("BackGround/ShowImagePanel/Scrollbar Vertical").GetComponent<UnityEngine.UI.Scrollbar>();
        this.closeButton = base.transform.Find("BackGround/TopArea/CloseButton").GetComponent<UnityEngine.UI.Button>();
        // Clearing before adding leaves each control with one handler from this panel even if
        // InitData runs again.
        this.closeButton.onClick.RemoveAllListeners();
        this.closeButton.onClick.AddListener(this.HideHallPanel);
        this.newDesignButton = base.transform.Find("BackGround/TopArea/DrawHall").GetComponent<UnityEngine.UI.Button>();
        this.newDesignButton.onClick.RemoveAllListeners();
        this.newDesignButton.onClick.AddListener(this.OnNewDesignClick);
        this.myHallToggle = base.transform.Find("BackGround/TopArea/MyHall").GetComponent<UnityEngine.UI.Toggle>();
        this.serverHallToggle = base.transform.Find("BackGround/TopArea/ServerHall").GetComponent<UnityEngine.UI.Toggle>();
        this.myHallToggle.onValueChanged.RemoveAllListeners();
        this.myHallToggle.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(this.OnMyHallChange));
        this.serverHallToggle.onValueChanged.RemoveAllListeners();
        this.serverHallToggle.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(this.OnServerHallChange));
        // Starting label colour of the MyHall toggle, restored on either toggle when it is turned
        // off.
        this.preTextColor = this.myHallToggle.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().color;
        this.gridLayout = this.showHallContentTran.GetComponent<UnityEngine.UI.GridLayoutGroup>();
        this.imageWidth = this.gridLayout.cellSize.x;
        this.imageHeight = this.gridLayout.cellSize.y;
        this.spaceWidth = this.gridLayout.spacing.x;
        this.spaceHeight = this.gridLayout.spacing.y;
        this.lefteSpace = this.gridLayout.padding.left;
        this.topSpace = this.gridLayout.padding.top;
        // The paging bar is prepared here but stays hidden until the first page of a list arrives.
        ShowHallManage.hallPagManage = base.transform.Find("BackGround/BottomPanel").GetComponent<PagingManage>();
        ShowHallManage.hallPagManage.InitData();
        ShowHallManage.hallPagManage.HidePagingPanle();
    }
    private void InitData(bool value) {
        // Turning serverHallToggle on fires OnServerHallChange when the value changes, which loads
        // page 1 of server halls; turning it off only restores its label colour.
        this.serverHallToggle.isOn = value;
        ShowHallManage.scrollBar.value = 1f;
    }
    public void ShowHallPanel() {
        // operationControll stays disabled while the panel is open and HideHallPanel re-enables
        // it; the close button shows only when isShowCaseHallCloseBut is set.
        if(FindUIObject.operationControll) {
            FindUIObject.operationControll.enabled = false;
        }
        base.gameObject.SetActive(true);
        if(FindUIObject.isShowCaseHallCloseBut) {
            this.closeButton.gameObject.SetActive(true);
        }else {
            this.closeButton.gameObject.SetActive(false);
        }
        this.InitData(true);
    }
    private void ClearThingList() {
        // Children are collected first because DestroyImmediate removes each one at once, which
        // would shift indices and shrink childCount mid-loop.
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        for(int i = 0; i < this.showHallContentTran.childCount; i++) {
            arrayList.Add(this.showHallContentTran.GetChild(i).gameObject);
        }
        foreach(UnityEngine.GameObject obj in arrayList) {
            UnityEngine.Object.DestroyImmediate(obj);
        }
    }
    public void HideHallPanel() {
        if(FindUIObject.operationControll) {
            FindUIObject.operationControll.enabled = true;
        }
        base.gameObject.SetActive(false);
        this.InitData(false);
    }
    public System.Collections.IEnumerator OnLoadHallList(int pagNum) {
        // The previous page's cards and rects are cleared first, so the grid holds only one page.
        this.ClearThingList();
        this.showItemList.Clear();
        yield return this.LoadHallListData(pagNum);
    }
    private System.Collections.IEnumerator LoadHallListData(int pagNum) {
        // The wait panel covers both the request and card creation, and is hidden at the end.
        FindUIObject.loadingWait.ShowLoadingPanel(true);
        RequestData requestData = new RequestData();
        // ServerCase uses RequestHall and MyCase uses RequestHallLayout; for any other value no
        // request is made before the results are read.
        if(ShowHallManage.caseLibraryType == CaseLibraryType.ServerCase) {
            yield return requestData.RequestHall(pagNum);
        }else if(ShowHallManage.caseLibraryType == CaseLibraryType.MyCase) {
            yield return requestData.RequestHallLayout(pagNum);
        }
        // The paging bar is rebuilt only for page 1, from the page count in the response; later
        // pages keep the existing bar.
        if(pagNum == 1) {
            ShowHallManage.hallPagManage.ShowPagingPanle(requestData.GetHallPages(), pagNum, PagingType.Hall, 5);
        }
        this.LoadUIHallIteamData(requestData.GetHallList(), this.showItemList);
        if(this.showItemList.Count > 0) {
            this.OnChangeShowImagePanleSize();
        }
        FindUIObject.loadingWait.HideLoadingPanel();
    }
    /// <summary>
    /// Each card comes from the UIPrefabs/HallItem resource. rDHallItem is set before InitData, and
    /// InitData runs before SetHallName, since each step reads what the one before set up. The rect
    /// is added even when the prefab has no ShowHallItem.
    /// </summary>
    private void LoadUIHallIteamData(System.Collections.Generic.List<RDHallItem> hallIteamList,System.Collections.Generic.List<UnityEngine.RectTransform> hallRectList) {
        for(int i = 0; i < hallIteamList.Count; i++) {
            RDHallItem rDHallItem = hallIteamList[i];
            UnityEngine.GameObject hallItemObj = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(UnityEngine.Resources.Load<UnityEngine.GameObject>("UIPrefabs/HallItem"));
            if(hallItemObj) {
                hallItemObj.transform.SetParent(this.showHallContentTran);
                UnityEngine.RectTransform hallItemTran = hallItemObj.GetComponent<UnityEngine.RectTransform>();
                // SetParent keeps the world transform by default, so rotation, scale and position
                // are reset locally to place the card under the grid.
                hallItemTran.localRotation = UnityEngine.Quaternion.identity;
                hallItemTran.localScale = UnityEngine.Vector3.one;
                hallItemTran.localPosition = UnityEngine.Vector3.zero;
                ShowHallItem showHallItem = hallItemObj.GetComponent<ShowHallItem>();
                if(showHallItem) {
                    showHallItem.rDHallItem = rDHallItem;
                    showHallItem.InitData();
                    showHallItem.SetHallName(rDHallItem.name, rDHallItem.description);
                    UnityEngine.UI.Image sourceImage = showHallItem.GetSourceImage();
                    if(sourceImage) {
                        // The cover is fetched asynchronously into the card's source image.
                        AsyncImageDownload.Instance.SetAsyncImage(rDHallItem.cover, sourceImage);
                    }
                }
                hallRectList.Add(hallItemObj.GetComponent<UnityEngine.RectTransform>());
            }
        }
    }
    private void OnChangeShowImagePanleSize() {
        if(this.showItemList.Count > 0) {
            UnityEngine.RectTransform contentRect = this.showHallContentTran.GetComponent<UnityEngine.RectTransform>();
            if(this.imageWidth + this.spaceWidth > 0f) {
                // lineCount is cards per row; adding one spacing back accounts for n cards needing
                // only n-1 gaps. Example: width 1000, left 20, cell 200, spacing 20 gives
                // (1000-20+20)/220 = 4.5, truncated to 4.
                int lineCount = (int)((contentRect.rect.width - this.lefteSpace + this.spaceWidth) / (this.imageWidth + this.spaceWidth));
                // At least one per row, so the division below never divides by zero.
                if(lineCount <= 0) {
                    lineCount = 1;
                }
                // Rows round up: 9 cards at 4 per row give (9-1)/4+1 = 3; with cell height 150,
                // spacing 20 and top 10 the height is 170*3+10 = 520.
                int rowCount = (this.showItemList.Count - 1) / lineCount + 1;
                float y = (this.imageHeight + this.spaceHeight) * rowCount + this.topSpace;
                contentRect.sizeDelta = new UnityEngine.Vector2(contentRect.sizeDelta.x, y);
            }
        }
    }
    public void OnNewDesignClick() {
        FindUIObject.topPanelManage.NewCreate2DHall();
    }
    public void OnMyHallChange(bool value) {
        // Turning MyHall on shows the new design button and reloads page 1 of the user's halls;
        // turning it off only restores the label colour.
        if(value == true) {
            this.myHallToggle.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().color = UnityEngine.Color.white;
            ShowHallManage.caseLibraryType = CaseLibraryType.MyCase;
            this.newDesignButton.gameObject.SetActive(true);
            base.StartCoroutine(this.OnLoadHallList(1));
        }else {
            this.myHallToggle.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().color = this.preTextColor;
        }
    }
    public void OnServerHallChange(bool value) {
        // Mirrors OnMyHallChange for the server library, except that the new design button is
        // hidden.
        if(value == true) {
            this.serverHallToggle.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().color = UnityEngine.Color.white;
            ShowHallManage.caseLibraryType = CaseLibraryType.ServerCase;
            this.newDesignButton.gameObject.SetActive(false);
            base.StartCoroutine(this.OnLoadHallList(1));
        }else {
            this.serverHallToggle.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().color = this.preTextColor;
        }
    }
}
