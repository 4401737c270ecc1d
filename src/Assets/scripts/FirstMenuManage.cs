/*
 * Builds the scrollable first-level category menu. InitData caches the grid's layout metrics.
 * LoadMenuCategoryData, run from Start or called again later, clears the old entries and starts a
 * coroutine. The coroutine picks categories by LeftPanelFuctionManage.classifyType, spawns one
 * OneMenuItem prefab per category and resizes the grid to fit. In modes other than collection, the
 * first item becomes the selection stored in LeftPanelFuctionManage's static fields and starts the
 * image load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FirstMenuManage : MonoBehaviour {
    //一级菜单Transform
    private Transform gridGroupTran;
    private float topHeight;//一级菜单GridGroup距上方距离
    private float spaceHeight;//一级菜单项距上下间距
    private float cellHeight;//一级菜单项自身单元格高度
    public List<ThingCategoryItem> gridItemList = new List<ThingCategoryItem>();//一级菜单列表
    /// <summary>
    /// gridGroupTran is only assigned here, so this must run before LoadMenuCategoryData, which
    /// clears and fills that transform.
    /// </summary>
    public void InitData() {
        gridGroupTran = transform.Find("Viewport/GridGroup");

        GridLayoutGroup gridLayoutGroup = gridGroupTran.GetComponent<GridLayoutGroup>();
        topHeight = gridLayoutGroup.padding.top;
        spaceHeight = gridLayoutGroup.spacing.y;
        cellHeight = gridLayoutGroup.cellSize.y;
    }

    // Start is called before the first frame update
    void Start() {
        LoadMenuCategoryData();
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// 加载菜单分类数据
    /// </summary>
    public void LoadMenuCategoryData() {
        // Emptying the list first means the count used by ChangeGridGroupHeight reflects only this
        // load.
        gridItemList.Clear();
        ClearPreData();
        StartCoroutine(LoadCategory());
    }

    IEnumerator LoadCategory() {
        // Collection mode makes no request and shows one "所有" category with id 0; a classifyType
        // other than SOURCE, MYSOURCE or ORIGINAL requests categories but spawns no items.
        if (LeftPanelFuctionManage.classifyType != ClassifyType.COLLECTSOURCE) {
            yield return ThingCategoryManager.RequestAllCategory(false);
            if (LeftPanelFuctionManage.classifyType == ClassifyType.SOURCE || LeftPanelFuctionManage.classifyType == ClassifyType.MYSOURCE) {
                LoadOneMenuUI(ThingCategoryManager.GetCategoryList());
            }
            else if (LeftPanelFuctionManage.classifyType == ClassifyType.ORIGINAL) {
                LoadOneMenuUI(ThingCategoryManager.GetRawCategoryList());
            }
        }
        else {
            List<ThingCategoryItem> categoryList = new List<ThingCategoryItem>();
            ThingCategoryItem item = new ThingCategoryItem("所有", 0);
            categoryList.Add(item);
            LoadOneMenuUI(categoryList);
        }
        // This runs after the items are added, so the height covers the new count.
        ChangeGridGroupHeight();

    }

    /// <summary>
    /// 具体生成UI
    /// </summary>
    private void LoadOneMenuUI(List<ThingCategoryItem> categoryList) {
        for (int i = 0; i < categoryList.Count; i++) {
            GameObject go = Instantiate(Resources.Load<GameObject>("UIPrefabs/OneMenuItem"));
            if (go) {
                go.transform.SetParent(gridGroupTran);
                go.transform.localScale = Vector3.one;
                OneMenuItem menuItem = go.GetComponent<OneMenuItem>();
                menuItem.thingCategoryItem = categoryList[i];
                menuItem.SetText(categoryList[i].Name);
                // In collection mode every item is highlighted; otherwise only index 0 is
                // selected, with secondMenuId reset to -1 and the images for its id loaded.
                if (LeftPanelFuctionManage.classifyType == ClassifyType.COLLECTSOURCE) {
                    menuItem.ShowHightLight();
                }
                else if (i == 0) {
                    LeftPanelFuctionManage.currSelectItem = menuItem;
                    LeftPanelFuctionManage.preSelectItem = menuItem;
                    LeftPanelFuctionManage.oneMenuId = menuItem.thingCategoryItem.Id;
                    LeftPanelFuctionManage.secondMenuId = -1;
                    LeftPanelFuctionManage.showImageManage.LoadThingDataAndShowImageItem(menuItem.thingCategoryItem.Id, LeftPanelFuctionManage.defaultPagNum, string.Empty);
                    menuItem.ShowHightLight();
                }
            }
            // The category is counted even when no object was spawned, so it still adds to the
            // computed height.
            gridItemList.Add(categoryList[i]);
        }
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    private void ClearPreData() {
        ArrayList preList = new ArrayList();
        // Children are gathered first and then destroyed, since DestroyImmediate removes a child
        // at once and would shift the indices this loop reads.
        for (int i = 0; i < gridGroupTran.childCount; i++) {
            preList.Add(gridGroupTran.GetChild(i).gameObject);
        }
        foreach (GameObject item in preList) {
            DestroyImmediate(item);
        }
    }

    /// <summary>
    /// 根据菜单数量改变背景高度
    /// </summary>
    private void ChangeGridGroupHeight() {
        // With no items, the grid keeps its previous height.
        if (gridItemList.Count > 0) {
            // For example, 3 items with cell 40, spacing 10 and top padding 10 give 3 * 50 + 10 +
            // 20 = 180; the width stays at the current rect width.
            float height = gridItemList.Count * (cellHeight + spaceHeight) + topHeight + 20;//20是底部最后一个菜单距离边上20个边距
            RectTransform uiGroupRtf = gridGroupTran.GetComponent<RectTransform>();
            uiGroupRtf.sizeDelta = new Vector2(uiGroupRtf.rect.width, height);
        }
    }
}
