/*
 * Draws a region polygon as a UI graphic. SetPlanePoint stores the region and marks vertices
 * dirty, then OnPopulateMesh converts the region outline to local space and ear-clips it into
 * triangles. The same outline drives Raycast, so clicks count only inside the polygon, and the
 * bounding box helpers. The first color is kept as NormalColor, and a separate alpha factor is
 * applied by SetColor and SetAlpha on top of any tint.
 */
using FenvoVan;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 区域面，对应的数据是 CRRegion
/// </summary>
public class UIPlane : MaskableGraphic
{
    public Color heightColor = new Color(0.7607843f, 0.87058824f, 1f);
    private Color normalColor = Color.white;
    private float m_alpha = 1f;
    private bool isInit = false;

    private CRRegion m_cregion;
    private List<UIPoint> pointList = new List<UIPoint>();

    private string m_areaName = string.Empty;
    private float m_height;
    private float m_tableHSpace;
    private float m_tableVSpace;

    public CRRegion cregion { get { return m_cregion; } set { m_cregion = value; } }
    public List<UIPoint> PointList { get { return pointList; } }
    public string AreaName { get { return m_areaName; } set { m_areaName = value; } }
    public float Height { get { return m_height; } set { m_height = value; } }  //层高（UI单位）
    public float TableHSpace { get { return m_tableHSpace; } set { m_tableHSpace = value; } }
    public float TableVSpace { get { return m_tableVSpace; } set { m_tableVSpace = value; } }
    public Color NormalColor { get { InitColor(); return normalColor; } }
    public Color HeightColor { get { return heightColor; } }

    /// <summary>
    /// Captures the inspector color once, before any tint, so NormalColor keeps the untinted value.
    /// </summary>
    void InitColor()
    {
        if (!isInit)
        {
            normalColor = color;
            isInit = true;
        }
    }

    public void SetColor(Color c)
    {
        InitColor();
        // The current alpha factor is reapplied, so a tint keeps the plane translucent.
        color = new Color(c.r, c.g, c.b, c.a * m_alpha);
    }

    /// <summary>
    /// 显示临摹图时面半透明
    /// </summary>
    public void SetAlpha(float alpha)
    {
        InitColor();
        Color c = color;
        // Divides out the old factor before applying the new one: with alpha 1 and factor 1,
        // SetAlpha(0.5) gives 0.5, and a later SetAlpha(1) gives 0.5 / 0.5 * 1 = 1.
        c.a = c.a / m_alpha * alpha;
        m_alpha = alpha;
        color = c;
    }

    public void SetPlanePoint(List<UIPoint> points, CRRegion region)
    {
        InitColor();
        pointList = points;
        m_cregion = region;
        SetVerticesDirty();
    }

    /// <summary>
    /// 由区域数据设置名称、层高
    /// </summary>
    public void SetData()
    {
        int hallClass = m_cregion.hallClass;
        // An out-of-range hallClass falls back to the first name.
        AreaName = FindUIObject.areaList[hallClass >= 0 && hallClass < FindUIObject.areaList.Count ? hallClass : 0];
        Height = m_cregion.hallHeight * PointLineManage.narrowConversion;
        gameObject.name = "Plane" + m_cregion.name;
    }

    /// <summary>
    /// 面积大的在下层
    /// </summary>
    public bool IsLessThenLayer(UIPlane plane)
    {
        // True when this plane's region is larger, so it belongs below the other.
        return m_cregion.area > plane.cregion.area;
    }

    /// <summary>
    /// 区域顶点（与 RectTransform.position 同一坐标系）
    /// </summary>
    public List<Vector2> GetVectorWithUIPlane()
    {
        List<Vector2> list = new List<Vector2>();
        if (m_cregion != null)
        {
            for (int i = 0; i < m_cregion.withPoints.Count; i++)
            {
                // Each point is scaled by narrowConversion before conversion; with no region the
                // list is empty.
                list.Add(PointLineManage.LinePointToPoint(m_cregion.withPoints[i].point * PointLineManage.narrowConversion));
            }
        }
        return list;
    }

    public Vector2 GetMinPosOfPolgonBox()
    {
        List<Vector2> list = GetVectorWithUIPlane();
        Vector2 min = list.Count > 0 ? list[0] : Vector2.zero;
        for (int i = 1; i < list.Count; i++)
        {
            min = Vector2.Min(min, list[i]);
        }
        return min;
    }

    public Vector2 GetMaxPosOfPolgonBox()
    {
        List<Vector2> list = GetVectorWithUIPlane();
        Vector2 max = list.Count > 0 ? list[0] : Vector2.zero;
        for (int i = 1; i < list.Count; i++)
        {
            max = Vector2.Max(max, list[i]);
        }
        return max;
    }

    /// <summary>
    /// 只在区域内响应鼠标
    /// </summary>
    public override bool Raycast(Vector2 sp, Camera eventCamera)
    {
        return base.Raycast(sp, eventCamera) && MathUtility.IsInPolygon(sp, GetVectorWithUIPlane());
    }

    /// <summary>
    /// 耳切法三角化区域多边形
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        List<Vector2> world = GetVectorWithUIPlane();
        List<Vector2> points = new List<Vector2>();
        for (int i = 0; i < world.Count; i++)
        {
            // Outline to local space in the same order as the vertices, so vertex i matches
            // points[i].
            points.Add(rectTransform.InverseTransformPoint(world[i]));
            vh.AddVert(points[i], color, Vector2.zero);
        }
        float area = 0f;
        List<int> index = new List<int>();
        for (int i = 0; i < points.Count; i++)
        {
            // Summing cross products about the origin gives twice the signed area, and its sign
            // gives the winding that IsEar uses to tell convex corners; the square (0,0), (1,0),
            // (1,1), (0,1) sums to 2, so sign is 1.
            area += Cross(Vector2.zero, points[i], points[(i + 1) % points.Count]);
            index.Add(i);
        }
        float sign = area >= 0f ? 1f : -1f;
        // Caps the passes at n squared so an outline where no ear is found still ends.
        int guard = index.Count * index.Count;
        while (index.Count > 2 && guard-- > 0)
        {
            for (int i = 0; i < index.Count; i++)
            {
                // Each pass clips the first ear found and removes its middle vertex; for the
                // square, i = 0 tests 3, 0, 1 with cross 1, so triangle (3, 0, 1) is added and
                // vertex 0 goes, then (3, 1, 2) finishes.
                int a = index[(i + index.Count - 1) % index.Count], b = index[i], c = index[(i + 1) % index.Count];
                if (IsEar(points, index, a, b, c, sign))
                {
                    vh.AddTriangle(a, b, c);
                    index.RemoveAt(i);
                    break;
                }
            }
        }
    }

    private static bool IsEar(List<Vector2> points, List<int> index, int a, int b, int c, float sign)
    {
        Vector2 pa = points[a], pb = points[b], pc = points[c];
        // Rejects reflex or collinear corners relative to the polygon's winding.
        if (Cross(pa, pb, pc) * sign <= 0f)
        {
            return false;
        }
        for (int i = 0; i < index.Count; i++)
        {
            int k = index[i];
            // Any remaining vertex strictly inside the triangle blocks the ear; points on an edge
            // do not.
            if (k != a && k != b && k != c && Cross(pa, pb, points[k]) * sign > 0f
                && Cross(pb, pc, points[k]) * sign > 0f && Cross(pc, pa, points[k]) * sign > 0f)
            {
                return false;
            }
        }
        return true;
    }

    private static float Cross(Vector2 o, Vector2 a, Vector2 b)
    {
        // Z of (a - o) x (b - o): positive when o, a, b turn counterclockwise.
        return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
    }
}
