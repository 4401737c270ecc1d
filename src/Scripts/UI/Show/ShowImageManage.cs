/*
 * Fills a scrollable grid with items fetched one page at a time, then resizes the grid's content
 * to fit them. A load clears the current children and the tracked item list, cancels any running
 * fetch, and starts a coroutine. The coroutine picks a request by the shared classify type, waits
 * for it, and shows a paging panel on page one. It then instantiates one prefab per returned item,
 * resizes the content and scrolls back to the top. Cell size, spacing and padding are cached from
 * the GridLayoutGroup in InitData, and showItemList holds the items that drive the height
 * calculation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

//显示素材资源和实体模型面板
public class ShowImageManage : MonoBehaviour
{
    //显示的图片位置
    private Transform showImageContentTran;
    //滚动条
    private Scrollbar scrollbar;
    //网格布局
    private GridLayoutGroup gridLayout;
    //用于存储需要显示的item
    List<RectTransform> showItemList = new List<RectTransform>();

    //图片宽
    private float imageWidth;
    //图片高
    private float imageHeight;
    //图片横向间距
    private float spaceWidth;
    //图片上下间距
    private float spaceHeight;
    //图片左侧间距
    private float lefteSpace;
    //图片的上侧间距
    private float topSpace;

    // Use this for initialization
    void Awake()
    {

        // Running InitData here means the cached layout values exist before any load sizes the
        // content. Later changes to the grid layout are not picked up unless InitData is called
        // again.
        InitData();

    }
    //初始化值
    public void InitData()
    {
        //获取滚动条节点
        showImageContentTran = transform.Find("Viewport/Content");
        //获取滚动条
        scrollbar = transform.Find("Scrollbar Vertical").GetComponent<Scrollbar>();
        //获取网格布局
        gridLayout = showImageContentTran.GetComponent<GridLayoutGroup>();
        // These cached values are read only by OnChangeShowImagePanleSize.
        imageWidth = gridLayout.cellSize.x;
        imageHeight = gridLayout.cellSize.y;
        spaceWidth = gridLayout.spacing.x;
        spaceHeight = gridLayout.spacing.y;
        lefteSpace = gridLayout.padding.left;
        topSpace = gridLayout.padding.top;
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    //清除item list
    private void ClearThingList()
    {
        // Children are gathered into a separate list first. Destroying them while looping by index
        // would shrink childCount and skip every other child.
        ArrayList tempList = new ArrayList();
        //将这些资源添加到list中，等待进行筛选

        for (int i = 0; i < showImageContentTran.childCount; i++)
        {

            tempList.Add(showImageContentTran.GetChild(i).gameObject);
        }
        //当发生下一页操作时将清除item
        foreach (GameObject go in tempList)
        {
            // Immediate destruction empties the content before new items are parented to it in the
            // same load.
            DestroyImmediate(go);
        }
    }
    /// <summary>
    /// 清理所有的值
    /// </summary>
    public void ClearAll()
    {
        // Same clearing as a load, but no fetch is started.
        showItemList.Clear();
        ClearThingList();
    }

    /// <summary>
    /// 加载案例或者素材
    /// </summary>
    /// <param name="itemId">当前分类ID值</param>
    /// <param name="currPage">当前分页值</param>
    /// <param name="searchName">当前搜索时值，为空时搜索全部</param>
    public void LoadThingDataAndShowImageItem(int itemId, int currPage, string searchName = "")
    {
        showItemList.Clear();
        ClearThingList();

        //清空案例或者进行加载案例
        //加载素材时进行特殊处理
        StopAllCoroutines();
        // StopAllCoroutines runs first, so an earlier fetch still waiting on its request never
        // appends its items after this one. The new coroutine is the one that later hides the
        // loading panel.
        StartCoroutine(GetThingData(itemId, currPage, searchName));

    }
    /// <summary>
    /// 获取素材资源数据，根据分页值
    /// </summary>
    /// <param name="caseId"></param>
    /// <param name="currPage"></param>
    /// <param name="searchName"></param>
    /// <returns></returns>
    private IEnumerator GetThingData(int caseId, int currPage, string searchName = "")
    {
        //创建获取素材资源对象
        RequestData requestData = new RequestData();

        // The panel stays up until the items are built and the content is resized.
        FindUIObject.loadingWait.ShowLoadingPanel();

        //如果是素材原图类别的数据请求
        if (LeftPanelFuctionManage.classifyType == ClassifyType.ORIGINAL)
        {
            yield return requestData.RequestRawThing(caseId, currPage, searchName);
        }
        else if (LeftPanelFuctionManage.classifyType == ClassifyType.SOURCE)
        {

            // SOURCE and MYSOURCE share one request and differ only in the boolean flag, false
            // versus true.
            yield return requestData.RequestThing(caseId, currPage, false, searchName);
        }
        else if (LeftPanelFuctionManage.classifyType == ClassifyType.MYSOURCE)
        {
            yield return requestData.RequestThing(caseId, currPage, true, searchName);
        }
        else if (LeftPanelFuctionManage.classifyType == ClassifyType.COLLECTSOURCE)
        {
            yield return requestData.RequestFavoriteThing(caseId, currPage, searchName);
        }

        //当加载第一页请求时显示分页图标
        if (currPage == 1)
        {
            // The paging panel is rebuilt only for page 1, so later pages keep the existing panel.
            // Favorites use their own paging manager.
            if (LeftPanelFuctionManage.classifyType != ClassifyType.COLLECTSOURCE)
            {
                LeftPanelFuctionManage.sourcePagingManage.ShowPagingPanle(requestData.GetThingPages(), currPage, PagingType.Thing);

            }
            else
            {
                LeftPanelFuctionManage.collectPagingManage.ShowPagingPanle(requestData.GetThingPages(), currPage, PagingType.Thing);
            }

        }
        //获取素材列表数据，并将素材数据展示
        LoadShowImageItem(requestData.GetThingList());
        //改变显示面板的大小值，和图片的大小餐宿一致
        OnChangeShowImagePanleSize();
        // On a vertical scrollbar, 1 is the top.
        scrollbar.value = 1;
        FindUIObject.loadingWait.HideLoadingPanel();
    }
    //根据素材资源数据加载组件
    public void LoadShowImageItem(List<RDThingItem> thingItemList)
    {

        for (int i = 0; i < thingItemList.Count; i++)
        {
            RDThingItem rdthing = thingItemList[i];
            GameObject go = Instantiate(Resources.Load<GameObject>("UIPrefabs/ShowImageItem")) as GameObject;

            if (go)
            {
                //添加到显示列表节点上
                go.transform.SetParent(showImageContentTran);
                //处理UI元素的布局问题
                RectTransform gocomtrans = go.GetComponent<RectTransform>();
                // SetParent keeps the world transform by default, so rotation, scale and position
                // are reset relative to the content.
                gocomtrans.localRotation = Quaternion.identity;
                gocomtrans.localScale = Vector3.one;
                gocomtrans.localPosition = Vector3.zero;
                //获取显示组件
                ShowImageItem showImageItem = go.GetComponent<ShowImageItem>();

                if (showImageItem)
                {
                    showImageItem.thingItem = rdthing;
                    showImageItem.InitStatData(rdthing.is_favorite);

                    showImageItem.SetImageItemName(rdthing.name);
                    //设置素材图片
                    Image temp = showImageItem.GetSourceImage();
                    if (temp)
                    {
                        // Covers arrive asynchronously, so an item appears before its picture.
                        AsyncImageDownload.Instance.SetAsyncImage(rdthing.cover, temp);

                    }
                }
                RectTransform comtrans = go.GetComponent<RectTransform>();
                // Each instantiated prefab is tracked, even without a ShowImageItem, and so counts
                // toward the row total.
                showItemList.Add(comtrans);

            }
        }
    }
    //改变显示面板的大小值，和图片的大小餐宿一致
    void OnChangeShowImagePanleSize()
    {

        // With no items, the content keeps its previous height.
        if (showItemList.Count > 0)
        {
            RectTransform showimgrecttrans = showImageContentTran.GetComponent<RectTransform>();
            //算出每行可以现实多少个图片
            if (imageWidth + spaceWidth > 0)
            {

                // One spacing is added back because the last column has none after it. For
                // example, with width 800, left padding 20, cell 180 and spacing 20:
                // (800-20+20)/200 = 4 per row.
                int wideItemCount = (int)((showimgrecttrans.rect.width - lefteSpace + spaceWidth) / (imageWidth + spaceWidth));
                if (wideItemCount <= 0)
                {
                    wideItemCount = 1;
                }
                //需要 showItemList.Count/wideItemCount向上取整，并且当 showItemList.Count=0时，高度等于0
                int heightItemCount = (showItemList.Count - 1) / wideItemCount + 1;

                // For example, 10 items at 4 per row give (10-1)/4+1 = 3 rows. With cell height
                // 200, spacing 20 and top padding 10, the height is (200+20)*3+10 = 670.
                float showimgRectHeight = (imageHeight + spaceHeight) * heightItemCount + topSpace;

                // Only the height changes, and the width delta is kept.
                showimgrecttrans.sizeDelta = new Vector2(showimgrecttrans.sizeDelta.x, showimgRectHeight);
            }

        }
    }


}
