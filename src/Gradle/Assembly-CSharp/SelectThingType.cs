/// <summary>
/// Seven selection kinds, from SampleThing at 0 through SearchUI at 6.
/// </summary>
public enum SelectThingType
{
    SampleThing,
    ThingGroup,
    MakeGroup,
    ThingPrefab,
    AreaNode,
    AreaDifferent,
    SearchUI
}
