/// <summary>
/// Twelve value kinds, from Name at 0 through Style2 at 11.
/// </summary>
public enum ShowValueType
{
    Name,
    Length,
    Width,
    Height,
    Angle,
    XScale,
    YScale,
    DoorNum,
    TableNum,
    TableId,
    Style1,
    Style2
}
