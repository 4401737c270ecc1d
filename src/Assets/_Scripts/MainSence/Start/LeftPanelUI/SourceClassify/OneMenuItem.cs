/*
 * Turns one first-level category button in the left panel into a hover-and-click menu entry,
 * sharing its state through the static fields of LeftPanelFuctionManage. Entering the button
 * highlights it and, unless the collect classify type is active, starts a timer that Update checks
 * each frame. When the timer runs out, Update shows or hides the second-level menu depending on
 * where the mouse is. Clicking loads this category's items, moves the highlight from the
 * previously selected item to this one and stops any pending timer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// 
/// @ Descripttion:第一级菜单按钮信息
/// </summary>
public class OneMenuItem : MonoBehaviour,IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler
{

    //一级菜单的配置信息
    [HideInInspector] public ThingCategoryItem thingCategoryItem;

    //一级菜单默认颜色
    Color normalColor;

    //按钮组件
    private Selectable selectable;


    //菜单出现的时间
    public float duration = 0.3f;

    /// <summary>
    /// Set by OnPointerEnter and cleared by Update once the delay ends, or by a click.
    /// </summary>
    private bool isTiming;
    //记录当前计时
    private float startTime;


    //方案显示文本
    private Text showText;

    /// <summary>
    /// Caches the unhighlighted normal color so HideHightLight can restore it after ShowHightLight
    /// overwrites it; needs a child named "Text".
    /// </summary>
    private void Awake()
    {
        selectable = transform.GetComponent<Selectable>();
        normalColor = selectable.colors.normalColor;
        showText = transform.Find("Text").GetComponent<Text>();
    }
    private void Start()
    {

    }
    private void Update()
    {
        if (isTiming)
        {
            // With the default duration of 0.3 seconds at 60 frames per second, the check below
            // runs after about 18 frames.
            if (startTime < duration)
            {
                startTime += Time.deltaTime;
            }
            else
            {
                isTiming = false;

                // Within the first menu panel, the second menu opens only for categories that have
                // children. Elsewhere it closes, unless the mouse has moved into the second menu.
                if (RectTransformUtility.RectangleContainsScreenPoint(LeftPanelFuctionManage.firstMenuManage.GetComponent<RectTransform>(), Input.mousePosition))
                {
                    if (thingCategoryItem.Childs.Count > 0)
                    {
                        LeftPanelFuctionManage.secondMenu.SetActive(true);

                        LeftPanelFuctionManage.secondMenu.GetComponent<SecondMenuMange>().ShowSecondMenuData(thingCategoryItem, this);
                    }
                    else
                    {
                        LeftPanelFuctionManage.secondMenu.SetActive(false);
                    }
                }
                else if (!RectTransformUtility.RectangleContainsScreenPoint(LeftPanelFuctionManage.secondMenu.GetComponent<RectTransform>(), Input.mousePosition))
                {
                    LeftPanelFuctionManage.secondMenu.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 点击后需要给旁边传递数据,若是收藏方案菜单不需要二级菜单
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (LeftPanelFuctionManage.classifyType != ClassifyType.COLLECTSOURCE)
        {
            LeftPanelFuctionManage.secondMenu.SetActive(false);
            // Loads the default page of this category, passing an empty string as the third
            // argument.
            LeftPanelFuctionManage.showImageManage.LoadThingDataAndShowImageItem(thingCategoryItem.Id, LeftPanelFuctionManage.defaultPagNum, string.Empty);
        }
        else
        {
            LeftPanelFuctionManage.collectSecondMenu.SetActive(false);
            LeftPanelFuctionManage.collectShowImageManage.LoadThingDataAndShowImageItem(thingCategoryItem.Id, LeftPanelFuctionManage.defaultPagNum, string.Empty);
        }

        if (LeftPanelFuctionManage.preSelectItem != null)
        {
            LeftPanelFuctionManage.preSelectItem.HideHightLight();
        }

        // Stopping the timer keeps Update from reopening the second menu that the click just
        // closed.
        isTiming = false;

        LeftPanelFuctionManage.currSelectItem = this;

        LeftPanelFuctionManage.preSelectItem = this;

        LeftPanelFuctionManage.oneMenuId = thingCategoryItem.Id;
        // -1 marks that no second-level entry is selected.
        LeftPanelFuctionManage.secondMenuId = -1;


        ShowHightLight();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (LeftPanelFuctionManage.classifyType != ClassifyType.COLLECTSOURCE)
        {
            startTime = 0;
            isTiming = true;
        }



        // The highlight is shown on hover for both classify types, even when no timer starts.
        ShowHightLight();
    }

    public void SetText(string text)
    {
        if (showText != null)
        {
            showText.text = text;
        }
    }

    public void ShowHightLight()
    {
        // A new ColorBlock starts with every field zeroed, so the multiplier must be set to 1 or
        // all colors would be multiplied to black.
        ColorBlock newColor = new ColorBlock();
        // The normal color takes the highlighted color, so the button keeps looking highlighted
        // after the pointer leaves.
        newColor.normalColor = selectable.colors.highlightedColor;
        newColor.highlightedColor = selectable.colors.highlightedColor;
        newColor.pressedColor = selectable.colors.pressedColor;
        newColor.disabledColor = selectable.colors.disabledColor;
        newColor.colorMultiplier = 1;
        newColor.fadeDuration = 0.1f;
        selectable.colors = newColor;
    }

    public void HideHightLight()
    {
        ColorBlock newColor = new ColorBlock();
        newColor.normalColor = normalColor;
        newColor.highlightedColor = selectable.colors.highlightedColor;
        newColor.pressedColor = selectable.colors.pressedColor;
        newColor.disabledColor = selectable.colors.disabledColor;
        newColor.colorMultiplier = 1;
        newColor.fadeDuration = 0.1f;
        selectable.colors = newColor;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // The selected item keeps its highlight when the pointer leaves; others return to the
        // normal color.
        if (LeftPanelFuctionManage.preSelectItem != this)
        {
            HideHightLight();
        }
    }

}
