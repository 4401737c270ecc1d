using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PagingManage : MonoBehaviour {
    private Button leftPagingButton;              //左部分页按钮
    private Button rightPagingButton;         //右部分页按钮
    private RectTransform content;          
    private GameObject pagingNodeObj;
    private int maxItemCount = 5;                   //最大显示的item数量
    private int TotalPagingCount = 10;              //总的分页数
    private bool isListen = false;
    private List<PagingItem> pagingList = new List<PagingItem>();
    [HideInInspector]
    public int currSelectIndex = 1;               //设置当前选定的页数
    [HideInInspector]
    public PagingType pagingType;


    public Color heightColor = Color.white;        //设置文本选中颜色
    public Color normalColor;
    public Color redColor = new Color(253f / 255f, 62f / 255f, 98f / 255f, 1f);

    private GameObject currButObj;     //当前被选中的分页按钮

    /// <summary>
    /// 初始化加载基本数据
    /// </summary>
    public void InitData()
    {
        pagingNodeObj = transform.Find("PagingNode").gameObject;
        leftPagingButton = transform.Find("PagingNode/LeftButton").GetComponent<Button>();
        rightPagingButton = transform.Find("PagingNode/RightButton").GetComponent<Button>();
        content = transform.Find("PagingNode/PagingGroup/Viewport/Content").GetComponent<RectTransform>();
        normalColor = leftPagingButton.GetComponentInChildren<Text>(true).color;

        EventTriggerListener.Get(leftPagingButton.gameObject, 0, "Left").onClick = OnButtonClick;
        EventTriggerListener.Get(leftPagingButton.gameObject, 0, "Left").onDeselect = OnButtonDeselect;
        EventTriggerListener.Get(leftPagingButton.gameObject, 0, "Left").onEnter = OnButtonEnter;
        EventTriggerListener.Get(leftPagingButton.gameObject, 0, "Left").onExit = OnButtonExit;

        EventTriggerListener.Get(rightPagingButton.gameObject, 0, "Right").onClick = OnButtonClick;
        EventTriggerListener.Get(rightPagingButton.gameObject, 0, "Right").onDeselect = OnButtonDeselect;
        EventTriggerListener.Get(rightPagingButton.gameObject, 0, "Right").onEnter = OnButtonEnter;
        EventTriggerListener.Get(rightPagingButton.gameObject, 0, "Right").onExit = OnButtonExit;
        currButObj = null;
    }


	
	void Start () {
	}
	
	void Update () {
    }

    public void OnButtonClick(GameObject go,int param1,string param2)
    {
        currButObj = go;
        go.GetComponentInChildren<Text>().color = heightColor;
    }

    public void OnButtonDeselect(GameObject go, int param1, string param2)
    {
        currButObj = null;
        go.GetComponentInChildren<Text>().color = normalColor;
    }

    public void OnButtonEnter(GameObject go,int param1,string param2)
    {
        go.GetComponentInChildren<Text>().color = heightColor;
    }

    public void OnButtonExit(GameObject go,int param1,string param2)
    {
        if(currButObj != go)
        {
            go.GetComponentInChildren<Text>().color = normalColor;
        }
    }


    /// <summary>
    /// 显示分页界面
    /// </summary>
    /// <param name="totalPaging">显示总页数</param>
    /// <param name="pagNum">显示的  当前页数</param>
    /// <param name="maxShowUINum">显示的最大页数</param>
    public void ShowPagingPanle(int totalPaging,int pagNum,PagingType type = PagingType.Thing,int maxShowUINum = 5)
    {
        isListen = false;
        pagingType = type;
        currSelectIndex = pagNum;
        maxItemCount = maxShowUINum;
        TotalPagingCount = totalPaging;
        if (TotalPagingCount < 1)
        {
            pagingNodeObj.SetActive(false);
            return;
        }
        pagingNodeObj.SetActive(true);
        leftPagingButton.onClick.RemoveAllListeners();
        leftPagingButton.onClick.AddListener(OnLeftTurningPanging);
        rightPagingButton.onClick.RemoveAllListeners();
        rightPagingButton.onClick.AddListener(OnRightTurningPaging);
        isListen = true;
        CreateUIItem();
    }

    private void OnDestroy()
    {
        if (leftPagingButton != null && rightPagingButton != null)
        {
            leftPagingButton.onClick.RemoveListener(OnLeftTurningPanging);
            rightPagingButton.onClick.RemoveListener(OnRightTurningPaging);
        }
    }

    public void HidePagingPanle()
    {
        pagingNodeObj.SetActive(false);
    }

    //向左翻页
    public void OnLeftTurningPanging()
    {
        if (isListen)
        {
            if (currSelectIndex - 1 > 1)
            {
                PagingItem pagingItem = GetPagingItemByPagingNum(currSelectIndex - 1);
                if (pagingItem != null)
                {
                    pagingItem.SetToggleState(true);
                }
            }
            else if (currSelectIndex - 1 == 1 && content.childCount > 0)
            {
                content.GetChild(0).GetComponent<PagingItem>().SetToggleState(true);
            }
        }
    }

    //向右翻页
    public void OnRightTurningPaging()
    {
        if (isListen)
        {
            if (currSelectIndex + 1 < TotalPagingCount)
            {
                PagingItem pagingItem = GetPagingItemByPagingNum(currSelectIndex + 1);
                if (pagingItem != null)
                {
                    pagingItem.SetToggleState(true);
                }
            }
            else if (currSelectIndex + 1 == TotalPagingCount && content.childCount > 0)
            {
                content.GetChild(content.childCount - 1).GetComponent<PagingItem>().SetToggleState(true);
            }
        }
    }
    /// <summary>
    /// 根据序号获取对应的分页item
    /// </summary>
    /// <param name="pagingNum"></param>
    /// <returns></returns>
    public PagingItem GetPagingItemByPagingNum(int pagingNum)
    {
        if (pagingNum < 1 || pagingNum > TotalPagingCount)
        {
            HBLog.Error("PagingNum out of range");
            return null;
        }
        for (int i = 0; i < pagingList.Count; i++)
        {
            if (pagingNum == pagingList[i].GetPagingInex())
            {
                return pagingList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 创建分页也主方法
    /// </summary>
    public void CreateUIItem()
    {
        ClearChildObj();
        if (TotalPagingCount >= maxItemCount)
        {
            LoadPagingItem(maxItemCount);
        }
        else if (TotalPagingCount > 0)
        {
            LoadPagingItem(TotalPagingCount);
        }
        else
        {
            HBLog.Error("PagingNum less than zero.");
        }

        if (content.childCount >= 1)
        {
            RectTransform lefButRect = leftPagingButton.GetComponent<RectTransform>();
            RectTransform rightButRect = rightPagingButton.GetComponent<RectTransform>();
            GridLayoutGroup group = content.GetComponent<GridLayoutGroup>();
            //计算分页左右按钮坐标
            float objWidth = ((content.childCount * (group.cellSize.x + group.spacing.x)) + (group.spacing.x)) * 0.5f;
            lefButRect.anchoredPosition = new Vector2(-objWidth - lefButRect.rect.width, lefButRect.anchoredPosition.y);
            rightButRect.anchoredPosition = new Vector2(objWidth, rightButRect.anchoredPosition.y);
        }
    }

    /// <summary>
    /// 加载分页item
    /// </summary>
    private void LoadPagingItem(int itemCount)
    {
        pagingList.Clear();
        ToggleGroup toggleGroup = content.GetComponent<ToggleGroup>();
        for (int i = 0; i < itemCount; i++)
        {
            GameObject pagingObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefabs/PagingItem"));
            pagingObj.transform.SetParent(content);
            pagingObj.name = i.ToString();
            PagingItem pagingBehavior = pagingObj.GetComponent<PagingItem>();
            pagingBehavior.InitData(i + 1, toggleGroup, this);
            pagingList.Add(pagingBehavior);
        }
    }

    /// <summary>
    /// 更新界面显示的分页
    /// </summary>
    public void UpdateShowPaging(int posIndex, int pagingNum)
    {
        if (posIndex < 0 || posIndex > pagingList.Count || pagingNum < 1 || pagingNum > TotalPagingCount)
        {
            HBLog.Error("PagingNum Out of range.");
            return;
        }

        if (pagingNum == 1 || pagingNum == TotalPagingCount)
        {
            return;
        }

        if (TotalPagingCount > pagingList.Count)
        {
            int middleIndex = (int)(pagingList.Count * 0.5f);
            if (posIndex == middleIndex)
            {
                return;
            }

            if (posIndex < middleIndex)
            {
                int value = posIndex - middleIndex;
                if (pagingNum + value >= 0)
                {
                    int firstItemValue = pagingList[0].GetPagingInex();
                    if (firstItemValue + value >= 1)
                    {
                        for (int i = 0; i < pagingList.Count; i++)
                        {
                            int changedValue = pagingList[i].GetPagingInex() + value;
                            SetCurrSelectPageText(pagingList[i], pagingNum, changedValue);
                        }
                    }
                    else
                    {
                        SetOutHeadPageNum(pagingNum);
                    }
                }
                else
                {
                    SetOutHeadPageNum(pagingNum);
                }
            }
            else if (posIndex > middleIndex)
            {
                int value = posIndex - middleIndex;
                if (pagingNum + value <= TotalPagingCount)
                {
                    int lastItemValue = pagingList[pagingList.Count - 1].GetPagingInex();
                    if (lastItemValue + value <= TotalPagingCount)
                    {
                        for (int i = 0; i < pagingList.Count; i++)
                        {
                            int changedValue = pagingList[i].GetPagingInex() + value;
                            SetCurrSelectPageText(pagingList[i], pagingNum, changedValue);
                        }
                    }
                    else
                    {
                        SetOutTailPageNum(pagingNum);
                    }
                }
                else
                {
                    SetOutTailPageNum(pagingNum);
                }
            }
        }
    }

    /// <summary>
    /// 设置掩码头部分页分页数
    /// </summary>
    /// <param name="pagingNum"></param>
    private void SetOutHeadPageNum(int pagingNum)
    {
        for (int i = 0; i < pagingList.Count; i++)
        {
            int changedValue = i + 1;
            SetCurrSelectPageText(pagingList[i], pagingNum, changedValue);
        }
    }

    /// <summary>
    /// 设置掩码尾部分页分页数
    /// </summary>
    /// <param name="pagingNum"></param>
    private void SetOutTailPageNum(int pagingNum)
    {
        for (int i = 0; i < pagingList.Count; i++)
        {
            int changedValue = TotalPagingCount + i - (pagingList.Count - 1);
            SetCurrSelectPageText(pagingList[i], pagingNum, changedValue);
        }
    }

    /// <summary>
    /// 设置分页文本并选中toggle
    /// </summary>
    /// <param name="pagingItem"></param>
    /// <param name="pagingNum"></param>
    /// <param name="value"></param>
    private void SetCurrSelectPageText(PagingItem pagingItem, int pagingNum, int value)
    {
        pagingItem.SetPagingIndex(value);
        if (pagingItem.GetPagingInex() == pagingNum)
        {
            pagingItem.SetToggleState(true);
        }
    }

    /// <summary>
    /// 移除子节点
    /// </summary>
    private void ClearChildObj()
    {
        ArrayList removeGameObjects = new ArrayList();
        for (int i = 0; i < content.childCount; i++)
        {
            removeGameObjects.Add(content.GetChild(i).gameObject);
        }

        foreach (GameObject go in removeGameObjects)
        {
            GameObject.DestroyImmediate(go);
        }
    }
}
