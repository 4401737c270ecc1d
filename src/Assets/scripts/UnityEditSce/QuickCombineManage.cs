/*
 * Drives a panel that copies the current thing into a circular or a rectangular arrangement.
 * ShowPanel stores the thing, fills the inputs with defaults and turns on the circle tab. The two
 * toggles swap which group of UIQuickInput fields is visible, and the chair and table buttons load
 * preset circle values. On confirm, the visible tab's text is parsed, WeddingManager builds the
 * copies as a group, and each new copy gets a SceneObjectRecordUIItem and an object-list entry
 * before the group is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuickCombineManage : MonoBehaviour
{
    private Button closeBut;
    private Button makeSureBut;
    private Button cancleBut;
    private Transform showCircleContent;
    private Transform showRactangleContent;
    private Transform middleArea;
    private Toggle circleToggle;
    private Toggle ractangleToggle;
    private List<UIQuickInput> circleUIList;
    private List<UIQuickInput> ractangleUIList;
    //记录选中的椅子、桌子类型
    private Button chairButton;
    private Button tableButton;
    private List<QuickCircleCombine> showList;
    private int showListIndex;
    //保存当前选取的物品
    private ThingObject curThingObj;
    /// <summary>
    /// The lists are built in the constructor, so they exist before Awake runs. showList index 0
    /// holds radius 0.8, angle 180 and count 10; index 1 holds radius 1.3, angle 0 and count 10.
    /// </summary>
    public QuickCombineManage()
    {
        circleUIList = new List<UIQuickInput>();
        ractangleUIList = new List<UIQuickInput>();
        showList = new List<QuickCircleCombine> {
            new QuickCircleCombine("盘子",0.8f,180,10),
            new QuickCircleCombine("餐椅",1.3f,0,10),
        };
    }
    void Awake()
    {

        // Each path must exist under this panel; a missing child makes Find return null and the
        // following call throw.
        closeBut = transform.Find("BackGround/TopArea/Close").GetComponent<Button>();
        middleArea = transform.Find("BackGround/MiddleAream");
        circleToggle = middleArea.Find("ToggleGroup/Circle").GetComponent<Toggle>();
        ractangleToggle = middleArea.Find("ToggleGroup/Ractangle").GetComponent<Toggle>();
        showCircleContent = middleArea.Find("ShowCircleContent");
        showRactangleContent = middleArea.Find("ShowRactangleContent");
        chairButton = showCircleContent.Find("InputNode/ButtonGroup/Chair").GetComponent<Button>();
        tableButton = showCircleContent.Find("InputNode/ButtonGroup/Table").GetComponent<Button>();
        makeSureBut = transform.Find("BackGround/ButtonArea/MakeSure").GetComponent<Button>();
        cancleBut = transform.Find("BackGround/ButtonArea/Cancle").GetComponent<Button>();

        circleUIList.Clear();
        ractangleUIList.Clear();

        // GetComponentsInChildren without true collects only inputs on objects active at this
        // moment.
        UIQuickInput[] ractangleInputs = showRactangleContent.GetComponentsInChildren<UIQuickInput>();
        ractangleUIList.AddRange(ractangleInputs);

        UIQuickInput[] circleInputs = showCircleContent.GetComponentsInChildren<UIQuickInput>();
        circleUIList.AddRange(circleInputs);

        // The toggles are set before any listener is attached, so these assignments do not run
        // OnCircleToggle or OnRactangleToggle.
        circleToggle.isOn = true;
        ractangleToggle.isOn = false;
        showListIndex = 0;

        circleToggle.onValueChanged.AddListener(OnCircleToggle);
        ractangleToggle.onValueChanged.AddListener(OnRactangleToggle);
        closeBut.onClick.AddListener(OnHideClick);
        makeSureBut.onClick.AddListener(OnMakeSureClick);
        cancleBut.onClick.AddListener(OnHideClick);
        chairButton.onClick.AddListener(OnChairClick);
        tableButton.onClick.AddListener(OnTableClick);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Setting the toggles to false here still reaches the attached handlers, but they act only on
    /// true, so the panel content is left as it was.
    /// </summary>
    private void OnDestroy()
    {
        circleUIList.Clear();
        ractangleUIList.Clear();
        circleToggle.isOn = false;
        ractangleToggle.isOn = false;
        showListIndex = 0;
        circleToggle.onValueChanged.RemoveListener(OnCircleToggle);
        ractangleToggle.onValueChanged.RemoveListener(OnRactangleToggle);
        closeBut.onClick.RemoveListener(OnHideClick);
        makeSureBut.onClick.RemoveListener(OnMakeSureClick);
        cancleBut.onClick.RemoveListener(OnHideClick);
        chairButton.onClick.RemoveListener(OnChairClick);
        tableButton.onClick.RemoveListener(OnTableClick);
    }
    /// <summary>
    /// The chair button loads preset 0 and the table button preset 1 from showList into the circle
    /// inputs.
    /// </summary>
    public void OnChairClick()
    {
        showListIndex = 0;
        ShowCircleSelectTypeData(showListIndex);
    }
    public void OnTableClick()
    {
        showListIndex = 1;
        ShowCircleSelectTypeData(showListIndex);
    }
    /// <summary>
    /// 根据选中、切换当前的椅子、圆桌数据
    /// </summary>
    /// <param name="index"></param>
    private void ShowCircleSelectTypeData(int index)
    {
        // Clamps the index into showList: with two entries, -1 becomes 0 and 5 becomes 1. An empty
        // list only logs an error and changes nothing.
        if (showList.Count == 0)
        {
            HBLog.Error("存放椅子、餐桌数组为空。");
            return;
        }
        if (index <= 0)
        {
            index = 0;
        }
        else if (index >= showList.Count)
        {
            index = showList.Count - 1;
        }
        for (int i = 0; i < circleUIList.Count; i++)
        {
            // Inputs are matched by their type, so their order in circleUIList does not matter;
            // the int Count is displayed through ShowValue(float).
            if (circleUIList[i].quickInputType == UIQuickInput.QuickInputType.Radius)
            {
                circleUIList[i].ShowValue(showList[index].radius);
            }
            else if (circleUIList[i].quickInputType == UIQuickInput.QuickInputType.Num)
            {
                circleUIList[i].ShowValue(showList[index].Count);
            }
            else if (circleUIList[i].quickInputType == UIQuickInput.QuickInputType.Angle)
            {
                circleUIList[i].ShowValue(showList[index].Angle);
            }
        }
    }
    /// <summary>
    /// Only the turn-on event acts. InitData() with its default false writes no field, so values
    /// typed in either tab survive a switch.
    /// </summary>
    public void OnCircleToggle(bool value)
    {
        if (value)
        {
            InitData();
            showCircleContent.gameObject.SetActive(true);
            showRactangleContent.gameObject.SetActive(false);
        }
    }
    public void OnRactangleToggle(bool value)
    {
        if (value)
        {
            InitData();
            showRactangleContent.gameObject.SetActive(true);
            showCircleContent.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 界面切换的时候是否初始化数据
    /// </summary>
    private void InitData(bool isInit = false)
    {
        // Circle defaults are radius 1, count 4 and angle 0; rectangle defaults are 3 rows, 1
        // column and spacing 1 each way.
        if (isInit)
        {
            for (int i = 0; i < circleUIList.Count; i++)
            {
                if (circleUIList[i].quickInputType == UIQuickInput.QuickInputType.Radius)
                {
                    circleUIList[i].ShowValue(1f);
                }
                else if (circleUIList[i].quickInputType == UIQuickInput.QuickInputType.Num)
                {
                    circleUIList[i].ShowValue(4);
                }
                else if (circleUIList[i].quickInputType == UIQuickInput.QuickInputType.Angle)
                {
                    circleUIList[i].ShowValue(0);
                }
            }
                for (int i = 0; i < ractangleUIList.Count; i++)
                {
                    if (ractangleUIList[i].quickInputType == UIQuickInput.QuickInputType.RowNum)
                    {
                        ractangleUIList[i].ShowValue(3);
                    }
                    else if (ractangleUIList[i].quickInputType == UIQuickInput.QuickInputType.ColNum)
                    {
                        ractangleUIList[i].ShowValue(1);
                    }
                    else if (ractangleUIList[i].quickInputType == UIQuickInput.QuickInputType.RowSpace)
                    {
                        ractangleUIList[i].ShowValue(1f);
                    }
                    else if (ractangleUIList[i].quickInputType == UIQuickInput.QuickInputType.ColSpace)
                    {
                        ractangleUIList[i].ShowValue(1f);
                    }
                }
        }

    }
    /// <summary>
    /// The thing is stored and the defaults are written before the tab changes. Setting
    /// circleToggle raises OnCircleToggle only when it was off, so an already-on toggle leaves the
    /// visible content as it was.
    /// </summary>
    public void ShowPanel(ThingObject thingObject)
    {
        gameObject.SetActive(true);
        curThingObj = thingObject;
        InitData(true);
        circleToggle.isOn=true;

    }
    public void OnHideClick()
    {
        gameObject.SetActive(false);
    }
    public void OnMakeSureClick()
    {
        // Without a stored thing nothing is copied, but the panel still hides at the end.
        if (curThingObj != null)
        {
            if (circleToggle.isOn)
            {
                // The values come from parsing the input text; a field that cannot be parsed
                // throws before any copy is made.
                QuickCircleCombine circleConbine = GetCircleData();
                if (circleConbine != null)
                {
                    if (WeddingManager.Instance)
                    {
                        // Arguments follow CopyThingWithRound's order: count, radius, start angle.
                        // The returned group lists its members in ChildThings, which can include
                        // curThingObj; the loop below skips it.
                        ThingObject copyThingObj = WeddingManager.Instance.CopyThingWithRound(curThingObj, circleConbine.Count, circleConbine.radius, circleConbine.Angle);
                        SelectThing.HideAllSelectState();
                        //判断当前复制克隆出来的父组是否有UI Item项.
                        if (!copyThingObj.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
                        {
                            copyThingObj.gameOjbect.AddComponent<SceneObjectRecordUIItem>();
                      ShowObectListManage.CreateObjectItem(copyThingObj, true);
                        }
                        for (int i = 0; i < copyThingObj.ChildThings.Count; i++)
                        {
                            // Each child other than the original gets a record component if absent
                            // and has its highlight cleared. Its objectListItem is set to null
                            // before CreateObjectItem makes a new list entry for it.
                            if (copyThingObj.ChildThings[i] != curThingObj) {
                                SceneObjectRecordUIItem recordComponent = copyThingObj.ChildThings[i].GetComponent<SceneObjectRecordUIItem>();
                                if (recordComponent == null)
                                {
                                    recordComponent = copyThingObj.ChildThings[i].gameOjbect.AddComponent<SceneObjectRecordUIItem>();
                                }
                                recordComponent.HideOutlineAndUIHeightLight();
                                recordComponent.objectListItem = null;
                          ShowObectListManage.CreateObjectItem(copyThingObj.ChildThings[i], true);
                            }
                        }
                        // Once every entry exists, the group's children are linked in the list and
                        // the group becomes the selection.
                        ShowObectListManage.SetNewMakeGroupChilidUIItem(copyThingObj);
                        SelectThing.ActiveSelectObjectState(copyThingObj);
                    }
                }
            }
            else if (ractangleToggle.isOn)
            {
                QuickRactangleCombine ractangleConbine = GetRactangleData();
                if (ractangleConbine != null)
                {
                    if (WeddingManager.Instance)
                    {
                        // Mirrors the circle branch, passing rows, columns, row spacing and column
                        // spacing.
                        ThingObject copyThingObj = WeddingManager.Instance.CopyThingWithRect(curThingObj, ractangleConbine.RowNum, ractangleConbine.ColNum, ractangleConbine.RowSpace, ractangleConbine.ColSpace);
                        SelectThing.HideAllSelectState();
                        //判断当前复制克隆出来的父组是否有UI Item项.
                        if (!copyThingObj.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
                        {
                            copyThingObj.gameOjbect.AddComponent<SceneObjectRecordUIItem>();
                      ShowObectListManage.CreateObjectItem(copyThingObj, true);
                        }
                        for (int i = 0; i < copyThingObj.ChildThings.Count; i++)
                        {
                            if (copyThingObj.ChildThings[i] != curThingObj)
                            {
                                SceneObjectRecordUIItem recordComponent = copyThingObj.ChildThings[i].GetComponent<SceneObjectRecordUIItem>();
                                if (recordComponent == null)
                                {
                                    recordComponent = copyThingObj.ChildThings[i].gameOjbect.AddComponent<SceneObjectRecordUIItem>();
                                }
                                recordComponent.HideOutlineAndUIHeightLight();
                                recordComponent.objectListItem = null;
                          ShowObectListManage.CreateObjectItem(copyThingObj.ChildThings[i], true);
                            }
                        }
                        ShowObectListManage.SetNewMakeGroupChilidUIItem(copyThingObj);
                        SelectThing.ActiveSelectObjectState(copyThingObj);
                    }
                }
            }
        }
        // Runs for every outcome, including when no thing is stored or neither toggle is on.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 获取圆形组合数据
    /// </summary>
    /// <returns></returns>
    private QuickCircleCombine GetCircleData()
    {
        // Starts from zeros, and only fields whose input type is present get overwritten.
        // float.Parse and int.Parse throw FormatException on empty or non-numeric text and follow
        // the current culture's decimal separator.
        QuickCircleCombine data = new QuickCircleCombine();
        for (int i = 0; i < circleUIList.Count; i++)
        {
            string inputValueStr = circleUIList[i].GetInputFieldValue();
            if (circleUIList[i].quickInputType == UIQuickInput.QuickInputType.Radius)
            {
                data.radius = float.Parse(inputValueStr);
            }
            else if (circleUIList[i].quickInputType == UIQuickInput.QuickInputType.Num)
            {
                data.Count = int.Parse(inputValueStr);
            }
            else if (circleUIList[i].quickInputType == UIQuickInput.QuickInputType.Angle)
            {
                data.Angle = float.Parse(inputValueStr);
            }
        }
        return data;
    }
    /// <summary>
    /// 获取矩形组合数据
    /// </summary>
    /// <returns></returns>
    public QuickRactangleCombine GetRactangleData()
    {
        // Parses RowNum, ColNum, RowSpace and ColSpace the same way GetCircleData parses its
        // fields, with the same exceptions on bad text.
        QuickRactangleCombine data = new QuickRactangleCombine();
        for (int i = 0; i < ractangleUIList.Count; i++)
        {
            string inputValueStr = ractangleUIList[i].GetInputFieldValue();
            if (ractangleUIList[i].quickInputType == UIQuickInput.QuickInputType.RowNum)
            {
                data.RowNum = int.Parse(inputValueStr);
            }
            else if (ractangleUIList[i].quickInputType == UIQuickInput.QuickInputType.ColNum)
            {
                data.ColNum = int.Parse(inputValueStr);
            }
            else if (ractangleUIList[i].quickInputType == UIQuickInput.QuickInputType.RowSpace)
            {
                data.RowSpace = float.Parse(inputValueStr);
            }
            else if (ractangleUIList[i].quickInputType == UIQuickInput.QuickInputType.ColSpace)
            {
                data.ColSpace = float.Parse(inputValueStr);
            }
        }
        return data;
    }

}

/// <summary>
/// 矩形组合数据
/// </summary>
public class QuickRactangleCombine
{
    public int RowNum;//行数
    public int ColNum;//列数
    public float RowSpace;//行宽
    public float ColSpace;//列宽
    public QuickRactangleCombine() { }
    public QuickRactangleCombine(int rowNum, int colNum, float rowSpace, float colSpace)
    {
        this.RowNum = rowNum;
        this.ColNum = colNum;
        this.RowSpace = rowSpace;
        this.ColSpace = colSpace;
    }
}
/// <summary>
/// 圆形组合数据
/// </summary>
public class QuickCircleCombine
{
    public string Name;//物体名字
    public float radius;//半径
    public float Angle;//起始角度(0-360°)
    public int Count;//数量
    public QuickCircleCombine() { }
    /// <summary>
    /// The range argument is stored in radius.
    /// </summary>
    public QuickCircleCombine(string name, float range, float angle, int count)
    {
        this.Name = name;
        this.radius = range;
        this.Angle = angle;
        this.Count = count;
    }
};
