/*
 * Creates furnishing objects on the 2D canvas, either from toolbar clicks or from stored data. The
 * toolbar handlers first reset drawing through PointLineManage. The wall button then switches the
 * brush to wall drawing. An element button builds a SceneElementData from the two type-indexed
 * tables and passes it to LoadSceneElement. LoadSceneElement instantiates the prefab for the type,
 * then sizes and places it. It adds desk numbers or a T stage, and then either makes the object
 * follow the mouse or, for doors with a CRThing, calls SeekDoorContainLine. InitData must run
 * before OnDrawLineClick.
 */
using FenvoVan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 2D绘制：摆设对象的生成
/// </summary>
public class DrawClassifManage : MonoBehaviour
{
    /// <summary>
    /// Joined with loading2DThingPath and the enum name of the element type to form the Resources
    /// path, e.g. 2DHall/UIPrefabe/Thing/Stage.
    /// </summary>
    public static string prefabeDirectory2DPath = "2DHall/UIPrefabe/";   //线、点、面、比例尺预制体目录
    public static string loading2DThingPath = "Thing/";                  //摆设预制体子目录
    public GameObject tipControllNode;                                  //画线时的操作提示

    public void InitData()
    {
        tipControllNode = transform.Find("TipControll").gameObject;
        tipControllNode.SetActive(false);
    }

    /// <summary>
    /// 工具栏：画墙按钮
    /// </summary>
    public void OnDrawLineClick()
    {
        PointLineManage.CancleDrawControll();
        PointLineManage.InitDrawState();
        PointLineManage.brushType = PointLineManage.BrushType.PointLine;
        tipControllNode.SetActive(true);
    }

    /// <summary>
    /// 工具栏：摆设按钮，type 为 UIThingElement.ElementType，生成的对象跟随鼠标
    /// </summary>
    public void OnLoadElementClick(int type)
    {
        PointLineManage.CancleDrawControll();
        PointLineManage.InitDrawState();
        SceneElementData data = new SceneElementData();
        data.elementType = (UIThingElement.ElementType)type;
        // type indexes both tables directly, so a value outside 0 to 12 throws
        // IndexOutOfRangeException.
        data.Name = elementNames[type];
        // The rule size is scaled into canvas units by narrowConversion. x becomes the length, and
        // y becomes the width except for doors and TrussLight, which get a fixed 12.
        Vector3 size = CRThingRule.GetThingRuleSize(elementThingTypes[type]) * PointLineManage.narrowConversion;
        data.Length = size.x;
        data.Width = IsDoor(data.elementType) || data.elementType == UIThingElement.ElementType.TrussLight ? 12 : size.y;
        data.Pos = Input.mousePosition;
        LoadSceneElement(data, null, true);
    }

    //按 UIThingElement.ElementType 顺序（T台随舞台生成）
    static readonly string[] elementNames = { "舞台", "T台", "迎宾", "签到", "甜品", "主桌", "客桌", "门洞", "双开门", "单开门", "立柱", "多开门", "行架" };
    static readonly CRThingType[] elementThingTypes = { CRThingType.Stage, CRThingType.Stage, CRThingType.Welcome, CRThingType.Sign, CRThingType.Food,
        CRThingType.MainTable, CRThingType.GuestTable, CRThingType.DoorOpening, CRThingType.DoubleDoor, CRThingType.SingleDoor,
        CRThingType.Pillar, CRThingType.MultipDoor, CRThingType.TrussLight };

    /// <summary>
    /// 生成摆设对象；isFlying 为 true 时对象跟随鼠标，点击后放下
    /// </summary>
    public static UIThingElement LoadSceneElement(SceneElementData data, CRThing crThing, bool isFlying)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>(prefabeDirectory2DPath + loading2DThingPath + data.elementType));
        UIThingElement element = go.GetComponent<UIThingElement>();
        if (element == null)
        {
            element = go.AddComponent<UIThingElement>();
        }
        element.elementType = data.elementType;
        go.name = element.Name = data.Name;
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.SetParent(FindUIObject.thingElement);
        rect.localScale = Vector3.one;
        element.SetThingLengthAndScale(data.Length, data.Width, new Vector2(data.XScale, data.YScale));
        element.Angle = data.Angle;
        element.SetBoxCollider();
        element.CrThing = crThing;
        rect.position = data.Pos;
        // Pos is first taken as the centre. Other elements are then moved opposite their up axis
        // by half their height times the canvas scale: a height of 100 at lossyScale 0.5 moves
        // them 25.
        if (!IsCenterAnchor(data.elementType))
        {
            //舞台、迎宾等的锚点在上边中点
            rect.position = data.Pos - (Vector2)(rect.up * rect.rect.height * 0.5f * FindUIObject.pointAreaRect.lossyScale.x);
        }
        if (data.elementType == UIThingElement.ElementType.MainDesk || data.elementType == UIThingElement.ElementType.GuestDesk)
        {
            go.tag = "Desk";
            Transform text = go.transform.Find("Text");
            if (text != null && crThing != null)
            {
                text.GetComponent<Text>().text = crThing.number.ToString();
                text.gameObject.SetActive(crThing.number != 0);
            }
        }
        else if (data.elementType == UIThingElement.ElementType.Stage && crThing != null && go.transform.Find("TStage") != null)
        {
            UIThingElement tstage = go.transform.Find("TStage").GetComponent<UIThingElement>();
            RectTransform tstageRect = tstage.transform as RectTransform;
            // The size's z becomes the T stage length, x its width and y its height.
            Vector3 tStageSize = crThing.GetTStageSize() * PointLineManage.narrowConversion;
            tstage.SetThingLengthAndScale(tStageSize.z, tStageSize.x, Vector2.one);
            // The y offset is half the sum of both heights, so a stage 80 high and a T stage 40
            // high give y = -60.
            tstageRect.anchoredPosition = new Vector2(0, -(rect.rect.height + tstageRect.rect.height) * 0.5f);
            tstage.Height = tStageSize.y;
        }
        if (isFlying)
        {
            element.pickUpState = UIThingElement.PickUpState.Flying;
            element.ChangeRayCasetEvent(false);
        }
        else if (crThing != null && IsDoor(data.elementType))
        {
            element.SeekDoorContainLine();
        }
        return element;
    }

    private static bool IsDoor(UIThingElement.ElementType type)
    {
        return type == UIThingElement.ElementType.DoorWay || type == UIThingElement.ElementType.DoubleDoor
            || type == UIThingElement.ElementType.SingDoor || type == UIThingElement.ElementType.MultiDoor;
    }

    private static bool IsCenterAnchor(UIThingElement.ElementType type)
    {
        return IsDoor(type) || type == UIThingElement.ElementType.MainDesk || type == UIThingElement.ElementType.GuestDesk
            || type == UIThingElement.ElementType.Pillar || type == UIThingElement.ElementType.TrussLight;
    }
}
