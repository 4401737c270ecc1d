/*
 * Draws a light's reach with a LineRenderer under the first Light found in this object's children:
 * a cone for spot lights and a horizontal circle of radius range for every other type. The line is
 * created once and reused, so calling DrawRangleLine again redraws it.
 */
using UnityEngine;

// 灯光范围线：点光源画出范围的圆，聚光灯画出光锥
public class LightGizmo : MonoBehaviour
{
    private const int CircleSegments = 36;
    private LineRenderer m_Line;

    void Start()
    {
        DrawRangleLine();
    }

    public void DrawRangleLine()
    {
        Light light = GetComponentInChildren<Light>(true);
        if (light == null)
        {
            return;
        }

        if (m_Line == null)
        {
            GameObject lineObj = new GameObject("RangeLine");
            lineObj.transform.SetParent(light.transform, false);
            m_Line = lineObj.AddComponent<LineRenderer>();
            // Local space makes the points follow the light's position and rotation.
            m_Line.useWorldSpace = false;
            m_Line.startWidth = 0.02f;
            m_Line.endWidth = 0.02f;
        }

        if (light.type == LightType.Spot)
        {
            // 光锥：顶点 -> 底面圆 -> 顶点 -> 底面圆的对面一点
            float radius = light.range * Mathf.Tan(light.spotAngle * 0.5f * Mathf.Deg2Rad);
            // Range 10 at a 60 degree spot gives a base radius near 5.77. The 40 points are the
            // apex, 37 circle points closing on the first, the apex again, then circle point 18,
            // which is opposite.
            m_Line.positionCount = CircleSegments + 4;
            m_Line.SetPosition(0, Vector3.zero);
            for (int i = 0; i <= CircleSegments; i++)
            {
                m_Line.SetPosition(i + 1, CirclePoint(i, radius, light.range, true));
            }
            m_Line.SetPosition(CircleSegments + 2, Vector3.zero);
            m_Line.SetPosition(CircleSegments + 3, CirclePoint(CircleSegments / 2, radius, light.range, true));
        }
        else
        {
            // 点光源：水平面上半径为 range 的圆
            m_Line.positionCount = CircleSegments + 1;
            for (int i = 0; i <= CircleSegments; i++)
            {
                m_Line.SetPosition(i, CirclePoint(i, light.range, 0, false));
            }
        }
    }

    private Vector3 CirclePoint(int index, float radius, float distance, bool facingForward)
    {
        float angle = index * Mathf.PI * 2 / CircleSegments;
        float a = Mathf.Cos(angle) * radius;
        float b = Mathf.Sin(angle) * radius;
        // Forward-facing circles lie in the XY plane at z = distance; others lie in the XZ plane
        // at height distance.
        return facingForward ? new Vector3(a, b, distance) : new Vector3(a, distance, b);
    }
}
