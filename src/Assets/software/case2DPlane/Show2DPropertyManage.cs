/*
 * Drives a 2D property panel for whichever wall line, area plane or placed element is selected.
 * ShowAttributPlane records the selection, toggles the panel rows that apply to its type, resizes
 * the panel to fit the visible rows, and copies the object's current values into private backing
 * fields through SetDataProperty. Edits come back through AssignmentValue, which routes each
 * ShowValueType to a property setter; each setter stores its field and then writes the value onto
 * the selected UILine, UIPlane or UIThingElement and its data record. Most of these paths end by
 * raising onPropertyChange with the selected Transform. InitData must run first, since every
 * layout method relies on the child nodes it looks up.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// 显示属性面板数据
/// </summary>
public class Show2DPropertyManage : MonoBehaviour{
    /// <summary>
    /// Length of one door leaf in a multi-door; door count and total length convert through it,
    /// e.g. 3 doors give 90, and a length of 95 reads back as 3 because the division is truncated.
    /// </summary>
    public static float doorLength = 30f;
    /// <summary>
    /// Selected object; null means nothing is selected, and AssignmentValue drops edits then. Set
    /// by ShowAttributPlane and cleared by HideAtrribute.
    /// </summary>
    private Transform currentTrans;

    /// <summary>
    /// Backing fields for the panel values. SetDataProperty fills them straight from the selected
    /// object, so loading does not run the setters and write the same values back onto it.
    /// </summary>
    private string m_name;
    private float m_length;
    private float m_width;
    private float m_height;
    private float m_angle;
    private float m_xScale;
    private float m_yScale;
    private int m_doorNum;
    private int m_tableId;
    private string m_styleType;
    private string m_styleType1;

    /// <summary>
    /// 背景
    /// </summary>
    private RectTransform propertyNode;
    /// <summary>
    /// Panel nodes looked up by InitData under BackGround/Property; lineNode, elementNode and
    /// areaNode hold the rows for each selection type, and SetShowNode shows only one of them at a
    /// time.
    /// </summary>
    private RectTransform backNodeNode;
    private RectTransform nameNode;
    private RectTransform lineNode;
    private RectTransform elementNode;
    private RectTransform areaNode;
    /// <summary>
    /// Root RectTransform of this panel; its height is set to the property node's vertical offset
    /// plus the property node's height.
    /// </summary>
    private RectTransform rect;
    private RectTransform areaHallNode;
    [HideInInspector]
    public TableGenerateManage tableGenerate;
    private Text showText;

    /// <summary>
    /// Gap added for every visible row when SetShowNode sums the property node height.
    /// </summary>
    private float fixedHeight = 15f;

    /// <summary>
    /// UI选择类型
    /// </summary>
    public enum UISelectType
    {
        None,
        UILine,
        UIElement,
        UIArea,

    }

    /// <summary>
    /// Type of the current selection, chosen in ShowAttributPlane and passed to SetShowNode to pick
    /// which node group is visible.
    /// </summary>
    private UISelectType uISelectType;


    /// <summary>
    /// Raised by OnSendEvent with the selected Transform after values are loaded or applied.
    /// </summary>
    public OnPropertyChange onPropertyChange = new OnPropertyChange();


    /// <summary>
    /// Read-only from outside; within this class only ShowAttributPlane and HideAtrribute change
    /// the selection.
    /// </summary>
    public Transform CurrentTrans
    {
        get
        {
            return currentTrans;
        }
    } 
    /// <summary>
    /// Each setter below stores its value first and then calls a Set method that applies it to the
    /// selected object, so the apply step always sees the new field value.
    /// </summary>
    public string Name
    {
        get
        {
            return m_name;
        }

        set
        {
            m_name = value;
            SetName();
        }
    }

    /// <summary>
    /// Length and Width share SetRectTransform, which reads both fields, so setting either one
    /// reapplies the pair to an area's table spacing.
    /// </summary>
    public float Length
    {
        get
        {
            return m_length;
        }

        set
        {
            m_length = value;
            SetRectTransform();
        }
    }

    public float Width
    {
        get
        {
            return m_width;
        }

        set
        {
            m_width = value;
            SetRectTransform();
        }
    }

    /// <summary>
    /// Also assigned inside SetRectTransform for pillars, which routes the hall height through
    /// SetHeight.
    /// </summary>
    public float Height
    {
        get
        {
            return m_height;
        }

        set
        {
            m_height = value;
            SetHeight();
        }
    }

    public float Angle
    {
        get
        {
            return m_angle;
        }

        set
        {
            m_angle = value;
            SetAngle();
        }
    }

    public float XScale
    {
        get
        {
            return m_xScale;
        }

        set
        {
            m_xScale = value;
            SetXScale();
        }
    }

    public float YScale
    {
        get
        {
            return m_yScale;
        }

        set
        {
            m_yScale = value;
            SetYScale();
        }
    }

    /// <summary>
    /// Setting the door count also overwrites m_length, so Length afterwards returns the derived
    /// total rather than the last value assigned to it.
    /// </summary>
    public int DoorNum
    {
        get
        {
            return m_doorNum;
        }

        set
        {
            m_doorNum = value;
            SetMultiDoorNum();
        }
    }

    public int TableId
    {
        get
        {
            return m_tableId;
        }

        set
        {
            m_tableId = value;
            SetTableID();
        }
    }

    /// <summary>
    /// Both style properties call SetStyle, which writes both style fields at once, so each
    /// assignment also re-sends the other style value.
    /// </summary>
    public string StypeType
    {
        get
        {
            return m_styleType;
        }

        set
        {
            m_styleType = value;
            SetStyle();
        }
    }

    public string StypeType1
    {
        get
        {
            return m_styleType1;
        }

        set
        {
            m_styleType1 = value;
            SetStyle();
        }
    }

    /// <summary>
    /// 设置名称
    /// </summary>
    private void SetName()
    {
        if (currentTrans != null)
        {
            // An area rename drives its hallClass; a wall rename drives its wallType and colour.
            if (currentTrans.GetComponent<UIPlane>())
            {
                UIPlane plane = currentTrans.GetComponent<UIPlane>();
                if (plane)
                {
                    plane.AreaName = m_name;
                    // The area name is matched against FindUIObject.areaList and the index of the
                    // first match becomes hallClass; a name not in the list falls back to index 0.
                    int count = 0;
                    for (int i = 0; i < FindUIObject.areaList.Count; i++)
                    {
                        if (m_name == FindUIObject.areaList[i])
                        {
                            count = i;
                            break;
                        }
                    }
                    plane.cregion.hallClass = count;
                    // Reselects the plane through FindUIObject.show2DProperty so the panel is
                    // rebuilt, which shows or hides the hall table node for the new hallClass.
                    FindUIObject.show2DProperty.ShowAttributPlane(plane.transform);
                    OnSendEvent();
                }
            }
            else if (currentTrans.GetComponent<UILine>())
            {
                UILine line = currentTrans.GetComponent<UILine>();
                if (line)
                {
                    // Same lookup against FindUIObject.wallList: the matching index becomes
                    // wallType, and 0 is used when the name is absent.
                    int count = 0;
                    for (int i = 0; i < FindUIObject.wallList.Count; i++)
                    {
                        if (m_name == FindUIObject.wallList[i])
                        {
                            count = i;
                            break;
                        }
                    }
                    line.WallName = m_name;
                    line.Crline.wallType = count;
                    // wallType 0, 1 and 2 each pick one of the line's colours; any other index
                    // leaves the current colour as it is.
                    if (line.Crline.wallType == 0)
                    {
                        line.SetColor(line.normalColor);
                    }
                    else if (line.Crline.wallType == 1)
                    {
                        line.SetColor(line.hideWallColor);
                    }
                    else if (line.Crline.wallType == 2)
                    {
                        line.SetColor(line.noShowWallColor);
                    }
                    OnSendEvent();
                }
            }
        }
    }

    /// <summary>
    /// 设置长和宽
    /// </summary>
    private void SetRectTransform()
    {
        if (currentTrans != null)
        {
            if (currentTrans.GetComponent<UIThingElement>())
            {
                UIThingElement element = currentTrans.GetComponent<UIThingElement>();
                // Door types only take a length; the UI length is multiplied by
                // PointLineManage.enlargeConversion before it is stored as the data record's size.
                if (element.elementType == UIThingElement.ElementType.DoorWay || element.elementType == UIThingElement.ElementType.DoubleDoor ||
                    element.elementType == UIThingElement.ElementType.SingDoor || element.elementType == UIThingElement.ElementType.MultiDoor)
                {
                    element.Length = m_length;
                    element.CrThing.size = m_length * PointLineManage.enlargeConversion;
                }
                else
                {
                    element.Length = m_length;
                    element.CrThing.size = m_length * PointLineManage.enlargeConversion;
                    // Other elements also refresh their width from the data record, scaled back
                    // with narrowConversion; truss lights keep their current width.
                    if (element.elementType != UIThingElement.ElementType.TrussLight)
                    {
                        element.Width = element.CrThing.width * PointLineManage.narrowConversion;
                    }
                    // A pillar takes its height from the hall height of the plane it stands in;
                    // assigning the Height property runs SetHeight, which for an element only
                    // raises the event.
                    if (element.elementType== UIThingElement.ElementType.Pillar)
                    {
                        UIPlane plane= element.GetInsidePlane();
                        if (plane)
                        {
                            Height = plane.cregion.hallHeight * PointLineManage.narrowConversion;
                        }
                    }
                    else if (element.CrThing != null)
                    {
                        element.Height = element.CrThing.height * PointLineManage.narrowConversion;
                    }
                    // A T-stage resizes its child named TStage from GetTStageSize, passing the z
                    // and x components with a unit scale, then moves it down by half the sum of
                    // both heights, e.g. heights 100 and 40 give -70.
                    if (element.elementType == UIThingElement.ElementType.TStage)
                    {
                        UIThingElement thing = currentTrans.Find("TStage").GetComponent<UIThingElement>();
                        RectTransform childRect = thing.transform as RectTransform;
                        RectTransform parentRect = currentTrans.GetComponent<RectTransform>();                       
                        Vector3 vector = element.CrThing.GetTStageSize() * PointLineManage.narrowConversion;
                        thing.SetThingLengthAndScale(vector.z, vector.x, new Vector2(1, 1));
                        childRect.anchoredPosition = new Vector2(0, -(parentRect.rect.height + childRect.rect.height) * 0.5f);
                        thing.Height = vector.y;

                    }
                }
                // Refreshes the measuring overlay for the resized element before listeners are
                // notified.
                FindUIObject.uIMeasuring.ShowMeasuring(currentTrans as RectTransform);
                OnSendEvent();
            }
            else if(currentTrans.GetComponent<UIPlane>())
            {
                // For an area, Length and Width are reused as the horizontal and vertical table
                // spacing.
                UIPlane plane = currentTrans.GetComponent<UIPlane>();
                plane.TableHSpace = m_length;
                plane.TableVSpace = m_width;
            }
        }

    }

    /// <summary>
    /// 设置高
    /// </summary>
    private void SetHeight()
    {
        if (currentTrans != null)
        {
            if ( currentTrans.GetComponent<UIPlane>())
            {
                UIPlane plane = currentTrans.GetComponent<UIPlane>();
                // Stores the UI height on the plane and its enlargeConversion-scaled value as
                // hallHeight, which pillars later read back through narrowConversion.
                plane.Height = m_height;
                plane.cregion.hallHeight = plane.Height * PointLineManage.enlargeConversion;
                OnSendEvent();
            }
            else if (currentTrans.GetComponent<UIThingElement>())
            {
                // Elements take their height from the data record, so here the setter only
                // notifies listeners.
                OnSendEvent();
            }
        }
    }

    /// <summary>
    /// 设置桌号
    /// </summary>
    private void SetTableID()
    {
        if (currentTrans != null)
        {
            UIThingElement element = currentTrans.GetComponent<UIThingElement>();
            // Only guest desks carry a number; it is written to the data record and to the child
            // named Text.
            if (element && element.elementType == UIThingElement.ElementType.GuestDesk)
            {
                element.CrThing.number = m_tableId;
                Text text = element.transform.Find("Text").GetComponent<Text>();
                text.text = m_tableId.ToString();
                // Table number 0 hides the label; any other number shows it.
                if (m_tableId == 0)
                {
                    text.gameObject.SetActive(false);
                }
                else
                {
                    text.gameObject.SetActive(true);
                }
                OnSendEvent();
            }
        }
    }

    /// <summary>
    /// 设置风格
    /// </summary>
    private void SetStyle()
    {
        // Walls keep two styles, elements one, and areas a top style plus a floor style; the
        // component types are checked in that order and the first match wins.
        if (currentTrans.GetComponent<UILine>())
        {
            UILine line = currentTrans.GetComponent<UILine>();
            line.Crline.decoStyle = m_styleType;
            line.Crline.decoStyle2 = m_styleType1;
            OnSendEvent();
        }        
        else if (currentTrans.GetComponent<UIThingElement>())
        {
            UIThingElement element = currentTrans.GetComponent<UIThingElement>();
            element.CrThing.decoStyle = m_styleType;
           OnSendEvent();
        }
        else if (currentTrans.GetComponent<UIPlane>())
        {
            UIPlane plane = currentTrans.GetComponent<UIPlane>();
            plane.cregion.decoStyleTop = m_styleType;
            plane.cregion.floorStyle = m_styleType1;
            OnSendEvent();
        }
    }

    /// <summary>
    /// 设置角度
    /// </summary>
    private void SetAngle()
    {
        if (currentTrans != null)
        {
            UIThingElement element = currentTrans.GetComponent<UIThingElement>();
            if (element)
            {
                // Doors are not rotated from the panel, but the event is still raised for them.
                if ( element.elementType != UIThingElement.ElementType.DoorWay && element.elementType != UIThingElement.ElementType.DoubleDoor && 
                    element.elementType != UIThingElement.ElementType.SingDoor && element.elementType != UIThingElement.ElementType.MultiDoor)
                {
                    element.Angle = m_angle;
                    element.CrThing.rotateAngle = m_angle;
                    FindUIObject.uIMeasuring.ShowMeasuring(currentTrans as RectTransform);
                }
                OnSendEvent();
            } 
        }
    }

    /// <summary>
    /// 设置横向比例
    /// </summary>
    private void SetXScale()
    {
        if (currentTrans != null)
        {
            UIThingElement element = currentTrans.GetComponent<UIThingElement>();
            if (element)
            {
                // Only single doors take a horizontal scale; the stored scale keeps its y and
                // replaces x.
                if (element.elementType == UIThingElement.ElementType.SingDoor)
                {
                    element.XScale = m_xScale;
                    element.CrThing.scale = new Vector2(m_xScale, element.CrThing.scale.y);
                }
                OnSendEvent();
            }
        }
    }


    /// <summary>
    /// 设置纵向比例
    /// </summary>
    private void SetYScale()
    {
        if (currentTrans != null)
        {
            UIThingElement element = currentTrans.GetComponent<UIThingElement>();
            if (element)
            {
                // Double, single and multi doors take a vertical scale, keeping the stored x.
                if (element.elementType == UIThingElement.ElementType.DoubleDoor || element.elementType == UIThingElement.ElementType.SingDoor ||
                    element.elementType == UIThingElement.ElementType.MultiDoor)
                {
                    element.YScale = m_yScale;
                    element.CrThing.scale = new Vector2(element.CrThing.scale.x, m_yScale);
                }
                OnSendEvent();
            }
        }
    }
    /// <summary>
    /// 设置多联门数量
    /// </summary>
    private void SetMultiDoorNum()
    {
        if (currentTrans != null)
        {
            UIThingElement element = currentTrans.GetComponent<UIThingElement>();
            if (element && element.elementType == UIThingElement.ElementType.MultiDoor)
            {
                // The length is derived here rather than passed in: count times doorLength, e.g. 4
                // doors give 120. It is written to the element and, enlarged, to the data size
                // without going through the Length setter.
                m_length = m_doorNum * doorLength;
                element.Length = m_length;
                element.CrThing.size = m_length * PointLineManage.enlargeConversion;
            }
        }
    }

    /// <summary>
    /// 属性赋值
    /// </summary>
    public void AssignmentValue(ShowValueType type, object value)
    {
        // Edits with no selection are dropped.
        if (currentTrans == null)
        {
            return;
        }
        // Each cast unboxes, so the boxed value must be exactly the expected type: a boxed int for
        // Length or a boxed float for DoorNum throws InvalidCastException.
        switch (type)
        {
            case ShowValueType.Name:
                Name = (string)value;
                break;
            case ShowValueType.Length:
                Length = (float)value;
                break;
            case ShowValueType.Width:
                Width = (float)value;
                break;
            case ShowValueType.Height:
                Height = (float)value;
                break;
            case ShowValueType.Angle:
                Angle = (float)value;
                break;
            case ShowValueType.XScale:
                XScale = (float)value;
                break;
            case ShowValueType.YScale:
                YScale = (float)value;
                break;
            case ShowValueType.DoorNum:
                DoorNum = (int)value;
                break;
            case ShowValueType.TableId:
                TableId = (int)value;
                break;
            case ShowValueType.Style1:
                StypeType = (string)value;
                break;
            case ShowValueType.Style2:
                StypeType1 = (string)value;
                break;
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetDataProperty()
    {
        if (currentTrans != null)
        {
            // Checks UILine, then UIPlane, then UIThingElement, so an object with more than one of
            // these components is read as the first match.
            if (currentTrans.GetComponent<UILine>())
            {
                UILine line = currentTrans.GetComponent<UILine>();                
                m_styleType = line.Crline.decoStyle;
                m_styleType1 = line.Crline.decoStyle2;
                m_name = line.WallName;
                OnSendEvent();
            }
            else if(currentTrans.GetComponent<UIPlane>())
            {
                UIPlane plane = currentTrans.GetComponent<UIPlane>();
                m_name = plane.AreaName;
                m_height = plane.Height;
                m_styleType = plane.cregion.decoStyleTop;
                m_styleType1 = plane.cregion.floorStyle;
                OnSendEvent();
            }
            else if (currentTrans.GetComponent<UIThingElement>())
            {
                UIThingElement element = currentTrans.GetComponent<UIThingElement>();
                // Which fields load depends on the element type: doorways take length and style;
                // the other doors also take both scales, plus a door count for multi-doors; all
                // remaining elements take length, width and angle, plus a table number or pillar
                // style.
                if (element.elementType == UIThingElement.ElementType.DoorWay)
                {
                    m_length = element.Length;
                    m_styleType = element.CrThing.decoStyle;
                }
                else if (element.elementType == UIThingElement.ElementType.DoubleDoor || element.elementType == UIThingElement.ElementType.SingDoor ||
                    element.elementType == UIThingElement.ElementType.MultiDoor)
                {
                    m_length = element.Length;
                    m_xScale = element.XScale;
                    m_yScale = element.YScale;
                    if(element.elementType== UIThingElement.ElementType.MultiDoor)
                    {
                        // Truncating division, e.g. a length of 75 gives 2 doors.
                        m_doorNum =(int)(element.Length / doorLength);
                    }
                    m_styleType = element.CrThing.decoStyle;
                }
                else
                {
                    m_length = element.Length;
                    m_width = element.Width;
                    m_angle = element.Angle;
                    if (element.elementType == UIThingElement.ElementType.GuestDesk)
                    {
                        m_tableId = element.CrThing.number;
                    }
                    else if (element.elementType == UIThingElement.ElementType.Pillar)
                    {
                        m_styleType = element.CrThing.decoStyle;
                    }
                }
                // Raising the event after loading lets listeners refresh their rows from the
                // getters.
                OnSendEvent();
            }
        }
    }

    /// <summary>
    /// 发送事件
    /// </summary>
    public void OnSendEvent()
    {
        onPropertyChange.Invoke(currentTrans);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        // Must run before any selection is shown or hidden, because the layout methods use these
        // nodes; a missing child path makes the chained GetComponent throw a
        // NullReferenceException.
        rect = transform as RectTransform;
        propertyNode =transform.Find("BackGround/Property").GetComponent<RectTransform>();
        backNodeNode = propertyNode.Find("BackNode").GetComponent<RectTransform>();
        nameNode =backNodeNode.Find("NameNode").GetComponent<RectTransform>();
        lineNode = backNodeNode.Find("LineNode").GetComponent<RectTransform>();
        elementNode = backNodeNode.Find("ElementNode").GetComponent<RectTransform>();
        areaNode= backNodeNode.Find("AreaNode").GetComponent<RectTransform>();
        showText =nameNode.Find("Name").GetComponent<Text>();
        areaHallNode = areaNode.Find("HallNode").GetComponent<RectTransform>();
        // The hall table manager sits on HallNode and is initialised together with the panel.
        tableGenerate= areaHallNode.GetComponent<TableGenerateManage>();
        tableGenerate.InitData();
    }

    private void Start()
    {

    }


    private void Update()
    {
      
    }

    /// <summary>
    /// 显示属性面板
    /// </summary>
    public void ShowAttributPlane(Transform trans)
    {
        // Before switching, a previously selected hall area (hallClass 1) has its table data
        // saved, with FindUIObject.isBestTable and its negation as the two arguments.
        if (currentTrans != null)
        {
            UIPlane plane = currentTrans.GetComponent<UIPlane>();
            if (plane && plane.cregion.hallClass == 1)
            {
                OperationControll.SaveTableData(FindUIObject.isBestTable, !FindUIObject.isBestTable);
            }            
        }
        currentTrans = trans;
        // The type is reset first; with a null Transform only the selection is cleared and the
        // panel layout is left untouched.
        uISelectType = UISelectType.None;
        if (currentTrans != null)
        {
            if (currentTrans.GetComponent<UILine>())
            {
                uISelectType = UISelectType.UILine;
                showText.text = "墙体";
            }
            else if (currentTrans.GetComponent<UIPlane>())
            {
                uISelectType = UISelectType.UIArea;
                showText.text = "区域";
                UIPlane plane = currentTrans.GetComponent<UIPlane>();
                // Only hall areas (hallClass 1) show the table generator node and hand it the
                // plane.
                if (plane.cregion.hallClass == 1)
                {                  
                    areaHallNode.gameObject.SetActive(true);
                    tableGenerate.ShowHallTableManage(plane);
                }
                else
                {
                    areaHallNode.gameObject.SetActive(false);
                }
            }
            else if (currentTrans.GetComponent<UIThingElement>())
            {
                uISelectType = UISelectType.UIElement;
                UIThingElement element = currentTrans.GetComponent<UIThingElement>();
                showText.text = element.Name;
                // Every element row is hidden first and then re-enabled by type, because
                // SetShowNode later counts only active rows toward the panel height.
                for (int i = 0; i < elementNode.childCount; i++)
                {
                    Transform child = elementNode.GetChild(i);
                    child.gameObject.SetActive(false);
                    if (child.GetComponent<UI2DRange>())
                    {
                        UI2DRange range = child.GetComponent<UI2DRange>();
                        // Door types show the length row with IsDisable(true), and multi-doors
                        // also show the door count row.
                        if (element.elementType == UIThingElement.ElementType.DoorWay || element.elementType == UIThingElement.ElementType.DoubleDoor ||
                            element.elementType == UIThingElement.ElementType.SingDoor || element.elementType == UIThingElement.ElementType.MultiDoor)
                        {
                            if (range.type == ShowValueType.Length)
                            {
                                child.gameObject.SetActive(true);
                                range.IsDisable(true);
                            }
                            else if (range.type == ShowValueType.DoorNum && element.elementType== UIThingElement.ElementType.MultiDoor)
                            {
                                child.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            // Other elements show the length row, passing true to IsDisable only
                            // for a T-stage; width and height rows appear for all but truss
                            // lights, the table number row only for guest desks, and any other
                            // range row stays hidden.
                            if (range.type == ShowValueType.Length)
                            {
                                if (element.elementType == UIThingElement.ElementType.TStage)
                                {
                                    child.gameObject.SetActive(true);
                                    range.IsDisable(true);
                                }
                                else
                                {
                                    child.gameObject.SetActive(true);
                                    range.IsDisable(false);
                                }
                            }
                            else if (range.type == ShowValueType.Width || range.type == ShowValueType.Height)
                            {
                                if (element.elementType != UIThingElement.ElementType.TrussLight)
                                {
                                    child.gameObject.SetActive(true);
                                    range.IsDisable(true);
                                }
                            }
                            else if (range.type == ShowValueType.TableId)
                            {
                                if (element.elementType == UIThingElement.ElementType.GuestDesk)
                                {
                                    child.gameObject.SetActive(true);
                                }
                                else
                                {
                                    child.gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                child.gameObject.SetActive(false);
                            } 
                        }
                    }
                    else if (child.GetComponent<UI2DStyle>())
                    {
                        // The style row is shown for doors and pillars.
                        if (element.elementType == UIThingElement.ElementType.DoorWay || element.elementType == UIThingElement.ElementType.DoubleDoor ||
                            element.elementType == UIThingElement.ElementType.SingDoor || element.elementType == UIThingElement.ElementType.MultiDoor
                            || element.elementType == UIThingElement.ElementType.Pillar)
                        {
                            child.gameObject.SetActive(true);
                        }
                    }
                    else if (child.GetComponent<UI2DRotate>())
                    {
                        // The rotate row is shown only for truss lights.
                        if(element.elementType== UIThingElement.ElementType.TrussLight)
                        {
                            child.gameObject.SetActive(true);
                        }
                    }
                    else if(element.elementType == UIThingElement.ElementType.DoubleDoor ||
                            element.elementType == UIThingElement.ElementType.SingDoor ||
                            element.elementType == UIThingElement.ElementType.MultiDoor)
                    {
                        child.gameObject.SetActive(true);
                        if (element.elementType == UIThingElement.ElementType.DoubleDoor || element.elementType == UIThingElement.ElementType.MultiDoor)
                        {
                            child.Find("Node/left").gameObject.SetActive(false);
                        }
                        else
                        {
                            child.Find("Node/left").gameObject.SetActive(true);
                        }
                    }
                }
            }
            // Layout runs after the rows are toggled, then values are loaded, which also raises
            // the change event.
            SetShowNode(uISelectType);
            SetDataProperty();
        }

    }

    private void SetShowNode(UISelectType type)
    {
        if (currentTrans != null)
        {
            // Each case shows one node group and sizes the property node to the height of each
            // active row plus fixedHeight, plus the group's absolute vertical offset; e.g. two
            // 40-high rows at offset -20 give 40+15+40+15+20 = 130.
            switch (type)
            {
                case UISelectType.None:
                    // None hides the back node but keeps the property node's current height.
                    backNodeNode.gameObject.SetActive(false);
                    break;
                case UISelectType.UILine:
                    backNodeNode.gameObject.SetActive(true);
                    lineNode.gameObject.SetActive(true);
                    float height = 0;
                    for (int i = 0; i < lineNode.childCount; i++)
                    {
                        RectTransform rect = lineNode.GetChild(i).GetComponent<RectTransform>();
                        if (rect.gameObject.activeSelf)
                        {
                            height += rect.rect.height + fixedHeight;
                        }
                    }
                    height += Mathf.Abs(lineNode.anchoredPosition.y);
                    propertyNode.sizeDelta = new Vector2(propertyNode.sizeDelta.x, height);
                    elementNode.gameObject.SetActive(false);
                    areaNode.gameObject.SetActive(false);
                    break;
                case UISelectType.UIElement:
                    backNodeNode.gameObject.SetActive(true);
                    lineNode.gameObject.SetActive(false);
                    elementNode.gameObject.SetActive(true);
                    float height1 = 0;
                    for (int i = 0; i < elementNode.childCount; i++)
                    {
                        RectTransform rect = elementNode.GetChild(i).GetComponent<RectTransform>();
                        if (rect.gameObject.activeSelf)
                        {
                            height1 += rect.rect.height + fixedHeight;
                        }
                    }
                    height1 += Mathf.Abs(elementNode.anchoredPosition.y);
                    propertyNode.sizeDelta = new Vector2(propertyNode.sizeDelta.x, height1);
                    areaNode.gameObject.SetActive(false);
                    break;
                case UISelectType.UIArea:
                    backNodeNode.gameObject.SetActive(true);
                    lineNode.gameObject.SetActive(false);
                    elementNode.gameObject.SetActive(false);
                    areaNode.gameObject.SetActive(true);
                    float height2 = 0;
                    for (int i = 0; i < areaNode.childCount; i++)
                    {
                        RectTransform rect = areaNode.GetChild(i).GetComponent<RectTransform>();
                        if (rect.gameObject.activeSelf)
                        {
                            height2 += rect.rect.height + fixedHeight;
                        }
                    }
                    height2 += Mathf.Abs(areaNode.anchoredPosition.y);
                    propertyNode.sizeDelta = new Vector2(propertyNode.sizeDelta.x, height2);
                    break;
            }
            // The whole panel is then sized to the property node's absolute offset plus its
            // height, e.g. offset -50 and height 130 give 180.
            float height3 = Mathf.Abs(propertyNode.anchoredPosition.y) + propertyNode.rect.height;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height3);
        }

    }

    /// <summary>
    /// 隐藏属性面板
    /// </summary>
    public void HideAtrribute()
    {
        // Collapses the property node to a fixed height of 80, resizes the panel the same way
        // SetShowNode does, then clears the selection so later edits are dropped.
        float height1 = 80;
        propertyNode.sizeDelta = new Vector2(propertyNode.sizeDelta.x, height1);
        float height3 = Mathf.Abs(propertyNode.anchoredPosition.y) + propertyNode.rect.height;
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height3);
        backNodeNode.gameObject.SetActive(false);
        currentTrans = null;
    }

    
}
