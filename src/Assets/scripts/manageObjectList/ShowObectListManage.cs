/*
 * Builds and maintains the left-hand object list that mirrors the scene's ThingObject tree, plus
 * the top toggles that swap it for an environment-light panel or an info panel. Each listed scene
 * GameObject carries a SceneObjectRecordUIItem whose objectListItem points at its row. Rows are
 * nested as child transforms of their parent's row, or placed in one of two root containers chosen
 * by area type. Layout is done by hand: SetHeightOfUIItem sums heights bottom-up, SetUIItemPos
 * stacks children top-down, and SortShowContentChildUIItem stacks the root rows and sizes the
 * containers. Search builds separate flat rows that are cross-linked to the originals. The static
 * fields are assigned in InitData and read by every static helper, so InitData has to run before
 * any of them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

//topToggle,这个激活的左侧列表内容，还有右侧的渲染项
//左侧分支有,ModelList（已有的模型列表），RenderList，InfoList，TerrainList
//itemlist (三种item显示),renderList（灯光），InfoList表示显示配置信息
//点击左侧的folderButton，控制展开

//动态生成ItemList.有两种分法，按模型的类型分和按场景楼层进行分

//编辑模式下显示当前场景的编辑文件
public class ShowObectListManage : MonoBehaviour
{
    /// <summary>
    /// Left scroll view that holds the case, thing and search containers; its ScrollRect content is
    /// repointed to whichever container is shown.
    /// </summary>
    static GameObject showLeftContentObj;
    /// <summary>
    /// Root container for rows whose scene objects are not in the Thing area; it is the one shown
    /// outside edit-thing mode, and SortShowContentChildUIItem stacks its active children.
    /// </summary>
    static Transform showEditorCaseItemTrans;
    /// <summary>
    /// Label colour of the toggle that is on; normalColor is what a label gets back when its toggle
    /// turns off.
    /// </summary>
    static Color heightColor = new Color(0xfe / 255f, 0x3e / 255f, 0x62 / 255f, 1);
    
    /// <summary>
    /// Right-hand panel that holds the environment light controls; only visible while the
    /// environment toggle is on.
    /// </summary>
    GameObject showRightContentObj;
    GameObject showInfoContentObj;
    Toggle topObjListToggle;
    /// <summary>
    /// Static because the static SetEnvironProperty has to check whether the environment tab is on.
    /// </summary>
    static Toggle topEnvironToggle;
    Toggle topInfoToggle;

    /// <summary>
    /// Indent, in local units, added per nesting level to a child row's ThingItem; parent at x 0
    /// puts the child at 14 and the grandchild at 28, and each row's width shrinks by the same
    /// amount.
    /// </summary>
    static float offXPos = 14;
    /// <summary>
    /// Name of the child that every row must contain; layout code finds it with Transform.Find and
    /// uses its height as the row's own header height.
    /// </summary>
    static string thingItemName = "ThingItem";
    /// <summary>
    /// Child of a row that OnHideNonPlatformNode shows or hides together with the line and
    /// ThingItem children.
    /// </summary>
    static string selectButtonName = "SelectButton";
    static string showLineName = "line";

    /// <summary>
    /// Root container for rows whose area type is Thing; shown in edit-thing mode and active by
    /// default after InitData.
    /// </summary>
    static Transform showEditorThingItemTrans;

    /// <summary>
    /// Container for flat search-result rows; emptied before each search and hidden when the search
    /// text is cleared.
    /// </summary>
    static Transform showSearchItemTrans;


    /// <summary>
    /// Light panel component; InitColor is called each time the environment tab is opened and from
    /// SetEnvironProperty.
    /// </summary>
    static EnvironmentalLightManage environmentalLight;

    /// <summary>
    /// Visible viewport of the left list; its height decides whether containers grow and whether
    /// ShowCurrentThingUIItem needs to scroll.
    /// </summary>
    static RectTransform leftViewPort;

    /// <summary>
    /// Captured from the object-list label in InitData before that label is recoloured, then used
    /// to restore any label whose toggle turns off.
    /// </summary>
    static Color normalColor;

    /// <summary>
    /// Static because GetSelectSearchUI, a static method, filters by its current text.
    /// </summary>
    static InputField searchInpuField;
    Button searchButton;


    /// <summary>
    /// Only schedules DelayInitNode; the coroutine reads the static containers InitData assigns, so
    /// InitData must already have run when it resumes.
    /// </summary>
    void Start()
    {
        StartCoroutine(DelayInitNode());
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Resolves every panel by fixed child path and wires the listeners; a renamed child in the
    /// prefab makes Find return null and the chained call fail. It leaves the list tab on, the
    /// thing container visible, and the case, search, right and info panels hidden.
    /// </summary>
    public void InitData()
    {
        //左侧节点
        showLeftContentObj = transform.Find("ShowLeftContent").gameObject;
        showLeftContentObj.SetActive(true);
        topObjListToggle = transform.Find("ToggleGroup/ThingList").GetComponent<Toggle>();
        // Read before the next two lines recolour the label; reading it afterwards would make
        // normalColor equal to heightColor.
        normalColor = topObjListToggle.transform.Find("Label").GetComponent<Text>().color;
        // isOn is set before AddListener, so OnObjListChange does not fire for this initial state
        // and the label is highlighted by hand on the next line.
        topObjListToggle.isOn = true;
        topObjListToggle.transform.Find("Label").GetComponent<Text>().color = heightColor;
        topObjListToggle.onValueChanged.AddListener(OnObjListChange);

        topEnvironToggle = transform.Find("ToggleGroup/AmbientList").GetComponent<Toggle>();
        // Set before its listener is added, so OnEnvironChange does not run and InitColor is not
        // called here.
        topEnvironToggle.isOn = false;
        topEnvironToggle.onValueChanged.AddListener(OnEnvironChange);

        topInfoToggle = transform.Find("ToggleGroup/InfoList").GetComponent<Toggle>();
        // Its initial isOn is whatever the prefab holds.
        topInfoToggle.onValueChanged.AddListener(OnInfoChange);

        //左侧节点一般初始化
        leftViewPort = transform.Find("ShowLeftContent/Viewport").GetComponent<RectTransform>();
        showEditorCaseItemTrans = transform.Find("ShowLeftContent/Viewport/EditorCaseContent");
        // Hidden for now; OnChangeUIPlaformNode in DelayInitNode later decides which of the case
        // and thing containers is active.
        showEditorCaseItemTrans.gameObject.SetActive(false);

        showEditorThingItemTrans = transform.Find("ShowLeftContent/Viewport/EditorThingContent");
        showEditorThingItemTrans.gameObject.SetActive(true);

        showSearchItemTrans = transform.Find("ShowLeftContent/Viewport/SearchContent");
        showSearchItemTrans.gameObject.SetActive(false);

        searchInpuField = transform.Find("SearchAndFilter/Search/InputField").GetComponent<InputField>();
        // Typing turns scene mouse control off; ending the edit turns it back on in
        // OnSearchEditorChange.
        searchInpuField.onValueChanged.AddListener(OnSearchChangeClick);
        searchInpuField.onEndEdit.AddListener(OnSearchEditorChange);

        searchButton = transform.Find("SearchAndFilter/Search/SearchButton").GetComponent<Button>();
        searchButton.onClick.AddListener(OnSearchClick);

        //右侧节点
        showRightContentObj = transform.Find("ShowRightContent").gameObject;
        // Looked up while its panel is still active, then the panel is hidden on the next line.
        environmentalLight = transform.Find("ShowRightContent/Viewport/Content/DirectionNode").GetComponent<EnvironmentalLightManage>();
        showRightContentObj.SetActive(false);

        //info节点
        showInfoContentObj = transform.Find("ShowInfoContent").gameObject;
        showInfoContentObj.SetActive(false);
    }

    /// <summary>
    /// Removes exactly the listeners added in InitData; if InitData never ran these fields are null
    /// and the calls fail.
    /// </summary>
    void OnDestroy()
    {
        topObjListToggle.onValueChanged.RemoveListener(OnObjListChange);
        topEnvironToggle.onValueChanged.RemoveListener(OnEnvironChange);
        topInfoToggle.onValueChanged.RemoveListener(OnInfoChange);

        searchInpuField.onValueChanged.RemoveListener(OnSearchChangeClick);
        searchInpuField.onEndEdit.RemoveListener(OnSearchEditorChange);
        searchButton.onClick.RemoveListener(OnSearchClick);
    }

    /// <summary>
    /// Builds the initial rows for everything under the Case area, one frame after Start, so that
    /// the rows exist before the user interacts with the list.
    /// </summary>
    IEnumerator DelayInitNode()
    {
        // A yielded int is not one of Unity's wait instructions, so the coroutine just resumes on
        // the next frame; the 10 is not a frame or second count.
        yield return 10;

        // Activates the container that matches the current mode and points the scroll rect at it
        // before any rows are added.
        OnChangeUIPlaformNode();

        //创建当前场景已有的模型
        ThingObject caseNode = WeddingManager.Instance.GetArea(WeddingAreaType.Case);
        // Only direct children of the Case area are visited here; a child whose GameObject already
        // has a SceneObjectRecordUIItem is taken as already listed and skipped.
        foreach (WeddingArea item in caseNode.ChildThings)
        {
            if (!item.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
            {
                // Main and guest tables get a row of their own plus one row per child thing, all
                // built with isSortChild false, and one refresh on the table afterwards lays them
                // out together.
                if (item.AreaType == WeddingAreaType.MainTable || item.AreaType == WeddingAreaType.GuestTable)
                {
                    if (!item.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
                    {
                        // CreateObjectItem returns null without this component, so it is added
                        // first; after this, a null result only comes from a failed prefab load.
                        item.gameOjbect.AddComponent<SceneObjectRecordUIItem>();
                    }
                    var parentItem = CreateObjectItem(item, false);
                    if (parentItem != null)
                    {
                        // Each child also gets a record first, for the same reason, before its row
                        // is created.
                        foreach (WeddingArea tempItem in item.ChildThings) //把这两个节点默认放到第一个桌布父节点之下
                        {
                            if (!tempItem.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
                            {
                                tempItem.gameOjbect.AddComponent<SceneObjectRecordUIItem>();
                            }
                            var childItem = CreateObjectItem(tempItem, false);
                            if (childItem != null)//放置子桌布节点
                            {
                                // CreateObjectItem already nested the child under the table's row
                                // through the parent record; this makes the nesting explicit and
                                // copies the table row's display name onto the child row, so a
                                // name search for the table also collects these rows.
                                childItem.transform.SetParent(parentItem.transform);
                                childItem.Name = parentItem.Name;
                            }
                        }
                        // isSortChild false refreshes the table row's expand button and restacks
                        // the root containers but skips the recursive height and position pass.
                        RerfreshThingToUIItem(parentItem.GetThingObject(), false);
                    }
                }
                else
                {
                    // Every other area goes through the general path with isClosCollider true,
                    // which leaves mesh and sphere colliders enabled, and without per-subtree
                    // sorting.
                    CreateUIItemDependentThingObject(item, true, false);
                }
            }
        }

        //生成左侧列表item需要时间，用ienumerator保证排序
        yield return null;
    }
    /// <summary>
    /// 场景物体列表
    /// </summary>
    /// <param name="value"></param>
    public void OnObjListChange(bool value)
    {
        // On: shows the left list, hides the other two panels and highlights the label. Off only
        // restores the label colour, since the toggle that turns on shows its own panel.
        if (value)
        {
            showLeftContentObj.SetActive(true);
            showRightContentObj.SetActive(false);
            showInfoContentObj.SetActive(false);
            topObjListToggle.transform.Find("Label").GetComponent<Text>().color = heightColor;
        }
        else
        {
            topObjListToggle.transform.Find("Label").GetComponent<Text>().color = normalColor;
        }
    }
    /// <summary>
    /// 环境属性（灯光）列表
    /// </summary>
    /// <param name="value"></param>
    public void OnEnvironChange(bool value)
    {
        // Same pattern as OnObjListChange, and it also refreshes the light panel's colours every
        // time this tab is opened.
        if (value)
        {
            showLeftContentObj.SetActive(false);
            showInfoContentObj.SetActive(false);
            showRightContentObj.SetActive(true);
            environmentalLight.InitColor();
            topEnvironToggle.transform.Find("Label").GetComponent<Text>().color = heightColor;
        }
        else
        {
            topEnvironToggle.transform.Find("Label").GetComponent<Text>().color = normalColor;
        }
    }
    /// <summary>
    /// Static hook for refreshing light values from outside; it does nothing while the environment
    /// tab is off, and opening the tab calls InitColor anyway.
    /// </summary>
    public static void SetEnvironProperty()//更新数值
    {
        if (topEnvironToggle.isOn)
        {
            environmentalLight.InitColor();
        }
    }

    /// <summary>
    /// 具体物体属性列表
    /// </summary>
    /// <param name="value"></param>
    public void OnInfoChange(bool value)
    {
        // Same pattern as the other two toggles, showing the info panel.
        if (value)
        {
            showLeftContentObj.SetActive(false);
            showRightContentObj.SetActive(false);
            showInfoContentObj.SetActive(true);
            topInfoToggle.transform.Find("Label").GetComponent<Text>().color = heightColor;
        }
        else
        {
            topInfoToggle.transform.Find("Label").GetComponent<Text>().color = normalColor;
        }
    }
    /// <summary>
    /// Fires on every change to the field's text and turns off the mouse control component while
    /// typing goes on.
    /// </summary>
    public void OnSearchChangeClick(string value)
    {
        FindUIObject.mouseControl.enabled = false;
    }
    /// <summary>
    /// 搜索编辑事件
    /// </summary>
    /// <param name="value"></param>
    public void OnSearchEditorChange(string value)
    {
        // Re-enables mouse control whenever editing ends. With text present the search only runs
        // if Return or keypad Enter is down this frame, so leaving the field without Enter does
        // nothing; with empty text it always runs, which takes the list back to the normal
        // container.
        FindUIObject.mouseControl.enabled = true;
        if (!string.IsNullOrEmpty(searchInpuField.text))
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                SearchFuction();
            }
        }
        else
        {
            SearchFuction();
        }
    }
    /// <summary>
    /// The button runs the search without any key check.
    /// </summary>
    public void OnSearchClick()
    {
        SearchFuction();
    }
    /// <summary>
    /// With text, replaces the search results: each name key from GetCurrNodeUIAndName that
    /// contains the text contributes all of its rows. string.Contains is case-sensitive, so "Chair"
    /// matches keys "Chair" and "ArmChair" but not "chair". With empty text, hides the results and
    /// points the scroll rect back at the container for the current mode.
    /// </summary>
    void SearchFuction()
    {
        if (!string.IsNullOrEmpty(searchInpuField.text))
        {
            ClearSearchPanleChild();
            showSearchItemTrans.gameObject.SetActive(true);
            // The scroll rect must scroll the search container while results are shown; the else
            // branch hands it back.
            showLeftContentObj.GetComponent<ScrollRect>().content = showSearchItemTrans.GetComponent<RectTransform>();
            //search
            Dictionary<string, List<ObjectListItem>> dicUItem = GetCurrNodeUIAndName();
            foreach (var item in dicUItem.Keys)
            {
                if (item.Contains(searchInpuField.text))
                {
                    for (int i = 0; i < dicUItem[item].Count; i++)
                    {
                        var thingobj = dicUItem[item][i].GetThingObject();
                        // CreatSearchUIItem restacks all search rows after each insert, so results
                        // appear in dictionary key order, top to bottom.
                        CreatSearchUIItem(thingobj);
                    }
                }
            }
        }
        else
        {
            showSearchItemTrans.gameObject.SetActive(false);
            ClearSearchPanleChild();
            if (WeddingManager.Instance.IsEditThingMode)
            {
                showLeftContentObj.GetComponent<ScrollRect>().content = showEditorThingItemTrans.GetComponent<RectTransform>();
            }
            else
            {
                showLeftContentObj.GetComponent<ScrollRect>().content = showEditorCaseItemTrans.GetComponent<RectTransform>();
            }
        }
    }

    /// <summary>
    /// Children are copied into a list first because DestroyImmediate removes each child at once;
    /// destroying by index while counting up would shift the remaining children and skip every
    /// other one.
    /// </summary>
    void ClearSearchPanleChild()
    {
        ArrayList childObj = new ArrayList();
        for (int i = 0; i < showSearchItemTrans.childCount; i++)
        {
            var child = showSearchItemTrans.GetChild(i);
            childObj.Add(child.gameObject);
        }

        foreach (GameObject child in childObj)
        {
            DestroyImmediate(child);
        }
    }
    /// <summary>
    /// Only meaningful while search text is present, otherwise returns an empty list. Collects the
    /// rows of the selected objects and all their descendant rows, active or not, without
    /// duplicates, then keeps those whose Name contains the search text. With isAllSelect false the
    /// loop stops after the first selected entry, whether or not that entry had a row.
    /// </summary>
    public static List<ObjectListItem> GetSelectSearchUI(bool isAllSelect = true)
    {
        if (!string.IsNullOrEmpty(searchInpuField.text))
        {
            List<ObjectListItem> listActiveItem = new List<ObjectListItem>();//去申请的里面某一个和另外的一个，其包含的子物体要提出掉
            for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
            {
                var sceneObjectRecord = SelectThing.GetCurrSelectList()[i].GetComponent<SceneObjectRecordUIItem>();
                if (sceneObjectRecord && sceneObjectRecord.objectListItem != null)
                {
                    GetActiveUIItem(sceneObjectRecord.objectListItem, listActiveItem, true);
                }
                if (!isAllSelect)//只需要唯一一个
                {
                    break;
                }
            }
            List<ObjectListItem> listRealItem = new List<ObjectListItem>();
            for (int i = 0; i < listActiveItem.Count; i++)
            {
                if (listActiveItem[i].Name.Contains(searchInpuField.text))
                {
                    listRealItem.Add(listActiveItem[i]);
                }
            }
            listActiveItem.Clear();
            return listRealItem;
        }
        else
        {
            return new List<ObjectListItem>();
        }
    }
    /// <summary>
    /// 单独处理主/辅桌布中相关节点
    /// </summary>
    public static void CreateMainAndGusetTableCloneNode()
    {
        // Takes the parent of the MainTable area, not the area itself, as the table node; its row
        // must already exist through a record, otherwise nothing is done for the main table.
        ThingObject mainTableNode = WeddingManager.Instance.GetArea(WeddingAreaType.MainTable).ParentThing;
        var mainSceneObjectRecord = mainTableNode.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
        if (mainSceneObjectRecord)
        {
            var parentItem = mainSceneObjectRecord.objectListItem;
            if (parentItem != null)
            {
                //第一个为放置freeTableAdjust
                for (int i = 0; i < mainTableNode.ChildThings.Count; i++)//放置子桌布节点 
                {
                    if (i != 0)
                    {
                        if (!mainTableNode.ChildThings[i].gameOjbect.GetComponent<SceneObjectRecordUIItem>())
                        {
                            mainTableNode.ChildThings[i].gameOjbect.AddComponent<SceneObjectRecordUIItem>();
                        }
                        var childItem = CreateObjectItem(mainTableNode.ChildThings[i], false);
                        if (childItem != null)
                        {
                            childItem.transform.SetParent(parentItem.transform);
                        }
                    }
                }
                // One refresh without sorting after all children are added, then
                // HideChildeUIItem(false) is applied to the table row.
                RerfreshThingToUIItem(mainTableNode, false);
                parentItem.HideChildeUIItem(false);
            }
        }

        // Same steps as the main table, for the guest table node.
        ThingObject guestTableNode = WeddingManager.Instance.GetArea(WeddingAreaType.GuestTable).ParentThing;
        var guestSceneObjectRecord = guestTableNode.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
        if (guestSceneObjectRecord)
        {
            var parentItem = guestSceneObjectRecord.objectListItem;
            if (parentItem)
            {
                //第一个为放置freeTableAdjust
                for (int i = 0; i < guestTableNode.ChildThings.Count; i++)//放置子桌布节点 
                {
                    if (i != 0)
                    {
                        if (!guestTableNode.ChildThings[i].gameOjbect.GetComponent<SceneObjectRecordUIItem>())
                        {
                            guestTableNode.ChildThings[i].gameOjbect.AddComponent<SceneObjectRecordUIItem>();
                        }
                        var childItem = CreateObjectItem(guestTableNode.ChildThings[i], false);
                        if (childItem != null)
                        {
                            childItem.transform.SetParent(parentItem.transform);
                        }
                    }
                }
                RerfreshThingToUIItem(guestTableNode, false);
                parentItem.HideChildeUIItem(false);
            }
        }
    }

    /// <summary>
    /// Loads the row prefab from Resources on every call and instantiates it without a parent;
    /// callers parent it and reset scale, rotation and anchors. Returns null when the prefab cannot
    /// be loaded.
    /// </summary>
    public static ObjectListItem LoadShowObjcetListItem()
    {
        GameObject go = Resources.Load("UIPrefabs/ObectListNode") as GameObject;
        if (go != null)
        {
            GameObject modelInforObj = Instantiate(go);
            return modelInforObj.GetComponent<ObjectListItem>();
        }
        return null;
    }

    /// <summary>
    /// Builds a flat result row for a thing that has a record. Unlike CreateObjectItem it does not
    /// overwrite record.objectListItem, so the record keeps pointing at the list row; the two rows
    /// are linked to each other through SetSearchUIItem instead.
    /// </summary>
    public static ObjectListItem CreatSearchUIItem(ThingObject thingobj)
    {
        if (thingobj == null || !thingobj.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
        {
            return null;
        }
        var objectItem = LoadShowObjcetListItem();
        if (objectItem != null)
        {
            objectItem.SetSelectThingObject(thingobj);
            objectItem.isSearchUI = true;
            objectItem.name = thingobj.Name;
            objectItem.Name = thingobj.Name;
            var objOutListItem = thingobj.gameOjbect.GetComponent<SceneObjectRecordUIItem>().objectListItem;
            objectItem.SetSearchUIItem(objOutListItem);
            objOutListItem.SetSearchUIItem(objectItem);

            objectItem.transform.SetParent(showSearchItemTrans);

            // Result rows cannot be renamed. The type label is chosen by the first matching flag
            // in order group, light, model, and stays empty for groups that are not thing groups.
            objectItem.DisableChangeNameInput();
            objectItem.SetThingTypeName(string.Empty);
            if (thingobj.IsThingGroup)
            {
                objectItem.SetThingTypeName("组合");
            }
            else if (thingobj.IsLight)
            {
                objectItem.SetThingTypeName("灯光");
            }
            else if (!thingobj.IsGroup)
            {
                objectItem.SetThingTypeName("模型");
            }

            // Anchors at the top edge stretched across the width with sizeDelta.x 0, so the row is
            // as wide as its container and keeps its own height; the y position is set by
            // SortSearchUIItem.
            objectItem.transform.localScale = Vector3.one;
            objectItem.transform.rotation = Quaternion.identity;
            RectTransform rect = objectItem.GetComponent<RectTransform>();
            rect.anchorMin = new Vector2(0, 1);
            rect.anchorMax = new Vector2(1, 1);
            rect.sizeDelta = new Vector2(0, rect.sizeDelta.y);
            rect.anchoredPosition = Vector2.zero;

            SortSearchUIItem();
        }
        return objectItem;
    }

    /// <summary>
    /// Stacks active result rows from the top: each row's y is minus the total height of the active
    /// rows above it. Heights 30, 30 and 40 give y 0, -30 and -60 and a total of 100. Every
    /// ThingItem is reset to x 0 and fold buttons are hidden, since results are flat.
    /// </summary>
    public static void SortSearchUIItem()
    {
        float addHeight = 0;
        for (int i = 0; i < showSearchItemTrans.childCount; i++)
        {
            RectTransform rect = showSearchItemTrans.GetChild(i).GetComponent<RectTransform>();
            if (rect.gameObject.activeSelf)
            {
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -addHeight);

                RectTransform rectButton = rect.Find(thingItemName).GetComponent<RectTransform>();
                rectButton.anchoredPosition = new Vector2(0, rectButton.anchoredPosition.y);

                addHeight += rect.rect.height;

                ObjectListItem objectItem = rect.GetComponent<ObjectListItem>();
                if (objectItem != null)
                {
                    objectItem.HideFlodButton();
                }
            }
        }

        RectTransform rectParent = showSearchItemTrans.GetComponent<RectTransform>();
        // The container is only resized when the total is taller than the viewport; it is never
        // shrunk here.
        if (addHeight > leftViewPort.rect.height)
        {
            rectParent.sizeDelta = new Vector2(rectParent.sizeDelta.x, addHeight);
        }
    }

    /// <summary>
    /// 创建或刷新UI
    /// </summary>
    /// <param name="thingobj"></param>
    /// <returns></returns>
    public static ObjectListItem CreateObjectItem(ThingObject thingobj, bool isSortChild = true)
    {
        // Returns null before the profiler sample begins, so no unmatched sample is left; a row
        // can only be made for a thing whose GameObject already has a record.
        if (thingobj == null || !thingobj.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
        {
            return null;
        }
        HBProfileManager.Instance.BeginSample("SOLM::CreateObjectItem");
        var objectItem = LoadShowObjcetListItem();
        if (objectItem != null)
        {
            objectItem.SetSelectThingObject(thingobj);
            objectItem.name = thingobj.Name;
            // This link is what GetThingUIItem, ChangeUIItemParent, search and layout use to go
            // from a scene object to its row; a second call for the same thing replaces the link
            // with the new row.
            thingobj.gameOjbect.GetComponent<SceneObjectRecordUIItem>().objectListItem = objectItem;

            // Display name and rename permission have to be set before parenting, as they depend
            // only on the thing.
            SetNodeChineseNameAndDisableChangeName(objectItem);

            // SetParent keeps the world transform, which can leave odd local scale and rotation,
            // so those are reset right after parenting.
            SetPlatformUIItemNode(objectItem);

            objectItem.transform.localScale = Vector3.one;
            objectItem.transform.rotation = Quaternion.identity;
            RectTransform rect = objectItem.GetComponent<RectTransform>();
            rect.anchorMin = new Vector2(0, 1);
            rect.anchorMax = new Vector2(1, 1);
            rect.sizeDelta = new Vector2(0, rect.sizeDelta.y);
            rect.anchoredPosition = Vector2.zero;

            //计算Y，排序ui
            SetRootNodeThingUIItemPos(thingobj, isSortChild);
        }
        HBProfileManager.Instance.EndSample();
        return objectItem;
    }
    ///设置节点中文名和只读属性
    private static void SetNodeChineseNameAndDisableChangeName(ObjectListItem objectItem)
    {
        ThingObject thingobj = objectItem.GetThingObject();
        //修改主桌布的名字为桌，辅桌布的名字为全部
        if (thingobj != null)
        {
            if (thingobj.ObjectType == ThingObjectType.Area)
            {
                objectItem.Name = WeddingAreaCase.GetThingArea(thingobj).AliasName;
                objectItem.DisableChangeNameInput();
                objectItem.SetThingTypeName(string.Empty);
            }
            else
            {
                if (!thingobj.IsNormalGroup)
                {
                    objectItem.DisableChangeNameInput();
                }
                objectItem.Name = thingobj.Name;
                objectItem.SetThingTypeName(string.Empty);
                if (thingobj.IsThingGroup)
                {
                    objectItem.SetThingTypeName("组合");
                }
                else if (thingobj.IsLight)
                {
                    objectItem.SetThingTypeName("灯光");
                }
                else if (!thingobj.IsGroup)
                {
                    objectItem.SetThingTypeName("模型");
                }
            }
        }
    }
    /// <summary>
    /// 平台列表要特殊处理（点击模型半透明选中）
    /// </summary>
    /// <param name="objectItem"></param>
    private static void SetPlatformUIItemNode(ObjectListItem objectItem)
    {
        ThingObject thingobj = objectItem.GetThingObject();
        if (thingobj == null)
        {
            HBLog.Error("Creat UI'thingObject is not exist");
            return;
        }
        if (thingobj.ParentThing == null)
        {
            HBLog.Error("Platform parentNode (hall、sign...) is not exist");
            return;
        }

        var sceneObjectRecord = thingobj.ParentThing.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
        if (sceneObjectRecord)
        {
            objectItem.transform.SetParent(sceneObjectRecord.objectListItem.transform);
            if (!sceneObjectRecord.objectListItem.IsExpand)//根节点是合起的
            {
                objectItem.transform.gameObject.SetActive(false);
            }
        }
        else
        {
            if (WeddingAreaCase.GetThingArea(thingobj).AreaType == WeddingAreaType.Thing)
            {
                objectItem.transform.SetParent(showEditorThingItemTrans);
            }
            else
            {
                objectItem.transform.SetParent(showEditorCaseItemTrans);
            }
        }
    }
    /// <summary>
    /// 场景物体排序
    /// </summary>
    private static void SortShowContentChildUIItem()
    {
        float addHeight = 0;
        for (int i = 0; i < showEditorCaseItemTrans.childCount; i++)
        {
            RectTransform rect = showEditorCaseItemTrans.GetChild(i).GetComponent<RectTransform>();
            if (rect.gameObject.activeSelf)
            {
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -addHeight);

                RectTransform rectButton = rect.Find(thingItemName).GetComponent<RectTransform>();
                rectButton.anchoredPosition = new Vector2(0, rectButton.anchoredPosition.y);

                addHeight += rect.rect.height;

                ObjectListItem objectItem = rect.GetComponent<ObjectListItem>();
                if (objectItem != null)
                {
                    objectItem.ShowHideExpandButtonClick();
                }
                // For main and guest table rows, the expand button of the first child thing is
                // refreshed too, through an ObjectListItem looked up on that child's scene
                // GameObject rather than through its record.
                if (objectItem.GetThingObject() != null)
                {
                    WeddingAreaType thingAreaType = WeddingAreaCase.GetThingArea(objectItem.GetThingObject()).AreaType;
                    if (thingAreaType == WeddingAreaType.MainTable || thingAreaType == WeddingAreaType.GuestTable)
                    {
                        //展开子节点FreeTableAdjust，其他的关掉
                        if (objectItem.GetThingObject().ChildThings[0] != null && objectItem.GetThingObject().ChildThings[0].gameOjbect != null &&
                            objectItem.GetThingObject().ChildThings[0].gameOjbect.GetComponent<ObjectListItem>())
                        {
                            objectItem.GetThingObject().ChildThings[0].gameOjbect.GetComponent<ObjectListItem>().ShowHideExpandButtonClick();
                        }
                    }
                }
            }
        }
        RectTransform rectParent = showEditorCaseItemTrans.GetComponent<RectTransform>();
        // Set to the exact total, so the case container also shrinks when rows are removed, unlike
        // the search container.
        rectParent.sizeDelta = new Vector2(rectParent.sizeDelta.x, addHeight);

        addHeight = 0;
        for (int i = 0; i < showEditorThingItemTrans.childCount; i++)
        {
            RectTransform rect = showEditorThingItemTrans.GetChild(i).GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -addHeight);

            RectTransform rectButton = rect.Find(thingItemName).GetComponent<RectTransform>();
            rectButton.anchoredPosition = new Vector2(0, rectButton.anchoredPosition.y);
            rectButton.sizeDelta = new Vector2(0, rectButton.sizeDelta.y);

            addHeight += rect.rect.height;

            ObjectListItem objectItem = rect.GetComponent<ObjectListItem>();
            if (objectItem != null)
            {
                objectItem.ShowHideExpandButtonClick();
            }
        }
        RectTransform rectParent2 = showEditorThingItemTrans.GetComponent<RectTransform>();
        rectParent2.sizeDelta = new Vector2(rectParent2.sizeDelta.x, addHeight);
    }

    /// <summary>
    /// 有模型物体的UI
    /// </summary>
    /// <param name="thingobj"></param>
    /// <param name="isClosCollider"></param>
    /// <param name="isSortChild"></param>
    public static void CreateUIItemDependentThingObject(ThingObject thingobj, bool isClosCollider = true, bool isSortChild = true)
    {
        var sceneObjectRecord = thingobj.gameObject.GetComponent<SceneObjectRecordUIItem>();
        if (sceneObjectRecord == null || sceneObjectRecord.objectListItem == null)
        {
            CreateSimpleUIItem(thingobj, isClosCollider, isSortChild);
        }
        if (thingobj.IsNormalGroup)
        {
            CreateGroupThingUIItem(thingobj, isClosCollider, isSortChild);
        }
        // Final refresh from this thing itself, not from its topmost listed ancestor as
        // SetRootNodeThingUIItemPos would do.
        RerfreshThingToUIItem(thingobj, isSortChild);
    }
    /// <summary>
    /// 选择多个模型后，编组，转移UI
    /// </summary>
    /// <param name="thingobj"></param>
    public static void SetNewMakeGroupChilidUIItem(ThingObject thingobj)
    {
        for (int i = 0; i < thingobj.ChildThings.Count; i++)
        {
            ChangeUIItemParent(thingobj.ChildThings[i]);
        }
        ChangeUIItemParent(thingobj);
        SetRootNodeThingUIItemPos(thingobj);
    }
    /// <summary>
    /// 单独转移UI
    /// </summary>
    /// <param name="thingobj"></param>
    private static void ChangeUIItemParent(ThingObject thingobj)
    {
        if (thingobj == null || thingobj.ParentThing == null)
        {
            return;
        }
        var sceneObjectRecord = thingobj.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
        var parentSceneObjectRecord = thingobj.ParentThing.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
        if (sceneObjectRecord && parentSceneObjectRecord && sceneObjectRecord.objectListItem != null && parentSceneObjectRecord.objectListItem != null)
        {
            // Anchors and position are reset before reparenting; the real y is recomputed by the
            // layout pass that follows.
            RectTransform rect = sceneObjectRecord.objectListItem.transform.GetComponent<RectTransform>();
            rect.anchorMin = new Vector2(0, 1);
            rect.anchorMax = new Vector2(1, 1);
            rect.sizeDelta = new Vector2(0, rect.sizeDelta.y);
            rect.anchoredPosition = Vector2.zero;
            rect.transform.SetParent(parentSceneObjectRecord.objectListItem.transform);

            if (!parentSceneObjectRecord.objectListItem.IsExpand)//根节点是合起的
            {
                sceneObjectRecord.objectListItem.transform.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 外部使用：把UI显示出来
    /// </summary>
    /// <param name="thingobj"></param>
    public static void ShowCurrentThingUIItem(ThingObject thingobj)
    {
        if (thingobj == null || thingobj.gameOjbect == null)
        {
            return;
        }

        //展开所有父物体
        ThingObject tempThingObject = thingobj;
        while (tempThingObject.ParentThing != null)
        {
            var sceneObjectRecord = tempThingObject.ParentThing.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
            if (!sceneObjectRecord)
            {
                break;
            }
            tempThingObject = tempThingObject.ParentThing;
            var childSceneObjectRecord = tempThingObject.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
            if (childSceneObjectRecord)
            {
                childSceneObjectRecord.objectListItem.UpdateUIItemHeightWithShowChild();
            }
        }
        RerfreshThingToUIItem(tempThingObject);

        //定位到目标物
        var sceneObjectRecord2 = thingobj.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
        if (sceneObjectRecord2)
        {
            Transform thingObectRect = sceneObjectRecord2.objectListItem.transform;
            if (WeddingManager.Instance!= null)
            {
                if (WeddingManager.Instance.IsEditThingMode)
                {
                    RectTransform choildPortRect = showEditorThingItemTrans.GetComponent<RectTransform>();
                    // Scrolling is only done when the container is taller than the viewport.
                    // Offsets are world-space distances from the container to the row and to the
                    // top and bottom of the viewport; if the row's offset lies outside that
                    // window, the container is moved so the row sits near mid-viewport. An offset
                    // of 500 with a 300-high viewport gives anchoredPosition.y 350.
                    if (choildPortRect.rect.height > leftViewPort.rect.height)//如果大于可视域才走
                    {
                        float thingObectRectY = Mathf.Abs(showEditorThingItemTrans.position.y - thingObectRect.position.y);
                        float showTopPortRect = Mathf.Abs(showEditorThingItemTrans.position.y - leftViewPort.position.y);
                        float showBottonPortRect = Mathf.Abs(showEditorThingItemTrans.position.y - (leftViewPort.position.y - leftViewPort.rect.height));
                        if (thingObectRectY < showTopPortRect || thingObectRectY > showBottonPortRect)
                        {
                            choildPortRect.anchoredPosition = new Vector2(0, thingObectRectY - leftViewPort.rect.height * 0.5f);
                        }
                    }
                }
                else
                {
                    // Same scroll logic for the case container outside edit-thing mode.
                    RectTransform choildPortRect = showEditorCaseItemTrans.GetComponent<RectTransform>();
                    if (choildPortRect.rect.height > leftViewPort.rect.height)//如果大于可视域才走
                    {
                        float thingObectRectY = Mathf.Abs(showEditorCaseItemTrans.position.y - thingObectRect.position.y);
                        float showTopPortRect = Mathf.Abs(showEditorCaseItemTrans.position.y - leftViewPort.position.y);
                        float showBottonPortRect = Mathf.Abs(showEditorCaseItemTrans.position.y - (leftViewPort.position.y - leftViewPort.rect.height));
                        if (thingObectRectY < showTopPortRect || thingObectRectY > showBottonPortRect)
                        {
                            choildPortRect.anchoredPosition = new Vector2(0, thingObectRectY - leftViewPort.rect.height * 0.5f);
                        }
                    }
                }   
            }
        }
    }


    /// <summary>
    /// 查找(点击落差范围的所有UI)
    /// </summary>
    public static void SeekAllUIItemWhithStartUIToEndUI(ObjectListItem startItem, ObjectListItem endItem)
    {
        ObjectListItem startRootItem = GetRootUIItem(startItem);
        ObjectListItem endRootItem = GetRootUIItem(endItem);
        List<ObjectListItem> objectItemList = new List<ObjectListItem>();
        List<Transform> selectThingList = new List<Transform>();
        if (startRootItem != null && endRootItem != null)
        {
            if (startRootItem == endRootItem)
            {
                GetActiveUIItem(startRootItem, objectItemList);
                //判断开始的Y值和结束的Y值,给定一个数值范围
                float startPosY = startItem.transform.position.y > endItem.transform.position.y ? endItem.transform.position.y : startItem.transform.position.y;
                float endPosY = startItem.transform.position.y > endItem.transform.position.y ? startItem.transform.position.y : endItem.transform.position.y;
                for (int i = 0; i < objectItemList.Count; i++)
                {
                    if (objectItemList[i].transform.position.y >= startPosY)  //最低点大于等于这个点
                    {
                        if (objectItemList[i].transform.position.y <= endPosY)
                        {
                            selectThingList.Add(objectItemList[i].GetThingObject().transform);
                            // Things already selected are not selected again; they are still
                            // recorded in selectThingList so the deselect pass keeps them.
                            if (!SelectThing.GetCurrSelectList().Contains(objectItemList[i].GetThingObject().transform))
                            {
                                SelectThing.ActiveSelectObjectState(objectItemList[i].GetThingObject());
                            }
                        }
                    }
                }
            }
            else
            {
                float startPosY = startItem.transform.position.y > endItem.transform.position.y ? endItem.transform.position.y : startItem.transform.position.y;
                float endPosY = startItem.transform.position.y > endItem.transform.position.y ? startItem.transform.position.y : endItem.transform.position.y;
                //选中的框架，需精准一下,比较兄弟节点
                //找出父节点一样的兄弟节点
                for (int i = 0; i < startItem.transform.parent.childCount; i++)
                {
                    ObjectListItem objListItem = startItem.transform.parent.GetChild(i).GetComponent<ObjectListItem>();
                    if (objListItem)
                    {
                        if (objListItem.transform.position.y >= startPosY)  //最低点大于等于这个点
                        {
                            if (objListItem.transform.position.y <= endPosY)
                            {
                                GetActiveUIItem(objListItem, objectItemList);
                            }
                        }
                    }
                }
                for (int i = 0; i < endRootItem.transform.parent.childCount; i++)
                {
                    ObjectListItem objListItem = endRootItem.transform.parent.GetChild(i).GetComponent<ObjectListItem>();
                    if (objListItem)
                    {
                        if (objListItem.transform.position.y >= startPosY)  //最低点大于等于这个点
                        {
                            if (objListItem.transform.position.y <= endPosY)
                            {
                                GetActiveUIItem(objListItem, objectItemList);
                            }
                        }
                    }
                }
                //判断开始的Y值和结束的Y值,给定一个数值范围
                for (int i = 0; i < objectItemList.Count; i++)
                {
                    if (objectItemList[i].transform.position.y >= startPosY)  //最低点大于等于这个点
                    {
                        if (objectItemList[i].transform.position.y <= endPosY)
                        {
                            selectThingList.Add(objectItemList[i].GetThingObject().transform);
                            if (!SelectThing.GetCurrSelectList().Contains(objectItemList[i].GetThingObject().transform))
                            {
                                SelectThing.ActiveSelectObjectState(objectItemList[i].GetThingObject());
                            }
                        }
                    }
                }
            }
            // The deselect pass walks a copy, so any change HideCurrSelectState makes to the
            // selection list cannot disturb the loop.
            List<Transform> unselectList = new List<Transform>();
            for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
            {
                unselectList.Add(SelectThing.GetCurrSelectList()[i]);
            }
            foreach (Transform item in unselectList)
            {
                if (!selectThingList.Contains(item))
                {
                    // Only selected objects that have a record with a linked row can be deselected
                    // here; others stay selected.
                    var sceneObjectRecord = item.GetComponent<SceneObjectRecordUIItem>();
                    if (sceneObjectRecord && sceneObjectRecord.objectListItem != null && sceneObjectRecord.objectListItem.GetThingObject() != null)
                    {
                        SelectThing.HideCurrSelectState(sceneObjectRecord.objectListItem.GetThingObject());
                    }
                }
            }
        }
    }
    /// <summary>
    /// 获得所有UIItem,统一父节点一致
    /// </summary>
    /// <param name="objectListItem"></param>
    /// <param name="itemList"></param>
    /// <param name="isAllChild"></param>
    private static void GetActiveUIItem(ObjectListItem objectListItem, List<ObjectListItem> itemList, bool isAllChild = false)
    {
        if (!isAllChild)
        {
            if (objectListItem.gameObject.activeSelf && !itemList.Contains(objectListItem))
            {
                itemList.Add(objectListItem);
            }
        }
        else
        {
            if (!itemList.Contains(objectListItem))
            {
                itemList.Add(objectListItem);
            }
        }
        for (int i = 0; i < objectListItem.transform.childCount; i++)
        {
            ObjectListItem line = objectListItem.transform.GetChild(i).GetComponent<ObjectListItem>();
            if (line)
            {
                GetActiveUIItem(line, itemList, isAllChild);
            }
        }
    }
    /// <summary>
    /// 得到根父节点
    /// </summary>
    /// <param name="objectListItem"></param>
    /// <returns></returns>
    private static ObjectListItem GetRootUIItem(ObjectListItem objectListItem)
    {
        if (objectListItem == null)
        {
            HBLog.Error("UI is not exist.");
            return null;
        }
        ObjectListItem tempObject = objectListItem;

        for (; tempObject.transform.parent != null; tempObject = tempObject.transform.parent.GetComponent<ObjectListItem>())
        {
            if (WeddingManager.Instance.WorkingArea.AreaType != WeddingAreaType.Hall)//大厅虽然是平台，下面的UI节点同一父节点
            {
                ObjectListItem temp = tempObject.transform.parent.GetComponent<ObjectListItem>();
                if (temp != null && temp.GetThingObject() != null)
                {
                    if (temp.GetThingObject().IsArea)
                    {
                        break;
                    }
                }
            }
                
            if (!tempObject.transform.parent.GetComponent<ObjectListItem>())
            {
                break;
            }
        }
        return tempObject;
    }

    //获得同一个父节点的UIItem
    public static Dictionary<string, List<ObjectListItem>> GetCurrNodeUIAndName()
    {
        Dictionary<string, List<ObjectListItem>> dicUItem = new Dictionary<string, List<ObjectListItem>>();
        //场景物体的角色就一层
        if (WeddingManager.Instance.IsEditThingMode)
        {
            ThingObject node = WeddingManager.Instance.GetArea(WeddingAreaType.Thing);
            if (node != null && !node.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
            {
                GetAllChildUIItem(node, dicUItem);
            }
        }
        else if (WeddingManager.Instance.WorkingArea.AreaType == WeddingAreaType.Hall)//切换区域的选中平台有，大厅
        {
            ThingObject node = WeddingManager.Instance.GetArea(WeddingAreaType.Hall);
            if (node != null && node.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
            {
                ObjectListItem tempItem = node.gameOjbect.GetComponent<SceneObjectRecordUIItem>().objectListItem;
                Transform parentTrans = tempItem.transform.parent;
                for (int i = 0; i < parentTrans.childCount; i++)
                {
                    ObjectListItem temp = parentTrans.GetChild(i).GetComponent<ObjectListItem>();
                    if (temp && temp.GetThingObject() != null)
                    {
                        GetAllChildUIItem(temp.GetThingObject(), dicUItem);
                    }
                }
            }
        }
        else
        {

            ThingObject node = WeddingManager.Instance.GetArea(WeddingManager.Instance.WorkingArea.AreaType);
            GetAllChildUIItem(node, dicUItem);
        }
        return dicUItem;
    }

    /// <summary>
    /// Recursive walk over ChildThings. A child without a record or linked row is skipped together
    /// with its whole subtree; area children are not added but their descendants still are.
    /// </summary>
    private static void GetAllChildUIItem(ThingObject node, Dictionary<string, List<ObjectListItem>> dicUItem)
    {
        for (int i = 0; i < node.ChildThings.Count; i++)
        {
            var sceneObjectRecord = node.ChildThings[i].gameOjbect.GetComponent<SceneObjectRecordUIItem>();
            if (sceneObjectRecord && sceneObjectRecord.objectListItem != null)
            {
                if (node.ChildThings[i].ObjectType != ThingObjectType.Area)//过滤掉物体UI父类节点
                {
                    if (!dicUItem.ContainsKey(sceneObjectRecord.objectListItem.Name))
                    {
                        dicUItem[sceneObjectRecord.objectListItem.Name] = new List<ObjectListItem>();
                    }
                    dicUItem[sceneObjectRecord.objectListItem.Name].Add(sceneObjectRecord.objectListItem);
                }
                GetAllChildUIItem(node.ChildThings[i], dicUItem);
            }
        }
    }

    //对该同一个父节点下面的UI进行排序和，父节点的刷新（UI层级已经搭好，只有一个父节点上编辑）
    public static void SetRootNodeThingUIItemPos(ThingObject thingobj, bool isSortChild = true)
    {
        if (thingobj == null || thingobj.gameOjbect == null)
        {
            SortShowContentChildUIItem();
            return;
        }

        ThingObject tempThingObject = thingobj;
        for (; tempThingObject.ParentThing != null; tempThingObject = tempThingObject.ParentThing)
        {
            if (tempThingObject.ParentThing.gameOjbect.GetComponent<SceneObjectRecordUIItem>() == null)
            {
                break;
            }
        }

        RerfreshThingToUIItem(tempThingObject, isSortChild);
    }

    /// <summary>
    /// 刷新物体与列表的对应
    /// </summary>
    /// <param name="thingobj"></param>
    private static void RerfreshThingToUIItem(ThingObject thingobj, bool isSortChild = true)
    {
        HBProfileManager.Instance.BeginSample("SOLM::RerfreshThingToUIItem");
        if (thingobj != null && thingobj.gameOjbect != null && GetThingUIItem(thingobj))
        {
            Transform tempTran = GetThingUIItem(thingobj).transform;
            if (tempTran.GetComponent<ObjectListItem>())
            {
                tempTran.GetComponent<ObjectListItem>().ShowHideExpandButtonClick();
            }
            if (isSortChild)
            {
                SetHeightOfUIItem(tempTran);
                SetUIItemPos(tempTran);
            }
            SortShowContentChildUIItem();
        }
        HBProfileManager.Instance.EndSample();
    }
    /// <summary>
    /// 改变物体的高度
    /// </summary>
    /// <param name="trans"></param>
    private static void SetHeightOfUIItem(Transform trans)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform childTrans = trans.GetChild(i);
            if (childTrans.GetComponent<ObjectListItem>() != null || childTrans.name == thingItemName)
            {
                if (childTrans.GetComponent<ObjectListItem>() != null)
                {
                    RectTransform rect = childTrans.parent.GetComponent<RectTransform>();
                    RectTransform thingRect = childTrans.GetComponent<RectTransform>();
                    RectTransform childButtonRect = thingRect.Find(thingItemName).GetComponent<RectTransform>();
                    RectTransform parentButtonRect = rect.Find(thingItemName).GetComponent<RectTransform>();//每个都含有一个东西叫thingItem
                    if (parentButtonRect.gameObject.activeSelf)
                    {
                        childButtonRect.anchoredPosition = new Vector2(parentButtonRect.anchoredPosition.x + offXPos, childButtonRect.anchoredPosition.y);
                        childButtonRect.sizeDelta = new Vector2(-childButtonRect.anchoredPosition.x, childButtonRect.sizeDelta.y);
                    }
                    else
                    {
                        childButtonRect.anchoredPosition = new Vector2(0, childButtonRect.anchoredPosition.y);
                        childButtonRect.sizeDelta = new Vector2(-childButtonRect.anchoredPosition.x, childButtonRect.sizeDelta.y);
                    }
                }
                // The recursion runs before this child's height is read, so nested rows already
                // carry their final heights when they are added to the parent.
                SetHeightOfUIItem(childTrans);
                //刷新当前高度
                RectTransform parentRect = childTrans.parent.GetComponent<RectTransform>();
                RectTransform childRect = childTrans.GetComponent<RectTransform>();
                // This line replaces the height, not adds to it, so ThingItem has to come before
                // the child rows in sibling order; a row placed before it would have its height
                // thrown away.
                if (childTrans.name == thingItemName)
                {
                    if (childTrans.gameObject.activeSelf)
                    {
                        parentRect.sizeDelta = new Vector2(parentRect.sizeDelta.x, childRect.rect.height);
                    }
                    else
                    {
                        // The hidden case zeroes width as well as height, which removes any width
                        // offset the row had.
                        parentRect.sizeDelta = new Vector2(0, 0);
                    }
                }
                if (childTrans.GetComponent<ObjectListItem>() && childTrans.gameObject.activeSelf)
                {
                    //刷新当前高度
                    parentRect.sizeDelta = new Vector2(parentRect.sizeDelta.x, parentRect.sizeDelta.y + childRect.rect.height);
                }
            }
        }
    }
    /// <summary>
    /// 刷新物体的世界坐标
    /// </summary>
    /// <param name="trans"></param>
    private static void SetUIItemPos(Transform trans)
    {
        float addHeight = 0;
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform childTrans = trans.GetChild(i);
            if (childTrans.gameObject.activeSelf)
            {
                if (childTrans.GetComponent<ObjectListItem>() != null || childTrans.name == thingItemName)
                {
                    if (childTrans.GetComponent<ObjectListItem>() != null)
                    {
                        childTrans.GetComponent<ObjectListItem>().ShowHideExpandButtonClick();
                    }

                    RectTransform rect = childTrans.GetComponent<RectTransform>();
                    rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -addHeight);
                    addHeight += rect.rect.height;

                    SetUIItemPos(childTrans);
                }
            }
        }
    }

    /// <summary>
    /// Returns the row linked through the thing's record, or null when the GameObject has no
    /// record.
    /// </summary>
    public static ObjectListItem GetThingUIItem(ThingObject thingobj)
    {
        SceneObjectRecordUIItem sceneObjectRecord = thingobj.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
        if (sceneObjectRecord)
        {
            return sceneObjectRecord.objectListItem;
        }
        return null;
    }
    /// <summary>
    /// 递归，有模型有组合的情况
    /// </summary>
    private static void CreateGroupThingUIItem(ThingObject thingobj, bool isClosCollider = true, bool isSortChild = true)
    {
        for (int i = 0; i < thingobj.ChildThings.Count; i++)
        {
            CreateSimpleUIItem(thingobj.ChildThings[i], isClosCollider, isSortChild);
            CreateGroupThingUIItem(thingobj.ChildThings[i], isClosCollider, isSortChild);
        }
    }

    /// <summary>
    /// 创建只有UI的节点
    /// </summary>
    private static void CreateSimpleUIItem(ThingObject thingobj, bool isClosCollider = true, bool isSortChild = true)
    {
        HBProfileManager.Instance.BeginSample("SOLM::CreateSimpleUIItem");
        if (thingobj.gameOjbect.GetComponent<MeshCollider>())
        {
            thingobj.gameOjbect.GetComponent<MeshCollider>().enabled = isClosCollider;
        }
        if (thingobj.gameOjbect.GetComponent<SphereCollider>())
        {
            thingobj.gameOjbect.GetComponent<SphereCollider>().enabled = isClosCollider;
        }
        //创建物体对应的Item
        if (!thingobj.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
        {
            thingobj.gameOjbect.AddComponent<SceneObjectRecordUIItem>();
        }
        if (thingobj.IsLight)
        {
            if (!thingobj.gameOjbect.GetComponent<LightGizmo>())
            {
                thingobj.gameOjbect.AddComponent<LightGizmo>();
            }
        }
        CreateObjectItem(thingobj, isSortChild);
        HBProfileManager.Instance.EndSample();
    }

    #region 对外接口
    /// <summary>
    /// Only the root rows of the active container get the toggle state; the case container is
    /// checked first, and nothing happens when neither container is active.
    /// </summary>
    public void OnShowAllObjectItem()
    {
        if (showEditorCaseItemTrans.gameObject.activeSelf)
        {
            for (int i = 0; i < showEditorCaseItemTrans.childCount; i++)
            {
                if (showEditorCaseItemTrans.GetChild(i).GetComponent<ObjectListItem>())
                {
                    ObjectListItem objectListItem = showEditorCaseItemTrans.GetChild(i).GetComponent<ObjectListItem>();
                    objectListItem.SetObjectItemToggleState(true);
                }
            }
        }
        else if (showEditorThingItemTrans.gameObject.activeSelf)
        {
            for (int i = 0; i < showEditorThingItemTrans.childCount; i++)
            {
                if (showEditorThingItemTrans.GetChild(i).GetComponent<ObjectListItem>())
                {
                    ObjectListItem objectListItem = showEditorThingItemTrans.GetChild(i).GetComponent<ObjectListItem>();
                    objectListItem.SetObjectItemToggleState(true);
                }
            }
        }
    }
    /// <summary>
    /// Mirror of OnShowAllObjectItem, setting the toggle state off.
    /// </summary>
    public void OnHideAllObjectItem()
    {
        if (showEditorCaseItemTrans.gameObject.activeSelf)
        {
            for (int i = 0; i < showEditorCaseItemTrans.childCount; i++)
            {
                if (showEditorCaseItemTrans.GetChild(i).GetComponent<ObjectListItem>())
                {
                    ObjectListItem objectListItem = showEditorCaseItemTrans.GetChild(i).GetComponent<ObjectListItem>();
                    objectListItem.SetObjectItemToggleState(false);
                }
            }
        }
        else if (showEditorThingItemTrans.gameObject.activeSelf)
        {
            for (int i = 0; i < showEditorThingItemTrans.childCount; i++)
            {
                if (showEditorThingItemTrans.GetChild(i).GetComponent<ObjectListItem>())
                {
                    ObjectListItem objectListItem = showEditorThingItemTrans.GetChild(i).GetComponent<ObjectListItem>();
                    objectListItem.SetObjectItemToggleState(false);
                }
            }
        }
    }
    /// <summary>
    /// Does nothing without a WeddingManager instance. Only the case and thing containers are
    /// swapped here; the search container is left as it is.
    /// </summary>
    public static void OnChangeUIPlaformNode()
    {
        if (WeddingManager.Instance != null)
        {
            if (WeddingManager.Instance.IsEditThingMode)
            {
                showEditorThingItemTrans.gameObject.SetActive(true);
                showEditorCaseItemTrans.gameObject.SetActive(false);
                showLeftContentObj.GetComponent<ScrollRect>().content = showEditorThingItemTrans.GetComponent<RectTransform>();
            }
            else
            {
                showEditorThingItemTrans.gameObject.SetActive(false);
                showEditorCaseItemTrans.gameObject.SetActive(true);
                showLeftContentObj.GetComponent<ScrollRect>().content = showEditorCaseItemTrans.GetComponent<RectTransform>();
            }
        }
    }
    /// <summary>
    /// Returns early when the Decorate area's GameObject has no record; otherwise the layout value
    /// is handed to SetAllChildLayout for the thing behind its row.
    /// </summary>
    public static void SetDecoratePlatformLayout(int layout)
    {
        ThingObject thingObject = WeddingManager.Instance.GetArea(WeddingAreaType.Decorate);
        if (thingObject != null && !thingObject.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
        {
            return;
        }
        var sceneObjectRecord = thingObject.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
        if (sceneObjectRecord.objectListItem != null)
        {
            ThingObject tempThingObject = sceneObjectRecord.objectListItem.GetThingObject();
            if (tempThingObject != null)
            {
                sceneObjectRecord.SetAllChildLayout(tempThingObject, layout);
            }
        }
    }
    //backHall不能用
    public static void OnHideNonPlatformNode()
    {
        ThingObject hallObject = WeddingManager.Instance.GetArea(WeddingAreaType.Hall);
        if (hallObject != null && !hallObject.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
        {
            return;
        }
        ObjectListItem tempItem = hallObject.gameOjbect.GetComponent<SceneObjectRecordUIItem>().objectListItem;
        Transform parentTrans = tempItem.transform.parent;
        WeddingAreaType workType = WeddingManager.Instance.WorkingArea.AreaType;
        for (int i = 0; i < parentTrans.childCount; i++)
        {
            // Every sibling of Hall's row is expected to be a row with a thing; the area type
            // comes from that thing.
            ThingObject thingObj = parentTrans.GetChild(i).GetComponent<ObjectListItem>().GetThingObject();
            WeddingAreaType thingType = WeddingAreaCase.GetThingArea(thingObj).AreaType;
            //编辑区域的选定到非编辑区域的选定
            if (workType == WeddingAreaType.Hall)//非选中区域的平台之间切换
            {
                if (thingType == WeddingAreaType.Decorate)
                {
                    parentTrans.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    parentTrans.GetChild(i).gameObject.SetActive(true);
                    parentTrans.GetChild(i).Find(showLineName).gameObject.SetActive(true);
                    parentTrans.GetChild(i).Find(thingItemName).gameObject.SetActive(true);
                    parentTrans.GetChild(i).Find(selectButtonName).gameObject.SetActive(true);
                    // For an expanded table, the first child keeps its row and only has its header
                    // parts shown; the other children's rows are switched back on.
                    if (thingType == WeddingAreaType.MainTable || thingType == WeddingAreaType.GuestTable)
                    {
                        for (int j = 0; j < thingObj.ChildThings.Count; j++)
                        {
                            var sceneObjectRecord = thingObj.ChildThings[j].gameOjbect.GetComponent<SceneObjectRecordUIItem>();
                            if (thingObj.gameOjbect.GetComponent<SceneObjectRecordUIItem>().objectListItem.IsExpand && sceneObjectRecord && sceneObjectRecord.objectListItem != null)
                            {
                                if (j == 0)
                                {
                                    sceneObjectRecord.objectListItem.transform.Find(showLineName).gameObject.SetActive(true);
                                    sceneObjectRecord.objectListItem.transform.Find(thingItemName).gameObject.SetActive(true);
                                    sceneObjectRecord.objectListItem.transform.Find(selectButtonName).gameObject.SetActive(true);
                                }
                                else
                                {
                                    sceneObjectRecord.objectListItem.gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                }
                // Full refresh with sorting, so the indents and heights match the restored
                // headers.
                RerfreshThingToUIItem(thingObj);
            }
            else//区域的选定到编辑区域的选定
            {
                if (thingType == workType)
                {
                    parentTrans.GetChild(i).gameObject.SetActive(true);
                    // With this row's ThingItem hidden, a later height pass gives its direct
                    // children no indent and the row no header height, so its children look like
                    // top-level rows.
                    parentTrans.GetChild(i).Find(showLineName).gameObject.SetActive(false);
                    parentTrans.GetChild(i).Find(thingItemName).gameObject.SetActive(false);
                    parentTrans.GetChild(i).Find(selectButtonName).gameObject.SetActive(false);
                    //三角关闭
                    ObjectListItem ItemObj = parentTrans.GetChild(i).GetComponent<ObjectListItem>();
                    ItemObj.IsExpand = false;
                    ItemObj.OnFlodOutClick();
                    // Tables get the same treatment one level down: the first child's header is
                    // hidden and collapsed, and the other children's rows are switched off.
                    if (thingType == WeddingAreaType.MainTable || thingType == WeddingAreaType.GuestTable)
                    {
                        for (int j = 0; j < thingObj.ChildThings.Count; j++)
                        {
                            var sceneObjectRecord = thingObj.ChildThings[j].gameOjbect.GetComponent<SceneObjectRecordUIItem>();
                            if (sceneObjectRecord && sceneObjectRecord.objectListItem != null)
                            {
                                if (j == 0)
                                {
                                    sceneObjectRecord.objectListItem.transform.Find(showLineName).gameObject.SetActive(false);
                                    sceneObjectRecord.objectListItem.transform.Find(thingItemName).gameObject.SetActive(false);
                                    sceneObjectRecord.objectListItem.transform.Find(selectButtonName).gameObject.SetActive(false);
                                    //三角关闭
                                    sceneObjectRecord.objectListItem.IsExpand = false;
                                    sceneObjectRecord.objectListItem.OnFlodOutClick();
                                }
                                else
                                {
                                    sceneObjectRecord.objectListItem.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                    // Refreshed without sorting, so only expand buttons are updated and the root
                    // containers are restacked.
                    RerfreshThingToUIItem(thingObj, false);
                }
                else
                {
                    parentTrans.GetChild(i).gameObject.SetActive(false);
                }
            }

        }
        SortShowContentChildUIItem();
    }

    /// <summary>
    /// Clears outline and highlight on every root row beside Hall's row and destroys the rows of
    /// its children; nested rows go with them. For main and guest tables, the first child's own row
    /// is kept and only its children's rows are destroyed. Records still point at the destroyed
    /// rows, which Unity's null checks then report as null.
    /// </summary>
    public static void DestroyALLThingUIOfPaltformNode()
    {
        ThingObject hallObject = WeddingManager.Instance.GetArea(WeddingAreaType.Hall);
        if (hallObject != null && !hallObject.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
        {
            return;
        }
        ObjectListItem tempItem = hallObject.gameOjbect.GetComponent<SceneObjectRecordUIItem>().objectListItem;
        Transform parentTrans = tempItem.transform.parent;
        for (int i = 0; i < parentTrans.childCount; i++)
        {
            ObjectListItem itemUI = parentTrans.GetChild(i).GetComponent<ObjectListItem>();
            ThingObject thingObj = itemUI.GetThingObject();
            WeddingAreaType thingType = WeddingAreaCase.GetThingArea(thingObj).AreaType;
            if (thingType != WeddingAreaType.MainTable && thingType != WeddingAreaType.GuestTable)
            {
                thingObj.gameOjbect.GetComponent<SceneObjectRecordUIItem>().HideOutlineAndUIHeightLight();
                foreach (ThingObject childThing in thingObj.ChildThings)
                {
                    var sceneObjectRecord = childThing.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
                    if (sceneObjectRecord && sceneObjectRecord.objectListItem != null)
                    {
                        // DestroyImmediate removes the row at once, so the refresh and sort at the
                        // end of this call no longer count it; Destroy would leave it in place
                        // until the end of the frame.
                        DestroyImmediate(sceneObjectRecord.objectListItem.gameObject);
                    }
                }
                RerfreshThingToUIItem(thingObj, false);
            }
            else//主辅桌布没有模型
            {
                thingObj.gameOjbect.GetComponent<SceneObjectRecordUIItem>().HideOutlineAndUIHeightLight();
                int index = 0;
                foreach (ThingObject childThing in thingObj.ChildThings)
                {
                    if (index == 0)
                    {
                        foreach (ThingObject childItem in childThing.ChildThings)
                        {
                            var sceneObjectRecord = childItem.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
                            if (sceneObjectRecord && sceneObjectRecord.objectListItem != null)
                            {
                                DestroyImmediate(sceneObjectRecord.objectListItem.gameObject);
                            }
                        }
                    }
                    else
                    {
                        var sceneObjectRecord = childThing.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
                        if (sceneObjectRecord && sceneObjectRecord.objectListItem != null)
                        {
                            DestroyImmediate(sceneObjectRecord.objectListItem.gameObject);
                        }
                    }
                    index++;
                }
                RerfreshThingToUIItem(thingObj, false);
            }
        }
        SortShowContentChildUIItem();
    }

    /// <summary>
    /// Clears the selection, then destroys the rows of the Thing area's direct children, but only
    /// when the Thing area itself has no record; children without a record are logged. NewThing and
    /// hiding the bottom info panel run in every case.
    /// </summary>
    public static void DestoryObjectThingPlatform()
    {
        SelectThing.HideAllSelectState();
        ThingObject thingPlatform = WeddingManager.Instance.GetArea(WeddingAreaType.Thing);
        if (thingPlatform != null && !thingPlatform.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
        {
            for (int i = 0; i < thingPlatform.ChildThings.Count; i++)
            {
                var objectRecord = thingPlatform.ChildThings[i].gameOjbect.GetComponent<SceneObjectRecordUIItem>();
                if (objectRecord)
                {
                    DestroyImmediate(objectRecord.objectListItem.gameObject);
                }
                else
                {
                    HBLog.Error(thingPlatform.ChildThings[i].gameOjbect.name + " miss script!");
                }
            }
        }
        else
        {
            HBLog.Error("WeddingAreaType.Thing miss script!");
        }
        WeddingManager.Instance.NewThing();
        FindUIObject.bottomPanelInputSlider.HideInputObjectInfoPanel();
    }
    #endregion
}
