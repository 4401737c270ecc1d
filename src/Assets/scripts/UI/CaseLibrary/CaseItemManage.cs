/*
 * Fills the scrolling case grid with one page of one category. LoadCaseListData is the entry
 * point. It reads the grid layout sizes, removes the old tiles, and requests the page from the
 * source chosen by CaseFuctionManage.caseLibraryType. It shows the pager only for page 1, creates
 * a CaseItem tile for each returned case, and then sets the content height so the scroll view
 * covers every row. The loading panel is shown at the start of the coroutine and hidden at its
 * end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 主要展示案例
/// </summary>
public class CaseItemManage : MonoBehaviour
{

    private Transform showCaseContentTran;//案例内容区域
    private float imageWidth;//图片宽度
    private float imageHeight;//图片高度
    private float spaceWidth;//item之间的宽度
    private float spaceHeight;//item之间的高度
    private float lefteSpace;//左边距
    private float topSpace;//上边距
    private GridLayoutGroup contentGridLayoutGroup;//contengGridLayout组件

    /// <summary>
    /// Holds the tiles of the current page only. It is cleared on each load, and its Count sets the
    /// content height.
    /// </summary>
    private List<RectTransform> caseIteamRectList = new List<RectTransform>();//添加的item的集合


    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        // Layout values are read again on every load, so edits to the GridLayoutGroup take effect
        // without a restart.
        showCaseContentTran = transform.Find("ShowCaseItemGroup/Viewport/Content");
        contentGridLayoutGroup = showCaseContentTran.GetComponent<GridLayoutGroup>();
        //获取图片宽度
        imageWidth = contentGridLayoutGroup.cellSize.x;
        imageHeight = contentGridLayoutGroup.cellSize.y;
        spaceWidth = contentGridLayoutGroup.spacing.x;
        spaceHeight = contentGridLayoutGroup.spacing.y;

        lefteSpace = contentGridLayoutGroup.padding.left;
        topSpace = contentGridLayoutGroup.padding.top;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 清除案例数据
    /// </summary>
    void ClearThingList()
    {
        // Children are copied out first because DestroyImmediate removes a child at once, which
        // would shift indices during the loop.
        ArrayList objListArray = new System.Collections.ArrayList();
        for (int i = 0; i < showCaseContentTran.childCount; i++)
        {
            objListArray.Add(showCaseContentTran.GetChild(i).gameObject);
        }
        foreach (GameObject item in objListArray)
        {
            GameObject.DestroyImmediate(item);
        }
    }


    /// <summary>
    /// 加载当前案例
    /// </summary>
    public IEnumerator LoadCaseListData(int caseId, int pagNum)
    {
        //开启加载界面
        FindUIObject.loadingWait.ShowLoadingPanel(true);
        InitData();
        caseIteamRectList.Clear();
        ClearThingList();
        RequestData requestData = new RequestData();

        //如果是服务器案例
        if (CaseFuctionManage.caseLibraryType == CaseLibraryType.ServerCase)
        {
            // The last argument is false for server cases and true for the user's own cases.
            yield return requestData.RequestCase(caseId, pagNum, false);
        }
        else if (CaseFuctionManage.caseLibraryType == CaseLibraryType.MyCase)
        {
            //我的婚礼
            yield return requestData.RequestCase(caseId, pagNum, true);
        }
        //当前页数设置当前页
        if (pagNum == 1)
        {
            // The pager is rebuilt only for the first page; a later page keeps the pager already
            // shown.
            CaseFuctionManage.casePagingManage.ShowPagingPanle(requestData.GetCasePages(), pagNum, PagingType.Case, 5);
        }

        // New tiles go into caseIteamRectList before ChangeCaseContentHeight reads its Count.
        LoadUICaseIteamData(requestData.GetCaseList(), caseIteamRectList);
        ChangeCaseContentHeight();
        //此时停止加载界面
        FindUIObject.loadingWait.HideLoadingPanel();

    }

    /// <summary>
    /// 读取案例数据至页面中
    /// </summary>
    /// <param name="caseIteamList"></param>
    private void LoadUICaseIteamData(List<RDCaseItem> caseIteamList, List<RectTransform> caseRectList)
    {
        for (int i = 0; i < caseIteamList.Count; i++)
        {
            RDCaseItem item = caseIteamList[i];
            //初始化案例
            GameObject caseIteamObj = GameObject.Instantiate(Resources.Load<GameObject>("UIPrefabs/CaseItem"));
            if (caseIteamObj)
            {
                caseIteamObj.transform.SetParent(showCaseContentTran);
                RectTransform caseItemTran = caseIteamObj.GetComponent<RectTransform>();
                // Local rotation, scale and position are reset because SetParent keeps the world
                // pose by default, which would leave the tile distorted under the content.
                caseItemTran.localRotation = Quaternion.identity;
                caseItemTran.localScale = Vector3.one;
                caseItemTran.localPosition = Vector3.zero;

                //进行数据初始化赋值
                CaseItem caseItem = caseIteamObj.GetComponent<CaseItem>();
                if (caseItem)
                {
                    caseItem.rDCaseItem = item;
                    caseItem.InitData();
                    //设置案例名称和描述
                    caseItem.SetCaseName(item.name, item.description);
                    //设置显示的图片
                    Image showImage = caseItem.GetSourceImage();
                    if (showImage)
                    {
                        //异步下载图片赋值
                        AsyncImageDownload.Instance.SetAsyncImage(item.cover, showImage);
                    }
                }
                // The rect is recorded even when the prefab has no CaseItem component, so the
                // height still counts that tile.
                caseRectList.Add(caseIteamObj.GetComponent<RectTransform>());
            }
        }
    }


    /// <summary>
    /// 改变content的高度,从而进行自适应
    /// </summary>
    void ChangeCaseContentHeight()
    {
        if (caseIteamRectList.Count > 0)
        {
            RectTransform tran = showCaseContentTran.GetComponent<RectTransform>();
            //计算当前一行的个数
            if ((imageWidth + spaceWidth) > 0)
            {
                // Spacing is added to the free width because the last cell in a row has no
                // trailing gap. Example: width 800, left padding 20, cell 180, spacing 20 gives
                // (800 - 20 + 20) / 200 = 4 per row.
                int onceLandCount = (int)((tran.rect.width - lefteSpace + spaceWidth) / (imageWidth + spaceWidth));
                if (onceLandCount <= 0)
                {
                    // Keeps at least one tile per row when the content is narrower than one cell,
                    // which also prevents dividing by zero below.
                    onceLandCount = 1;
                }
                //计算行数
                int landCount = (caseIteamRectList.Count - 1) / onceLandCount + 1;
                //计算高度
                float height = (imageHeight + spaceHeight) * landCount + topSpace;
                // Example: 9 tiles at 4 per row gives (9 - 1) / 4 + 1 = 3 rows. With cell height
                // 240, spacing 20 and top padding 10, the height is 260 * 3 + 10 = 790.
                tran.sizeDelta = new Vector2(tran.sizeDelta.x, height);
            }
        }
    }
}
