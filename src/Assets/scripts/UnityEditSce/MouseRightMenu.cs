/*
 * Shows a small context menu at the mouse pointer with one required action button and one optional
 * one, and sizes the panel to fit them. Awake caches the buttons, their labels and the layout
 * padding and spacing. ShowMenuPanel then rewires the click listeners, sets the panel height from
 * the visible buttons and widens the panel using SetShowText's label measurement.
 * OpenAndDisableButton acts only on the second button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class MouseRightMenu : MonoBehaviour
{
    private Button editorThingBut;
    private Text showText;
    private RectTransform rectPanel;
    /// <summary>
    /// 复制，粘贴
    /// </summary>
    private Button editorThingBut_One;
    private Text showText_One;
    /// <summary>
    /// Label color for the disabled second button; no code here assigns it.
    /// </summary>
    public Color disableTextColor;
    /// <summary>
    /// Captured in Awake from the second label's initial color and restored by
    /// OpenAndDisableButton(true).
    /// </summary>
    private Color normalTextColor;
    //按钮上下左右留的边距
    private float topHeight;
    private float bottomHeight;
    private float leftWidth;
    private float rightWidth;
    private float spaceHeight;//上下物体控件间的间距
    //面板默认宽度，可能会根据按钮长度适当调整
    private float addWidth=40;
    // Use this for initialization
    private void Awake()
    {
        // Expects children named EditorThing and EditorThing1, each with a Text child, and a
        // VerticalLayoutGroup on this object; padding and spacing are read once here and reused by
        // every ShowMenuPanel call.
        rectPanel = transform.GetComponent<RectTransform>();
        editorThingBut = transform.Find("EditorThing").GetComponent<Button>();
        showText = transform.Find("EditorThing/Text").GetComponent<Text>();
        editorThingBut_One = transform.Find("EditorThing1").GetComponent<Button>();
        showText_One = transform.Find("EditorThing1/Text").GetComponent<Text>();


        normalTextColor = showText_One.color;
        VerticalLayoutGroup verticalLayout = transform.GetComponent<VerticalLayoutGroup>();
        topHeight = verticalLayout.padding.top;
        bottomHeight = verticalLayout.padding.bottom;
        leftWidth = verticalLayout.padding.left;
        rightWidth = verticalLayout.padding.right;
        spaceHeight = verticalLayout.spacing;
    }
    private void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    public RectTransform GetRectTrans()
    {
        return transform.GetComponent<RectTransform>();
    }
    public void ShowMenuPanel(UnityAction editorEvent,string showLable = "编辑", UnityAction EditorEventOne = null,string showLable_One = "粘贴")
    {
        gameObject.SetActive(true);
        rectPanel.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);

        // Clearing first stops listeners from earlier calls from stacking up; with a null action
        // the button is left with no listener and only an error is logged.
        editorThingBut.onClick.RemoveAllListeners();
        if (editorEvent != null)
        {
            editorThingBut.onClick.AddListener(editorEvent);
        }
        else
        {
            HBLog.Error("MouseRightMenu event is null");
        }
        if (EditorEventOne == null)
        {
            //显示菜单项如果只有一条，则上下面板空出一些间隙
            RectTransform editorThingRect = editorThingBut.GetComponent<RectTransform>();
            // With one item, e.g. button height 30, padding 5 and 5 and spacing 4, the panel is
            // 30+5+5+4-1 = 43 tall, keeping a gap where the second item would be.
            float newPanelSizeY = editorThingRect.rect.height + topHeight + bottomHeight + spaceHeight - 1;
            rectPanel.sizeDelta = new Vector2(rectPanel.sizeDelta.x, newPanelSizeY);

            editorThingBut_One.gameObject.SetActive(false);
        }
        else
        {
            editorThingBut_One.gameObject.SetActive(true);
            editorThingBut_One.onClick.RemoveAllListeners();
            editorThingBut_One.onClick.AddListener(EditorEventOne);
            RectTransform editorThingRect = editorThingBut.GetComponent<RectTransform>();
            RectTransform editorThingRect_One= editorThingBut_One.GetComponent<RectTransform>();
            // The same example values give 30+30+5+5+4 = 74.
            float newPanelSizeY = editorThingRect.rect.height+ editorThingRect_One.rect.height + topHeight + bottomHeight + spaceHeight;
            rectPanel.sizeDelta = new Vector2(rectPanel.sizeDelta.x, newPanelSizeY);
        }
        showText.text = showLable;
        showText_One.text = showLable_One;
        float addPanelWidth = SetShowText(showText);
        // Width only ever grows here, and sizeDelta.x carries over between calls, so a long label
        // keeps the panel wide for later, shorter ones.
        if (addPanelWidth > rectPanel.rect.width)
        {
            rectPanel.sizeDelta = new Vector2(addPanelWidth,rectPanel.sizeDelta.y);
        }

        if (editorThingBut_One.gameObject.activeSelf)
        {
              addPanelWidth = SetShowText(showText_One);
            if (addPanelWidth > rectPanel.rect.width)
            {
                rectPanel.sizeDelta = new Vector2(addPanelWidth, rectPanel.sizeDelta.y);
            }
        }
         
    }
    /// <summary>
    /// 如果无法复制，则禁用按钮，防止用户点击出现未知错误
    /// </summary>
    /// <param name="value"></param>
    public void OpenAndDisableButton(bool value)
    {
        // True makes the second button clickable with its normal label color; false blocks clicks
        // and applies disableTextColor.
        if (value)
        {
            editorThingBut_One.interactable = value;
            showText_One.color = normalTextColor;
        }
        else
        {
            editorThingBut_One.interactable = value;
            showText_One.color = disableTextColor;
        }
    }
    //自动附加面板长度
    private float SetShowText(Text lableText)
    {
       
        Font myFont = (Font)lableText.font;
        // Glyphs must be in the font texture at this size before GetCharacterInfo can return their
        // advance.
        myFont.RequestCharactersInTexture(lableText.text, lableText.fontSize, lableText.fontStyle);
        CharacterInfo characterInfo=new CharacterInfo();

        float newTextHeight = 0;
        char[] arr = lableText.text.ToCharArray();
        foreach (char c in arr)
        {
            myFont.GetCharacterInfo(c, out characterInfo, lableText.fontSize);
            newTextHeight += characterInfo.advance;
        }
        // Gives a candidate panel width: e.g. two glyphs of advance 24, padding 10 and 10,
        // addWidth 40 and a label sizeDelta.x of 0 give 48+10+10+40-0 = 108.
        newTextHeight  += leftWidth + rightWidth+addWidth - lableText.rectTransform.sizeDelta.x;
        return newTextHeight;
    }
    public void HideMenuPanel()
    {
        gameObject.SetActive(false);
    }
}
