/*
 * Routes pointer events on the editor's points, lines, planes and root to hover highlighting, the
 * delete tip, selection with the property panel, double-click deletion and line moving. A drag on
 * a line runs StartMoveLine from OnBeginDrag, MovingLine from each OnDrag, and EndMoveLine from
 * OnEndDrag, all through CloseRegionManager. The static isDrag flag is shared by every instance,
 * so while any drag runs, click, enter and exit handling is skipped everywhere.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using FenvoVan;

/// <summary>
/// 鼠标响应器
/// </summary>
public class UIRayCastCollider : MonoBehaviour, IDragHandler, IPointerEnterHandler, IPointerExitHandler,
    IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
    /// <summary>
    /// Clearing isDrag makes SetPosition take its non-drag branch and call StartMoveLine for the
    /// grabbed line.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
        isDrag = false;
        SetPosition(eventData);
        return;
    }
    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        // Set for any button, though only left-button drags move the line.
        PointLineManage.isMoveLine = true;
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            SetPosition(eventData);
            return;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        PointLineManage.isMoveLine = false;
        // Runs while isDrag is still true, so the final delta is applied as a move before
        // EndMoveLine.
        SetPosition(eventData);
        isDrag = false;
        UILine line = GetComponent<UILine>();
        if (line) { CloseRegionManager.Instance.EndMoveLine(true); }
        return;
    }

    static bool isDrag = false;
    /// <summary>
    /// Per-instance follow state: set when the pointer comes within 30 units of the line's start
    /// point along its moving axis, cleared beyond 120, kept in between.
    /// </summary>
    bool isFllower = false;
    Color heightColor = new Color(0.7607843f, 0.87058824f, 1f);
    Vector2 offPos = new Vector2(30, 10);
    /// <summary>
    /// 设置位置
    /// </summary>
    /// <param name="eventData"></param>
    void SetPosition(PointerEventData eventData)
    {
        // No moving with the PointLine brush or with more than one touch.
        if (PointLineManage.brushType == PointLineManage.BrushType.PointLine) { return; }
        if (Input.touchCount > 1) { return; }
        RectTransform rectTrans = GetComponent<RectTransform>();
        Vector3 localMousePosition = Vector3.zero;

        UILine line = GetComponent<UILine>();
        if (line && RectTransformUtility.ScreenPointToWorldPointInRectangle(
           rectTrans,
           eventData.position,
           eventData.pressEventCamera,
           out localMousePosition))
        {
            if (isDrag)
            {
                if (line.StartPoint != null && line.EndPoint != null)
                {
                    Vector3 moveS = line.StartPoint.transform.position;
                    Vector3 moveE = line.EndPoint.transform.position;
                    // Ends whose x values match within 0.1 mark a vertical line, moved by delta.x;
                    // a horizontal line is moved by delta.y; a slanted line is not moved.
                    if (Mathf.Abs(moveS.x - moveE.x) <= 0.1f)
                    {
                        if (isFllower)
                        {
                            // Uses the follow state from the previous event. The delta is divided
                            // by pointAreaRect's x scale and multiplied by enlargeConversion:
                            // delta 10, scale 0.5, conversion 2 gives 40.
                            CloseRegionManager.Instance.MovingLine(eventData.delta.x / FindUIObject.pointAreaRect.lossyScale.x * PointLineManage.enlargeConversion);
                        }
                        if (Mathf.Abs(localMousePosition.x - moveS.x) > 120f) { isFllower = false; }
                        else if (Mathf.Abs(localMousePosition.x - moveS.x) <= 30f) { isFllower = true; }
                    }
                    else if (Mathf.Abs(moveS.y - moveE.y) <= 0.1f)
                    {
                        if (isFllower)
                        {
                            CloseRegionManager.Instance.MovingLine(eventData.delta.y / FindUIObject.pointAreaRect.lossyScale.x * PointLineManage.enlargeConversion);
                        }
                        if (Mathf.Abs(localMousePosition.y - moveS.y) > 120f) { isFllower = false; }
                        else if (Mathf.Abs(localMousePosition.y - moveS.y) <= 30f) { isFllower = true; }
                    }
                }
                else
                {
                    Debug.Log("____line.StartPoint and line.EndPoint is null.");
                }
                }
            else
            {
                CloseRegionManager.Instance.StartMoveLine(line.Crline);
            }
        }
    }

    /// <summary>
    /// 点击
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isDrag) { return; }
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // A click on the root closes the property panel and drag handles only when the root is
            // PointLineManage.colliderObj.
            if (gameObject == FindUIObject.uiRoot.gameObject)
            {
                if (PointLineManage.colliderObj == FindUIObject.uiRoot.gameObject)
                {
                    FindUIObject.show2DProperty.HideAtrribute();
                    FindUIObject.scalePointManage.HideDragPoint();
                }
            }
            else
            {
                FindUIObject.scalePointManage.HideDragPoint();
                if (GetComponent<UILine>())
                {
                    UILine line = GetComponent<UILine>();
                    FindUIObject.show2DProperty.ShowAttributPlane(line.transform);//设置属性面板
                    line.SetColor(line.selectColor);
                }
                else if (GetComponent<UIPoint>())
                {
                    UIPoint point = GetComponent<UIPoint>();
                    point.SetColor(point.selectColor);
                    FindUIObject.show2DProperty.HideAtrribute();
                    // Deletes only on a double-click whose crpoint allows it, then hides the hover
                    // tip.
                    if (eventData.clickCount == 2 && point.crpoint != null && point.crpoint.CanDelete())
                    {
                        CloseRegionManager.Instance.RemovePoint(point.crpoint, true);
                        FindUIObject.tipLable.HidePlane();
                    }
                }
                else if (GetComponent<UIPlane>())
                {
                    UIPlane plane = GetComponent<UIPlane>();
                    plane.SetColor(plane.HeightColor);
                    FindUIObject.show2DProperty.ShowAttributPlane(plane.transform);//设置属性面板
                }
            }
        }
    }

    /// <summary>
    /// 鼠标进入
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isDrag) { return; }
        if (gameObject != FindUIObject.uiRoot.gameObject && !GetComponent<UIPlane>())
        {
            if (GetComponent<UIPoint>())
            {
                UIPoint point = GetComponent<UIPoint>();
                if (point.crpoint.CanDelete())
                {
                    // Places the tip 30 pixels right of and 10 below the mouse, since
                    // Input.mousePosition grows upward.
                    Vector2 posOff = new Vector2(Input.mousePosition.x + offPos.x, Input.mousePosition.y - offPos.y);
                    FindUIObject.tipLable.ShowPlane(posOff, "双击这里可以删除改点");
                }
            }
            // PointLineManage.colliderObj keeps its color; any other hovered point or line takes
            // the hover color.
            if (PointLineManage.colliderObj != gameObject)
            {
                if (GetComponent<UIPoint>())
                {
                    UIPoint point = GetComponent<UIPoint>();
                    point.SetColor(heightColor);
                }
                else if (GetComponent<UILine>())
                {
                    UILine line = GetComponent<UILine>();
                    line.SetColor(heightColor);
                }
            }
        }
    }

    /// <summary>
    /// 鼠标移出
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (isDrag) { return; }
        if (gameObject != FindUIObject.uiRoot.gameObject && !GetComponent<UIPlane>())
        {
            if (GetComponent<UIPoint>())
            {
                FindUIObject.tipLable.HidePlane();
            }
            if (PointLineManage.colliderObj != gameObject)
            {
                if (GetComponent<UIPoint>())
                {
                    UIPoint point = GetComponent<UIPoint>();
                    // Restores the colors UIPoint.AddLine gives: heightColor for fewer than two
                    // lines, including none, otherwise normalColor.
                    if (point.GetLineList().Count < 2) { point.SetColor(point.heightColor); }
                    else { point.SetColor(point.normalColor); }
                }
                else if (GetComponent<UILine>())
                {
                    UILine line = GetComponent<UILine>();
                    // wallType 0, 1 and 2 choose the normal, hideWall and noShowWall colors; any
                    // other value leaves the hover color.
                    if (line.Crline.wallType == 0) { line.SetColor(line.normalColor); }
                    else if (line.Crline.wallType == 1) { line.SetColor(line.hideWallColor); }
                    else if (line.Crline.wallType == 2) { line.SetColor(line.noShowWallColor); }
                }
            }
        }
    }
}
