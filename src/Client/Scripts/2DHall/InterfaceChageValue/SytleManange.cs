/*
 * Shows a scrollable grid of style thumbnails for one hall element type and writes the chosen
 * style back to a Show2DPropertyManage. Awake caches the close button, the grid Content rect and
 * its GridLayoutGroup metrics. ShowStylePanle then fills two dictionaries keyed by style name, one
 * for the display name and one for the texture. LoadUIItemData rebuilds one toggle item per key
 * inside a shared ToggleGroup and resizes Content to fit. Turning an item on maps its display name
 * back to the style key, calls AssignmentValue and hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class StyleManange : MonoBehaviour {

    private Button closeButton;

    /// <summary>
    /// Content of the scroll view; OnChangeShowImagePanleSize sets its height so every row can
    /// scroll into view.
    /// </summary>
    private RectTransform contentRect;
    private GridLayoutGroup gridLayout;
    /// <summary>
    /// Cell size, spacing and left/top padding are copied from gridLayout once, in InitData; later
    /// changes to the layout component are not picked up.
    /// </summary>
    private float imageWidth;
    private float imageHeight;
    private float spaceWidth;
    private float spaceHeight;
    private float lefteSpace;
    private float topSpace;

    /// <summary>
    /// 样板名称对照集合
    /// </summary>
    private Dictionary<string, string> showNames = new Dictionary<string, string>();

    /// <summary>
    /// 要显示的样板集合
    /// </summary>
    private Dictionary<string, Texture2D> showTextures = new Dictionary<string, Texture2D>();
    /// <summary>
    /// RectTransforms of the items built by the last LoadUIItemData call; only its count is used,
    /// for the row calculation.
    /// </summary>
    private List<RectTransform> showItemList = new List<RectTransform>();
    #region 脚本重写
    void Awake()
    {
        InitData();
    }

	void Start ()
    {
	}
	
    void Update ()
    {
	}

    void OnDestroy()
    {
        closeButton.onClick.RemoveListener(OnHidePanleClick);
    }
    #endregion
    #region InitData
    /// <summary>
    /// 清除显示样板
    /// </summary>
    private void ClearThingList()
    {
        // Children are gathered first and destroyed afterwards, because destroying while walking
        // GetChild(i) would shift the indexes. DestroyImmediate empties Content at once, so the
        // new items are its only children.
        ArrayList thingList = new ArrayList();
        for (int i = 0; i < contentRect.childCount; i++)
        {
            thingList.Add(contentRect.GetChild(i).gameObject);
        }

        foreach (GameObject go in thingList)
        {
            DestroyImmediate(go);
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        closeButton = transform.Find("BakcGround/ShowArea/TopTip/CloseButton").GetComponent<Button>();
        closeButton.onClick.AddListener(OnHidePanleClick);

        contentRect = transform.Find("BakcGround/ShowArea/ShowStyle/Viewport/Content").GetComponent<RectTransform>();
        gridLayout = contentRect.GetComponent<GridLayoutGroup>();

        imageWidth = gridLayout.cellSize.x;
        imageHeight = gridLayout.cellSize.y;
        spaceWidth = gridLayout.spacing.x;
        spaceHeight = gridLayout.spacing.y;
        lefteSpace = gridLayout.padding.left;
        topSpace = gridLayout.padding.top;
    }

    /// <summary>
    /// 显示样板面板
    /// </summary>
    public void ShowStylePanle(Show2DPropertyManage show2DProperty, ShowValueType type, string currStyle, HallElementType hallElementType)
    {
        showTextures.Clear();
        showNames.Clear();
        // With no current target or no style types, nothing is built and the panel is not shown,
        // leaving both dictionaries empty.
        if (show2DProperty.CurrentTrans != null && UtilityStruct.Instance.styleHallTyples.Count > 0)
        {
            for (int i = 0; i < UtilityStruct.Instance.styleHallTyples.Count; i++)
            {
                StyleHallTyple styleHallTyple = UtilityStruct.Instance.styleHallTyples[i];
                if (hallElementType == styleHallTyple.elementType)
                {
                    for (int j = 0; j < styleHallTyple.multiStyles.Count; j++)
                    {
                        // The texture is loaded for every entry, but for a repeated styleName only
                        // the first entry's name and texture are kept.
                        Texture2D tempTexture = UtilityStruct.Instance.LoadAssetOfImage(styleHallTyple.multiStyles[j].styleImagePath);

                        string byStyleName = styleHallTyple.multiStyles[j].byStyleName;
                        //将样板图片提取出来
                        if (!showNames.ContainsKey(styleHallTyple.multiStyles[j].styleName))
                        {
                            showNames.Add(styleHallTyple.multiStyles[j].styleName, byStyleName);
                            showTextures.Add(styleHallTyple.multiStyles[j].styleName, tempTexture);
                        }
                    }

                    // Only the first StyleHallTyple whose elementType matches is used.
                    break;
                }
            }
            LoadUIItemData(show2DProperty, type, currStyle);
        }
    }

    /// <summary>
    /// 加载样板UI Item
    /// </summary>
    private void LoadUIItemData(Show2DPropertyManage show2DProperty, ShowValueType type, string currStyle)
    {
        showItemList.Clear();
        ClearThingList();
        this.gameObject.SetActive(true);

        ToggleGroup group = contentRect.GetComponent<ToggleGroup>();

        List<string> keys = new List<string>(showTextures.Keys);
        for (int i = 0; i < keys.Count; ++i)
        {

            string value = keys[i];

            GameObject go = Instantiate(Resources.Load<GameObject>("2DHall/UIPrefabe/StyleItem"));
            Text label = go.transform.Find("Label").GetComponent<Text>();
            label.text = showNames[value];

            go.name = showNames[value];
            go.transform.SetParent(contentRect);

            RawImage bakcRawImage = go.transform.Find("Background").GetComponent<RawImage>();
            bakcRawImage.texture = showTextures[value];

            Toggle toggle = go.GetComponent<Toggle>();
            toggle.group = group;
            // isOn is cleared before the listener is attached, so building the items does not
            // trigger a selection.
            toggle.isOn = false;

            // The closure captures this item's go plus the target and value type, so each toggle
            // reports itself.
            toggle.onValueChanged.AddListener((value2) =>
            {
                OnCookieToggleChange(go, value2, show2DProperty, type);
            });

            showItemList.Add(go.GetComponent<RectTransform>());
        }
        OnChangeShowImagePanleSize();
    }

    /// <summary>
    /// 监听样板选择发生变化
    /// </summary>
    public void OnCookieToggleChange(GameObject go, bool value, Show2DPropertyManage show2DProperty, ShowValueType type)
    {
        GameObject selectObj = go.transform.Find("SelectImage").gameObject;
        if (value)
        {
            string name = go.name;

            // Items are named by display name, so the style key is found by scanning showNames for
            // the first value equal to go.name; if two styles share a display name, the first key
            // wins.
            List<string> keysList = new List<string>(showNames.Keys);
            int index = 0;
            for (int i = 0; i < keysList.Count; i++)
            {
                if (showNames[keysList[i]] == name)
                {
                    break;
                }
                index++;
            }
            show2DProperty.AssignmentValue(type, keysList[index]);
            selectObj.SetActive(true);
            //关闭当前样板面板
            OnHidePanleClick();
        }
        else
        {
            selectObj.SetActive(false);
        }
    }

    /// <summary>
    /// 改变Image的显示大小
    /// </summary>
    private void OnChangeShowImagePanleSize()
    {
        // Skipped when there are no items, or when the cell-plus-spacing step is not positive and
        // the per-row division would mean nothing.
        if(showItemList.Count > 0 && imageWidth + spaceWidth > 0)
        {
            //实际每排图片数量个数
            int showLineNum = (int)((contentRect.rect.width - lefteSpace + spaceWidth) / (imageWidth + spaceWidth));
            if(showLineNum <= 0)
            {
                showLineNum = 1;
            }
            //计算图片显示行数 = （item数量 -1）/ 每行显示个数 + 1;
            int lineNum = (showItemList.Count - 1) / showLineNum + 1;

            //计算content的高度 = item高度*行数 + 顶部间隔
            float contentHeight = (imageHeight + spaceHeight) * lineNum + topSpace;
            // Continuing the example with cell height 100, spacing 20 and top 10: (100+20)*3 + 10
            // = 370. Only the height changes; the existing width is kept.
            contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, contentHeight);
        }
    }
    #endregion
    /// <summary>
    /// 关闭样板面板
    /// </summary>
    public void OnHidePanleClick()
    {
        this.gameObject.SetActive(false);
    }
}
