/*
 * Builds and runs the help panel. InitData finds child UI by fixed paths and wires the close
 * button. It then calls LoadXMLFile, which reads the HelpShowData resource into helepItemList, and
 * LoadHelpItem, which creates one HelpItem prefab per entry under the scroll content. Finally it
 * shows and selects the first entry. The XML must be loaded before the items, because the list
 * drives instantiation. gridList indexes match helepItemList only when every prefab copy has a
 * HelpItem. selectItem is shared state that HelpItem instances overwrite when clicked.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class HelpPanelManange : MonoBehaviour
{
    private RectTransform contentRect;
    private GridLayoutGroup gridLayout;
    [HideInInspector]
    public VideoPlayerTeach videoPlayerTeach;
    private Text titleLable;
    private Text describeLable;
    private Button closeButton;
    /// <summary>
    /// One parsed Item element. moviePath is the Resources path, and movieName holds the clip
    /// loaded from it.
    /// </summary>
    public struct HelepItemType
    {
        public string showName;
        public string moviePath;
        public string describe;
        public string titleName;
        public VideoClip movieName;
    }
    /// <summary>
    /// LoadXMLFile appends to this list without clearing it, so each call adds its entries again.
    /// </summary>
    public List<HelepItemType> helepItemList = new List<HelepItemType>();
    public List<HelpItem> gridList = new List<HelpItem>();
    public HelpItem selectItem;

    public void InitData()
    {
        contentRect = transform.transform.Find("BackNode/MiddleNode/ClassifyNode/MenuClassify/Viewport/Content").GetComponent<RectTransform>();
        gridLayout = contentRect.GetComponent<GridLayoutGroup>();
        videoPlayerTeach= transform.Find("BackNode/MiddleNode/ShowViewNode").GetComponent<VideoPlayerTeach>();
        titleLable= transform.Find("BackNode/MiddleNode/ShowViewNode/TextShow/Title").GetComponent<Text>();
        describeLable= transform.Find("BackNode/MiddleNode/ShowViewNode/TextShow/Describe").GetComponent<Text>();
        closeButton = transform.Find("BackNode/TopNode/Icon/Image").GetComponent<Button>();
        closeButton.onClick.AddListener(HidePanel);
        LoadXMLFile();
        LoadHelpItem();
        // With no entries, the labels are cleared and nothing is selected.
        // videoPlayerTeach.InitData is not called, so its audio source and button listeners are
        // not set up.
        if (helepItemList.Count > 0)
        {
            videoPlayerTeach.SetShowLable(helepItemList[0].titleName, helepItemList[0].describe);
            videoPlayerTeach.InitData(helepItemList[0].movieName);
            // This relies on gridList[0] existing, which means the prefab loaded and carried a
            // HelpItem.
            gridList[0].SetHeightColor();
            selectItem = gridList[0];
        }
        else
        {
            videoPlayerTeach.SetShowLable(string.Empty,string.Empty);
            selectItem = null;
        }

    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //设置视频标题和视频内容
    public void SetShowLabel( string tile,string describe)
    {
        titleLable.text = tile;
        describeLable.text = describe;
    }

    public void ShowPanel()
    {
        videoPlayerTeach.InitVideoState();
        gameObject.SetActive(true);
    }

    public void HidePanel()
    {
        gameObject.SetActive(false);
    }

    public void LoadXMLFile()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("TextFile/HelpShowData");
        if (textAsset == null )
        {
            Debug.Log("Isn't exit HelpShowData file.");
            return;
        }
        XmlDocument doc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched while parsing.
        doc.XmlResolver = null;
        doc.LoadXml(textAsset.text);
        // The root must be named HelpData. Each child is cast to XmlElement, so a comment or text
        // node among them throws InvalidCastException. Elements not named Item are skipped.
        XmlNodeList nodeList = doc.SelectSingleNode("HelpData").ChildNodes;
        foreach(XmlElement xe in nodeList)
        {
            if (xe.Name== "Item")
            {
                var helpData = new HelepItemType();
                helpData.showName = xe.GetAttribute("name");
                helpData.moviePath= xe.GetAttribute("moviePath");
                // If nothing exists at moviePath, Resources.Load returns null, and this entry's
                // clip stays null.
                helpData.movieName = Resources.Load<VideoClip>(helpData.moviePath);
                helpData.titleName= xe.GetAttribute("titleName");
                // If several describe children exist, the last one wins. If there are none,
                // describe stays null.
                foreach(XmlElement content in xe.ChildNodes)
                {
                    if(content.Name== "describe")
                      helpData.describe = content.InnerText;
                }
                helepItemList.Add(helpData);
            }       
        }
    }

    public void LoadHelpItem()
    {
        // Destroys the old list entries so repeated loads do not stack duplicates under
        // contentRect.
        Clear();
        gridList.Clear();
        if (helepItemList.Count>0)
        {
            GameObject itemObj = Resources.Load<GameObject>("UIPrefabs/HelpItem");
            for(int i=0;i<helepItemList.Count;i++)
            {
                GameObject gridObj = GameObject.Instantiate(itemObj);
                if (gridObj)
                {
                    HelpItem helpItem = gridObj.GetComponent<HelpItem>();
                    if (helpItem)
                    {
                        helpItem.transform.SetParent(contentRect);
                        helpItem.videoClip= helepItemList[i].movieName;
                        helpItem.SetShowText(helepItemList[i].showName,helepItemList[i].titleName,helepItemList[i].describe);
                        gridList.Add(helpItem);
                    }
                }
            }
        }
        ChangeContentHeight();
    }

    private  void Clear()
    {
        // Children are collected first because DestroyImmediate removes them at once, and the
        // shrinking childCount would make an index loop skip every other child.
        ArrayList list = new ArrayList();
        for (int i = 0; i < contentRect.childCount; i++)
        {
            list.Add(contentRect.GetChild(i).gameObject);
        }
        foreach (GameObject c in list)
        {
            GameObject.DestroyImmediate(c);
        }
    }

    private void ChangeContentHeight()
    {//改变显示列表容量的高度
        if (gridList.Count > 0)
        {
            // Example: padding top 10 and bottom 10, cell height 40, spacing 5, three items gives
            // 20 + 45 × 3 = 155. Spacing is also counted after the last cell. An empty list leaves
            // the height unchanged.
            float contentHeight = gridLayout.padding.top + gridLayout.padding.bottom;
            float newHeight = contentHeight + (gridLayout.cellSize.y + gridLayout.spacing.y) * gridList.Count;
            contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, newHeight);
        }
    }
}
