/// <summary>
/// Three category kinds: ThingRaw is 0, Thing 1 and Case 2.
/// </summary>
public enum ThingCategoryType
{
    ThingRaw,
    Thing,
    Case
}
