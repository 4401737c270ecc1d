/*
 * Represents one placed item (stage, desk, door, pillar and the like) on a 2D floor-plan UI and
 * keeps it in step with a CRThing record held by CloseRegionManager. A new item starts Flying and
 * follows the mouse in Update until a left click drops it (Ground) and AddThingAnchorData
 * registers it, or until a right click or a rejected door drop destroys it. On the ground, the
 * pointer and drag handlers move it through DragAndSorption and the onDrag callback, while 2D
 * trigger events snap it against UILine walls. Doors lock onto one line (doorCollObj) and are held
 * between its ends by limitPosType and limitPos. Other items are pushed flush against a line and
 * turned to face it. After a move, SetCrThingData writes position, angle, size and scale back to
 * the CRThing, and a static list tracks multi-selected items and their highlight colour.
 */
using System;
using System.Collections.Generic;
using FenvoVan;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BrushType = PointLineManage.BrushType;

/// <summary>
/// Expects a RectTransform and an Image on the same object. SetBoxCollider adds the BoxCollider2D
/// and the kinematic Rigidbody2D that the trigger callbacks below rely on.
/// </summary>
public class UIThingElement : MonoBehaviour, IPointerClickHandler, IDragHandler, IPointerDownHandler,IPointerUpHandler,IBeginDragHandler,IEndDragHandler
{
    /// <summary>
    /// DoorWay, DoubleDoor, SingDoor and MultiDoor are treated as one door group almost everywhere.
    /// TStage is a child of a Stage and is moved through its parent.
    /// </summary>
    public enum ElementType
    {
        Stage,
        TStage,
        Welcome,
        Sign,
        Food,
        MainDesk,
        GuestDesk,
        DoorWay,
        DoubleDoor,
        SingDoor,
        Pillar,
        MultiDoor,
        TrussLight,
    }

    /// <summary>
    /// Flying means the item follows the mouse in Update and ignores trigger events. Ground means
    /// it is placed and is driven by pointer and drag events.
    /// </summary>
    public enum PickUpState
    {
        Ground,
        Flying
    }

    /// <summary>
    /// Records which end of its line a door has been clamped against by EnterLimitInside, so that
    /// DragAndSorption can stop the door being dragged past that end.
    /// </summary>
    private enum LimitPosType
    {
        None,
        XLeft,
        XRight,
        YUp,
        YDown
    }

    /// <summary>
    /// Never assigned, so it stays 0. Together with the three fields below it gives the four
    /// axis-aligned rotations used when snapping.
    /// </summary>
    private float eulerZ_0;
    /// <summary>
    /// Only changed through SetMinWidthHeight in this class.
    /// </summary>
    public float minWidth = 30;
    public float minHeight = 30;

    private float eulerZ_90 = 90f;
    private float eulerZ_180 = 180f;
    private float eulerZ_270 = 270f;

    private string _name = string.Empty;
    /// <summary>
    /// _length is the rect's horizontal size and _width its vertical size (see GetData), so "width"
    /// here means the on-screen height.
    /// </summary>
    private float _width;
    private float _length;
    private float _height;
    private float _angle;
    private float _xScale;
    private float _yScale;

    /// <summary>
    /// Model record returned by CloseRegionManager when the item is dropped. It is null before
    /// that, and SetCrThingData does nothing while it is null.
    /// </summary>
    private CRThing cRThing; //数据中存储信息
    public ElementType elementType;
    public PickUpState pickUpState = PickUpState.Ground;

    private RectTransform rect;
    /// <summary>
    /// Position sink that Awake points at SetPosition. Every drag step goes through it, so
    /// OnDrag(Action) can redirect movement.
    /// </summary>
    private Action<Vector2> onDrag;

    /// <summary>
    /// Cleared when the item snaps to a line on that axis. The item then slides only along the line
    /// until the pointer moves stopFactor away on the locked axis.
    /// </summary>
    private bool isDragX = true;
    private bool isDragY = true;

    private LimitPosType limitPosType = LimitPosType.None;
    private float limitPos = 0;

    /// <summary>
    /// Line a door is attached to. Null means unattached, and OnEndDrag treats that as an invalid
    /// drop and restores the saved pose.
    /// </summary>
    private GameObject doorCollObj = null;
    /// <summary>
    /// Release distance in canvas units, multiplied by pointAreaRect's lossyScale.x in
    /// DragAndSorption. With a scale of 0.5 the pointer must move 5 world units off the locked
    /// coordinate.
    /// </summary>
    private float stopFactor = 10f;

    static Dictionary<string, int> hb;

    /// <summary>
    /// originPos and rotate hold a door's pose at drag start, so OnEndDrag can put it back if it
    /// ends up on no line.
    /// </summary>
    private Vector2 originPos = Vector2.zero;
    private Quaternion rotate = Quaternion.identity;

    /// <summary>
    /// When true, the next door snap writes to the CRThing once through SetCrThingData and then
    /// clears this flag.
    /// </summary>
    private bool isFirstSorption = true;
    /// <summary>
    /// True while a door is being moved. SorptionDoorWay and the exit reset in OnTriggerExit2D do
    /// nothing while it is false.
    /// </summary>
    private bool isMoveDoor = false;
    /// <summary>
    /// Marks a door that has just been dropped. If its first trigger-stay finds overlap with
    /// another door on the line, the door is deleted rather than only detached.
    /// </summary>
    private bool isFirstPut = true;

    /// <summary>
    /// Set while a non-door item is dragged. OutSideSorption only runs from OnTriggerEnter2D while
    /// it is true.
    /// </summary>
    private bool isMoveThing = false;
    /// <summary>
    /// Shared by all instances. Awake clears it, so creating any element empties the current
    /// selection.
    /// </summary>
    public static List<UIThingElement> seleTableList = new List<UIThingElement>();
    /// <summary>
    /// Colour applied to selected items. normalColor restores them.
    /// </summary>
    private static Color heightColor = new Color(254f/255,62f/255,98.15f/255,1f);
    private static Color normalColor = Color.white;

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    /// <summary>
    /// Setting Width or Length resizes the rect, its collider and the drag handles through SetLW.
    /// Height below is only stored.
    /// </summary>
    public float Width
    {
        get{ return _width; }
        set{ _width = value; SetLW();}
    }

    public float Length
    {
        get { return _length; }
        set { _length = value; SetLW(); }
    }

    public float Height
    {
        get { return _height;}
        set { _height = value;}
    }

    /// <summary>
    /// Setting Angle replaces the local rotation with a pure Z rotation through SetAngle.
    /// </summary>
    public float Angle
    {
        get { return _angle;}
        set { _angle = value; SetAngle();}
    }

    public float XScale
    {
        get { return _xScale;}
        set { _xScale = value; SetXScale();}
    }

    public float YScale
    {
        get { return _yScale; }
        set { _yScale = value; SetYScale(); }
    }

    public CRThing CrThing
    {
        get { return cRThing;}
        set { cRThing = value;}
    }

    /// <summary>
    /// Copies the current transform state into the backing fields directly, bypassing the setters
    /// so that nothing is resized or rotated.
    /// </summary>
    public void GetData()
    {
        this._name = this.gameObject.name;
        this._length = this.rect.rect.width;
        this._width = this.rect.rect.height;
        this._angle = this.transform.localEulerAngles.z;
        this._xScale = this.transform.localScale.x;
        this._yScale = this.transform.localScale.y;
    }

    /// <summary>
    /// Reads the size back from the rect, refreshes the property panel for this transform, then
    /// writes the same size back to sizeDelta.
    /// </summary>
    public void GetChangeValue()
    {
        this._length = this.rect.rect.width;
        this._width = this.rect.rect.height;
        FindUIObject.show2DProperty.ShowAttributPlane(this.transform);
        rect.sizeDelta = new Vector2(this._length,this._width);
    }

    /// <summary>
    /// Caches rect first, because the onDrag callback and later handlers use it. isFirstPut is set
    /// false here, overriding its initializer; Update sets it true again when a door is dropped.
    /// </summary>
    void Awake()
    {
        rect = GetComponent<RectTransform>();
        OnDrag((position) => { SetPosition(position); });
        limitPosType = LimitPosType.None;
        limitPos = 0;
        doorCollObj = null;
        originPos = Vector2.zero;
        rotate = Quaternion.identity;
        isFirstSorption = true;
        isMoveDoor = false;
        isFirstPut = false;
        isMoveThing = false;
        seleTableList.Clear();
    }

    void Start()
    {
    }

    /// <summary>
    /// Acts only while Flying. Each frame the item follows the mouse through DragAndSorption with
    /// no event data, so end limits never clamp and locked axes never unlock during this phase.
    /// </summary>
    void Update()
    {
        if (pickUpState == PickUpState.Flying)
        {
            if (rect != null)
            {
                DragAndSorption(Input.mousePosition);
                // Drop on left click. A door is placed only if PointLineManage.colliderObj is a
                // UILine and no other door on that line overlaps it; otherwise the door is
                // destroyed instead.
                if (Input.GetMouseButtonDown(0))
                {
                    if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor
                            || elementType == ElementType.SingDoor || elementType == ElementType.MultiDoor)
                    {
                        if (PointLineManage.colliderObj != null)
                        {
                            UILine line = PointLineManage.colliderObj.GetComponent<UILine>();
                            if (line)
                            {
                                if (!CheckDoorGroundOverlay(line))
                                {
                                    // Order matters: set Ground so trigger events are handled,
                                    // enable raycasts so pointer events reach the item, create the
                                    // CRThing, then arm the first-snap and first-put flags for the
                                    // trigger callbacks.
                                    pickUpState = PickUpState.Ground;
                                    ChangeRayCasetEvent(true);
                                    AddThingAnchorData();
                                    isFirstSorption = true;
                                    isMoveDoor = true;
                                    isFirstPut = true;
                                }
                                else
                                {
                                    Destroy(this.gameObject);
                                }
                            }
                            else
                            {
                                Destroy(this.gameObject);
                            }
                        }
                        else
                        {
                            Destroy(this.gameObject);
                        }
                    }
                    else
                    {
                        // Non-door items are always placed wherever they are dropped, then
                        // registered in the model.
                        pickUpState = PickUpState.Ground;
                        ChangeRayCasetEvent(true);
                        AddThingAnchorData();
                        //添加摆放对象时修改状态信息面板
                        if (elementType == ElementType.Stage)
                        {
                            // A Stage dropped inside a hall sets that hall's class to 1 and
                            // renames the hall from entry 1 of FindUIObject.areaList.
                            var plane = GetInsidePlane();
                            if (plane)
                            {
                                plane.cregion.hallClass = 1;
                                plane.AreaName = FindUIObject.areaList[plane.cregion.hallClass];
                            }
                        }
                    }
                }
                else if (Input.GetMouseButtonUp(1))
                {
                    Destroy(this.gameObject);
                }
            }
            else
            {
                Debug.Log("rect is null");
            }
        }
    }

    /// <summary>
    /// Detaches a door from its line's door list and forgets the line. It is a no-op when the door
    /// is not attached or the stored object has no UILine.
    /// </summary>
    public void RemoveDoorContainLine()
    {
        if (doorCollObj != null)
        {
            UILine line = doorCollObj.GetComponent<UILine>();
            if (line)
            {
                line.RemoveDoorList(rect);
                doorCollObj = null;
            }
        }
    }

    /// <summary>
    /// Reattaches a door using the model: finds the CRLine containing CrThing.position and, if a
    /// UILine wraps it, adds this rect to that line's door list. CrThing must already be set.
    /// </summary>
    public void SeekDoorContainLine()
    {
        UIThingElement thing = this.GetComponent<UIThingElement>();
        CRLine cRLine = CloseRegionManager.Instance.GetLineIncludePoint(thing.CrThing.position);
        if (cRLine != null)
        {
            UILine uILine = null;
            if (PointLineManage.IsUILineContainCRLine(cRLine, out uILine))
            {
                uILine.AddDoorList(rect);
            }
        }
    }

    /// <summary>
    /// Toggles selection. An item not in the list is highlighted and added; one already in it is
    /// restored to normalColor and removed. DoubleDoor, SingDoor and MultiDoor colour their child
    /// "Icon"; every other type, DoorWay included, colours its own Image.
    /// </summary>
    public static void AddMultiSelectTable(UIThingElement uIThing)
    {
        //多选目标已在列表中则移除
        if (!seleTableList.Contains(uIThing))
        {
            if (uIThing.elementType == UIThingElement.ElementType.DoubleDoor || uIThing.elementType == UIThingElement.ElementType.SingDoor
                        || uIThing.elementType == UIThingElement.ElementType.MultiDoor)
            {
                Transform bg = uIThing.transform.Find("Icon");
                bg.GetComponent<Image>().color = heightColor;
            }
            else
            {
                uIThing.GetComponent<Image>().color = heightColor;
            }
            seleTableList.Add(uIThing);
        }
        else
        {
            if (uIThing.elementType == UIThingElement.ElementType.DoubleDoor || uIThing.elementType == UIThingElement.ElementType.SingDoor
                        || uIThing.elementType == UIThingElement.ElementType.MultiDoor)
            {
                Transform bg = uIThing.transform.Find("Icon");
                bg.GetComponent<Image>().color = normalColor;
            }
            else
            {
                uIThing.GetComponent<Image>().color = normalColor;
            }
            seleTableList.Remove(uIThing);
        }
        
    }
    /// <summary>
    /// 清除多选列表
    /// </summary>
    public static void ClearTableList()
    {
        // Walks the list backwards, restoring each entry's colour with the same door/Icon rule as
        // AddMultiSelectTable, then empties the list.
        if (seleTableList.Count>0)
        {
            for (int i = seleTableList.Count - 1; i >= 0; i--)
            {
                var thing = seleTableList[i].GetComponent<UIThingElement>();
                if (thing)
                {
                    if (thing.elementType == UIThingElement.ElementType.DoubleDoor || thing.elementType == UIThingElement.ElementType.SingDoor
                           || thing.elementType == UIThingElement.ElementType.MultiDoor)
                    {
                        Transform bg = thing.transform.Find("Icon");
                        bg.GetComponent<Image>().color = normalColor;
                    }
                    else
                    {
                        thing.GetComponent<Image>().color = normalColor;
                    }
                }
            }
            seleTableList.Clear();
        }
    }


    /// <summary>
    /// For a door attached to a line, it finds the first other door on that line whose collider
    /// bounds intersect this door's. Failing that, it takes the first other line under lineAreaRect
    /// that intersects. It then returns true with a length in out.
    /// </summary>
    public bool IsDragCollLineOrDoor(out float length)
    {
        length = 0;
        if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor
            || elementType == ElementType.SingDoor || elementType == ElementType.MultiDoor)
        {
            if (doorCollObj != null)
            {
                BoxCollider2D boxCollider2D = rect.GetComponent<BoxCollider2D>();
                bool isHave = false;
                RectTransform rectObj = null;
                UILine line = doorCollObj.GetComponent<UILine>();
                for (int i = 0; i < line.DoorList.Count; i++)
                {
                    if (line.DoorList[i] != rect)
                    {
                        BoxCollider2D boxCollider = line.DoorList[i].GetComponent<BoxCollider2D>();
                        if (boxCollider2D.bounds.Intersects(boxCollider.bounds))
                        {
                            isHave = true;
                            rectObj = line.DoorList[i];
                            break;
                        }
                    }
                }

                if (!isHave)
                {
                    for (int i = 0; i < FindUIObject.lineAreaRect.childCount; i++)
                    {
                        UILine tempLine = FindUIObject.lineAreaRect.GetChild(i).GetComponent<UILine>();
                        if (tempLine && tempLine.gameObject!= doorCollObj)
                        {
                            BoxCollider2D boxCollider = tempLine.GetComponent<BoxCollider2D>();
                            if (boxCollider2D.bounds.Intersects(boxCollider.bounds))
                            {
                                isHave = true;
                                rectObj = tempLine.transform as RectTransform;
                                break;
                            }
                        }
                    }
                }

                if (isHave)
                {
                    float width = 0;
                    // Horizontal doors measure along x and doors at 90 or 270 degrees measure
                    // along y. For a line, the distance is taken to its StartPos, not to the
                    // nearest point.
                    float curLen = 0;//当前矩形和目标矩形的位置关系 并计算缩放值 值减去相应的宽度为实际的缩放值
                    if (rectObj.GetComponent<UILine>())
                    {
                        UILine line_ = rectObj.GetComponent<UILine>();
                        width = line_.Width * 0.5f;

                        if (Mathf.Abs(rect.eulerAngles.z - eulerZ_270) <= 0.0001f ||
                            Mathf.Abs(rect.eulerAngles.z - eulerZ_90) <= 0.0001f)
                        {
                            curLen = Math.Abs(line_.StartPos.y - rect.position.y);
                        
                        }
                        else
                        {
                            curLen = Math.Abs(line_.StartPos.x - rect.position.x);

                        }
                    }else if (rectObj.GetComponent<UIThingElement>())
                    {
                        width = rectObj.rect.width*0.5f;

                        if (Mathf.Abs(rect.eulerAngles.z - eulerZ_270) <= 0.0001f ||
                            Mathf.Abs(rect.eulerAngles.z - eulerZ_90) <= 0.0001f)
                            curLen = Math.Abs(rectObj.position.y - rect.position.y);
                        else
                            curLen = Math.Abs(rectObj.position.x - rect.position.x);
                    }
                    // Doubled distance from this centre to the other object's near edge. Example:
                    // door centre x=100, line StartPos.x=140, line Width 10 gives width 5, curLen
                    // 40 and length 70.
                    length = (curLen - width) * 2;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Creates the CRThing for a freshly dropped item. Doors, desks, pillars and truss lights
    /// anchor at their centre; other items anchor at the midpoint of their top edge. The anchor
    /// point is converted by PointToLinePoint and scaled into model units by enlargeConversion.
    /// </summary>
    public void AddThingAnchorData()
    {
        Vector2 p;
        //部分对象位置信息不变 移动是变换朝向 不再摆装black点 子物体偏移
        if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor || elementType == ElementType.SingDoor
                || elementType == ElementType.MultiDoor || elementType == ElementType.MainDesk || elementType == ElementType.GuestDesk
                    || elementType == ElementType.Pillar || elementType == ElementType.TrussLight)
        {
            p = PointLineManage.PointToLinePoint((Vector2)(this.transform.position));
        }
        else
        {
            // Offset is half the rect height along the item's up direction, scaled by
            // pointAreaRect's lossyScale.x to turn canvas units into world units.
            Vector2 p1 = (Vector2)(this.transform.position + transform.up * rect.rect.height * 0.5f*FindUIObject.pointAreaRect.lossyScale.x); //此处除以2时材质不能按照引块的宽度缩小
            p = PointLineManage.PointToLinePoint(p1);
        }
        //14根据真实尺寸
        Vector2 position = new Vector2(p.x * PointLineManage.enlargeConversion, p.y * PointLineManage.enlargeConversion);
        Vector2 scaleValue = new Vector2(this.transform.localScale.x, this.transform.localScale.y);
        // Size is the horizontal length in model units. Desks ignore it and go through
        // AddTableAnchor with a main/guest flag.
        float size = this.Length * PointLineManage.enlargeConversion;
        if (elementType == ElementType.MainDesk || elementType == ElementType.GuestDesk)
        {
            bool isMain = false;
            if (elementType == ElementType.MainDesk)
            {
                isMain = true;
            }
            cRThing = CloseRegionManager.Instance.AddTableAnchor(
                position.x, position.y,isMain, FindUIObject.isBestTable,0, false, true);
        }
        else
        {
            cRThing = CloseRegionManager.Instance.AddThingAnchor(GetThingAnchorType(elementType),
                position.x, position.y, Angle, scaleValue, size, false, true);
        }

        //根据真实数据获取宽高尺寸
        if (elementType != ElementType.DoorWay && elementType != ElementType.DoubleDoor && elementType != ElementType.SingDoor
                && elementType != ElementType.MultiDoor && elementType != ElementType.MainDesk && elementType != ElementType.GuestDesk)
        {
            if (elementType == ElementType.Pillar || elementType == ElementType.TStage || elementType == ElementType.TrussLight)
            {
                var plane = GetInsidePlane();
                if (plane)
                {
                    Height = plane.cregion.hallHeight * PointLineManage.narrowConversion;
                }
            }
            else
            {
                Height = cRThing.height * PointLineManage.narrowConversion;
            }
            
            // TrussLight keeps its own width; every other type in this branch takes cRThing.width.
            if (cRThing != null && elementType!= ElementType.TrussLight)
            {
                Width = cRThing.width * PointLineManage.narrowConversion;
            }
            // A Stage resizes its child "TStage" from GetTStageSize (z as length, x as width, unit
            // scale) and places it just below the stage. With stage height 40 and T-stage height
            // 20, anchoredPosition.y becomes -30.
            if (elementType == ElementType.Stage)
            {
                var tstage = this.transform.Find("TStage").GetComponent<UIThingElement>();
                var tstageRect = tstage.transform as RectTransform;
                //调整附属对象刀模属性
                var tStageSize = cRThing.GetTStageSize() * PointLineManage.narrowConversion;
                tstage.SetThingLengthAndScale(tStageSize.z, tStageSize.x, new Vector2(1, 1));
                tstageRect.anchoredPosition = new Vector2(0, -(rect.rect.height + tstageRect.rect.height) * 0.5f);
                tstage.Height = tStageSize.y;
            }
        }
    }
    /// <summary>
    /// 台刀移动调整角度修改刀模信息
    /// </summary>
    public void SetCrThingData()
    {
        if (cRThing != null)
        {
            Vector2 p;
            //部分对象位置信息不变 移动是变换朝向 不再摆装black点 子物体偏移
            if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor || elementType == ElementType.SingDoor
                    || elementType == ElementType.MultiDoor || elementType == ElementType.MainDesk || elementType == ElementType.GuestDesk
                        || elementType == ElementType.Pillar || elementType == ElementType.TrussLight)
            {
                p = PointLineManage.PointToLinePoint((Vector2)(this.transform.position));
            }
            else
            {
                Vector2 p1 = (Vector2)(this.transform.position + transform.up * rect.rect.height * 0.5f*FindUIObject.pointAreaRect.lossyScale.x); //此处除以2时材质不能按照引块的宽度缩小
                p = PointLineManage.PointToLinePoint(p1);
            }
            //14根据真实尺寸
            Vector2 position = new Vector2(p.x * PointLineManage.enlargeConversion, p.y * PointLineManage.enlargeConversion);
            float size = this.Length * PointLineManage.enlargeConversion;
            cRThing.position = position;
            cRThing.rotateAngle = Angle;
            cRThing.size = size;
            cRThing.scale = new Vector2(this.transform.localScale.x, this.transform.localScale.y);

            //根据真实数据获取宽高尺寸
            if (elementType != ElementType.DoorWay && elementType != ElementType.DoubleDoor && elementType != ElementType.SingDoor
                    && elementType != ElementType.MultiDoor && elementType != ElementType.MainDesk && elementType != ElementType.GuestDesk)
            {
                if (elementType == ElementType.Pillar || elementType == ElementType.TStage)
                {
                    var plane = GetInsidePlane();
                    if (plane)
                    {
                        Height = plane.cregion.hallHeight * PointLineManage.narrowConversion;
                    }
                }
                else
                {
                    Height = cRThing.height * PointLineManage.narrowConversion;
                }

                if (cRThing != null && elementType != ElementType.TrussLight)
                {
                    Width = cRThing.width * PointLineManage.narrowConversion;
                }
                if (elementType == ElementType.Stage)
                {
                    var tstage = this.transform.Find("TStage").GetComponent<UIThingElement>();
                    var tstageRect = tstage.transform as RectTransform;
                    //调整附属对象刀模属性
                    var tStageSize = cRThing.GetTStageSize() * PointLineManage.narrowConversion;
                    tstage.SetThingLengthAndScale(tStageSize.z, tStageSize.x, new Vector2(1, 1));
                    tstageRect.anchoredPosition = new Vector2(0, -(rect.rect.height + tstageRect.rect.height) * 0.5f);
                    tstage.Height = tStageSize.y;
                }
            }
        }
    }

    /// <summary>
    /// Maps UI types to model types. TStage, and any type without a case, maps to
    /// CRThingType.Invalid.
    /// </summary>
    private CRThingType GetThingAnchorType(ElementType type)
    {
        CRThingType cType = CRThingType.Invalid;
        switch (type)
        {
            case ElementType.Stage:
                cType = CRThingType.Stage;
                break;
            case ElementType.Welcome:
                cType = CRThingType.Welcome;
                break;
            case ElementType.Sign:
                cType = CRThingType.Sign;
                break;
            case ElementType.Food:
                cType = CRThingType.Food;
                break;
            case ElementType.MainDesk:
                cType = CRThingType.MainTable;
                break;
            case ElementType.GuestDesk:
                cType = CRThingType.GuestTable;
                break;
            case ElementType.DoorWay:
                cType = CRThingType.DoorOpening;
                break;
            case ElementType.DoubleDoor:
                cType = CRThingType.DoubleDoor;
                break;
            case ElementType.MultiDoor:
                cType = CRThingType.MultipDoor;
                break;
            case ElementType.SingDoor:
                cType = CRThingType.SingleDoor;
                break;
            case ElementType.Pillar:
                cType = CRThingType.Pillar;
                break;
            case ElementType.TrussLight:
                cType = CRThingType.TrussLight;
                break;
        }
        return cType;
    }

    /// <summary>
    /// 检测对象所在的厅
    /// </summary>
    /// <returns></returns>
    public UIPlane GetInsidePlane()
    {
        for (int i = 0; i < FindUIObject.planeAreaRect.childCount; i++)
        {
            UIPlane pane = FindUIObject.planeAreaRect.GetChild(i).GetComponent<UIPlane>();
            List<Vector2> list = pane.GetVectorWithUIPlane();
            if (MathUtility.IsInPolygon(rect.position,list))
            {
                return pane;
            }
        }
        return null;
    }

    /// <summary>
    /// Switches whether the item's Image, and for doors each direct child's Image, catches pointer
    /// raycasts. Each door child must have an Image.
    /// </summary>
    public void ChangeRayCasetEvent(bool value)
    {
        rect.GetComponent<Image>().raycastTarget = value;
        if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor
                || elementType == ElementType.SingDoor || elementType == ElementType.MultiDoor)
        {
            for (int i = 0; i < rect.childCount; i++)
            {
                rect.GetChild(i).GetComponent<Image>().raycastTarget = value;
            }
        }
    }

    public void SetMinWidthHeight(float minW, float minH)
    {
        minWidth = minW;
        minHeight = minH;
    }

    /// <summary>
    /// Goes through the property setters in order, so SetLW runs twice and the scale is applied
    /// last.
    /// </summary>
    public void SetThingLengthAndScale(float length,float width,Vector2 scale)
    {
        Length = length;
        Width = width;
        XScale = scale.x;
        YScale = scale.y;
    }

    /// <summary>
    /// Looks up the RectTransform on each call rather than relying on the cached field. A Pillar is
    /// forced square (width = length).
    /// </summary>
    private void SetLW()
    {
        rect = GetComponent<RectTransform>();
        if (rect != null)
        {
            if (elementType == ElementType.Pillar)
            {
                _width = _length;
            }
            rect.sizeDelta = new Vector2(_length, _width);
            // Drag handles and the collider are resized with the rect, so trigger contacts follow
            // the visible size.
            FindUIObject.scalePointManage.SetDragPointPos();
            //设置碰撞范围
            BoxCollider2D boxCollider2D = rect.GetComponent<BoxCollider2D>();
            if (boxCollider2D)
            {
                boxCollider2D.size = new Vector2(rect.rect.width, rect.rect.height);
            }
        }
    }

    /// <summary>
    /// Discards any X or Y rotation and keeps only _angle on Z.
    /// </summary>
    private void SetAngle()
    {
        rect = GetComponent<RectTransform>();
        if (rect != null)
        {
            rect.localEulerAngles = new Vector3(0,0,_angle);
        }
    }

    /// <summary>
    /// Keeps the current Y scale and forces Z scale to 1. SetYScale does the same for X.
    /// </summary>
    private void SetXScale()
    {
        rect = GetComponent<RectTransform>();
        if (rect != null)
        {
            rect.localScale = new Vector3(_xScale,rect.localScale.y,1);
        }
    }

    private void SetYScale()
    {
        rect = GetComponent<RectTransform>();
        if (rect != null)
        {
            rect.localScale = new Vector3(rect.localScale.x, _yScale, 1);
        }
    }

    /// <summary>
    /// Guards in order: brush mode only, skip while Flying, react only to UILine colliders. An
    /// unattached door attaches to the first line it enters. A non-door item is pushed against the
    /// line only while being dragged, and never when it is a TStage.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (PointLineManage.brushType != BrushType.Brush)
        {
            return;
        }
        RectTransform collRect = collision.transform.GetComponent<RectTransform>();
        // Computed before the Flying guard. Its normal and pointA decide the side and the contact
        // position in OutSideSorption.
        ColliderDistance2D distance2D = collision.Distance(GetComponent<Collider2D>());
        if (pickUpState == PickUpState.Flying)
        {
            return;
        }
        if (!collRect.GetComponent<UILine>())
        {
            return;
        }
        //门洞
        if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor
                || elementType == ElementType.SingDoor || elementType == ElementType.MultiDoor)
        {
            UILine line = collRect.GetComponent<UILine>();
            if (line)
            {
                isFirstSorption = true;
                if (doorCollObj == null)
                {
                    SorptionDoorWay(line);
                    doorCollObj = line.gameObject;
                    line.AddDoorList(rect);
                }
            }
        }else if (isMoveThing && elementType != ElementType.TStage)
        {
            //其他对象不能吸附在无效线上面
            UILine line = collRect.GetComponent<UILine>();
            if (line)
            {
                OutSideSorption(distance2D, line);
            }
        }
    }

    /// <summary>
    /// Doors only. While touching the line they are attached to, or any line when unattached, they
    /// re-snap on every physics step and are added to that line's door list.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (PointLineManage.brushType != BrushType.Brush)
        {
            return;
        }
        RectTransform collRect = collision.transform.GetComponent<RectTransform>();
        if (pickUpState == PickUpState.Flying)
        {
            return;
        }
        if (!collRect.GetComponent<UILine>())
        {
            return;
        }
        //门只能吸附至有效线
        if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor
                || elementType == ElementType.SingDoor || elementType == ElementType.MultiDoor)
        {
            UILine line = collRect.GetComponent<UILine>();
            if (line)
            {
                if (doorCollObj == null || doorCollObj == line.gameObject)
                {
                    SorptionDoorWay(line);
                    doorCollObj = line.gameObject;
                    line.AddDoorList(rect);

                    // Overlap with another door detaches this one. On the first stay after a drop
                    // (isFirstPut), the model record is also deleted and the object destroyed.
                    // isFirstPut is cleared afterwards, so later overlaps only detach.
                    if (CheckDoorGroundOverlay(line))
                    {
                        doorCollObj = null;
                        //初次摆装碰撞物体则销毁对象
                        if (isFirstPut)
                        {
                            line.RemoveDoorList(rect);
                            CloseRegionManager.Instance.DeleteThing(CrThing, true);
                            Destroy(this.gameObject);
                        }
                    }
                    isFirstPut = false;
                }
            }
        }
    }

    /// <summary>
    /// 检测门地面是否重合
    /// </summary>
    /// <returns></returns>
    private bool CheckDoorGroundOverlay(UILine uILine)
    {
        bool overlay = false;
        if (uILine)
        {
            for (int i = 0; i < uILine.DoorList.Count; i++)
            {
                if (uILine.DoorList[i] != null && uILine.DoorList[i] != rect)
                {
                    Vector3 pos = uILine.DoorList[i].position;
                    UIThingElement thingElement = uILine.DoorList[i].GetComponent<UIThingElement>();
                    BoxCollider2D boxCollider2D1 = thingElement.GetComponent<BoxCollider2D>();
                    BoxCollider2D boxCollider2D2 = rect.GetComponent<BoxCollider2D>();
                    if (boxCollider2D2.bounds.Intersects(boxCollider2D1.bounds))
                    {
                        overlay = true;
                    }
                }
            }
        }
        return overlay;
    }

    /// <summary>
    /// 吸附门
    /// </summary>
    /// <param name="uILine"></param>
    private void SorptionDoorWay(UILine uILine)
    {
        if (PointLineManage.isMoveLine || !isMoveDoor)
        {
            return;
        }
        //绘制的线此时吸附门不自动放入线list里，这个单独加入列表
        if (uILine)
        {
            // Vertical line: X is locked to the line, the angle is 90 when StartPos is below
            // EndPos and 270 otherwise, and Y is clamped between the lower and upper ends.
            if (Math.Abs(uILine.StartPos.x - uILine.EndPos.x) < 0.1f)
            {
                isDragX = false;
                rect.position = new Vector2(uILine.StartPos.x, rect.position.y);
                if (uILine.StartPos.y < uILine.EndPos.y)
                {
                    Angle = eulerZ_90;
                    EnterLimitInside(uILine.StartPos.y, uILine.EndPos.y, false);
                }
                else
                {
                    Angle = eulerZ_270;
                    EnterLimitInside(uILine.EndPos.y, uILine.StartPos.y, false);
                }

            }
            else if (Math.Abs(uILine.StartPos.y - uILine.EndPos.y) < 0.1f)
            {
                isDragY = false;
                rect.position = new Vector2(rect.position.x, uILine.StartPos.y);
                if (uILine.StartPos.x < uILine.EndPos.x)
                {
                    Angle = eulerZ_0;
                    EnterLimitInside(uILine.StartPos.x, uILine.EndPos.x);

                }
                else
                {
                    Angle = eulerZ_180;
                    EnterLimitInside(uILine.EndPos.x, uILine.StartPos.x);
                }
            }
            //吸附时重置角度
            if (isFirstSorption)
            {
                isMoveDoor = false;
                isFirstSorption = false;
                SetCrThingData();
            }
        }
    }

    /// <summary>
    /// Keeps a door between the ends of its line. If the door's half-length crosses an end, its
    /// centre is moved inside by (PointWidth + rect width) / 2 in world units and that end is
    /// recorded. Example: minPos 0, width 40, PointWidth 10, scale 1: a door at x=15 reaches -5, so
    /// it moves to 25 and records XLeft.
    /// </summary>
    private void EnterLimitInside(float minPos,float maxPos,bool isXpos = true)
    {
        float width = rect.rect.width * 0.5f * FindUIObject.thingElement.lossyScale.x;
        float insidePosOffset = (PointLineManage.PointWidth + rect.rect.width) * 0.5f * FindUIObject.thingElement.lossyScale.x;
        if (isXpos)
        {
            float pos1 = minPos;
            float pos2 = maxPos;
            if (pos1 > rect.position.x - width)
            {
                float setPos = pos1 + insidePosOffset;
                rect.position = new Vector2(setPos, rect.position.y);
                limitPosType = LimitPosType.XLeft;
                limitPos = setPos;
            }
            else if (pos2 < rect.position.x + width)
            {
                float setPos = pos2 - insidePosOffset;
                rect.position = new Vector2(setPos, rect.position.y);
                limitPosType = LimitPosType.XRight;
                limitPos = setPos;
            }
            else
            {
                limitPosType = LimitPosType.None;
                limitPos = 0;
            }
        }
        else
        {
            float pos1 = minPos;
            float pos2 = maxPos;
            // The rect's width is used for the Y axis too, since a door on a vertical line is
            // rotated 90 or 270 degrees and its length then lies along Y.
            if (pos1 > rect.position.y - width)
            {
                float setPos = pos1 + insidePosOffset;
                rect.position = new Vector2(rect.position.x,setPos);
                limitPosType = LimitPosType.YDown;
                limitPos = setPos;
            }
            else if (pos2 < rect.position.y + width)
            {
                float setPos = pos2 - insidePosOffset;
                rect.position = new Vector2(rect.position.x, setPos);
                limitPosType = LimitPosType.YUp;
                limitPos = setPos;
            }
            else
            {
                limitPosType = LimitPosType.None;
                limitPos = 0;
            }
        }
    }

    /// <summary>
    /// A door leaving a line while being dragged loses its rotation, end limit and attachment. If
    /// it is still unattached at drag end, OnEndDrag restores the saved pose.
    /// </summary>
    public void OnTriggerExit2D(Collider2D collision)
    {
        if (PointLineManage.brushType != BrushType.Brush)
        {
            return;
        }
        RectTransform collRect = collision.transform.GetComponent<RectTransform>();
        if (pickUpState == PickUpState.Flying)
        {
            return;
        }
        if (!collRect.GetComponent<UILine>())
        {
            return;
        }
        //门离开碰撞体
        if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor
                || elementType == ElementType.SingDoor || elementType == ElementType.MultiDoor)
        {
            if (isMoveDoor && !PointLineManage.isMoveLine)
            {
                rect.localEulerAngles = Vector3.zero;
                limitPosType = LimitPosType.None;
                limitPos = 0;
                doorCollObj = null;
            }
        }
    }
    /// <summary>
    /// 摆装对象时进入有效线区域进行吸附
    /// </summary>
    /// <param name="distance2D"></param>
    /// <param name="line"></param>
    private void OutSideSorption(ColliderDistance2D distance2D,UILine line)
    {
        if (PointLineManage.isMoveLine)
        {
            return;
        }
        if (Math.Abs(Math.Abs(distance2D.normal.x) - 1) <= 0.0001f)
        {
            isDragX = false;
            XDirSorption(distance2D);
            int index = 0;
            //异型对象不能旋转,展示对象暂时也不做角度判断
            if (elementType != ElementType.Stage && elementType != ElementType.Pillar && elementType != ElementType.TrussLight)
            {
                //进入有效（特殊）区域角度计算
                if (LineInArea(line.Crline, out index))
                {
                    // Vertical region edges (index 2 or 3) turn the item to 90 or 270 by the sign
                    // of normal.x. XDirSorption runs again afterwards because the offset depends
                    // on the new angle.
                    if (index == 2 || index == 3)
                    {
                        if (distance2D.normal.x > 0)
                        {
                            Angle = eulerZ_90;
                        }
                        else
                        {
                            Angle = eulerZ_270;
                        }
                    }
                }
                XDirSorption(distance2D);
            }
        }

        if (Math.Abs(Math.Abs(distance2D.normal.y) - 1) <= 0.0001f)
        {
            isDragY = false;
            YDirSorption(distance2D);

            int index = 0;
            if (elementType != ElementType.Stage && elementType != ElementType.Pillar && elementType != ElementType.TrussLight)
            {
                //进入有效（特殊）区域角度计算
                if (LineInArea(line.Crline, out index))
                {
                    // Horizontal region edges (index 0 or 1) turn the item to 180 or 0 by the sign
                    // of normal.y, then it is pushed flush again for the new angle.
                    if (index == 0 || index == 1)
                    {
                        if (distance2D.normal.y > 0)
                        {
                            Angle = eulerZ_180;
                        }
                        else
                        {
                            Angle = eulerZ_0;
                        }
                    }
                }
                YDirSorption(distance2D);
            }
        }
    }

    /// <summary>
    /// Places the centre half the item's horizontal extent away from the contact point: half the
    /// height at 90 or 270 degrees, half the width otherwise, in world units. Example: width 60,
    /// height 20, scale 1, angle 90 gives offset 10, so the centre goes to pointA.x - 10 or + 10 by
    /// the sign of the normal.
    /// </summary>
    private void XDirSorption(ColliderDistance2D distance2D)
    {
        float x = distance2D.pointA.x;
        float offset = 0;
        if (Mathf.Abs(rect.eulerAngles.z - eulerZ_270) <= 0.0001f ||
            Mathf.Abs(rect.eulerAngles.z - eulerZ_90) <= 0.0001f)
        {
            offset = rect.rect.height * 0.5f * FindUIObject.thingElement.lossyScale.x;
        }
        else
        {
            offset = rect.rect.width * 0.5f * FindUIObject.thingElement.lossyScale.x;
        }
        //左侧碰撞
        if (distance2D.normal.x < 0)
        {
            rect.position = new Vector2(x - offset, rect.position.y);
        }
        //右侧碰撞
        else
        {
            rect.position = new Vector2(x + offset, rect.position.y);
        }
    }

    /// <summary>
    /// Mirror of XDirSorption on Y: the vertical extent is the width when rotated 90 or 270 degrees
    /// and the height otherwise.
    /// </summary>
    private void YDirSorption(ColliderDistance2D distance2D)
    {
        float y = distance2D.pointA.y;
        float offset = 0;
        if (Mathf.Abs(rect.eulerAngles.z - eulerZ_270) <= 0.0001f ||
            Mathf.Abs(rect.eulerAngles.z - eulerZ_90) <= 0.0001f)
        {
            offset = rect.rect.width * 0.5f * FindUIObject.thingElement.lossyScale.x;
        }
        else
        {
            offset = rect.rect.height * 0.5f * FindUIObject.thingElement.lossyScale.x;
        }
        //左侧碰撞
        if (distance2D.normal.y < 0)
        {
            rect.position = new Vector2(rect.position.x, y - offset);
        }
        //右侧碰撞
        else
        {
            rect.position = new Vector2(rect.position.x, y + offset);
        }
    }

    /// <summary>
    /// A TStage moves its parent stage, so dragging the T-stage moves the whole stage group.
    /// </summary>
    public void SetPosition(Vector2 pos)
    {
        //刀台物体的父物体具有位置信息 设置刀台播放列队位置时特殊处理
        if (elementType != ElementType.TStage)
        {
            rect.position = pos;
        }
        else
        {
            rect.parent.position = pos;
        }
    }

    /// <summary>
    /// Resets the pivot to the centre first so that a zero-offset collider lines up with the rect.
    /// The collider is a trigger sized to the rect, and the kinematic Rigidbody2D lets trigger
    /// callbacks fire without physics pushing the item.
    /// </summary>
    public void SetBoxCollider()
    {
        if(!GetComponent<BoxCollider2D>())
        {
            this.gameObject.AddComponent<BoxCollider2D>();
        }
        SetPivotPos(new Vector2(0.5f, 0.5f));
        BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
        RectTransform rect = GetComponent<RectTransform>();
        boxCollider2D.size = new Vector2(rect.rect.width, rect.rect.height);
        if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor
                || elementType == ElementType.SingDoor || elementType == ElementType.MultiDoor)
        {
            boxCollider2D.size = new Vector2(boxCollider2D.size.x, boxCollider2D.size.y);
        }
            boxCollider2D.offset = Vector2.zero;
        boxCollider2D.edgeRadius = 0.01f;
        boxCollider2D.isTrigger = true;
        if (!GetComponent<Rigidbody2D>())
        {
            this.gameObject.AddComponent<Rigidbody2D>();
        }
        Rigidbody2D rigidbody2D = GetComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
    }

    public void OnDrag(Action<Vector2> callBack)
    {
        onDrag = callBack;
    }

    /// <summary>
    /// Ignored outside brush mode or with more than one touch. It consumes the event and, for the
    /// left button, sets the move flag that enables snapping in the trigger callbacks, then drags
    /// and refreshes the measuring overlay.
    /// </summary>
    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if (PointLineManage.brushType != BrushType.Brush || Input.touchCount > 1)
        {
            return;
        }
        eventData.Use();
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor
                    || elementType == ElementType.SingDoor || elementType == ElementType.MultiDoor)
            {
                isMoveDoor = true;
            }
            else
            {
                isMoveThing = true;
            }
            DragAndSorption(eventData.position, eventData);
            FindUIObject.uIMeasuring.ShowMeasuring(rect);
        }
    }

    /// <summary>
    /// Each axis is handled separately. On a free axis the item follows the pointer, then jumps
    /// back to limitPos if it is clamped at that end and the pointer is moving further out. On a
    /// locked axis it stays until the pointer is stopFactor away, which unlocks it and clears the
    /// limit.
    /// </summary>
    private void DragAndSorption(Vector2 pos, PointerEventData eventData = null)
    {

        if (onDrag != null)
        {
            if (isDragX)
            {
                onDrag(new Vector2(pos.x, rect.position.y));
                if (limitPosType == LimitPosType.XLeft)
                {
                    if (eventData!=null&&eventData.delta.x <= 0)
                    {
                        onDrag(new Vector2(limitPos, rect.position.y));
                    }
                }else if (limitPosType == LimitPosType.XRight)
                {
                    if (eventData != null && eventData.delta.x >= 0)
                    {
                        onDrag(new Vector2(limitPos, rect.position.y));
                    }
                }
            }
            else
            {
                if (eventData != null)
                {
                    // Example: stopFactor 10 and scale 1 with the item locked at x=200 means a
                    // pointer at x=209 stays locked and one at x=210 unlocks. A null eventData, as
                    // passed from Update, never unlocks.
                    if (Math.Abs(pos.x - transform.position.x) >= stopFactor*FindUIObject.pointAreaRect.lossyScale.x)
                    {
                        isDragX = true;
                        limitPosType = LimitPosType.None;
                        limitPos = 0;
                    }
                }
            }

            if (isDragY)
            {
                onDrag(new Vector2(rect.position.x, pos.y));
                if (limitPosType == LimitPosType.YDown)
                {
                    if (eventData != null && eventData.delta.y <= 0)
                    {
                        onDrag(new Vector2(rect.position.x, limitPos));
                    }
                }
                else if (limitPosType == LimitPosType.YUp)
                {
                    if (eventData != null && eventData.delta.y >= 0)
                    {
                        onDrag(new Vector2(rect.position.x, limitPos));
                    }
                }
            }
            else
            {
                if (eventData != null)
                {
                    if (Math.Abs(pos.y - transform.position.y) >= stopFactor*FindUIObject.pointAreaRect.lossyScale.x)
                    {
                        isDragY = true;
                        limitPosType = LimitPosType.None;
                        limitPos = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 恢复中心位置
    /// </summary>
    public void RecoveryPivotPos()
    {
        SetPivotPos(new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Changes the pivot and shifts anchoredPosition by the pivot change times the rect size along
    /// the right and up axes. Moving from (0,0) to (0.5,0.5) adds half the width along right and
    /// half the height along up.
    /// </summary>
    public void SetPivotPos(Vector2 pivot)
    {

        // 1、获取自己的锚点原来指哪
        RectTransform RT = gameObject.GetComponent<RectTransform>();

        // 保存上一次的锚点信息，不能放在方法的参数列表，会导致偏移
        Vector2 lastPivot = RT.pivot;
        RT.pivot = pivot;

        // 获取在Unity里面，该脚本挂载的对象的right方向和up方向
        Vector2 offsetRight = RT.right;
        Vector2 offsetUp = RT.up;


        // 2、需要保存自己的锚点真正指向了哪->锚点之间真正的偏移值
        if(pivot.x != 0.5f && pivot.y != 0.5f)
        {
            RT.anchoredPosition += offsetRight * RT.rect.width * (pivot.x - lastPivot.x) + offsetUp * RT.rect.height * (pivot.y - lastPivot.y);
        }
        else
        {
            if(pivot.x == 0.5f)
            {
                RT.anchoredPosition +=  offsetUp * RT.rect.height * (pivot.y - lastPivot.y);
            }

            if (pivot.y == 0.5f)
            {
                RT.anchoredPosition += offsetRight * RT.rect.width * (pivot.x - lastPivot.x);
            }
        }
    }


    /// <summary>
    /// Left click on a placed item shows its drag handles and property panel, brings it to the
    /// front of its siblings, shows the measuring overlay and syncs the model.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (PointLineManage.brushType != BrushType.Brush)
        {
            return;
        }
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (pickUpState == PickUpState.Ground)
            {
                FindUIObject.scalePointManage.ShowDragPoint(this.transform);
                FindUIObject.show2DProperty.ShowAttributPlane(this.transform);
                rect.SetAsLastSibling();//层级关系到最上方
                FindUIObject.uIMeasuring.ShowMeasuring(rect);
                SetCrThingData();
            }
        }
    }

    /// <summary>
    /// 刀台变长度animation中用到
    /// </summary>
    /// <param name="isSaveCRThing"></param>
    public void ByStageCreateTable(bool isSaveCRThing)
    {
        if (elementType == ElementType.Stage)
        {
            UIPlane uIPlane = GetInsidePlane();
            if (uIPlane!=null)
            {
                Vector2 minPos = uIPlane.GetMinPosOfPolgonBox();
                Vector2 maxPos = uIPlane.GetMaxPosOfPolgonBox();
                List<Vector2> vectors = uIPlane.GetVectorWithUIPlane();
                
                var auto = FindUIObject.uiRoot.GetComponent<AutoCalculationPos>();
                auto.CalculatePos(FindUIObject.thingElement, minPos, maxPos, vectors, 0, rect, isSaveCRThing,true);
            }
            else
            {
                AutoCalculationPos.DestroyDeskItem(FindUIObject.thingElement, isSaveCRThing, true);
            }
        }
    }

    /// <summary>
    /// Hides the drag handles while the press is inside the rect. A Stage also updates its hall's
    /// class and name, as on drop.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (PointLineManage.brushType != BrushType.Brush)
        {
            return;    
        }
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (pickUpState == PickUpState.Ground)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(rect, Input.mousePosition))
                {
                    FindUIObject.scalePointManage.HideDragPoint();
                    FindUIObject.uIMeasuring.ShowMeasuring(rect);
                }
                //移动物体时修改状态信息面板
                if (elementType == ElementType.Stage)
                {
                    var plane = GetInsidePlane();
                    if (plane)
                    {
                        plane.cregion.hallClass = 1;
                        plane.AreaName = FindUIObject.areaList[plane.cregion.hallClass];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears both move flags on release so the trigger callbacks stop snapping, and shows the
    /// handles again for a left release.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (PointLineManage.brushType != BrushType.Brush)
        {
            return;
        }
        if (pickUpState == PickUpState.Ground)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                FindUIObject.scalePointManage.ShowDragPoint(this.transform);
            }
            isMoveDoor = false;
            isMoveThing = false;
        }
    }

    /// <summary>
    /// Saves the door's pose so that OnEndDrag can undo a drag that leaves the door on no line.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor
                || elementType == ElementType.SingDoor || elementType == ElementType.MultiDoor)
        {
            originPos = rect.position;
            rotate = rect.rotation;
        }
    }

    /// <summary>
    /// A door not attached to a line is put back where the drag began. In every case the model is
    /// synced last, so the CRThing reflects the final pose.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor
                || elementType == ElementType.SingDoor || elementType == ElementType.MultiDoor)
        {
            if (doorCollObj == null)
            {
                rect.rotation = rotate;
                rect.position = originPos;
                FindUIObject.uIMeasuring.ShowMeasuring(rect);
            }
            isMoveDoor = false;
        }
        else
        {
            isMoveThing = false;
            //移动物体时修改状态信息面板
            if (elementType == ElementType.Stage)
            {
                var plane = GetInsidePlane();
                if (plane)
                {
                    plane.cregion.hallClass = 1;
                    plane.AreaName = FindUIObject.areaList[plane.cregion.hallClass];
                }
            }
        }
        SetCrThingData();//台刀移动调整角度修改刀模信息
    }

    /// <summary>
    /// Deletes the model record, hides the handles and, for doors, removes this rect from every
    /// line's door list. DestroyImmediate removes the object at once rather than at end of frame.
    /// Every child of lineAreaRect must carry a UILine.
    /// </summary>
    public void DestoryThing()
    {
        CloseRegionManager.Instance.DeleteThing(CrThing, true);
        FindUIObject.scalePointManage.SetParentAndHide();
        if (elementType == ElementType.DoorWay || elementType == ElementType.DoubleDoor
            || elementType == ElementType.SingDoor || elementType == ElementType.MultiDoor)
        {
            for (int i = 0; i < FindUIObject.lineAreaRect.childCount; i++)
            {
                UILine line = FindUIObject.lineAreaRect.GetChild(i).GetComponent<UILine>();
                if (line.DoorList.Contains(this.transform as RectTransform))
                {
                    line.DoorList.Remove(this.transform as RectTransform);
                }
            }
        }
        DestroyImmediate(this.gameObject);
    }

    /// <summary>
    /// Searches every region's closed outline, with the last point wrapping to the first, for the
    /// first edge whose bounding rectangle holds both endpoints of cRLine. The edge's dominant
    /// direction gives the index: 0 for +x, 1 for -x, 2 for +y, 3 for -y. Example: edge (0,0) to
    /// (0,50) gives 2.
    /// </summary>
    public bool LineInArea(CRLine cRLine,out int angleIndex)
    {
        angleIndex = 0;
        Vector2 findP1 = cRLine.p1.point;
        Vector2 findP2 = cRLine.p2.point;

        List <CRRegion> regions = CloseRegionManager.Instance.regionList;
        foreach (var region in regions)
        {
            for (int i = 0; i < region.withPoints.Count; i++)
            {
                Vector2 p1 = region.withPoints[i].point;
                Vector2 p2 = (i < region.withPoints.Count - 1) ? region.withPoints[i + 1].point : region.withPoints[0].point;
                Vector2 dir = p2 - p1;
                if (CRUtility.IsInRectangle(findP1, p1, p2) && CRUtility.IsInRectangle(findP2, p1, p2))
                {
                    // When |dx| equals |dy|, the edge counts as vertical and gets index 2 or 3.
                    if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
                    {
                        if (dir.x > 0)
                        {
                            angleIndex = 0;
                        }
                        else
                        {
                            angleIndex = 1; 
                        }
                    }
                    else
                    {
                        if (dir.y > 0)
                        {
                            angleIndex = 2;
                        }
                        else
                        {
                            angleIndex = 3;
                        }
                    }
                    return true;
                }
            }
        }
        return false;
    }
}
