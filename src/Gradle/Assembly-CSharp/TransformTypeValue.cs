/// <summary>
/// Twelve transform value kinds, from X at 0 through height at 11.
/// </summary>
public enum TransformTypeValue
{
    X,
    Y,
    Z,
    XScale,
    YScale,
    ZScale,
    XAngle,
    YAngle,
    ZAngle,
    Length,
    Width,
    height
}
