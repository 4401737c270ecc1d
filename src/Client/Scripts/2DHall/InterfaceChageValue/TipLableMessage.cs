/*
 * Shows a tooltip at a given position and stretches its background to the rendered width of the
 * label text. ShowPlane measures the string by summing each glyph's advance in the label's font,
 * size and style, then sets the background width; HidePlane deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipLableMessage : MonoBehaviour
{
    private RectTransform backRect;
    private Text showText;

    /// <summary>
    /// Padding in UI units added to the measured text width.
    /// </summary>
    private float space = 28;

    #region 重写脚本
    // Use this for initialization
    void Awake()
    {
        InitData();
    }
    #endregion
    #region 初始化
    void InitData()
    {
        backRect = transform.GetComponent<RectTransform>();
        showText = transform.Find("Text").GetComponent<Text>();
        showText.text = string.Empty;
    }
    #endregion 
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void ShowPlane(Vector3 pos, string lable)
    {
        this.gameObject.SetActive(true);

        backRect.position = pos;

        showText.text = lable;

        if (!showText.text.Equals(lable))
        {
            return;
        }

        Font bitmapFont = showText.font;
        // Glyphs must be in the font texture before GetCharacterInfo returns their metrics, so
        // they are requested first for this exact size and style.
        bitmapFont.RequestCharactersInTexture(showText.text, showText.fontSize, showText.fontStyle);

        char[] characters = showText.text.ToCharArray();
        float extents = 0;
        CharacterInfo characterInfo = new CharacterInfo();
        for (int i = 0; i < characters.Length; i++)
        {
            bitmapFont.GetCharacterInfo(characters[i], out characterInfo, showText.fontSize);

            //获得字符宽度
            extents += characterInfo.advance;
        }

        // Width = summed advances minus the label's own sizeDelta.x plus space. For example, 120
        // of advance with a label sizeDelta.x of -20 gives 120 + 20 + 28 = 168. Height is kept.
        backRect.sizeDelta = new Vector2(extents - showText.rectTransform.sizeDelta.x + space, backRect.sizeDelta.y);
    }

    public void HidePlane()
    {
        this.gameObject.SetActive(false);
    }
}
