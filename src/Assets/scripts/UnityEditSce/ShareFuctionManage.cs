/*
 * Drives a share panel for the case being edited. Showing the panel fills in the case name and
 * loads a QR code image, and the send button submits an 11-digit number for that case. Both server
 * calls run as coroutines through AsyncThingUpload behind a loading overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ShareFuctionManage : MonoBehaviour
{
    public Text caseNameText;
    public Image qRCodeImage;
    public InputField inputField;
    public Button sendBut;
    // Use this for initialization
    void Awake()
    {
        qRCodeImage.sprite = null;
        sendBut.onClick.AddListener(OnSendClick);
        sendBut.interactable = false;
        // Sending needs exactly characterLimit (11) characters, checked here as the user types and
        // again in OnSendClick on the trimmed text.
        inputField.characterLimit = 11;
        inputField.contentType = InputField.ContentType.IntegerNumber;
        inputField.onValueChanged.AddListener(OnChangeInputField);
    }
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    private void OnDestroy()
    {
        inputField.onValueChanged.RemoveListener(OnChangeInputField);
        sendBut.onClick.RemoveListener(OnSendClick);
    }
    public void ShowSharePanle()
    {
        gameObject.SetActive(true);
        caseNameText.text = WeddingManager.Instance.EditCaseName;
        //显示二维码图单
        StartCoroutine(LoadQrcodeImage());
    }
    private IEnumerator LoadQrcodeImage()
    {
        FindUIObject.loadingWait.ShowLoadingPanel(true);
        // The case id is sent as a string, and the id this request returns is then used to
        // download the image into qRCodeImage.
        yield return AsyncThingUpload.Instance.CaseQRCode(WeddingManager.Instance.EditCaseItem.id + "");
        AsyncThingUpload.Instance.IsDone();
        AsyncImageDownload.Instance.SetAsyncImage(AsyncThingUpload.Instance.GetReturnId(), qRCodeImage);
        yield return null;
        FindUIObject.loadingWait.HideLoadingPanel();
    }
    public void HidePanle()
    {
        gameObject.SetActive(false);
    }
    public void OnChangeInputField(string value)
    {
        if(value.Length == inputField.characterLimit)
        {
            sendBut.interactable = true;
        }
        else { sendBut.interactable = false; }
    }
    public void OnSendClick()
    {
        // The button's enabled state alone does not allow a send, because this recheck runs on the
        // trimmed text.
        if(inputField.text.Trim().Length!= inputField.characterLimit)
        {
            FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState("请输入11位有效数字");
            return;
        }
        StartCoroutine(SendShard());
    }
    IEnumerator SendShard()
    {
        FindUIObject.loadingWait.ShowLoadingPanel(true);
        yield return AsyncThingUpload.Instance.CaseShare(WeddingManager.Instance.EditCaseItem.id+"",inputField.text.Trim());
        AsyncThingUpload.Instance.IsDone();
        FindUIObject.loadingWait.HideLoadingPanel();
         // The returned error info is shown as the tip after every send, and the panel then closes
         // whatever the result.
         FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState(AsyncThingUpload.Instance.GetErrorInfo());
        HidePanle();
    }
}
