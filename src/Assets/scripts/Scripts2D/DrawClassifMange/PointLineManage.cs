/*
 * Mirrors a closed-region model (the points, lines, regions and things held by CloseRegionManager)
 * as UI objects on the 2D screen, and turns mouse clicks into new lines in that model. InitData
 * loads the prefabs and registers the point, line, plane and thing handlers, which create, move or
 * destroy UIPoint, UILine, UIPlane and scene elements when the model reports Add, Delete or
 * Modify. Update sends each left click first through a UI raycast that selects what was hit; in a
 * drawing brush it then advances a two-click state held in the static clickCount, vectors and
 * currPoint, and the second click passes model coordinates to StartLine so that the model's events
 * build the UI. Coordinates move between screen pixels, point-area local units (divided by the
 * lossy scale) and model units (times enlargeConversion), and narrowConversion goes back the other
 * way. The static state outlives any single click and is shared by every caller, so InitDrawState
 * has to run whenever drawing is abandoned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenvoVan;
using LitJson;
using UnityEngine.EventSystems;

/// <summary>
/// 点线面管理
/// </summary>
public class PointLineManage : MonoBehaviour
{
    /// <summary>
    /// Selects what a left click does. Only PointLine and CopyMeasuring turn on the two-click
    /// drawing path.
    /// </summary>
    public enum BrushType
    {
        None,    //无
        PointLine,  //画线
        CopyMeasuring, //复制测量
        /// <summary>
        /// ClearSelect and Brush have the same underlying value as None, so brushType compares
        /// equal to all three whenever no drawing brush is active.
        /// </summary>
        ClearSelect = None, //未选画笔：可选中、删除
        Brush = None, //未选画笔：可拖动摆设
    }
    /// <summary>
    /// Screen-space pair: [0] is the fixed start of the segment, and [1] is the axis-snapped
    /// rubber-band end that DrawLineLimitDirection rewrites every frame while clickCount is 1.
    /// </summary>
    public static Vector2[] vectors = new Vector2[2]; //画线时的两个点
    /// <summary>
    /// 记录点击的次数。
    /// </summary>
    private static int clickCount = 0;
    /// <summary>
    /// Set when the rubber band points exactly along a line that already leaves currPoint. While it
    /// is true, DrawPointAndLine and TouchDrawLine ignore clicks, so the overlapping segment is
    /// never sent to the model.
    /// </summary>
    public static bool isRepeatLine = false; //防止重复画线
    /// <summary>
    /// Measured in point-area local units. Screen comparisons multiply it by
    /// pointAreaRect.lossyScale.x, so a scale of 0.5 gives a 9-pixel snap and proximity threshold.
    /// </summary>
    private static float minPointSpacing = 18; //最小点间距

    /// <summary>
    /// Thickness passed to each newly created UILine and to the rubber-band scale line.
    /// </summary>
    public static float PointWidth = 12;//线宽

    private static GameObject linePrefab;
    private static GameObject pointPrefab;
    private static GameObject planePrefab;
    
    /// <summary>
    /// The point, line or plane hit by the latest selecting raycast. CancleSelectState restores its
    /// colour before it is replaced or cleared.
    /// </summary>
    public static GameObject colliderObj = null;
    /// <summary>
    /// Multiplies point-area local units into model units. Because 50 × 0.02 = 1, narrowConversion
    /// undoes it: local (3, 4) becomes model (150, 200) and back again.
    /// </summary>
    public static float enlargeConversion = 50f;
    public static float narrowConversion = 0.02f;

    /// <summary>
    /// Created once in InitData and shown only while a segment is being drawn, between vectors[0]
    /// and vectors[1].
    /// </summary>
    public static ScaleLine scaleLine;
    public static bool isMoveLine = false;
    public static BrushType brushType = BrushType.None;
    private Material material;//画面Mateiral
    /// <summary>
    /// The UIPoint the current segment starts from. When it is set, the start snaps exactly to its
    /// position and its lines are checked for overlap. PointEvent also sets it to each point it
    /// creates or finds, so a new end point becomes the start of the next segment.
    /// </summary>
    public static UIPoint currPoint; //当前画线的点

    /// <summary>
    /// InitState copies this into the static drawLineTexture so static methods can switch cursors.
    /// Every SetCursor call places the hotspot at the texture centre.
    /// </summary>
    public Texture2D CursorTexture;//画线光标图片
    public static Texture2D drawLineTexture;


    /// <summary>
    /// Which guide, if any, LateUpdate draws: YAxis gives a vertical line through the end's x, and
    /// XAxis gives a horizontal line through the end's y.
    /// </summary>
    public enum SameAxisTipLineType
    {
        None,
        XAxis, //x轴
        YAxis, //y轴
    }
    /// <summary>
    /// Passed to UIPoint.SetID for each new point.
    /// </summary>
    public bool isShowPointText; //是否显示点文字 测试
    public static int ClickCount
    {
        get
        {
            return clickCount;
        }
    }

    private void Start()
    {
        InitData();
    }
    //初始化数据
    public void InitData()
    {
        // The material is built only once, even if InitData is called again.
        if (material == null)
        {
            material = new Material(Shader.Find("Custom/DrawLine"));
        }
        // The prefabs go into statics because CreateUIPoint, CreateUILine and CreatUIPlane
        // instantiate from them without an instance reference.
        linePrefab = Resources.Load<GameObject>(DrawClassifManage.prefabeDirectory2DPath + "line");
        pointPrefab = Resources.Load<GameObject>(DrawClassifManage.prefabeDirectory2DPath + "Point");
        planePrefab = Resources.Load<GameObject>(DrawClassifManage.prefabeDirectory2DPath + "Plane");

        GameObject scaleLinePrefab= Resources.Load<GameObject>(DrawClassifManage.prefabeDirectory2DPath + "ScaleLine");
        // A fresh scale line is instantiated under screenNode on each InitData call and
        // initialised before InitState hides it.
        GameObject scaleLineGo = Instantiate(scaleLinePrefab);
        scaleLine = scaleLineGo.GetComponent<ScaleLine>();
        scaleLine.transform.SetParent(FindUIObject.screenNode);
        scaleLine.InitData();
       // InitState dereferences scaleLine, so it has to run after scaleLine is assigned above.
       InitState();
        //画线
        CloseRegionManager.Instance.RegisterLineEvent(LineEvent, "UI");
        // Every handler is registered under the "UI" key, and OnDestroy removes it under the same
        // key, so both sides must keep matching delegates and keys.
        CloseRegionManager.Instance.RegisterPointEvent(PointEvent, "UI");
        CloseRegionManager.Instance.RegisterRegionEvent(PlaneEvent, "UI");
        //摆设
        CloseRegionManager.Instance.RegisterThingEvent(UIThingEvent, "UI");
    }

    /// <summary>
    /// Hides the scale line and resets the draw state. InitDrawState leaves the drawing cursor set,
    /// and the call after it puts back the default cursor, so the net result is the normal cursor.
    /// </summary>
    public void InitState()
    {
        drawLineTexture = CursorTexture;
        scaleLine.gameObject.SetActive(false);
        InitDrawState();
        Cursor.SetCursor(null, new Vector2(drawLineTexture.width * 0.5f, drawLineTexture.height * 0.5f), CursorMode.Auto);
    }

    /// <summary>
    /// Leaves drawing mode entirely: it also hides the axis guide and the drag handles, and hides
    /// the property panel when an element target exists.
    /// </summary>
    public static void SetNotDrawLineState()
    {
        scaleLine.gameObject.SetActive(false);
        FindUIObject.screenShowLine.gameObject.SetActive(false);
        InitDrawState();
        Cursor.SetCursor(null, new Vector2(drawLineTexture.width * 0.5f, drawLineTexture.height * 0.5f), CursorMode.Auto);
        FindUIObject.scalePointManage.HideDragPoint();

        if (ScalePointManage.target != null)
        {
            FindUIObject.show2DProperty.HideAtrribute();
        }
    }
    //取消画线状态
    public static void InitDrawState()
    {
        // Returns the two-click state to "no start point chosen". The rubber band, current point
        // and overlap flag all start over.
        clickCount = 0;
        currPoint = null;
        vectors[0] = vectors[1] = Vector2.zero;
        isMoveLine = false;
        isRepeatLine = false;
        // Deselecting restores the previous item's colour and hides its property panel before the
        // reference is dropped.
        if (colliderObj!=null)
        {
            CancleSelectState(colliderObj);
            if (FindUIObject.show2DProperty!=null)
            {
                FindUIObject.show2DProperty.HideAtrribute();
            }
        }
        colliderObj = null;
        // Ends on the drawing cursor; callers that want the normal cursor set it afterwards, as
        // InitState and SetNotDrawLineState do.
        Cursor.SetCursor(drawLineTexture, new Vector2(drawLineTexture.width * 0.5f, drawLineTexture.height * 0.5f), CursorMode.Auto);
    }

    #region 摆设家具管
    /// <summary>
    /// Reacts only to Add: it maps the model thing's type to a UI element type and display name,
    /// converts its placement into screen space and asks DrawClassifManage to create the element.
    /// </summary>
    public static void UIThingEvent(CRThing cRThing, CREventType type)
    {
        if (type == CREventType.Add)
        {
            SceneElementData sceneData = new SceneElementData();
            // DoorWay is the fallback if the thing's type matches none of the cases.
            UIThingElement.ElementType elemenTypeCommon = UIThingElement.ElementType.DoorWay;
            switch (cRThing.type)
            {
                case CRThingType.Stage:
                    elemenTypeCommon = UIThingElement.ElementType.Stage;
                    sceneData.Name = "舞台";
                    break;
                case CRThingType.Welcome://迎宾
                    elemenTypeCommon = UIThingElement.ElementType.Welcome;
                    sceneData.Name = "迎宾";
                    break;
                case CRThingType.Sign: //签到
                    elemenTypeCommon = UIThingElement.ElementType.Sign;
                    sceneData.Name = "签到";
                    break;
                case CRThingType.Food:  //甜品
                    elemenTypeCommon = UIThingElement.ElementType.Food;
                    sceneData.Name = "甜品";
                    break;
                case CRThingType.MainTable:
                    elemenTypeCommon = UIThingElement.ElementType.MainDesk;
                    sceneData.Name = "主桌";
                    break;
                case CRThingType.GuestTable:
                    elemenTypeCommon = UIThingElement.ElementType.GuestDesk;
                    sceneData.Name = "客桌";
                    break;
                case CRThingType.DoorOpening: //门洞
                    elemenTypeCommon = UIThingElement.ElementType.DoorWay;
                    sceneData.Name = "门洞";
                    break;
                case CRThingType.SingleDoor: //单开门
                    elemenTypeCommon = UIThingElement.ElementType.SingDoor;
                    sceneData.Name = "单开门";
                    break;
                case CRThingType.DoubleDoor: //双开门
                    elemenTypeCommon = UIThingElement.ElementType.DoubleDoor;
                    sceneData.Name = "双开门";
                    break;
                case CRThingType.MultipDoor: //天地门
                    elemenTypeCommon = UIThingElement.ElementType.MultiDoor;
                    sceneData.Name = "多开门";
                    break;
                case CRThingType.Pillar: //立柱
                    elemenTypeCommon = UIThingElement.ElementType.Pillar;
                    sceneData.Name = "立柱";
                    break;
                case CRThingType.TrussLight: //行架
                    elemenTypeCommon = UIThingElement.ElementType.TrussLight;
                    sceneData.Name = "行架";
                    break;
            }
            sceneData.elementType = elemenTypeCommon;
            //0-360
            sceneData.Angle = cRThing.rotateAngle;
            // Model position to screen space: model (500, 250) × 0.02 gives local (10, 5), and
            // LinePointToPoint then scales that by pointAreaRect's lossy scale and offsets it by
            // the rect's position.
            Vector2 nVect = NarrowUnitConvsion(cRThing.position);
            sceneData.Pos = LinePointToPoint(nVect);

            // Both table kinds get a square footprint: Length and Width both come from
            // TableSize.x, and the scale is forced to 1.
            if (elemenTypeCommon == UIThingElement.ElementType.MainDesk || elemenTypeCommon == UIThingElement.ElementType.GuestDesk)//主桌
            {
                sceneData.Length = CRThingRule.TableSize.x * narrowConversion;
                sceneData.Width = CRThingRule.TableSize.x * narrowConversion;
                sceneData.XScale = 1f;
                sceneData.YScale = 1f;
                DrawClassifManage.LoadSceneElement(sceneData, cRThing, false);
            }
            else
            {
                // Other things take their length from the model size; for example, size 900 × 0.02
                // gives 18. Doors, door openings and truss lights then use a fixed width of 12,
                // and everything else converts its model width.
                sceneData.Length = cRThing.size * narrowConversion;
                if (elemenTypeCommon == UIThingElement.ElementType.DoorWay || elemenTypeCommon == UIThingElement.ElementType.DoubleDoor
                   || elemenTypeCommon == UIThingElement.ElementType.SingDoor|| elemenTypeCommon == UIThingElement.ElementType.MultiDoor)
                {
                    sceneData.Width = 12;
                }
                else if (elemenTypeCommon == UIThingElement.ElementType.TrussLight)
                {
                    sceneData.Width = 12;
                }
                else
                {
                    sceneData.Width = cRThing.width * narrowConversion;
                }
               
                // Non-table elements carry the model thing's x and y scale.
                sceneData.XScale = cRThing.scale.x;
                sceneData.YScale = cRThing.scale.y;
                DrawClassifManage.LoadSceneElement(sceneData, cRThing, false);
            }

        }
    }

    #endregion
    /// <summary>
    /// 0: 取消绘画,1：左键画点画线
    /// </summary>
    void Update()
    {
        // Runs the click handling and the rubber-band update once per frame.
        ManageDrawPointAndLine();
    }

    /// <summary>
    /// 生效脚本释放回调函数
    /// </summary>
    private void OnDestroy()
    {
        // Resets the static draw state, because it is shared and would otherwise outlive this
        // component, then detaches every model handler.
        InitState();
        CloseRegionManager.Instance.UnregisterLineEvent(LineEvent, "UI");
        CloseRegionManager.Instance.UnregisterPointEvent(PointEvent, "UI");
        CloseRegionManager.Instance.UnregisterRegionEvent(PlaneEvent, "UI");
        //摆设
        CloseRegionManager.Instance.UnregisterThingEvent(UIThingEvent, "UI");
    }

    /// <summary>
    /// 画线检测
    /// </summary>
    /// <param name="screenPos"></param>
    /// <param name="isChange"></param>
    /// <param name="isCtrl"></param>
    /// <returns></returns>
    public static bool CheckIsDrawLine(Vector2 screenPos, bool isChange = true, bool isCtrl = false)
    {
        // Raycasts all UI at the screen position and looks only at the topmost hit. It returns
        // true for a UIRayCastCollider object or an element (or an element's child); for anything
        // else, or for no hit, it returns false, and ManageDrawPointAndLine then stops before any
        // drawing. isChange controls whether the hit also changes the selection.
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = screenPos;
        //射线结果
        eventData.pressPosition = screenPos;
        List<RaycastResult> list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, list);
        if (list != null && list.Count > 0)
        {
            UIRayCastCollider pointOrLine = list[0].gameObject.GetComponent<UIRayCastCollider>();
            if (pointOrLine)
            {
                if (isChange)
                {
                    // The old selection is uncoloured only when a different object is hit.
                    // Clicking the same object again keeps it selected.
                    if (colliderObj != list[0].gameObject)
                    {
                        CancleSelectState(colliderObj);
                    }
                    colliderObj = list[0].gameObject;
                    // Selecting a point, line or plane drops any element target and the element
                    // multi-selection.
                    ScalePointManage.target = null;
                    UIThingElement.ClearTableList();
                }
                return true;
            }
            else if (list[0].gameObject.GetComponent<UIThingElement>()|| list[0].gameObject.transform.parent.GetComponent<UIThingElement>())
            {
                if (isChange)
                {
                    // Hitting an element clears the point, line or plane selection.
                    CancleSelectState(colliderObj);
                    colliderObj = null;
                    if (isCtrl)
                    {
                        UIThingElement uITable = list[0].gameObject.GetComponent<UIThingElement>();
                        if (uITable)
                        {
                           // On the first Ctrl-click, an element already selected singly is added
                           // to the multi-selection first. With A selected, Ctrl-clicking B leaves
                           // both A and B in the list.
                           if (UIThingElement.seleTableList.Count==0 && ScalePointManage.target!=null)
                            {
                                UIThingElement seleTable = ScalePointManage.target.GetComponent<UIThingElement>();
                                UIThingElement.AddMultiSelectTable(seleTable);
                            }
                            UIThingElement.AddMultiSelectTable(uITable);
                        }
                    }
                    else
                    {
                        // A plain click on an element starts the multi-selection over.
                        UIThingElement.ClearTableList();
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// 取消选中颜色
    /// </summary>
    /// <param name="colliderObj"></param>
    public static void CancleSelectState(GameObject colliderObj)
    {
        // Does nothing for null. Otherwise it restores the resting colour by component type; lines
        // choose by wallType 0, 1 or 2, and any other wallType leaves the line's colour as it is.
        if (colliderObj != null)
        {
            if (colliderObj.GetComponent<UIPlane>())
            {
                UIPlane uIPlane = colliderObj.GetComponent<UIPlane>();
                uIPlane.SetColor(uIPlane.NormalColor);
            }
            else if (colliderObj.GetComponent<UILine>())
            {
                UILine uILine = colliderObj.GetComponent<UILine>();
                if (uILine.Crline.wallType == 0)
                {
                    uILine.SetColor(uILine.normalColor);
                }
                else if (uILine.Crline.wallType == 1)
                {
                    uILine.SetColor(uILine.hideWallColor);
                }
                else if (uILine.Crline.wallType == 2)
                {
                    uILine.SetColor(uILine.noShowWallColor);
                }
            }
            else if (colliderObj.GetComponent<UIPoint>())
            {
                UIPoint uIPoint = colliderObj.GetComponent<UIPoint>();
                uIPoint.SetColor(uIPoint.normalColor);
            }
        }
    }

    /// <summary>
    /// With Left Ctrl held, the selecting raycast runs in multi-select mode. A left click that
    /// misses every selectable object returns early, so it neither draws nor clears anything.
    /// </summary>
    private void ManageDrawPointAndLine()
    {
        if (Input.GetKey(KeyCode.LeftControl))
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!CheckIsDrawLine(Input.mousePosition, true, true))
                {
                    return;
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!CheckIsDrawLine(Input.mousePosition))
                {
                    return;
                }
            }
        }
        // Only the drawing brushes react here: a left press advances the two-click state, and a
        // right-button release cancels.
        if (brushType == BrushType.PointLine || brushType == BrushType.CopyMeasuring)
        {
            if (Input.GetMouseButtonDown(0))
            {
                DrawPointAndLine();
            }
            else if (Input.GetMouseButtonUp(1))
            {
                CancleDrawControll();
            }
        }
        // Runs every frame but does nothing unless a start point has been chosen.
        DrawLineLimitDirection();
    }

    /// <summary>
    /// Touch version of the two-click flow. A single touch that begins while clickCount is 0 fixes
    /// the start point the way DrawPointAndLine does, and ending the touch with clickCount 1
    /// commits the segment through MouseDrawLine.
    /// </summary>
    private void TouchDrawLine()
    {
        if (Input.touchCount == 1 && !isRepeatLine)
        {
            if (Input.GetTouch(0).phase==TouchPhase.Began)
            {
                if (clickCount == 0)
                {
                    vectors[0] =CheckExistPointPosWithMinSpacing(Input.mousePosition);
                    if (colliderObj != null)
                    {
                        UIPoint point = colliderObj.GetComponent<UIPoint>();
                        if (point)
                        {
                            currPoint = point;
                            vectors[0] = currPoint.transform.position;
                        }
                    }
                    clickCount++;
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (clickCount == 1)
                {
                    MouseDrawLine();
                }
            }
        }
        if (Input.GetMouseButtonUp(1))
        {
            CancleDrawControll();
        }
    }
    /// <summary>
    /// 显示绿色点
    /// </summary>
    private void LateUpdate()
    {
        // Runs after Update, so it sees the sameAxisTipLine that CheckSameAxisLine computed this
        // frame. The guide is hidden first and shown again only while a start point is pending.
        if (sameAxisTipLine == SameAxisTipLineType.None)
        {
            if (FindUIObject.screenShowLine.gameObject.activeSelf)
            {
                FindUIObject.screenShowLine.gameObject.SetActive(false);
            }
            return;
        }
        if (FindUIObject.screenShowLine.gameObject.activeSelf)
        {
            FindUIObject.screenShowLine.gameObject.SetActive(false);
        }
        if (clickCount == 1)
        {
            if (sameAxisTipLine == SameAxisTipLineType.YAxis)
            {
                FindUIObject.screenShowLine.gameObject.SetActive(true);
                // Subtracting half the screen width measures x from the screen centre: with a
                // width of 1920, x = 1000 becomes 40. The ±4000 ends make the line span the view.
                FindUIObject.screenShowLine.SetLine(new Vector2(vectors[1].x - Screen.width * 0.5f, -4000),new Vector2(vectors[1].x - Screen.width * 0.5f, 4000),1);
            }
            else if (sameAxisTipLine == SameAxisTipLineType.XAxis)
            {
                FindUIObject.screenShowLine.gameObject.SetActive(true);
                // Same as the vertical guide, but horizontal through the end's y, offset by half
                // the screen height.
                FindUIObject.screenShowLine.SetLine(new Vector2(-4000, vectors[1].y - Screen.height * 0.5f), new Vector2(4000, vectors[1].y - Screen.height * 0.5f),1);
            }
        }
    }

    /// <summary>
    /// 画线方向限制
    /// </summary>
    private void DrawLineLimitDirection()
    {
        // Snaps the rubber-band end to the horizontal or vertical through the start, updates the
        // axis guide and the overlap flag, then redraws the scale line.
        if (clickCount==1)
        {
            if (brushType == BrushType.PointLine || brushType == BrushType.CopyMeasuring)
            {
                vectors[1] = GetDeshedLineExtendDir(vectors[0],Input.mousePosition);
                CheckSameAxisLine();
                // Overlap test: it compares the rubber band's direction with the direction of each
                // existing line leaving currPoint. An angle of 0.001° or less means the new
                // segment would run along that line. The flag ends true exactly when some line
                // matches, because the loop stops at the first match.
                if (currPoint != null)
                {
                    Vector2 dir1 = (vectors[1] - vectors[0]).normalized;
                    List<UILine> uILines = currPoint.GetLineList();
                    for (int i = 0; i < uILines.Count; i++)
                    {
                        Vector2 dir2 = Vector2.zero;
                        if(uILines[i].StartPoint!=null && uILines[i].EndPoint != null)
                        {
                            if (currPoint == uILines[i].StartPoint)
                            {
                                dir2 = (uILines[i].EndPoint.transform.position - currPoint.transform.position).normalized;
                            }
                            else if (currPoint == uILines[i].EndPoint)
                            {
                                dir2 = (uILines[i].StartPoint.transform.position - currPoint.transform.position).normalized;
                            }
                            float angle = Mathf.Acos(Vector2.Dot(dir1, dir2)) * Mathf.Rad2Deg;
                            if (Mathf.Abs(angle) <= 0.001f)
                            {
                                isRepeatLine = true;
                                break;
                            }
                            else
                            {
                                isRepeatLine = false;
                            }
                        }
                        else
                        {
                            Debug.Log("____StartPoint and EndPoint is null.");
                        }

                    }
                }
                scaleLine.gameObject.SetActive(true);
                // Both ends are converted into screenNode-local coordinates before the scale line
                // is drawn.
                scaleLine.ShowScaleLine(PointToScaleLine(vectors[0]), PointToScaleLine(vectors[1]),PointWidth);
            }
        }
    }
    /// <summary>
    /// Rewritten by CheckSameAxisLine each frame while drawing, and read by LateUpdate.
    /// </summary>
    private SameAxisTipLineType sameAxisTipLine;
    /// <summary>
    /// 检测是否点是否在同一轴上
    /// </summary>
    void CheckSameAxisLine()
    {
        // Starts from None and scans every point except currPoint. Nothing is set unless currPoint
        // exists and the segment is at least one spacing long on some axis.
        sameAxisTipLine = SameAxisTipLineType.None;
        for (int i = 0; i < FindUIObject.pointAreaRect.childCount; i++)
        {
            Transform pointTrans = FindUIObject.pointAreaRect.GetChild(i);
            Vector2 pos1 = pointTrans.position;
            if (currPoint != null && currPoint.transform != pointTrans)
            {
                // If the end is within one spacing of the start on both axes, the segment is too
                // short and that point is not considered.
                if(!(Mathf.Abs(vectors[1].x - vectors[0].x) < minPointSpacing * FindUIObject.pointAreaRect.lossyScale.x
                    && Mathf.Abs(vectors[1].y - vectors[0].y) < minPointSpacing * FindUIObject.pointAreaRect.lossyScale.x))
                {
                    if (Mathf.Abs(vectors[1].x - pos1.x) < minPointSpacing*FindUIObject.pointAreaRect.lossyScale.x 
                        || Mathf.Abs(vectors[1].y - pos1.y) < minPointSpacing*FindUIObject.pointAreaRect.lossyScale.x)//在同一轴向上
                    {
                        // A vertical guide is chosen when the end's x lies within one spacing of
                        // another point's x and the segment spans at least one spacing in x. With
                        // a spacing of 18 at scale 1, another point at x 300, end (305, 500) and
                        // start (100, 500), the gaps are 5 < 18 and 205 ≥ 18, giving YAxis.
                        if (Mathf.Abs(vectors[1].x - pos1.x) < minPointSpacing*FindUIObject.pointAreaRect.lossyScale.x
                            &&Mathf.Abs(vectors[1].x - vectors[0].x)>=minPointSpacing*FindUIObject.pointAreaRect.lossyScale.x)//在同一y轴上
                        {
                            sameAxisTipLine = SameAxisTipLineType.YAxis;
                            break;
                        } 
                        // The horizontal counterpart uses y in place of x. The first point that
                        // qualifies either way ends the scan.
                        if (Mathf.Abs(vectors[1].y - pos1.y) < minPointSpacing * FindUIObject.pointAreaRect.lossyScale.x
                            && Mathf.Abs(vectors[1].y - vectors[0].y) >= minPointSpacing * FindUIObject.pointAreaRect.lossyScale.x)//在同一x轴上
                        {
                            sameAxisTipLine = SameAxisTipLineType.XAxis;
                            break;
                        }
                    }
                    else
                    {
                        sameAxisTipLine = SameAxisTipLineType.None;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 检查允许点的存在
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    private Vector3 CheckExistPointPosWithMinSpacing(Vector2 pos)
    {
        // Snaps a screen position to the coordinates of nearby existing points. A value of 0 in
        // posXExist or posYExist means no coordinate was found.
        float posXExist = 0;
        float posYExist = 0;



        for (int i = 0; i < FindUIObject.pointAreaRect.childCount; i++)
        {
            Transform pointTrans = FindUIObject.pointAreaRect.GetChild(i);
            // A point exactly at pos is skipped.
            if (pos != new Vector2(pointTrans.position.x,pointTrans.position.y))
            {
                Vector2 pos1 = pointTrans.position;
                // A point within one spacing on both axes supplies both coordinates. The scan
                // continues, and later points can overwrite either value.
                if (Mathf.Abs(pos.x - pos1.x) < minPointSpacing*FindUIObject.pointAreaRect.lossyScale.x 
                    && Mathf.Abs(pos.y - pos1.y) < minPointSpacing*FindUIObject.pointAreaRect.lossyScale.x)
                {
                    posXExist = pos1.x;
                    posYExist = pos1.y;
                    continue;
                }
                // Otherwise x and y are captured independently from any point close on that axis
                // alone.
                if (Mathf.Abs(pos.x - pos1.x) < minPointSpacing*FindUIObject.pointAreaRect.lossyScale.x)
                {
                    posXExist = pos1.x;
                }

                if (Mathf.Abs(pos.y - pos1.y) < minPointSpacing*FindUIObject.pointAreaRect.lossyScale.x)
                {
                    posYExist = pos1.y;
                }
            }
        }

        // While a point chain is under way, the snap runs only along the segment's own direction:
        // a vertical segment takes only the snapped y, a horizontal one only the snapped x, and a
        // diagonal keeps pos unchanged.
        if (currPoint != null)
        {
            if (Mathf.Abs(vectors[0].x - vectors[1].x) <= 0.1f)//与y轴平行
            {
                if (posYExist != 0)
                {
                    pos = new Vector2(pos.x, posYExist);
                }
            }
            else if (Mathf.Abs(vectors[0].y - vectors[1].y) <= 0.1f)//与x轴平行
            {
                if (posXExist != 0)
                {
                    pos = new Vector2(posXExist, pos.y);
                }
            }
        }
        else
        {
            // With no current point, both axes snap independently. For pos (205, 98) with points
            // at (200, 300) and (400, 100) at spacing 18 and scale 1, x snaps to 200 and y to 100,
            // giving (200, 100).
            if (posXExist != 0)
            {
                pos = new Vector2(posXExist, pos.y);
            }
            if (posYExist != 0)
            {
                pos = new Vector2(pos.x, posYExist);
            }
        }


        // The Vector2 widens to a Vector3 with z = 0.
        return pos;
    }

    /// <summary>
    /// 画点并画线
    /// </summary>
    void DrawPointAndLine()
    {
        // Clicks are ignored while the rubber band overlaps an existing line.
        if (isRepeatLine)
        {
            return;
        }
        // First click: the start is snapped to nearby points, but if the raycast earlier this
        // frame selected a UIPoint, the start becomes that exact point and the chain continues
        // from it.
        if (clickCount == 0)
        {
            vectors[0] = CheckExistPointPosWithMinSpacing(Input.mousePosition);
            if (colliderObj != null)
            {
                UIPoint point = colliderObj.GetComponent<UIPoint>();
                if (point)
                {
                    currPoint = point;
                    vectors[0] = currPoint.transform.position;
                }
            }
            clickCount++;
        }
        else if (clickCount == 1)
        {
            // Second click: PointLine commits the segment. CopyMeasuring creates no line; it
            // resets to the first click and opens the ratio panel while leaving both vectors as
            // they are.
            if (brushType == BrushType.PointLine)
            {
                MouseDrawLine();
            }
            else if (brushType == BrushType.CopyMeasuring)
            {
                clickCount = 0;
                FindUIObject.setScaleRatio.ShowSetPanle();
            }
        }
    }

    /// <summary>
    /// 鼠标画点线
    /// </summary>
    void MouseDrawLine()
    {
        // The end is snapped again. A segment shorter than minPointSpacing on both axes is
        // dropped, and clickCount stays at 1 so the next click tries again; this test uses the
        // unscaled spacing.
        vectors[1] = CheckExistPointPosWithMinSpacing(vectors[1]);
        if(Mathf.Abs(vectors[1].x- vectors[0].x)<minPointSpacing && Mathf.Abs(vectors[1].y - vectors[0].y) < minPointSpacing)
        {
            return;
        }
        // Screen to point-area local units, then to model units: local (4, 2) becomes model (200,
        // 100).
        Vector2 linePoint1 = PointToLinePoint(vectors[0]);
        Vector2 linePoint2 = PointToLinePoint(vectors[1]);
        Vector2 lEnLarge1 = EnlargeUnitConvsion(linePoint1);
        Vector2 lEnLarge2 = EnlargeUnitConvsion(linePoint2);
        CRLine cRLine = CloseRegionManager.Instance.StartLine(lEnLarge1.x, lEnLarge1.y, lEnLarge2.x, lEnLarge2.y);
        // The end becomes the next start, so successive clicks chain segments end to end.
        vectors[0] = vectors[1];
        if (cRLine != null)
        {
            CRPoint interPoint = cRLine.p2;
            UIPoint endPoint;
            // Looks up the UIPoint bound to the new line's p2. It is found only if the model's
            // point event has already created it.
            if (IsUIPointContainCRPoint(interPoint, out endPoint))
            {
                // An end point that now has more than one line has joined existing geometry, so
                // the chain stops and drawing returns to the first click. Otherwise drawing
                // continues from that end point.
                if (endPoint.GetLineList().Count>1)
                {
                    clickCount = 0;
                    currPoint = null;
                    scaleLine.gameObject.SetActive(false);
                }
                else
                {
                    currPoint = endPoint;
                }
            }
        }
    }


    /// <summary>
    /// Point-area local units to model units; for example, (4, 2) becomes (200, 100).
    /// </summary>
    private Vector2 EnlargeUnitConvsion(Vector2 vect)
    {
        Vector2 depthVect = new Vector2(vect.x * enlargeConversion,vect.y* enlargeConversion);
        return depthVect;
    }

    /// <summary>
    ///  側线坐标系扩大转化为 UI坐标系
    /// </summary>
    /// <param name="vect"></param>
    /// <returns></returns>
    private static Vector2 NarrowUnitConvsion(Vector2 vect)
    {
         // Model units to point-area local units; for example, (200, 100) becomes (4, 2).
         Vector2 depthVect = new Vector2(vect.x * narrowConversion, vect.y * narrowConversion);
        return depthVect;
    }



    #region 点的管理
    /// <summary>
    /// 判断UI点紧邻的物体是否搭配对应的点紧邻
    /// </summary>
    /// <param name="interPoint">点紧邻物体id</param>
    /// <param name="endPoint">对应的UIPoint</param>
    /// <returns>true物体点精灵搭配UIPoint</returns>
    private static bool IsUIPointContainCRPoint(CRPoint interPoint, out UIPoint endPoint)
    {
        // Linear scan of pointAreaRect's children, comparing each UIPoint's crpoint with the given
        // model point by reference and returning the first match. Every child is expected to carry
        // a UIPoint.
        endPoint = null;
        for (int i = 0; i < FindUIObject.pointAreaRect.childCount; i++)
        {
            UIPoint point = FindUIObject.pointAreaRect.GetChild(i).GetComponent<UIPoint>();
            if (point.crpoint == interPoint)
            {
                endPoint = point;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 判断UI线紧邻的物体是否搭配对应的线紧邻
    /// </summary>
    /// <param name="cRLine">线紧邻的物体</param>
    /// <param name="uILine">对应的UILine</param>
    /// <returns>true 紧邻物体搭配UILine</returns>
    public static bool IsUILineContainCRLine(CRLine cRLine, out UILine uILine)
    {
        // Same scan for lines under lineAreaRect, matched by their Crline reference.
        uILine = null;
        for (int i = 0; i < FindUIObject.lineAreaRect.childCount; i++)
        {
            UILine point = FindUIObject.lineAreaRect.GetChild(i).GetComponent<UILine>();
            if (point.Crline == cRLine)
            {
                uILine = point;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 查询是否有UIPlane和CRRegin 搭配
    /// </summary>
    /// <param name="cRRegion"></param>
    /// <param name="uIPlane"></param>
    /// <returns></returns>
    private bool IsUIPlaneContainCRRegin(CRRegion cRRegion,out UIPlane uIPlane)
    {
        // Same scan for planes under planeAreaRect, matched by their cregion reference.
        uIPlane = null;
        for (int i = 0; i < FindUIObject.planeAreaRect.childCount; i++)
        {
            UIPlane plane = FindUIObject.planeAreaRect.GetChild(i).GetComponent<UIPlane>();
            if (plane.cregion == cRRegion)
            {
                uIPlane = plane;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 取消绘画取消当前绘画
    /// </summary>
    public static void CancleDrawControll()
    {
        // In PointLine, a right-click with a chain under way only abandons the chain and keeps the
        // brush; with no current point it leaves the brush, restores the cursor and hides the tip
        // node. Any other brush is left immediately. Either way, the ratio button is re-enabled
        // when no lines or elements remain.
        if (brushType == BrushType.PointLine)
        {
             clickCount = 0;
            
            if (currPoint == null)
            {
                brushType = BrushType.None;
                Cursor.SetCursor(null, new Vector2(drawLineTexture.width * 0.5f, drawLineTexture.height * 0.5f), CursorMode.Auto);
                FindUIObject.drawClassicManage.tipControllNode.SetActive(false);
            }
            if (OperationControll.IsNoneLineAndElement())
            {
                FindUIObject.topPanelManage.controllFuction.show2DRatoBut.interactable = true;
            }
            currPoint = null;
            isRepeatLine = false;
        }
        else
        {
            clickCount = 0;
            currPoint = null;
            isRepeatLine = false;
            if (OperationControll.IsNoneLineAndElement())
            {
                FindUIObject.topPanelManage.controllFuction.show2DRatoBut.interactable = true;
            }
            brushType = BrushType.None;
            Cursor.SetCursor(null, new Vector2(drawLineTexture.width * 0.5f, drawLineTexture.height * 0.5f), CursorMode.Auto);
            FindUIObject.drawClassicManage.tipControllNode.SetActive(false);
        }
        
        // The rubber band is hidden on every cancel path.
        scaleLine.gameObject.SetActive(false);
    }


    /// <summary>
    /// 生成点时候 1.生成点、防止重复绘制点，销毁子物体的点之后 UIPoint跟着销毁。
    /// </summary>
    /// <param name="crpoint"></param>
    /// <param name="type"></param>
    private void PointEvent(CRPoint crpoint, CREventType type)
    {
        // Add reuses an existing UIPoint for the same model point, so repeated events create no
        // duplicates, and makes it the current point. Delete uses DestroyImmediate so the point
        // leaves pointAreaRect at once and later scans in the same frame cannot find it.
        switch (type)
        {
            case CREventType.Add:
                UIPoint point = CreateUIPoint(crpoint);
                if (point)
                {
                    point.crpoint = crpoint;
                    currPoint = point;
                }
                break;
            case CREventType.Delete:
                UIPoint deletePoint;
                if (IsUIPointContainCRPoint(crpoint, out deletePoint))
                {
                    DestroyImmediate(deletePoint.gameObject);
                }
                break;
            case CREventType.Modify:
                UIPoint modifyPoint;
                if(IsUIPointContainCRPoint(crpoint, out modifyPoint))
                {
                    // Modify moves the UIPoint from model to screen space, then redraws every
                    // attached line from its model endpoints converted to local units. A line is
                    // refreshed whether the point is its start or its end.
                    Vector2 point3 = NarrowUnitConvsion(crpoint.point);
                    modifyPoint.transform.position = LinePointToPoint(point3);
                    for (int i = 0; i < modifyPoint.GetLineList().Count; i++)
                    {
                        UILine line = modifyPoint.GetLineList()[i].GetComponent<UILine>();
                        Vector2 point1 = NarrowUnitConvsion(line.Crline.p1.point);
                        Vector2 point2 = NarrowUnitConvsion(line.Crline.p2.point);
                        //设置门端点
                        if (line.StartPoint == modifyPoint)
                        {
                            line.SetLineEndPoint(point1, point2, line.Width);
                        }
                        else if (line.EndPoint == modifyPoint)
                        {
                            line.SetLineEndPoint(point1, point2, line.Width);
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// 创建点
    /// </summary>
    /// <param name="rPoint"></param>
    private UIPoint CreateUIPoint(CRPoint rPoint)
    {
        // Returns the existing UIPoint when one is already bound to this model point, and creates
        // one otherwise.
        UIPoint point = null;
        if (!IsUIPointContainCRPoint(rPoint, out point))
        {
            point = Instantiate(pointPrefab).GetComponent<UIPoint>();
            point.transform.SetParent(FindUIObject.pointAreaRect);
            point.transform.localScale = Vector2.one;
            // The id is the model point's name after its first character, so a name like P12 gives
            // 12. A remainder that is not an integer makes int.Parse throw.
            int id = int.Parse(rPoint.name.Substring(1, rPoint.name.Length - 1));
            //id 点的名称
            point.SetID(id,isShowPointText);
            // The model x and y become local units, then screen space, for placement.
            Vector2 point3 = NarrowUnitConvsion(new Vector2(rPoint.x,rPoint.y));
            Vector2 posPoint = LinePointToPoint(point3);
            point.transform.position = posPoint;
        }
        return point;
    }
    #endregion

    #region 面的管理
    /// <summary>
    /// 生成面事件
    /// </summary>
    /// <param name="cRRegion"></param>
    /// <param name="type"></param>
    private void PlaneEvent(CRRegion cRRegion, CREventType type)
    {
        // Add gathers the UIPoints for the region's points in order, skipping any with no UI
        // counterpart. A plane is created only when more than two are found, and then all planes
        // are re-layered.
        switch (type)
        {
            case CREventType.Add:
                List<UIPoint> planePoints = new List<UIPoint>();//面包涵的点集合
                for (int i = 0; i < cRRegion.withPoints.Count; i++)
                {
                    UIPoint point = null;
                    if (IsUIPointContainCRPoint(cRRegion.withPoints[i], out point))
                    {
                        planePoints.Add(point);
                    }
                }
                UIPlane plane = CreatUIPlane(planePoints, cRRegion);
                if (plane)
                {
                    plane.SetData();
                    SortUIPlane();
                }
                break;
            case CREventType.Delete:
                UIPlane deleteUIPlane;
                if (IsUIPlaneContainCRRegin(cRRegion, out deleteUIPlane))
                {
                    DestroyImmediate(deleteUIPlane.gameObject);
                }
                break;
            case CREventType.Modify:
                UIPlane modifyUIPlane;
                if(IsUIPlaneContainCRRegin(cRRegion, out modifyUIPlane))
                {
                    // Modify appends any newly involved points to the plane's PointList, then
                    // passes the ordered list for this region to SetPlanePoint.
                    List<UIPoint> modifyPlanePoints = new List<UIPoint>();//面包涵的点集合
                    for (int i = 0; i < cRRegion.withPoints.Count; i++)
                    {
                        UIPoint point = null;
                        if (IsUIPointContainCRPoint(cRRegion.withPoints[i], out point))
                        {
                            if (!modifyUIPlane.PointList.Contains(point))
                            {
                                modifyUIPlane.PointList.Add(point);
                            }
                            modifyPlanePoints.Add(point);
                        }
                    }
                    modifyUIPlane.SetPlanePoint(modifyPlanePoints, cRRegion);
                }
                break;
        }
    }

    /// <summary>
    /// 创建面
    /// </summary>
    /// <param name="points"></param>
    /// <param name="cRRegion"></param>
    /// <returns></returns>
    private static UIPlane CreatUIPlane(List<UIPoint> points, CRRegion cRRegion)
    {
        // Returns null for fewer than three points. The plane rect is stretched to screenNode's
        // size at the local origin, and the copy-image transparency is applied when that image is
        // shown.
        UIPlane plane = null;
        if (points.Count > 2)
        {
            plane = Instantiate(planePrefab).GetComponent<UIPlane>();
            RectTransform rect = plane.GetComponent<RectTransform>();
            rect.SetParent(FindUIObject.planeAreaRect);
            rect.localScale = Vector3.one;
            rect.anchoredPosition = Vector2.zero;
            rect.sizeDelta = new Vector2(FindUIObject.screenNode.rect.width, FindUIObject.screenNode.rect.height);
            plane.SetPlanePoint(points, cRRegion);

            if (FindUIObject.IsHallCopyImage && FindUIObject.IsShowCopyImage)
            {
                plane.SetAlpha(FindUIObject.copyImageAlpha);
            }
        }
        return plane;
    }
    #endregion


    #region 线的管理
    /// <summary>
    /// 生成删除修改线事件
    /// </summary>
    /// <param name="cRLine"></param>
    /// <param name="type"></param>
    private void LineEvent(CRLine cRLine, CREventType type)
    {
        // Add builds the line from model coordinates, names it after the model line and binds it.
        // A wallType outside wallList falls back to entry 0; for example, 5 with three entries
        // gives wallList[0].
        switch (type)
        {
            case CREventType.Add:
                UILine line = CreateUILine(cRLine.p1.point, cRLine.p2.point);
                if (line)
                {
                    line.name = cRLine.name;
                    line.Crline = cRLine;
                    
                    if(cRLine.wallType>=0 && cRLine.wallType < FindUIObject.wallList.Count)
                    {
                        line.WallName = FindUIObject.wallList[cRLine.wallType];
                    }
                    else
                    {
                        line.WallName = FindUIObject.wallList[0];
                    }

                    // The line is registered on both end points so that GetLineList on either
                    // point includes it, which the overlap and chain-stop checks depend on.
                    UIPoint uIPoint1;
                    if (IsUIPointContainCRPoint(cRLine.p1, out uIPoint1))
                    {
                        line.StartPoint = uIPoint1;
                        line.StartPoint.AddLine(line);
                    }
                    UIPoint uIPoint2;
                    if (IsUIPointContainCRPoint(cRLine.p2, out uIPoint2))
                    {
                        line.EndPoint = uIPoint2;
                        line.EndPoint.AddLine(line);
                    }
                }
                break;
            case CREventType.Delete:
                UILine deleteUILine;
                if (IsUILineContainCRLine(cRLine, out deleteUILine))
                {
                    // Delete detaches the line from both end points, then keeps each door element
                    // on it only if the model still finds some line containing the element's
                    // position. Unplaced elements are removed from the model and destroyed before
                    // the line itself is destroyed.
                    if (deleteUILine.StartPoint != null && deleteUILine.EndPoint != null)
                    {
                        deleteUILine.StartPoint.RemoveLine(deleteUILine);
                        deleteUILine.EndPoint.RemoveLine(deleteUILine);
                        //删除上面的物体
                        for (int i = 0; i < deleteUILine.DoorList.Count; i++)
                        {
                            UIThingElement uIThingElement = deleteUILine.DoorList[i].GetComponent<UIThingElement>();
                            CRLine tempLine = CloseRegionManager.Instance.GetLineIncludePoint(uIThingElement.CrThing.position);
                            if (tempLine == null)
                            {
                                FindUIObject.scalePointManage.SetParentAndHide();
                                CloseRegionManager.Instance.DeleteThing(uIThingElement.CrThing);
                                DestroyImmediate(deleteUILine.DoorList[i].gameObject);
                            }
                        }
                        deleteUILine.DoorList.Clear();
                        DestroyImmediate(deleteUILine.gameObject);
                    }
                    else
                    {
                        Debug.Log("_____uILine.StartPoint and uILine.EndPoint is null.");
                    }
                }
                break;
            case CREventType.Modify:
                UILine modifyUILine;
                if (IsUILineContainCRLine(cRLine, out modifyUILine))
                {
                    if (modifyUILine.StartPoint != null && modifyUILine.EndPoint != null)
                    {
                        UIPoint modifyUIPoint;
                        //重新固定UILine，StartPoint，EndPoint对应关系
                        if (modifyUILine.StartPoint.crpoint != cRLine.p1 && modifyUILine.StartPoint.crpoint != cRLine.p2)//p1端点被修改
                        {
                            CRPoint cRPoint = cRLine.p1;//没修改的点
                            if (modifyUILine.EndPoint.crpoint == cRLine.p1)
                            {
                                cRPoint = cRLine.p2;
                            }
                            if (IsUIPointContainCRPoint(cRPoint, out modifyUIPoint))
                            {
                                modifyUILine.StartPoint.RemoveLine(modifyUILine);
                                modifyUILine.StartPoint = modifyUIPoint;
                                modifyUILine.StartPoint.AddLine(modifyUILine);
                            }
                        }
                        else if (modifyUILine.EndPoint.crpoint != cRLine.p1 && modifyUILine.EndPoint.crpoint != cRLine.p2)//p2端点被修改
                        {
                            CRPoint cRPoint = cRLine.p1;//没修改的点
                            if (modifyUILine.StartPoint.crpoint == cRLine.p1)
                            {
                                cRPoint = cRLine.p2;
                            }
                            if (IsUIPointContainCRPoint(cRPoint, out modifyUIPoint))
                            {
                                modifyUILine.EndPoint.RemoveLine(modifyUILine);
                                modifyUILine.EndPoint = modifyUIPoint;
                                modifyUILine.EndPoint.AddLine(modifyUILine);
                            }
                        }
                        // Redraws from the current start and end positions, converted from screen
                        // to local units.
                        modifyUILine.SetLineEndPoint(PointToLinePoint(modifyUILine.StartPos), PointToLinePoint(modifyUILine.EndPos),modifyUILine.Width);
                        //修改UILine则修改UILine门上物体的对应关系
                        List<RectTransform> rectTransforms = new List<RectTransform>();
                        for (int i = 0; i < modifyUILine.DoorList.Count; i++)
                        {
                            Transform trans = modifyUILine.DoorList[i].transform;
                            rectTransforms.Add(trans as RectTransform);
                        }
                        for (int i = 0; i < rectTransforms.Count; i++)
                        {
                            UIThingElement uIThingElement = rectTransforms[i].GetComponent<UIThingElement>();
                            CRLine tempLine = CloseRegionManager.Instance.GetLineIncludePoint(uIThingElement.CrThing.position);
                            if (tempLine != null)
                            {
                                UILine cRLineUI;
                                if (IsUILineContainCRLine(tempLine, out cRLineUI))
                                {
                                    cRLineUI.AddDoorList(modifyUILine.DoorList[i]);
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("_____uILine.StartPoint and uILine.StartPoint is null.");
                    }

                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// 创建UILine
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    private UILine CreateUILine(Vector2 start, Vector2 end)
    {
        // Start and end arrive in model units and are narrowed to local units before the line is
        // drawn. The rect is stretched to screenNode's size.
        UILine line;
        line = Instantiate(linePrefab).GetComponent<UILine>();
        RectTransform rect = line.GetComponent<RectTransform>();
        rect.SetParent(FindUIObject.lineAreaRect);
        rect.localScale = Vector2.one;
        rect.anchoredPosition = Vector2.zero;
        Vector2 narrowStart = NarrowUnitConvsion(start);
        Vector2 narrowEnd = NarrowUnitConvsion(end);
        line.SetLineEndPoint(narrowStart, narrowEnd, PointWidth);

        rect.sizeDelta = new Vector2(FindUIObject.screenNode.rect.width, FindUIObject.screenNode.rect.height);
        return line;
    }
    /// <summary>
    /// 屏幕坐标转缩放线的坐标 
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public static Vector2 PointToScaleLine(Vector2 point)
    {
        // Screen to screenNode-local coordinates, with the x scale used for both axes. A node at
        // (960, 540) with scale 0.5 maps (1060, 640) to (200, 200).
        Vector2 p1 = new Vector2(FindUIObject.screenNode.position.x, FindUIObject.screenNode.position.y);
        return (point - p1)/FindUIObject.screenNode.lossyScale.x;
    }

    /// <summary>
    /// 屏幕坐标转线点坐标
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public static Vector2 PointToLinePoint(Vector2 point)
    {
        // Screen to point-area local units, using the same method as PointToScaleLine but relative
        // to pointAreaRect.
        Vector2 p1 = new Vector2(FindUIObject.pointAreaRect.position.x, FindUIObject.pointAreaRect.position.y);
        return (point - p1) /FindUIObject.pointAreaRect.lossyScale.x;
    }

    /// <summary>
    /// 线的坐标转屏幕坐标
    /// </summary>
    /// <param name="linePoint"></param>
    /// <returns></returns>
    public static Vector2 LinePointToPoint(Vector2 linePoint)
    {
        // Inverse of PointToLinePoint: local (200, 200) at scale 0.5 with the rect at (960, 540)
        // gives (1060, 640).
        Vector2 p = new Vector2(FindUIObject.pointAreaRect.position.x, FindUIObject.pointAreaRect.position.y);
        return linePoint * FindUIObject.pointAreaRect.lossyScale.x + p;
    }



    /// <summary>
    /// 获取虚线正确延伸方向
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <returns></returns>
    public static Vector2 GetDeshedLineExtendDir(Vector2 startPos, Vector2 endPos)
    {
        // Measures the angle from the drag direction to each of the four axis directions and keeps
        // the smallest. If a horizontal axis is nearest, the end is projected onto the start's
        // row, otherwise onto its column. From (100, 100) to (180, 130), about 20.6° to the right
        // beats 69.4° to up, giving (180, 100). If start equals end, every angle is 90°, so the
        // result is the start.
        Vector2 dir = (endPos - startPos).normalized;
        Vector2 x1 = -Vector2.right;
        Vector2 x2 = Vector2.right;
        Vector2 y1 = Vector2.up;
        Vector2 y2 = -Vector2.up;
        float angle = 0;

        float agx1 = Mathf.Acos(Vector2.Dot(dir, x1)) * Mathf.Rad2Deg;
        angle = agx1;
        float agx2 = Mathf.Acos(Vector2.Dot(dir, x2)) * Mathf.Rad2Deg;
        angle = angle < agx2 ? angle : agx2;
        float agy1 = Mathf.Acos(Vector2.Dot(dir, y1)) * Mathf.Rad2Deg;
        angle = angle < agy1 ? angle : agy1;
        float agy2 = Mathf.Acos(Vector2.Dot(dir, y2)) * Mathf.Rad2Deg;
        angle = angle < agy2 ? angle : agy2;

        if (angle == agx1 || angle == agx2)
        {
            return new Vector2(endPos.x, startPos.y);
        }
        else if (angle == agy1 || angle == agy2)
        {
            return new Vector2(startPos.x, endPos.y);
        }

        return Vector2.zero;
    }



    /// <summary>
    /// 排序，使平面绘制按层级绘画，斜线类型平面绘画边界关系
    /// </summary>
    public static void SortUIPlane()
    {
        // Bubble-sorts the planes with IsLessThenLayer, moving lesser planes toward the front,
        // then makes each the last sibling in list order. Planes that compare lower end up as
        // earlier siblings and render beneath the others.
        List<UIPlane> uIPlanes = new List<UIPlane>();
        for (int i = 0; i < FindUIObject.planeAreaRect.childCount; i++)
        {
            UIPlane uIPlane = FindUIObject.planeAreaRect.GetChild(i).GetComponent<UIPlane>();
            uIPlanes.Add(uIPlane);
        }
        for (int i = 0; i < uIPlanes.Count; i++)
        {
            for (int j = uIPlanes.Count - 1; j > i; j--)
            {
                if (uIPlanes[j].IsLessThenLayer(uIPlanes[j - 1]))
                {
                    UIPlane plane = uIPlanes[j];
                    uIPlanes[j] = uIPlanes[j - 1];
                    uIPlanes[j - 1] = plane;
                }
            }
        }
        for (int i = 0; i < uIPlanes.Count; i++)
        {
            uIPlanes[i].transform.SetAsLastSibling();
        }
    }
}
