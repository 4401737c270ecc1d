/// <summary>
/// Four uppercase classification options, numbered 0 through 3 in declared order.
/// </summary>
public enum ClassifyType
{
    ORIGINAL,
    SOURCE,
    MYSOURCE,
    COLLECTSOURCE
}
