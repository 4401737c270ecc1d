/*
 * Static canvas operations for the 2D drawing: undo and redo, clearing, deleting, table schemes
 * and view framing. They share the canvas roots in FindUIObject. thingElement holds the furnishing
 * objects, the point, line and plane areas hold the drawing, and screenNodeParent carries pan and
 * zoom. Table data lives in CloseRegionManager as tableList for the best scheme and tableMaxList
 * for the most-tables scheme. FindUIObject.isBestTable picks which one is shown or saved. Most
 * operations reset the drawing state and hide the property panel first.
 */
using System.Collections.Generic;
using FenvoVan;
using UnityEngine;

/// <summary>
/// 2D画布操作：撤销恢复、清理、删除、桌位、视图居中
/// </summary>
public class OperationControll : MonoBehaviour
{
    private static float focusScreenRate = 0.8f;   //户型缩放后占屏幕的比例

    /// <summary>
    /// 2D撤销
    /// </summary>
    public static void Undo()
    {
        // Elements are gathered before Undo, so only these older objects are destroyed afterwards;
        // anything added later is not in the list.
        List<GameObject> oldElements = GetElements();
        if (CRUndoManager.Instance.Undo())
        {
            RefreshElements(oldElements);
        }
    }

    /// <summary>
    /// 2D恢复
    /// </summary>
    public static void Redo()
    {
        List<GameObject> oldElements = GetElements();
        if (CRUndoManager.Instance.Redo())
        {
            RefreshElements(oldElements);
        }
    }

    /// <summary>
    /// 撤销恢复后数据已重新生成点线面和摆设，删除旧摆设，显示当前方案的桌子
    /// </summary>
    private static void RefreshElements(List<GameObject> oldElements)
    {
        PointLineManage.InitDrawState();
        if (FindUIObject.show2DProperty != null)
        {
            FindUIObject.show2DProperty.HideAtrribute();
        }
        DestroyElements(oldElements);
        ShowTables();
    }

    /// <summary>
    /// 清理画布上的点线面和摆设（数据由 CloseRegionManager 清理）
    /// </summary>
    public static void ClearCanvas()
    {
        PointLineManage.InitDrawState();
        if (FindUIObject.show2DProperty != null)
        {
            FindUIObject.show2DProperty.HideAtrribute();
        }
        DestroyElements(GetElements());
        RectTransform[] areas = new RectTransform[] { FindUIObject.pointAreaRect, FindUIObject.lineAreaRect, FindUIObject.planeAreaRect };
        for (int i = 0; i < areas.Length; i++)
        {
            // Children are removed from the last index down because DestroyImmediate detaches each
            // one at once, which would shift the indices of a forward loop.
            for (int j = areas[i].childCount - 1; j >= 0; j--)
            {
                DestroyImmediate(areas[i].GetChild(j).gameObject);
            }
        }
    }

    /// <summary>
    /// 画布视图还原：不缩放、不平移
    /// </summary>
    public static void InitGridBack()
    {
        FindUIObject.screenNodeParent.localScale = Vector3.one;
        FindUIObject.screenNodeParent.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// 删除选中的线、点或摆设
    /// </summary>
    public static void OnDeleteObj()
    {
        // Cases are tried in order: a selected line, a selected point, the multi-selected tables,
        // then the element under the scale handles. Only the first match runs.
        GameObject selectObj = PointLineManage.colliderObj;
        if (selectObj != null && selectObj.GetComponent<UILine>())
        {
            CloseRegionManager.Instance.RemoveLine(selectObj.GetComponent<UILine>().Crline, true);
        }
        else if (selectObj != null && selectObj.GetComponent<UIPoint>())
        {
            CloseRegionManager.Instance.RemovePoint(selectObj.GetComponent<UIPoint>().crpoint, true);
        }
        else if (UIThingElement.seleTableList.Count > 0)
        {
            // The list is copied and cleared first, so the loop walks a fixed snapshot while
            // DestoryThing runs.
            List<UIThingElement> elements = new List<UIThingElement>(UIThingElement.seleTableList);
            UIThingElement.seleTableList.Clear();
            for (int i = 0; i < elements.Count; i++)
            {
                elements[i].DestoryThing();
            }
        }
        else if (ScalePointManage.target != null && ScalePointManage.target.GetComponent<UIThingElement>())
        {
            ScalePointManage.target.GetComponent<UIThingElement>().DestoryThing();
            ScalePointManage.target = null;
        }
        PointLineManage.InitDrawState();
        if (FindUIObject.show2DProperty != null)
        {
            FindUIObject.show2DProperty.HideAtrribute();
        }
    }

    /// <summary>
    /// 画布上没有线也没有摆设
    /// </summary>
    public static bool IsNoneLineAndElement()
    {
        return FindUIObject.lineAreaRect.childCount == 0 && GetElements().Count == 0;
    }

    /// <summary>
    /// 设置已有区域面的透明度
    /// </summary>
    public static void SetExitPlaneAlpha(float alpha)
    {
        for (int i = 0; i < FindUIObject.planeAreaRect.childCount; i++)
        {
            UIPlane plane = FindUIObject.planeAreaRect.GetChild(i).GetComponent<UIPlane>();
            if (plane)
            {
                plane.SetAlpha(alpha);
            }
        }
    }

    /// <summary>
    /// 显示桌位：画布上已有桌子则保存到数据，数据中有桌子则显示，都没有则按舞台自动生成
    /// </summary>
    public static void CreateTableByStage()
    {
        // Desks already on the canvas are saved into the current scheme only, because isMax is
        // !isBest. Otherwise stored tables of that scheme are shown. Otherwise the first Stage
        // element generates tables. With none of these, nothing happens.
        bool isBest = FindUIObject.isBestTable;
        if (GetDesks().Count > 0)
        {
            SaveTableData(isBest, !isBest);
            return;
        }
        List<CRThing> tables = isBest ? CloseRegionManager.Instance.tableList : CloseRegionManager.Instance.tableMaxList;
        if (tables.Count > 0)
        {
            ShowTables();
            return;
        }
        List<GameObject> elements = GetElements();
        for (int i = 0; i < elements.Count; i++)
        {
            UIThingElement element = elements[i].GetComponent<UIThingElement>();
            if (element.elementType == UIThingElement.ElementType.Stage)
            {
                element.ByStageCreateTable(true);
                return;
            }
        }
    }

    /// <summary>
    /// 把画布上的桌子保存为最佳桌数或最多桌数方案
    /// </summary>
    public static void SaveTableData(bool isBest, bool isMax)
    {
        CloseRegionManager.Instance.ClearAllTables(isBest, isMax);
        List<UIThingElement> desks = GetDesks();
        for (int i = 0; i < desks.Count; i++)
        {
            UIThingElement desk = desks[i];
            // Desk positions are converted from canvas space back to data units with
            // PointToLinePoint and enlargeConversion.
            Vector2 pos = PointLineManage.PointToLinePoint(desk.transform.position) * PointLineManage.enlargeConversion;
            bool isMain = desk.elementType == UIThingElement.ElementType.MainDesk;
            // The number is carried over from the desk's old CRThing, or 0 if it has none.
            int number = desk.CrThing != null ? desk.CrThing.number : 0;
            if (isBest)
            {
                desk.CrThing = CloseRegionManager.Instance.AddTableAnchor(pos.x, pos.y, isMain, true, number, false, false);
            }
            if (isMax)
            {
                CRThing thing = CloseRegionManager.Instance.AddTableAnchor(pos.x, pos.y, isMain, false, number, false, false);
                // When both schemes are saved, the desk keeps its best-scheme CRThing, and the
                // most-tables entry is not linked to it.
                if (!isBest)
                {
                    desk.CrThing = thing;
                }
            }
        }
    }

    /// <summary>
    /// 户型中心移到屏幕中心
    /// </summary>
    public static void Focus2DDrawCenter()
    {
        Vector2 min, max;
        if (GetDrawBox(out min, out max))
        {
            Vector2 screenCenter = new Vector2(Screen.width, Screen.height) * 0.5f;
            // The canvas shifts by the gap between the screen centre and the box centre. On
            // 1920x1080, a box from (100,100) to (500,300) has centre (300,200) and a shift of
            // (660,340).
            FindUIObject.screenNodeParent.position += (Vector3)(screenCenter - (min + max) * 0.5f);
        }
    }

    /// <summary>
    /// 户型缩放到适应屏幕并居中
    /// </summary>
    public static void FocusScale2DDrawHallCenter()
    {
        Vector2 min, max;
        if (GetDrawBox(out min, out max))
        {
            // Dividing by the current x scale gives the box size at scale 1, so the new scale does
            // not compound the old one. The x scale stands for both axes.
            Vector2 size = (max - min) / FindUIObject.screenNodeParent.localScale.x;
            // The tighter axis decides the scale, and Max(size, 1) avoids dividing by zero for a
            // flat box. An unscaled 1000x500 box on 1920x1080 gives min(1.536, 1.728) = 1.536.
            float scale = Mathf.Min(Screen.width * focusScreenRate / Mathf.Max(size.x, 1f), Screen.height * focusScreenRate / Mathf.Max(size.y, 1f));
            FindUIObject.screenNodeParent.localScale = new Vector3(scale, scale, 1f);
            // Centring runs after scaling because GetDrawBox reads world positions, which change
            // with the scale.
            Focus2DDrawCenter();
        }
    }

    /// <summary>
    /// 所有点的屏幕范围
    /// </summary>
    private static bool GetDrawBox(out Vector2 min, out Vector2 max)
    {
        min = max = Vector2.zero;
        for (int i = 0; i < FindUIObject.pointAreaRect.childCount; i++)
        {
            Vector2 pos = FindUIObject.pointAreaRect.GetChild(i).position;
            // The first point seeds min and max. With no points both stay zero and false is
            // returned, so callers skip framing.
            min = i == 0 ? pos : Vector2.Min(min, pos);
            max = i == 0 ? pos : Vector2.Max(max, pos);
        }
        return FindUIObject.pointAreaRect.childCount > 0;
    }

    private static List<GameObject> GetElements()
    {
        List<GameObject> elements = new List<GameObject>();
        for (int i = 0; i < FindUIObject.thingElement.childCount; i++)
        {
            Transform child = FindUIObject.thingElement.GetChild(i);
            if (child.GetComponent<UIThingElement>())
            {
                elements.Add(child.gameObject);
            }
        }
        return elements;
    }

    private static List<UIThingElement> GetDesks()
    {
        List<UIThingElement> desks = new List<UIThingElement>();
        List<GameObject> elements = GetElements();
        for (int i = 0; i < elements.Count; i++)
        {
            UIThingElement element = elements[i].GetComponent<UIThingElement>();
            if (element.elementType == UIThingElement.ElementType.MainDesk || element.elementType == UIThingElement.ElementType.GuestDesk)
            {
                desks.Add(element);
            }
        }
        return desks;
    }

    private static void DestroyElements(List<GameObject> elements)
    {
        // The scale handles are detached and hidden and the table selection cleared before the
        // objects are destroyed.
        FindUIObject.scalePointManage.SetParentAndHide();
        UIThingElement.ClearTableList();
        for (int i = 0; i < elements.Count; i++)
        {
            DestroyImmediate(elements[i]);
        }
    }

    /// <summary>
    /// 显示当前方案（最佳/最多）的桌子
    /// </summary>
    private static void ShowTables()
    {
        List<CRThing> tables = FindUIObject.isBestTable ? CloseRegionManager.Instance.tableList : CloseRegionManager.Instance.tableMaxList;
        for (int i = 0; i < tables.Count; i++)
        {
            PointLineManage.UIThingEvent(tables[i], CREventType.Add);
        }
    }
}
