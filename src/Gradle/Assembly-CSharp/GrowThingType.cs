/// <summary>
/// Seven kinds where None is 0 and therefore the default value.
/// </summary>
public enum GrowThingType
{
    None,
    Base,
    Truss,
    Plate,
    Desk,
    Prop,
    SmallProp
}
