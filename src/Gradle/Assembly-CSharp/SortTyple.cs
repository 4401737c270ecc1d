/// <summary>
/// Five sort modes, with None at 0 as the default.
/// </summary>
public enum SortTyple
{
    None,
    Mirror,
    Only,
    SquareTiling,
    TwoTiling
}
