/*
 * Draws a polyline as UI geometry: in OnPopulateMesh each pair of neighbouring points becomes one
 * quad, or a dashed strip when BDottedLine is set, built by SegmentBase. Changes made through the
 * properties or SetPointPosition mark the vertices dirty so Unity rebuilds the mesh. Raycast
 * narrows hits from the whole rect to points within half the width of some segment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 线段的端点
/// </summary>
[System.Serializable]
public struct LinePoint
{
    public Vector2 point;

    public LinePoint(Vector2 point)
    {
        this.point = point;
    }
}

/// <summary>
/// UI网格线段：依次连接各端点，BDottedLine 为虚线
/// </summary>
public class UIMeshLine : MaskableGraphic
{
    [SerializeField]
    private List<LinePoint> m_points = new List<LinePoint>();
    [SerializeField]
    private float m_width = 1f;
    [SerializeField]
    private bool m_bDottedLine = false;

    /// <summary>
    /// Builds the geometry for one segment at a time, shared by all segments.
    /// </summary>
    private SegmentBase m_segment = new SegmentBase();

    // 取出端点列表（调用者会直接修改，所以标记重绘）
    public List<LinePoint> Points
    {
        // Marking dirty on every read means even a read-only access causes a mesh rebuild.
        get
        {
            SetVerticesDirty();
            return m_points;
        }
    }

    public float Width
    {
        get { return m_width; }
        set
        {
            m_width = value;
            SetVerticesDirty();
        }
    }

    public bool BDottedLine
    {
        get { return m_bDottedLine; }
        set
        {
            m_bDottedLine = value;
            SetVerticesDirty();
        }
    }

    public int GetPointCount()
    {
        return m_points.Count;
    }

    public LinePoint GetPointInfo(int index)
    {
        return m_points[index];
    }

    public void SetPointPosition(int index, Vector2 position)
    {
        // LinePoint is a struct, so the list hands back a copy that must be written back for the
        // change to stick.
        LinePoint linePoint = m_points[index];
        linePoint.point = position;
        m_points[index] = linePoint;
        SetVerticesDirty();
    }

    // 矩形铺满整个画布，只有落在线段宽度内的点才算点中
    public override bool Raycast(Vector2 sp, Camera eventCamera)
    {
        Vector2 localPos;
        if (!base.Raycast(sp, eventCamera) || !RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, sp, eventCamera, out localPos))
        {
            return false;
        }
        // With fewer than two points the loop never runs, and nothing is hit.
        for (int i = 0; i + 1 < m_points.Count; i++)
        {
            Vector2 startPos = m_points[i].point;
            Vector2 dir = m_points[i + 1].point - startPos;
            // t is the projection clamped to the segment: for (0,0) to (10,0), width 2 and
            // localPos (5,0.8), t is 50/100 = 0.5, the closest point is (5,0) and the distance is
            // 0.8 ≤ 1, a hit. A zero-length segment measures from its start.
            float t = dir.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(localPos - startPos, dir) / dir.sqrMagnitude) : 0f;
            if (Vector2.Distance(localPos, startPos + dir * t) <= m_width * 0.5f)
            {
                return true;
            }
        }
        return false;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        for (int i = 0; i + 1 < m_points.Count; i++)
        {
            Vector2 startPos = m_points[i].point;
            Vector2 endPos = m_points[i + 1].point;
            // 重合的两点不成线段
            if (startPos == endPos)
            {
                continue;
            }
            if (m_bDottedLine)
            {
                m_segment.GetQuadDottedLine(vh, startPos, endPos, color, m_width);
            }
            else
            {
                m_segment.GetQuad(vh, startPos, endPos, color, m_width);
            }
        }
    }
}
