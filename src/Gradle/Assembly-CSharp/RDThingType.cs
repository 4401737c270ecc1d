/// <summary>
/// Seven resource kinds numbered 0 to 6, with Common first.
/// </summary>
public enum RDThingType
{
    Common,
    ThingRaw,
    ThingSimple,
    ThingGroup,
    WeddingHall,
    WeddingCase,
    HouseThing
}
