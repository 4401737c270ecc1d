/*
 * Builds and drives the top menu bar. `InitData` resolves child UI, initialises `ControllFuction`,
 * shows the user name and hooks the sync button. It then calls `LoadMainMenuXml`, which parses the
 * "MainMenu" XML resource into `menuPropertyList`, and `LoadMainMenuUI`, which instantiates one
 * `MainMenuItem` per group, widens the bar and places the sync button after it. The static
 * `dicAllMenuItem`, keyed by each menu's `byName`, is what `MainMenuItem` reads when a menu opens.
 * The remaining handlers branch on `WeddingManager` modes to choose prompts for syncing to a
 * phone, creating a new 2D hall, and setting the title text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// `name` is the displayed text; `byName` is the key, used both as the GameObject name and as the
/// dictionary key.
/// </summary>
public class MenuButtonProperty
{
    public string name;
    public string byName;
}

/// <summary>
/// One XML `Group` element together with its child button entries.
/// </summary>
public class MainMenuProperty
{
    public MenuButtonProperty selfProperty;
    public List<MenuButtonProperty> childList = new List<MenuButtonProperty>();
}

public class TopFuctionPanelManage : MonoBehaviour
{
    private Text sceneText;
	private GameObject SceneShowTextObj;
    private Transform mainMenuTrans;
    [HideInInspector]
    public ControllFuction controllFuction;
    [HideInInspector]
    public BubbleTipMessage bubbleTipShow;
	private Text userName;
	private Button syncIphonButton;

    /// <summary>
    /// 保存一级菜单对应的下一级菜单列表
    /// </summary>
    private List<MainMenuProperty> menuPropertyList = new List<MainMenuProperty>();
    /// <summary>
    /// 保存一级菜单对应的下一级菜单列表
    /// </summary>
    public static Dictionary<string, List<DropItem>> dicAllMenuItem = new Dictionary<string, List<DropItem>>();

    /// <summary>
    /// `Start` reads `SceneShowTextObj`, so this method must have run before `Start`.
    /// </summary>
    public void InitData()
    {
		SceneShowTextObj = transform.Find ("MainMenuShow/SceneShowText").gameObject;
        sceneText = transform.Find("MainMenuShow/SceneShowText/Label").GetComponent<Text>();
        mainMenuTrans = transform.Find("MainMenuShow/MainMenuNode");
		syncIphonButton = transform.Find ("MainMenuShow/SnycIphone").GetComponent<Button> ();

        controllFuction = transform.Find("ControllFuction").GetComponent<ControllFuction>();
        controllFuction.InitData();
        bubbleTipShow = transform.Find("BubbleTipShow").GetComponent<BubbleTipMessage>();

		userName = transform.Find ("MainMenuShow/UserInfo/Text").GetComponent<Text> ();
		userName.text = "用户名：" + MySettings.UserName;

		syncIphonButton.onClick.AddListener (OnSyncIphoneClick);

        // The menu is loaded last, because `LoadMainMenuUI` ends by positioning `syncIphonButton`,
        // which is resolved above.
        LoadMainMenuXml();
    }

    private void Start()
    {
		if (MySettings.CanEditThing) {
			SceneShowTextObj.SetActive (true);
		} else {
			SceneShowTextObj.SetActive (false);
		}
    }

    private void Update()
    {

    }

    private void OnDestroy()
    {
		syncIphonButton.onClick.RemoveListener (OnSyncIphoneClick);
    }

    public static void TipSave2DDrawHall()
    {
        FindUIObject.save2DHall.ShowSaveCasePanel(UpdataDataType.Save2DHall);
        FindUIObject.messageTipShow.HidePanel();
    }

	/// <summary>
	/// Only the x of the anchored position changes; y is kept.
	/// </summary>
	public void SetSnycIphoneButPos(float leftPos){
		RectTransform rectTrans = syncIphonButton.transform.GetComponent<RectTransform> ();
		rectTrans.anchoredPosition = new Vector2 (leftPos, rectTrans.anchoredPosition.y);
    }

	//同步到手机
	public void OnSyncIphoneClick(){
		// Other panels are hidden first. In thing-edit or hall-layout mode, the method only shows
		// a notice. For an existing case with unsaved changes, it offers to save; for an existing
		// case with no unsaved changes, it opens the share panel directly. A new case must be
		// saved before it can be shared.
		FindUIObject.casePanelManage.HideCasePanle ();
		FindUIObject.showHallManage.HideHallPanel ();
		FindUIObject.shortCutManage.HidePlane ();

		if (WeddingManager.Instance.IsEditThingMode) {
			FindUIObject.messageTipShow.ShowButnAndAddEvent (FindUIObject.messageTipShow.HidePanel, false, null, 460f,200f);
			FindUIObject.messageTipShow.SetShowLable ("打开婚礼方案才能同步到手机", "确定", "取消", "提示");
		} else if (WeddingManager.Instance.IsHallLayoutMode) {
			FindUIObject.messageTipShow.ShowButnAndAddEvent (FindUIObject.messageTipShow.HidePanel, false, null, 460f,200f);
			FindUIObject.messageTipShow.SetShowLable ("打开婚礼方案才能同步到手机", "确定", "取消", "提示");
		} else {
			if (!WeddingManager.Instance.IsNewCase) {
				if (WeddingManager.Instance.NeedSaveCase ()) {
					// `CaseGiveUpSave` is passed as the second callback, so declining the save
					// still opens the share panel.
					FindUIObject.messageTipShow.ShowButnAndAddEvent (LeftPanelFuctionManage.TipSaveCase, true, CaseGiveUpSave,460f,200f);
					FindUIObject.messageTipShow.SetShowLable("当前婚礼方案未保存，是否保存","是", "否", "提示");
				} else {
					FindUIObject.shareFuctionManage.ShowSharePanle ();
				}
			} else {
				if (WeddingManager.Instance.NeedSaveCase ()) {
					// No second callback is passed for a new case, so declining the save does not
					// open the share panel.
					FindUIObject.messageTipShow.ShowButnAndAddEvent (LeftPanelFuctionManage.TipSaveCase, true, null,460f,200f);
					FindUIObject.messageTipShow.SetShowLable("当前婚礼方案未保存，是否保存","是", "否", "提示");
				} else {
					FindUIObject.messageTipShow.ShowButnAndAddEvent (FindUIObject.messageTipShow.HidePanel, false, null,460f,200f);
					FindUIObject.messageTipShow.SetShowLable ("需要先保存，才能同步到手机", "确定", "取消", "提示");
				}
			}
		}
	}

	public void CaseGiveUpSave(){
		FindUIObject.shareFuctionManage.ShowSharePanle ();
		FindUIObject.messageTipShow.HidePanel ();
	}

    private IEnumerator Create2DHall()
    {
        FindUIObject.loadingWait.ShowLoadingPanel(true);
        OperationControll.ClearCanvas();
        OperationControll.InitGridBack();
        ShowObectListManage.DestroyALLThingUIOfPaltformNode();

        yield return WeddingManager.Instance.NewCase();
        yield return WeddingManager.Instance.NewHallLayout();

        FindUIObject.Show3DSceneUIPlane(false, string.Empty);
		FindUIObject.topPanelManage.SetCaseOrThingName ();
        FindUIObject.showHallManage.HideHallPanel();
        FindUIObject.loadingWait.HideLoadingPanel();
        // The mouse control component is turned off once the 2D hall is ready.
        FindUIObject.mouseControl.enabled = false;
    }

    /// <summary>
    /// 创建新的2D户型
    /// </summary>
    public void NewCreate2DHall()
    {
        StartCoroutine(Create2DHall());
    }

    public void SetCaseOrThingName()
    {
		// The title's visibility follows `FindUIObject.isShowCaseHallCloseBut`.
		if (!FindUIObject.isShowCaseHallCloseBut) {
			SceneShowTextObj.SetActive (false);
		} else {
			SceneShowTextObj.SetActive (true);
		}

        // The title text shows the thing name in thing-edit mode, the case name outside
        // hall-layout mode, and the hall name otherwise; an empty name falls back to a
        // placeholder.
        if (WeddingManager.Instance)
        {
            if (WeddingManager.Instance.IsEditThingMode)
            {
                if (!string.IsNullOrEmpty(WeddingManager.Instance.EditThingName))
                {
                    sceneText.text = WeddingManager.Instance.EditThingName;
                }
                else
                {
                    sceneText.text = "未命名素材";
                }
            }
            else if (!WeddingManager.Instance.IsHallLayoutMode)
            {
                if (!string.IsNullOrEmpty(WeddingManager.Instance.EditCaseName))
                {
                    sceneText.text = WeddingManager.Instance.EditCaseName;
                }
                else
                {
                    sceneText.text = "未命名方案";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(WeddingManager.Instance.EditHallName))
                {
                    sceneText.text = WeddingManager.Instance.EditHallName;
                }
                else
                {
                    sceneText.text = "未命名户型";
                }
            }
        }
    }

    /// <summary>
    /// 从xml文件里读取菜单项
    /// </summary>
    public void LoadMainMenuXml()
    {
        TextAsset configAsset = Resources.Load<TextAsset>("TextFile/MainMenu");
        // If the resource is missing, the method logs and returns, leaving the menu bar empty and
        // the sync button unpositioned.
        if (configAsset == null) {
            Debug.Log("Isn't exit MainMenu file.");
            return;
        }

        XmlDocument mainXmlDoc = new XmlDocument();
        // A null resolver stops the document from fetching external resources referenced by the
        // XML.
        mainXmlDoc.XmlResolver = null;
        mainXmlDoc.LoadXml(configAsset.text);
        // The root must be "MainMenu". Each `Group` child becomes a top menu, and that group's
        // child elements become its drop items; children with any other name are skipped.
        XmlNodeList nodeList = mainXmlDoc.SelectSingleNode("MainMenu").ChildNodes;//获取MainMenu下的所有子节点
        foreach (XmlElement xe in nodeList)//遍历所有子节点
        {
            MainMenuProperty menuProperty = new MainMenuProperty();
            if (xe.Name == "Group")
            {
                // Without `CanEditThing`, the group whose `byName` is "Source" is left out
                // entirely.
                if (!MySettings.CanEditThing && xe.GetAttribute("byName") == "Source"){//没有素材数据权限，隐藏素材菜单
                    continue;
                }

                menuProperty.selfProperty = new MenuButtonProperty();
                menuProperty.selfProperty.name = xe.GetAttribute("name");
                menuProperty.selfProperty.byName = xe.GetAttribute("byName");

                foreach (XmlElement xe1 in xe.ChildNodes)
                {

                    MenuButtonProperty buttonProperty = new MenuButtonProperty();
                    buttonProperty.name = xe1.GetAttribute("name");
                    buttonProperty.byName = xe1.GetAttribute("byName");
                    menuProperty.childList.Add(buttonProperty);
                }

                menuPropertyList.Add(menuProperty);
            }
        }
        LoadMainMenuUI();
    }

    private void LoadMainMenuUI()
    {
        // Clearing the dictionary here drops any lists left from an earlier build.
        dicAllMenuItem.Clear();

        RectTransform mainRect = mainMenuTrans.GetComponent<RectTransform>();
        if (menuPropertyList.Count > 0)
        {
            // Width accumulates from the layout's left padding; for example, padding 10 with items
            // 80 and 100 wide makes the node 190 wide, because layout spacing is not added.
            float lefteSpace = mainMenuTrans.GetComponent<HorizontalLayoutGroup>().padding.left;
            for (int i = 0; i < menuPropertyList.Count; i++)
            {
                GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("UIPrefabs/MainMenuItem"));
                go.transform.SetParent(mainMenuTrans);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                MainMenuItem menuItem = go.GetComponent<MainMenuItem>();

                // The name must be set before the item is used, because `MainMenuItem` keys its
                // dictionary lookups on `transform.name`.
                go.name = menuPropertyList[i].selfProperty.byName;
                menuItem.SetShowName(menuPropertyList[i].selfProperty.name);
                lefteSpace += menuItem.GetShowWidth();

                // A duplicate `byName` keeps the existing list.
                if (!dicAllMenuItem.ContainsKey(go.name))
                {
                    dicAllMenuItem[go.name] = new List<DropItem>();
                }

                for (int j = 0; j < menuPropertyList[i].childList.Count; j++)
                {
                    menuItem.CreateDropItemUI( menuPropertyList[i].childList[j].byName, 
					                          menuPropertyList[i].childList[j].name);
                }
                menuItem.AddDropItemListHeight(5);

                mainRect.sizeDelta = new Vector2(lefteSpace, mainRect.sizeDelta.y);
            }
        }

		// The button is placed at the menu node's right edge; for example, anchored x 20 and width
		// 190 put it at 210.
		SetSnycIphoneButPos (mainRect.anchoredPosition.x + mainRect.rect.width);
    }

}
