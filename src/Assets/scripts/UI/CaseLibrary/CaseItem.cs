/*
 * Shows one tile in the case list. CaseItemManage first assigns rDCaseItem, then calls InitData,
 * SetCaseName and GetSourceImage in that order; SetCaseName needs the label references and height
 * that InitData stores. While the case's downstate is Downloading, Update polls ThingDownload and
 * updates the progress bar, mask text and sprite. A click runs GotoCase, which checks for an
 * update and then either starts a download or opens the loading-progress panel. Pointer enter and
 * exit show or hide the mask overlay and swap the frame tint.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CaseItem : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{
    public RDCaseItem rDCaseItem;

    /// <summary>
    /// Colour channels are in the 0–1 range, so each byte value is divided by 255; for example,
    /// 216/255 ≈ 0.847.
    /// </summary>
    public Color normalColor = new Color(216f / 255, 216f / 255, 216f / 255, 1f);
    public Color heightColor = new Color(129f / 255, 214f / 255, 96f / 255, 1f);
    private Image sourceIamge;
    private GameObject maskImageObj;
    private Text maskText;
    private GameObject loadSuccessObj;
    private Text caseName;
    private Text describeText;
    private Slider progressSlider;

    private const string clickLoadText = "点击下载";
    private const string clickUseText = "点击应用";
    private const string clickLoding = "正在下载中";
    /// <summary>
    /// OnPointerEnter compares the mask text against this string, so it must stay identical to the
    /// text Update assigns.
    /// </summary>
    private const string lodingComplete = "下载完成，点击应用";
    private Image showImage;
    public Sprite clickLoadSprite;//下载按钮图片
    public Sprite clickUseSprite;//使用按钮图片
    private Image maskShowImage;//遮住图片

    // Use this for initialization
    void Start()
    {

    }

    public void InitData()
    {
        showImage = transform.Find("ShowImage").GetComponent<Image>();
        showImage.color = normalColor;
        sourceIamge = transform.Find("ShowImage/SourceImage").GetComponent<Image>();
        maskImageObj = transform.Find("ShowImage/MaskImage").gameObject;
        //初始化内容
        maskText = transform.Find("ShowImage/MaskImage/Text").GetComponent<Text>();
        maskShowImage = transform.Find("ShowImage/MaskImage/Image").GetComponent<Image>();
        progressSlider = transform.Find("LoadingBack/Slider").GetComponent<Slider>();
        loadSuccessObj = transform.Find("LoadingBack/Loading").gameObject;
        caseName = transform.Find("ShowText/Name").GetComponent<Text>();
        describeText = transform.Find("ShowText/Describe").GetComponent<Text>();
        progressSlider.gameObject.SetActive(false);
        loadSuccessObj.SetActive(false);
        maskImageObj.SetActive(false);
        // The name label's height is recorded before SetCaseName can resize it, so a later case
        // with a description can restore it.
        normalHeight = caseName.GetComponent<RectTransform>().rect.height;
        //已经下载的内容
        if (rDCaseItem.downstate == RDThingState.HasDown)
        {
            // Downloaded cases show the "use" prompt and name at once. For other cases the name is
            // set by SetCaseName.
            maskText.text = clickUseText;
            maskShowImage.sprite = clickUseSprite;
            loadSuccessObj.SetActive(true);
            caseName.text = rDCaseItem.name;
        }
        else
        {
            maskText.text = clickLoadText;
            maskShowImage.sprite = clickLoadSprite;
        }
    }

    /// <summary>
    /// 返回图片
    /// </summary>
    /// <returns></returns>
    public Image GetSourceImage()
    {
        return sourceIamge;
    }


    /// <summary>
    /// Stays 0 until InitData runs; SetCaseName uses it only when a description exists.
    /// </summary>
    private float normalHeight = 0;
    /// <summary>
    /// 设置案例名称和描述
    /// </summary>
    public void SetCaseName(string name, string describe)
    {
        caseName.text = name;
        describeText.text = describe;
        RectTransform caseNameTran = caseName.transform.GetComponent<RectTransform>();
        RectTransform nameParentTran = caseName.transform.parent.GetComponent<RectTransform>();
        // Checks the label after assignment. With no description, the name takes the parent's full
        // height; otherwise it goes back to the height recorded in InitData.
        if (string.IsNullOrEmpty(describeText.text))
        {
            //此时没有Describ显示高度设置为一样
            caseNameTran.sizeDelta = new Vector2(caseNameTran.sizeDelta.x, nameParentTran.rect.height);
        }
        else
        {
            caseNameTran.sizeDelta = new Vector2(caseNameTran.sizeDelta.x, normalHeight);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //不断的检测chamg的下载状态
        if (rDCaseItem != null && rDCaseItem.downstate == RDThingState.Downloading)
        {
            // A true result from UpdateCase is treated as still downloading and false as finished.
            // The tile switches to its completed state only on false.
            if (ThingDownload.UpdateCase(rDCaseItem))
            {
                //更新
                progressSlider.value = rDCaseItem.downprogress;
                // The mask is re-shown on every frame of the download, so moving the pointer away
                // cannot hide the progress text for long.
                maskImageObj.SetActive(true);
                maskText.text = clickLoding;
            }
            else
            {
                //下载完成
                //设置已经下载好
                progressSlider.gameObject.SetActive(false);
                loadSuccessObj.SetActive(true);
                maskText.text = lodingComplete;
                maskShowImage.sprite = clickUseSprite;
                caseName.text = rDCaseItem.name;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored while a download is running, so no second download or load can start.
        if (rDCaseItem.downstate == RDThingState.Downloading)
        {
            return;
        }
        StartCoroutine(GotoCase());
    }

    /// <summary>
    /// 跳转到当前case
    /// </summary>
    /// <returns></returns>
    IEnumerator GotoCase()
    {
        FindUIObject.loadingWait.ShowLoadingPanel(true);
        //检测当前是否有version
        yield return ThingDownload.CaseCheckForUpdate(rDCaseItem, 0, false);
        FindUIObject.loadingWait.HideLoadingPanel();

        // When DownloadCase reports true, the tile switches to its downloading look; otherwise the
        // case is opened through the loading-progress panel.
        if (ThingDownload.DownloadCase(rDCaseItem))
        {
            //下载阶段不能二次点击
            loadSuccessObj.SetActive(false);
            maskText.text = clickLoding;
            progressSlider.gameObject.SetActive(true);
        }
        else
        {
            //点击应用 进来的
            FindUIObject.loadingProgress.ShowLoadingProgressPanel(rDCaseItem, LoadProgressDataType.LOAD_CASE);
        }
    }

    /// <summary>
    /// 虚化
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        //预览
        maskImageObj.SetActive(true);
        // After a completed download the hover shows the plain "use" prompt instead of the
        // completion message.
        if (maskText.text == lodingComplete)
        {
            maskText.text = clickUseText;
        }
        //进入的时候颜色修改一下
        showImage.color = heightColor;
    }


    /// <summary>
    /// 消失虚化
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        //预览消失
        maskImageObj.SetActive(false);
        //退出时间颜色修改成原来的颜色
        showImage.color = normalColor;
    }
}
