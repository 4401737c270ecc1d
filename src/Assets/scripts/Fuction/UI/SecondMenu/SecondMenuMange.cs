/*
 * Builds and places the second-level menu panel. ShowSecondMenuData clears the old entries and
 * creates one prefab entry per child category, wiring each SecondMenuItem to its category and
 * first-level item. It then sizes the grid and, outside collection mode, moves the panel beside
 * the first-level item. Awake caches the GridLayoutGroup padding, spacing and cell height for that
 * sizing, so it must run before any call. The pointer leaving the panel clears the entries and
 * deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class SecondMenuMange : MonoBehaviour,IPointerExitHandler {
    private Transform gridGroupTran;
    private float topHeight;
    private float spaceHeight;
    private float cellHeight;
    private float bottomHeight;
    private RectTransform viewportRect;

    /// <summary>
    /// Holds the label of each created entry; its count alone sets the grid height, so entries
    /// without a Text add no height.
    /// </summary>
    private List<Text> gridItemList = new List<Text>();
    // Use this for initialization
    void Awake () {
        // "Viewport" and "Viewport/GridGroup" must exist under this object; otherwise Find returns
        // null and Awake throws.
        viewportRect = transform.Find("Viewport").GetComponent<RectTransform>();
        gridGroupTran = transform.Find("Viewport/GridGroup");
        GridLayoutGroup gridGroup = gridGroupTran.GetComponent<GridLayoutGroup>();
        topHeight = gridGroup.padding.top;
        spaceHeight = gridGroup.spacing.y;
        cellHeight = gridGroup.cellSize.y;
        bottomHeight = gridGroup.padding.bottom;
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 加载二级菜单
    /// </summary>
    /// <param name="oneMenuItem">二级菜单数据</param>
    /// <param name="menuItem">一级菜单item</param>
    public void ShowSecondMenuData(ThingCategoryItem oneMenuItem,OneMenuItem menuItem)
    {
        ClearPreData();
        // Scrolls the grid back to the top for the new list.
        gridGroupTran.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        for (int i = 0; i < oneMenuItem.Childs.Count; i++)
        {
            GameObject gridItemObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/ScendMenuItem"));
            if (gridItemObj)
            {
                // SetParent keeps world scale by default, so local scale is reset to one to match
                // the grid.
                gridItemObj.transform.SetParent(gridGroupTran);
                gridItemObj.transform.localScale = Vector3.one;
                SecondMenuItem secondMenuItem = gridItemObj.GetComponent<SecondMenuItem>();
                secondMenuItem.thingCategoryItem = oneMenuItem.Childs[i];
                secondMenuItem.oneMenuItem = menuItem;
                Text text = gridItemObj.GetComponentInChildren<Text>();
                if (text)
                {
                    text.text = oneMenuItem.Childs[i].Name;
                    gridItemList.Add(text);
                }
            }
        }
        // Runs after the loop because the height depends on how many labels were added.
        ChangeGridGroupHeight(menuItem.transform.position);
    }

    /// <summary>
    /// 清空之前数据
    /// </summary>
    private void ClearPreData()
    {
        // Children are copied out first because DestroyImmediate shrinks childCount at once, which
        // would make an index loop skip children.
        ArrayList removeGameObjects = new ArrayList();
        for (int i = 0; i < gridGroupTran.childCount; i++)
        {
            removeGameObjects.Add(gridGroupTran.GetChild(i).gameObject);
        }

        foreach (GameObject go in removeGameObjects)
        {
            GameObject.DestroyImmediate(go);
        }
        gridItemList.Clear();
    }

    /// <summary>
    /// 改变gridGroup组件的高度
    /// </summary>
    /// <param name="currPos"></param>
    private void ChangeGridGroupHeight(Vector3 currPos)
    {
        // Does nothing with no entries or while the panel is inactive.
        if (gridItemList.Count > 0 && gameObject.activeSelf)
        {
            // Example: 4 entries, cell 40, spacing 10, padding 5 top and 5 bottom, viewport
            // sizeDelta.y -20 gives 4*50+5+5+20 = 230.
            float gridGroupHeight = gridItemList.Count * (cellHeight + spaceHeight) + topHeight + bottomHeight + Mathf.Abs(viewportRect.sizeDelta.y);
            RectTransform rectTran = gridGroupTran.GetComponent<RectTransform>();
            rectTran.sizeDelta = new Vector2(rectTran.sizeDelta.x, gridGroupHeight);
            // In collection mode only the grid is resized; the panel keeps its size and position.
            if(LeftPanelFuctionManage.classifyType != ClassifyType.COLLECTSOURCE)
            {
                Vector3 secondMenuPos = LeftPanelFuctionManage.secondMenu.transform.position;
                Vector3 firstMenuPos = LeftPanelFuctionManage.firstMenuManage.transform.position;
                RectTransform firstMenuRect = LeftPanelFuctionManage.firstMenuManage.GetComponent<RectTransform>();
                RectTransform secondMenuRect = LeftPanelFuctionManage.secondMenu.transform.GetComponent<RectTransform>();
                if (gridGroupHeight > firstMenuRect.rect.height + Mathf.Abs(viewportRect.sizeDelta.y))
                {
                    secondMenuRect.sizeDelta = new Vector2(secondMenuRect.sizeDelta.x, gridGroupHeight);
                }
                else
                {
                    secondMenuRect.sizeDelta = new Vector2(secondMenuRect.sizeDelta.x, gridGroupHeight);
                }
                // Example: item y 120, panel height 230 gives 120-230 < 0, so the panel is lifted
                // to y 230 minus the viewport top offset; otherwise its y follows the item's y.
                if (currPos.y - secondMenuRect.rect.height < 0)
                {
                    LeftPanelFuctionManage.secondMenu.transform.position = new Vector3(secondMenuPos.x, secondMenuRect.rect.height - Mathf.Abs(viewportRect.offsetMax.y), 0);
                }
                else
                {
                    LeftPanelFuctionManage.secondMenu.transform.position = new Vector3(secondMenuPos.x, currPos.y - Mathf.Abs(viewportRect.offsetMax.y), 0);
                }
            }
        }
    }

    #region IPointerExitHandler
    /// <summary>
    /// Clearing here makes the next ShowSecondMenuData start from an empty grid.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        ClearPreData();
        this.gameObject.SetActive(false);
    }
    #endregion
}
