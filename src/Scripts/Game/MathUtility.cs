/*
 * Static 2D geometry helpers: segment intersection, a point-in-polygon test by ray crossing, and
 * polygon area by the shoelace sum. None of them keeps state or depends on another.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 几何学辅助类
/// </summary>
public class MathUtility
{
    /// <summary>
    /// 判断任意两条线是否相交并输出相交点坐标
    /// </summary>
    /// <param name="v0">第一个线的起点</param>
    /// <param name="v1">第一个线的终点</param>
    /// <param name="v2">第二个线的起点</param>
    /// <param name="v3">第二个线的终点</param>
    /// <param name="interPoints">输出结果相交坐标</param>
    /// <returns></returns>
    public static bool IntersectLineSegment(Vector2 v0, Vector2 v1, Vector2 v2, Vector2 v3, out Vector2 interPoints)
    {
        interPoints = Vector2.zero;
        // d is the cross product of the two direction vectors. Zero means parallel or collinear,
        // which is reported as no hit even when the segments overlap.
        float d = (v1.x - v0.x) * (v3.y - v2.y) - (v3.x - v2.x) * (v1.y - v0.y);
        if (d == 0)
        {
            return false;
        }
        // u and v are the positions along each segment, and both must lie in [0,1], endpoints
        // included. Example: (0,0)-(2,2) and (0,2)-(2,0) give d=-8 and u=v=0.5, so the hit is
        // (1,1).
        float u = ((v2.x - v0.x) * (v3.y - v2.y) - (v3.x - v2.x) * (v2.y - v0.y)) / d;
        float v = ((v2.x - v0.x) * (v1.y - v0.y) - (v1.x - v0.x) * (v2.y - v0.y)) / d;
        if (u < 0.0f || u > 1.0f || v < 0.0f || v > 1.0f)
        {
            return false;
        }
        interPoints.x = v0.x + u * (v1.x - v0.x);
        interPoints.y = v0.y + u * (v1.y - v0.y);

        return true;
    }
    
    /// <summary> 
    /// 判断一个点是否在多边形内部 
    /// </summary> 
    /// <param name="checkPoint">所要判断的点</param> 
    /// <param name="polygonPoints">多边形顶点</param> 
    /// <returns>点是否在多边形内部</returns> 
    public static bool IsInPolygon(Vector2 checkPoint, List<Vector2> polygonPoints)
    {
        if(polygonPoints == null || polygonPoints.Count == 0) return false;
        int counter = 0;
        double xinters;
        Vector2 p1, p2;
        int pointCount = polygonPoints.Count;
        p1 = polygonPoints[0]; 
        // i runs up to pointCount, so i % pointCount closes the polygon with the edge from the
        // last vertex back to the first.
        for (int i = 1; i <= pointCount; i++) 
        { 
            p2 = polygonPoints[i % pointCount]; 
            // An edge counts when checkPoint.y is above its lower end and at or below its upper
            // end. A ray cast toward +x then counts a shared vertex only once.
            if (checkPoint.y > Mathf.Min(p1.y, p2.y)) 
            { 
                if (checkPoint.y <= Mathf.Max(p1.y, p2.y)) 
                { 
                    if (checkPoint.x <= Mathf.Max(p1.x, p2.x)) 
                    { 
                        // Horizontal edges are skipped, because they are parallel to the ray.
                        if (p1.y != p2.y) 
                        { 
                            xinters = (checkPoint.y - p1.y) * (p2.x - p1.x) / (p2.y - p1.y) + p1.x; 
                            if (p1.x == p2.x || checkPoint.x <= xinters) counter++; 
                        } 
                    } 
                } 
            } 
            p1 = p2; 
        }

        // An odd number of crossings means the point is inside.
        if (counter % 2 == 0) return false; 
        else return true; 
    }

    /// <summary>
    /// Shoelace formula; the absolute value makes the vertex winding irrelevant. Example: the unit
    /// square sums to 2, giving an area of 1. An empty list returns 0.
    /// </summary>
    public static float CalculateArea(List<Vector2> Points)
    {
        float resultValue = 0.0f;
        int i = 0, j = 0;
        for (i = 0; i < Points.Count; ++i)
        {
            j = (i + 1) % Points.Count;
            resultValue += Points[i].x * Points[j].y - Points[j].x * Points[i].y;
        }
        return Mathf.Abs(0.5f * resultValue);
    }
}
