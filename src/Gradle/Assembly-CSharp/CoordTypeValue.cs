//坐标类型

public enum CoordTypeValue
{
    /// <summary>
    /// Members get int values 0, 1 and 2 in declared order.
    /// </summary>
    Positon,
    Rotation,
    Scale
}
