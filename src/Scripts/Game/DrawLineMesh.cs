/*
 * Builds Canvas UI geometry for thick lines and background grids. SegmentBase turns a segment into
 * a four-vertex quad, or into a row of dash quads. SegmentGraphicBase uses a SegmentSettingBase to
 * lay solid or dashed horizontal and vertical grid lines across a rect. GraphicLineBase stores the
 * setting it receives and then runs that grid drawing. DrawLineMesh is a MaskableGraphic that
 * clears the mesh on each rebuild and has a lazily created GraphicLineBase draw its serialized
 * setting. Reading Setting marks the vertices dirty, so edits made through it trigger a rebuild.
 */
using UnityEngine;
using UnityEngine.UI;


public class SegmentBase : ISegmentBase {
    /// <summary>
    /// 构建一个矩阵
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <param name="color0"></param>
    /// <param name="lineWidth"></param>
    /// <returns></returns>
    public virtual UIVertex[] GetQuad(Vector2 startPos, Vector2 endPos, Color color0, float lineWidth = 2.0f) {
        //分段距离
        float distance = Vector2.Distance(endPos, startPos);
        //构成三角公式计算高度和宽度
        float h = (lineWidth * 0.5f) * (endPos.x - startPos.x) / distance;
        // (w, h) is the half-width offset perpendicular to the segment; the endpoints must differ,
        // since a zero distance makes these divisions 0/0 and the offsets NaN.
        float w = (lineWidth * 0.5f) * (endPos.y - startPos.y) / distance;
        //高度取非负值
        if (h <= 0) {
            // Either sign flip keeps (w, h) perpendicular and makes h non-negative. Example: (0,0)
            // to (10,0) at width 2 gives h=1 and w=0, so the corners are (0,1), (10,1), (10,-1),
            // (0,-1).
            h = -h;
        } else {
            w = -w;
        }

        // The corners go around the quad in order, start+offset, end+offset, end-offset,
        // start-offset, which is the order AddUIVertexQuad expects.
        UIVertex[] vertex = new UIVertex[4];
        vertex[0] = GetVertex(new Vector2(startPos.x + w, startPos.y + h), color0);
        vertex[1] = GetVertex(new Vector3(endPos.x + w, endPos.y + h), color0);
        vertex[2] = GetVertex(new Vector3(endPos.x - w, endPos.y - h), color0);
        vertex[3] = GetVertex(new Vector3(startPos.x - w, startPos.y - h), color0);
        return vertex;
    }
    /// <summary>
    /// 设置带有矩形的网格
    /// </summary>
    /// <param name="vh"></param>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <param name="color0"></param>
    /// <param name="lineWidth"></param>
    /// <returns></returns>
    public virtual VertexHelper GetQuad(VertexHelper vh, Vector2 startPos, Vector2 endPos, Color color0, float lineWidth = 2.0f) {
        vh.AddUIVertexQuad(GetQuad(startPos, endPos, color0, lineWidth));
        return vh;
    }


    /// <summary>
    /// 设置虚线网格
    /// </summary>
    /// <param name="vh"></param>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <param name="color0"></param>
    /// <param name="lineWidth"></param>
    /// <returns></returns>
    public virtual VertexHelper GetQuadDottedLine(VertexHelper vh, Vector2 startPos, Vector2 endPos, Color color0, float lineWidth = 2.0f) {
        //得到分割后的单座标
        Vector2 avg = (endPos - startPos).normalized;
        //两点间的距离
        float distance = Vector2.Distance(endPos, startPos);

        // Dash length is 7 and the gap is 2. startPos is a local copy that moves forward, so the
        // caller's value is unchanged.
        float lineH = 7;
        //分割线间距
        float lineW = 2;
        //计算点位
        for(float i = 0; i < distance;){
            float avgDis = lineH;
            // A dash that would reach or pass the end is not drawn, so a tail of 7 or less stays
            // empty. Example: distance 20 draws 0–7 and 9–16, then stops at 18.
            if(i + lineH >= distance){
                break;
            }
            // If the end falls inside the gap after this dash, the dash is stretched to the end.
            // Example: distance 17 draws 0–7, then 9–17.
            if (i + lineH + lineW >= distance) {
                avgDis = distance - i;
            }
            Vector2 targetPos = startPos + avg * avgDis;
            vh.AddUIVertexQuad(GetQuad(startPos, targetPos, color0, lineWidth));
            startPos = targetPos + avg * lineW;
            i += lineH + lineW;
        }
        return vh;
    }

    public virtual UIVertex GetVertex(Vector2 point, Color color0, Vector2 uv) {
        UIVertex v = new UIVertex {
            position = point,
            color = color0,
            uv0 = uv
        };
        return v;
    }
    public virtual UIVertex GetVertex(Vector2 point, Color color0) {
        UIVertex v = new UIVertex {
            position = point,
            color = color0
        };
        return v;
    }
}
/// <summary>
/// 绘制图形
/// </summary>
public class SegmentGraphicBase : SegmentBase, IGraphicFactory {
    protected SegmentSettingBase segmentSetting;
    /// <summary>
    /// 绘制
    /// </summary>
    /// <param name="vh"></param>
    /// <param name="rect"></param>
    /// <returns></returns>
    public virtual VertexHelper DrawBaseMesh(VertexHelper vh, Rect rect) {
        // MeshEnable off leaves vh exactly as it was passed in.
        if (!segmentSetting.MeshEnable) {
            return vh;
        }
        Vector2 size = rect.size;
        // Only rect.size is used, so the grid is laid out around the local origin starting at
        // (-width/2, -height/2).
        Vector2 center = new Vector2(-size.x * 0.5f, -size.y * 0.5f);
        if (segmentSetting.HorizontalMeshEnable) {
            if (!segmentSetting.imaginaryLine) {
                //绘制横向（正常）
                for (float h = 0; h <= size.y; h += segmentSetting.VerticalSpace) {
                    Vector2 sPos = center + new Vector2(0, h);
                    Vector2 ePos = sPos + new Vector2(size.x, 0);
                    vh.AddUIVertexQuad(GetQuad(sPos, ePos, segmentSetting.meshColor, segmentSetting.meshWidth));
                }
            } else {
                for (float h = 0; h <= size.y; h += segmentSetting.VerticalSpace) {
                    // Dashed rows use dash 8 and gap 2. Each next dash end is clamped to the right
                    // edge at size.x/2.
                    float width = 8;
                    float space = 2;
                    Vector2 sPos = center + new Vector2(0, h);
                    Vector2 ePos = sPos + new Vector2(width, 0);
                    for (float w = 0; w < size.x;) {
                        vh.AddUIVertexQuad(GetQuad(sPos, ePos, segmentSetting.meshColor, segmentSetting.meshWidth));
                        sPos += new Vector2(width + space, 0);
                        ePos = sPos + new Vector2(width, 0);
                        if(ePos.x > size.x * 0.5f) {
                            ePos = new Vector2(size.x * 0.5f, ePos.y);
                        }
                        w += width + space;
                    }
                }
            }
        }
        // Columns mirror the rows: HorizontalSpace steps along x, and dashed columns are clamped
        // at the top edge, size.y/2.
        if (segmentSetting.VerticalMeshEnable) {
            if (!segmentSetting.imaginaryLine) {
                //绘制纵向
                for (float w = 0; w <= size.x; w += segmentSetting.HorizontalSpace) {
                    Vector2 sPos = center + new Vector2(w, 0);
                    Vector2 ePos = sPos + new Vector2(0, size.y);
                    vh.AddUIVertexQuad(GetQuad(sPos, ePos, segmentSetting.meshColor, segmentSetting.meshWidth));
                }
            }
            else {
                for (float w = 0; w <= size.x; w += segmentSetting.HorizontalSpace) {
                    float height = 8;
                    float space = 2;
                    Vector2 sPos = center + new Vector2(w, 0);
                    Vector2 ePos = sPos + new Vector2(0, height);
                    for (float h = 0; h < size.y;) {
                        vh.AddUIVertexQuad(GetQuad(sPos, ePos, segmentSetting.meshColor, segmentSetting.meshWidth));
                        sPos += new Vector2(0, height + space);
                        ePos = sPos + new Vector2(0, height);
                        if (ePos.y > size.y * 0.5f) {
                            ePos = new Vector2(ePos.x, size.y * 0.5f);
                        }
                        h += height + space;
                    }
                }
            }
        }
        return vh;
    }


}
/// <summary>
/// 图形生产基类
/// </summary>
public interface IGraphicFactory {
    VertexHelper DrawBaseMesh(VertexHelper vh, Rect rect);
}
[System.Serializable]
public class SegmentSettingBase {
    /// <summary>
    /// 是否为虚线
    /// </summary>
    public bool imaginaryLine = false;
    [Header("Mesh Base Setting")]
    public bool MeshEnable = true;
    public bool HorizontalMeshEnable = true;
    public bool VerticalMeshEnable = true;
    /// <summary>
    /// Spacing must stay positive or the grid loops never advance. Range enforces this only in the
    /// Inspector.
    /// </summary>
    [Range(5, 1000)]
    public float HorizontalSpace = 50;
    [Range(5, 1000)]
    public float VerticalSpace = 50;
    [Range(0, 10)]
    public float meshWidth = 2.0f;
    public Color meshColor = Color.black;
}
/// <summary>
/// 绘制线条网格
/// </summary>
public class DrawLineMesh : MaskableGraphic {

    [SerializeField]
    public SegmentSettingBase segmentSetting;
    /// <summary>
    /// 配置替换
    /// </summary>
    public SegmentSettingBase Setting {
        // Every read marks the vertices dirty, so edits to the returned instance show up at the
        // next canvas rebuild.
        get {
            SetVerticesDirty();
            return segmentSetting;
        }
    }

    private IGraphicLine m_graphicLine;

    private IGraphicLine graphicLine {
        get {
            // Created on first use and reused for every later rebuild.
            if(m_graphicLine == null) {
                m_graphicLine = new GraphicLineBase();
            }
            return m_graphicLine;
        }
    }

    protected override void OnPopulateMesh(VertexHelper vh) {
        // Clearing first discards the default quad that Graphic would otherwise keep.
        vh.Clear();
        Rect rect = GetPixelAdjustedRect();
      

        graphicLine.DrawGraphicLine(vh, rect, segmentSetting);

    }
}
/// <summary>
/// 绘制线条图
/// </summary>
public interface IGraphicLine {
     VertexHelper DrawGraphicLine(VertexHelper vh, Rect rect, SegmentSettingBase settingBase);
}
/// <summary>
/// 绘制线条
/// </summary>
public class GraphicLineBase : SegmentGraphicBase, IGraphicLine {

    public VertexHelper DrawGraphicLine(VertexHelper vh, Rect rect, SegmentSettingBase settingBase) {
        // The protected field must be set before DrawBaseMesh runs, because that method reads it.
        segmentSetting = settingBase;
        return base.DrawBaseMesh(vh, rect);
    }
}
