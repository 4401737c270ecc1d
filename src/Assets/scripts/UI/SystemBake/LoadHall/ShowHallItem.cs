/// <summary>
/// Drives one hall card in the list, showing a cover, name and description and reacting to hover
/// and click to download or apply the hall in rDHallItem. The owner sets rDHallItem, then calls
/// InitData to find the child widgets and pick the download or apply prompt, then SetHallName. A
/// click runs GotoHall, which either starts a download or opens the loading progress panel. While
/// the item is Downloading, Update polls ThingDownload each frame to drive the progress slider and
/// switches to the completed look when polling ends.
/// </summary>
public class ShowHallItem : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerClickHandler, UnityEngine.EventSystems.IPointerExitHandler, UnityEngine.EventSystems.IEventSystemHandler {
    public RDHallItem rDHallItem;
    private UnityEngine.UI.Image sourceIamge;
    private UnityEngine.GameObject maskImageObj;
    private UnityEngine.UI.Text maskText;
    private UnityEngine.GameObject loadSuccessObj;
    private UnityEngine.UI.Text hallName;
    private UnityEngine.UI.Text describeText;
    private UnityEngine.UI.Slider progressSlider;
    /// <summary>
    /// Prompt texts for the mask overlay; InitData, GotoHall and OnPointerEnter use the same
    /// strings as literals, so changing one means changing those too.
    /// </summary>
    private const string clickLoadText = "点击下载";
    private const string clickUseText = "点击应用";
    private const string clickLoding = "正在下载中";
    private const string lodingComplete = "下载完成，点击应用";
    private UnityEngine.UI.Image showImage;
    public UnityEngine.Color normalColor = new UnityEngine.Color(0.84705883f, 0.84705883f, 0.84705883f, 1f);
    public UnityEngine.Color heightColor = new UnityEngine.Color(0.5058824f, 0.8392157f, 0.3764706f, 1f);
    public UnityEngine.Sprite clickLoadSprite;
    public UnityEngine.Sprite clickUseSprite;
    private UnityEngine.UI.Image maskShowImage;
    /// <summary>
    /// Name text height as laid out in the prefab, captured in InitData before SetHallName resizes
    /// it, so it can be restored.
    /// </summary>
    private float normalHeight;
    private void Start() {
    }
    private void Update() {
        // While UpdateThing returns true the slider follows downprogress and the mask is forced
        // visible each frame, so OnPointerExit hides it only until the next frame; once it returns
        // false the card shows the completed marker, lodingComplete text and apply sprite.
        if (rDHallItem != null && rDHallItem.downstate == RDThingState.Downloading) {
            if (ThingDownload.UpdateThing(rDHallItem)) {
                progressSlider.value = rDHallItem.downprogress;
                maskImageObj.SetActive(true);
                maskText.text = clickLoding;
            } else {
                progressSlider.gameObject.SetActive(false);
                loadSuccessObj.SetActive(true);
                maskText.text = lodingComplete;
                maskShowImage.sprite = clickUseSprite;
                hallName.text = rDHallItem.name;
            }
        }
    }
    /// <summary>
    /// rDHallItem must already be set, since its downstate is read below, and this must run before
    /// SetHallName, which needs the cached widgets and normalHeight. A HasDown item gets the apply
    /// prompt; any other state gets the download prompt.
    /// </summary>
    public void InitData() {
        this.showImage = base.transform.Find("ShowImage").GetComponent<UnityEngine.UI.Image>();
        this.showImage.color = this.normalColor;
        this.sourceIamge = base.transform.Find("ShowImage/SourceImage").GetComponent<UnityEngine.UI.Image>();
        this.maskImageObj = base.transform.Find("ShowImage/MaskImage").gameObject;
        this.maskText = base.transform.Find("ShowImage/MaskImage/Text").GetComponent<UnityEngine.UI.Text>();
        this.maskShowImage = base.transform.Find("ShowImage/MaskImage/Image").GetComponent<UnityEngine.UI.Image>();
        this.progressSlider = base.transform.Find("LoadingBack/Slider").GetComponent<UnityEngine.UI.Slider>();
        this.loadSuccessObj = base.transform.Find("LoadingBack/Loading").gameObject;
        this.hallName = base.transform.Find("ShowText/Name").GetComponent<UnityEngine.UI.Text>();
        this.describeText = base.transform.Find("ShowText/Describe").GetComponent<UnityEngine.UI.Text>();
        this.progressSlider.gameObject.SetActive(false);
        this.loadSuccessObj.SetActive(false);
        this.maskImageObj.SetActive(false);
        this.normalHeight = this.hallName.GetComponent<UnityEngine.RectTransform>().rect.height;
        if(this.rDHallItem.downstate == RDThingState.HasDown) {
            this.maskText.text = "点击应用";
            this.maskShowImage.sprite = this.clickUseSprite;
            this.loadSuccessObj.SetActive(true);
            this.hallName.text = this.rDHallItem.name;
        }else {
            this.maskText.text = "点击下载";
            this.maskShowImage.sprite = this.clickLoadSprite;
        }
    }
    public UnityEngine.UI.Image GetSourceImage() {
        return this.sourceIamge;
    }
    public void SetHallName(string name,string describe) {
        this.hallName.text = name;
        this.describeText.text = describe;
        UnityEngine.RectTransform hallNameTran = this.hallName.transform.GetComponent<UnityEngine.RectTransform>();
        UnityEngine.RectTransform nameParentTran = this.hallName.transform.parent.GetComponent<UnityEngine.RectTransform>();
        // An empty description lets the name fill its parent's height; otherwise it returns to
        // normalHeight. Example: parent 60 high, normalHeight 30, empty describe gives a 60-high
        // name.
        if(string.IsNullOrEmpty(this.describeText.text)) {
            hallNameTran.sizeDelta = new UnityEngine.Vector2(hallNameTran.sizeDelta.x, nameParentTran.rect.height);
        }else {
            hallNameTran.sizeDelta = new UnityEngine.Vector2(hallNameTran.sizeDelta.x, this.normalHeight);
        }
    }
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) {
        // Clicks are ignored while downloading.
        if(this.rDHallItem.downstate == RDThingState.Downloading) {
            return;
        }
        base.StartCoroutine(this.GotoHall());
    }
    private System.Collections.IEnumerator GotoHall() {
        // For is_layout items the wait panel covers HallLayoutForUpdate, which finishes before
        // DownloadHall is called.
        if(this.rDHallItem.is_layout) {
            FindUIObject.loadingWait.ShowLoadingPanel(true);
            yield return ThingDownload.HallLayoutForUpdate(this.rDHallItem);
            FindUIObject.loadingWait.HideLoadingPanel();
        }
        // True switches the card to its downloading view; false opens the LOAD_HALL progress panel
        // for this item.
        if(ThingDownload.DownloadHall(this.rDHallItem)) {
            this.loadSuccessObj.SetActive(false);
            this.maskText.text = "正在下载中";
            this.progressSlider.gameObject.SetActive(true);
        }else {
            FindUIObject.loadingProgress.ShowLoadingProgressPanel(this.rDHallItem, LoadProgressDataType.LOAD_HALL);
        }
    }
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData) {
        this.maskImageObj.SetActive(true);
        // The completed text lasts only until the first hover, then becomes the plain apply
        // prompt.
        if(this.maskText.text == "下载完成，点击应用") {
            this.maskText.text = "点击应用";
        }
        this.showImage.color = this.heightColor;
    }
    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData) {
        this.maskImageObj.SetActive(false);
        this.showImage.color = this.normalColor;
    }
}
