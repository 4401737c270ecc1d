/// <summary>
/// Five object kinds, from ThingRaw at 0 to Light at 4.
/// </summary>
public enum ThingObjectType
{
    ThingRaw,
    Thing,
    Group,
    Area,
    Light
}
