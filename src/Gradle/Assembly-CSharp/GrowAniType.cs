/// <summary>
/// Growth animation kinds, with None at 0 as the default value.
/// </summary>
public enum GrowAniType
{
    None,
    MoveUp,
    MoveDown,
    Zoom,
    ZoomY
}
