/*
 * Shows a hover tooltip for a UI element. Pointer enter and exit set a flag, and each frame Update
 * puts the tip box beside the mouse while that flag is set and the mouse is inside backRect. Start
 * and SetTipBackWidth find the Text at backGround/Text under tipBack, set its text and leave the
 * box hidden until the pointer hovers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class UITipLable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RectTransform backRect;
    public RectTransform tipBack;
    public string tipText;
    private Text showText;
    private float fixSpace = 10f;
    private bool isShow;
    public TipShowPositon tipShowPositon;

    #region Unity回调
    void Start()
    {
        if (tipBack)
        {
            Transform textTrans = tipBack.transform.Find("backGround/Text");
            if (textTrans)
            {
                showText = textTrans.GetComponent<Text>();
            }
            if (!string.IsNullOrEmpty(tipText) && showText != null) showText.text = tipText;
            tipBack.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // The box is shown only when all four hold: the hover flag is set, a tip box is assigned,
        // the mouse is inside backRect in screen space, and this object is active.
        if (isShow && tipBack && RectTransformUtility.RectangleContainsScreenPoint(backRect, Input.mousePosition) && gameObject.activeSelf)
        {
            tipBack.gameObject.SetActive(true);
            switch (tipShowPositon)
            {
                case TipShowPositon.Left:
                    // Puts the box left of the cursor, so a mouse x of 400 with a box width of 120
                    // gives x = 275. The switch has no other cases, so any other value leaves the
                    // position as it was.
                    tipBack.position = new Vector3(Input.mousePosition.x - tipBack.rect.width - 5, Input.mousePosition.y, 0);
                    break;
                case TipShowPositon.RightBottom:
                    tipBack.position = new Vector3(Input.mousePosition.x + 5, Input.mousePosition.y - tipBack.rect.height, 0);
                    break;
            }
        }
    }
    #endregion
    /// <summary>
    /// 设置提示框的宽度
    /// </summary>
    /// <param name="lable"></param>
    public void SetTipBackWidth(string lable)
    {
        Transform textTrans = tipBack.transform.Find("backGround/Text");
        if (textTrans)
        {
            showText = textTrans.GetComponent<Text>();
        }
        if (tipBack != null && backRect != null && showText != null)
        {
            showText.text = lable;
            // Estimates the width as character count times font size, plus the text's left inset
            // and fixSpace. For example, 4 characters at size 14 with an inset of 6 give 56 + 6 +
            // 10 = 72.
            float width = showText.text.Length * showText.fontSize + showText.GetComponent<RectTransform>().offsetMin.x + fixSpace;
            tipBack.sizeDelta = new Vector2(width, tipBack.sizeDelta.y);
            tipBack.gameObject.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isShow = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isShow = false;
        tipBack.gameObject.SetActive(false);
    }
}
