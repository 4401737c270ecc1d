/*
 * Placement data for one scene element in UI space: type, screen position, angle, length, width
 * and per-axis scale.
 */
using UnityEngine;

/// <summary>
/// 摆设对象的生成数据（UI坐标）
/// </summary>
public class SceneElementData
{
    public string Name = string.Empty;
    public UIThingElement.ElementType elementType;
    public float Angle;     //0-360
    public Vector2 Pos;     //屏幕坐标
    public float Length;
    public float Width;
    public float XScale = 1f;
    public float YScale = 1f;
}
