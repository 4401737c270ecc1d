/*
 * Shows a prompt panel with a title, message and up to two buttons. ShowButnAndAddEvent makes the
 * panel visible, sizes its background and wires each button to a callback. SetShowLable fills in
 * the four texts on its own, so callers set text and buttons in separate calls. HidePanel clears
 * both buttons' listeners and deactivates the panel, and it also acts as the default close action
 * for the right button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MessageTipShow : MonoBehaviour
{
    public RectTransform backRect;
    public Text topShowText, contentText;
    public Button leftButton, rightButton;
    public Text leftButText, rightButText;
    /// <summary>
    /// Horizontal distance of each button from centre when both are shown; with 65 the left button
    /// sits at x = -65 and the right at x = 65.
    /// </summary>
    public float middleSpace = 65;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region button

    /// <summary>
    /// 配置按钮状态和按钮点击事件
    /// </summary>
    /// <param name="leftAct">左事件</param>
    /// <param name="isAllButShow">两按钮都显示，为false时，将禁止rightAct（只有leftAct）</param>
    /// <param name="rightAct">右事件</param>
    public void ShowButnAndAddEvent(UnityAction leftAct, bool isAllButShow, UnityAction rightAct = null, float width = 460f, float height = 200f)
    {
        gameObject.SetActive(true);
        RectTransform leftRect = leftButton.GetComponent<RectTransform>();
        RectTransform rightRect = rightButton.GetComponent<RectTransform>();
        // Listeners are cleared first so that showing the panel again does not stack handlers from
        // an earlier call.
        leftButton.onClick.RemoveAllListeners();
        rightButton.onClick.RemoveAllListeners();
        backRect.sizeDelta = new Vector2(width, height);
        // Both buttons appear only when isAllButShow is true and leftAct is non-null; a null
        // leftAct hides every button, whatever rightAct is.
        if (isAllButShow && leftAct != null)
        {
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
            leftButton.onClick.AddListener(leftAct);
            // With no rightAct, the right button simply closes the panel.
            if (rightAct == null)
            {
                rightButton.onClick.AddListener(HidePanel);
            }
            else
            {
                rightButton.onClick.AddListener(rightAct);
            }
            leftRect.anchoredPosition = new Vector2(-middleSpace, 0f);
            rightRect.anchoredPosition = new Vector2(middleSpace, 0f);
        }
        else if (leftAct != null)
        {
            leftButton.gameObject.SetActive(true);
            leftButton.onClick.AddListener(leftAct);
            // The right button is deactivated just below, but it still gets HidePanel as its
            // listener.
            rightButton.onClick.AddListener(HidePanel);
            leftRect.anchoredPosition = new Vector2(0f, 0f);
            rightButton.gameObject.SetActive(false);
        }
        else
        {
            // The panel itself stays active here, so it closes only through a HidePanel call.
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Any argument left out goes back to its default, which overwrites text from an earlier call.
    /// </summary>
    public void SetShowLable(string contentLable = "", string leftTex = "确定", string rightText = "取消", string topLable = "提示")
    {
        topShowText.text = topLable;
        contentText.text = contentLable;
        leftButText.text = leftTex;
        rightButText.text = rightText;
    }

    public void HidePanel()
    {
        leftButton.onClick.RemoveAllListeners();
        rightButton.onClick.RemoveAllListeners();
        gameObject.SetActive(false);
    }
    #endregion
}
