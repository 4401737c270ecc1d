/*
 * Handles one page-number toggle in a pager run by PagingManage. InitData must come first: it
 * caches the Toggle, Background image and Label text, shows the number, selects the page matching
 * the manager's currSelectIndex and subscribes to onValueChanged. When the toggle turns on for a
 * new page, the item updates the manager's index, asks it to refresh the shown numbers, then loads
 * data for that page by pagingType. Colors all come from the manager: heightColor text on redColor
 * when selected or hovered, normalColor text on heightColor otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PagingItem : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler,IPointerClickHandler {
    private Toggle pagingToggle;
    private Text showText;
    private Image backImge;
    /// <summary>
    /// While false, toggle changes only recolor and never load data.
    /// </summary>
    private bool isListen = false;
    private PagingManage currPagingManage;
	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void InitData(int pagingIndex,ToggleGroup toggleGroup,PagingManage pagingManage)
    {
        // Cleared first because setting isOn below may fire a listener left from an earlier
        // InitData on a reused item.
        isListen = false;
        currPagingManage = pagingManage;
        pagingToggle = transform.GetComponent<Toggle>();
        pagingToggle.group = toggleGroup;
        backImge = transform.Find("Background").GetComponent<Image>();
        showText = transform.Find("Label").GetComponent<Text>();
        showText.text = pagingIndex.ToString();
        // Reset so only the page equal to currSelectIndex ends up on; within the ToggleGroup,
        // turning one on turns the others off.
        pagingToggle.isOn = false;
        if (currPagingManage != null)
        {
            if (pagingIndex == currPagingManage.currSelectIndex)
            {
                pagingToggle.isOn = true;
                showText.color = currPagingManage.heightColor;
                backImge.color = currPagingManage.redColor;
                currPagingManage.currSelectIndex = pagingIndex;
            }
        }
        else
        {
            HBLog.Error("PagingManage object is null.");
        }
        // Clearing before adding keeps repeated InitData calls from stacking handlers, and also
        // drops any listeners set in the inspector.
        pagingToggle.onValueChanged.RemoveAllListeners();
        pagingToggle.onValueChanged.AddListener(OnChangePagingIndexToggle);
        isListen = true;
    }

    /// <summary>
    /// 设置文本值
    /// </summary>
    /// <param name="pagingIndex"></param>
    public void SetPagingIndex(int pagingIndex)
    {
        showText.text = pagingIndex.ToString();
    }
    /// <summary>
    /// 获取文本值
    /// </summary>
    public int GetPagingInex()
    {
        // int.Parse throws FormatException on non-numeric text; the label is only written with
        // integers by InitData and SetPagingIndex.
        int pagingIndex = int.Parse(showText.text);
        return pagingIndex;
    }

    /// <summary>
    /// 设置Toggle状态
    /// </summary>
    /// <param name="value"></param>
    public void SetToggleState(bool value)
    {
        // Changing isOn fires onValueChanged, so after InitData this can trigger a page load.
        pagingToggle.isOn = value;
    }

    public bool GetToggleState()
    {
        return pagingToggle.isOn;
    }

    private void OnDestroy()
    {
        // Removes the handler InitData added.
        pagingToggle.onValueChanged.RemoveListener(OnChangePagingIndexToggle);
    }

    /// <summary>
    /// 改变文本值
    /// </summary>
    /// <param name="value"></param>
    public void OnChangePagingIndexToggle(bool value)
    {
        // Recoloring runs even while isListen is false, so selection changes during InitData still
        // show.
        if (value)
        {
            showText.color = currPagingManage.heightColor;
            backImge.color = currPagingManage.redColor;
        }
        else
        {
            showText.color = currPagingManage.normalColor;
            backImge.color = currPagingManage.heightColor;
        }
        if (isListen && currPagingManage != null)
        {
            // Only turning on a page that differs from the current index loads data, so
            // re-selecting the same page or turning one off does nothing more.
            if (value && currPagingManage.currSelectIndex != int.Parse(showText.text))
            {
                currPagingManage.currSelectIndex = int.Parse(showText.text);
                // The GameObject name must parse as an int; it is passed with the new index so the
                // manager can renumber the visible pages.
                currPagingManage.UpdateShowPaging(int.Parse(gameObject.name), currPagingManage.currSelectIndex);
                if (currPagingManage.pagingType == PagingType.Thing)
                {
                    // Outside collection mode, a set first-level id loads the second-level
                    // category if one is set, else the first-level one. Both ids at -1 means a
                    // search: category 0 with the search field text. A -1 first-level id with a
                    // set second-level id loads nothing.
                    if (LeftPanelFuctionManage.classifyType != ClassifyType.COLLECTSOURCE)
                    {
                        if (LeftPanelFuctionManage.oneMenuId != -1)
                        {

                            if (LeftPanelFuctionManage.secondMenuId != -1)
                            {
                                LeftPanelFuctionManage.showImageManage.LoadThingDataAndShowImageItem(LeftPanelFuctionManage.secondMenuId, currPagingManage.currSelectIndex);
                            }
                            else
                            {
                                LeftPanelFuctionManage.showImageManage.LoadThingDataAndShowImageItem(LeftPanelFuctionManage.oneMenuId, currPagingManage.currSelectIndex);
                            }
                        }
                        else if (LeftPanelFuctionManage.oneMenuId == -1 && LeftPanelFuctionManage.secondMenuId == -1)
                        {
                            LeftPanelFuctionManage.showImageManage.LoadThingDataAndShowImageItem(0, currPagingManage.currSelectIndex, LeftPanelFuctionManage.searchInputField.text);
                        }
                    }
                    else
                    {
                        LeftPanelFuctionManage.collectShowImageManage.LoadThingDataAndShowImageItem(0, currPagingManage.currSelectIndex);
                    }

                }
                else if (currPagingManage.pagingType == PagingType.Case)
                {
                    // Coroutines are started on this item, so they stop if its GameObject is
                    // deactivated or destroyed.
                    StartCoroutine(CaseFuctionManage.caseItemManage.LoadCaseListData(CaseFuctionManage.caseClassfiyId, currPagingManage.currSelectIndex));
                }
                else if(currPagingManage.pagingType == PagingType.Hall)
                {
                    StartCoroutine(FindUIObject.showHallManage.OnLoadHallList(currPagingManage.currSelectIndex));
                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        showText.color = currPagingManage.heightColor;
        backImge.color = currPagingManage.redColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // A selected page keeps its highlight when the pointer leaves.
        if(!pagingToggle.isOn)
        {
            showText.color = currPagingManage.normalColor;
            backImge.color = currPagingManage.heightColor;
        }
    }

    /// <summary>
    /// Gives instant feedback; the selection change itself arrives through the Toggle's
    /// onValueChanged.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        showText.color = currPagingManage.heightColor;
        backImge.color = currPagingManage.redColor;
    }
}
