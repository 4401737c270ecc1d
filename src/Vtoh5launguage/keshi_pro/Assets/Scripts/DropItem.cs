/*
 * Controls one entry of a dropdown list: its caption, a hover colour and an enabled or disabled
 * look. SetShowName must run first, because it caches the Button and Text that the other members
 * use, along with the caption's original colour. GetShowText measures how far the caption would
 * overflow its rect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DropItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {

	Button button;
	Text showText;
	Color preTextColor = Color.white;
	/// <summary>
	/// Caption colour while the pointer is over an interactable entry.
	/// </summary>
	public Color heightColor = new Color(254f / 255.0f, 62f / 255.0f, 98f / 255.0f, 1.0f);

	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// 设置List下的下拉框的原始属性
	/// </summary>
	/// <param name="showName">Show name.</param>
	/// <param name="rectTransform">Rect transform.</param>
	public void SetShowName(string showName, RectTransform rectTransform) {
		button = transform.GetComponent<Button>();
		showText = transform.Find("Text").GetComponent<Text>();
		preTextColor = showText.color;
		showText.text = showName;
	}

	/// <summary>
	/// 拿到显示文字的长度 返回一个相对长度 为了是完全显示出字母d这个长度
	/// </summary>
	/// <returns>The show text.</returns>
	public float GetShowText() {
		Font font = showText.font;
		// Glyphs must be requested into the font texture first, or GetCharacterInfo may return no
		// advance. For example, advances totalling 120 in a 100-wide rect with fontExtraWidth 5
		// return 25; a positive result means the text overflows.
		font.RequestCharactersInTexture(showText.text, showText.fontSize, showText.fontStyle);
        CharacterInfo characterInfo = new CharacterInfo();
		float width = 0;
		char[] arr = showText.text.ToCharArray();
		foreach(char c in arr) {
			font.GetCharacterInfo(c, out characterInfo, showText.fontSize);
			width += characterInfo.advance;
		}
		return width - showText.rectTransform.sizeDelta.x + DropItemList.fontExtraWidth;
	}

	/// <summary>
	/// 禁止按钮事件
	/// </summary>
	public void DisableButtonEvent() {
		// Does nothing before SetShowName has cached the button and text.
		if (button != null && showText != null) {
			button.interactable = false;
			showText.color = new Color(0.8f,0.8f, 0.8f, 1);
		}
	}

	/// <summary>
	/// 打开按钮事件
	/// </summary>
	public void OpenButtonEvent() {
		if (button != null && showText != null) {
			button.interactable = true;
			showText.color = preTextColor;
		}
	}

    /// <summary>
    /// 鼠标进入
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerEnter(PointerEventData eventData) {
		// Hover recolouring applies only to interactable entries, so a disabled entry keeps its
		// grey caption.
		if (button.interactable) {
			showText.color = heightColor;
		}
	}

	/// <summary>
	/// 鼠标移除
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerExit(PointerEventData eventData) {
		if (button.interactable) {
			showText.color = preTextColor;
		}
	}

	/// <summary>
	/// 鼠标单击
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerClick(PointerEventData eventData) {
		// Any click on an entry, even a disabled one, closes the main-menu list.
		MainMenuItem.isShowList = false;
	}
}
