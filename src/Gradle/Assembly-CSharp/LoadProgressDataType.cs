/// <summary>
/// Load progress stages, with NONE at 0 as the default.
/// </summary>
public enum LoadProgressDataType
{
    NONE,
    LOAD_HALL,
    LOAD_THING,
    LOAD_CASE
}
