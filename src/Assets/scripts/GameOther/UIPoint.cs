/*
 * Shows a point as an Image with a numeric Text label and keeps the list of UILine objects
 * attached to it. Awake caches both components, so SetColor, SetID and the line methods depend on
 * it having run. The fill becomes heightColor while exactly one line is attached and returns to
 * the Image's original color once two or more are.
 */
using FenvoVan;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPoint : MonoBehaviour
{
    public Color heightColor = new Color(0.7607843f, 0.87058824f, 1f);
    /// <summary>
    /// InitData overwrites this with the Image's own color, so the white initializer only holds
    /// before Awake.
    /// </summary>
    [HideInInspector]public Color normalColor = Color.white;
    public Color selectColor = new Color(0.39215687f, 0.60784316f, 0.972549f);
    List<UILine> lines = new List<UILine>();
    CRPoint m_crpoint;
    public CRPoint crpoint
    {
        get { return m_crpoint; }
        set { m_crpoint = value; }
    }

    private void Awake()
    {
        InitData();
    }
    Image showImage;
    Text showId;
    void InitData() {

        showId = transform.Find("Text").GetComponent<Text>();
        showImage = transform.GetComponent<Image>();
        normalColor = showImage.color;
    }
    public void SetColor(Color color)
    {
        showImage.color = color;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public int LineCount{
        get { return lines.Count; }
    }
    public List<UILine> GetLineList() {
        return lines;
    }
    /// <summary>
    /// Writes index into the label via CalculatTextWidth, fits the label's width to it and renames
    /// the GameObject to the same number; GetID parses that label text back.
    /// </summary>
    public void SetID(int index, bool isShow = true)
    {
        showId.gameObject.SetActive(isShow);
        RectTransform trans = showId.GetComponent<RectTransform>();
        float width = CalculatTextWidth(index.ToString());
        trans.sizeDelta = new Vector2(width, trans.sizeDelta.y);
        gameObject.name = index.ToString();
    }
    public int GetID() {
        return int.Parse(showId.text);
    }
    /// <summary>
    /// Sets the label text as a side effect, then sums each glyph's advance at the label's size and
    /// style, so "12" gives advance('1') plus advance('2'). RequestCharactersInTexture comes first
    /// so GetCharacterInfo finds the glyphs.
    /// </summary>
    float CalculatTextWidth(string textLable) {
        showId.text = textLable;
        Font myFont = showId.font;
        myFont.RequestCharactersInTexture(showId.text, showId.fontSize, showId.fontStyle);

        float stringWidth = 0f;
        char[] arr = showId.text.ToCharArray();
        CharacterInfo characterInfo = new CharacterInfo();
        foreach (char c in arr)
        {
            myFont.GetCharacterInfo(c, out characterInfo, showId.fontSize);
            stringWidth += characterInfo.advance;
        }
        return stringWidth;
    }
    /// <summary>
    /// Null is logged and ignored, and duplicates are not added. RemoveLine applies the same color
    /// rule, leaving the color unchanged when no lines remain.
    /// </summary>
    public void AddLine(UILine lineItem)
    {
        if (lineItem == null)
        {
            Debug.LogError("Add lineItem is not exist.");
            return;
        }
        if (!lines.Contains(lineItem)) { lines.Add(lineItem); }

        if (lines.Count == 1) { showImage.color = heightColor; }
        else if (lines.Count > 1) { showImage.color = normalColor; }
    }
    public void RemoveLine(UILine lineItem) {
        if (lineItem == null)
        {
            Debug.LogError("Add lineItem is not exist.");
            return;
        }
        if (lines.Contains(lineItem)) { lines.Remove(lineItem); }

        if (lines.Count == 1) { showImage.color = heightColor; }
        else if (lines.Count > 1) { showImage.color = normalColor; }
    }
}
