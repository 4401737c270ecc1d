/// <summary>
/// The explicit values skip 2, so WeddingCase is 3 and HallLayout is 4.
/// </summary>
public enum PDThingType
{
    ThingSimple = 0,
    ThingGroup = 1,
    WeddingCase = 3,
    HallLayout = 4
}
