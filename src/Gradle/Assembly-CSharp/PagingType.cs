/// <summary>
/// Three paging targets: Thing is 0, Case 1 and Hall 2.
/// </summary>
public enum PagingType
{
    Thing,
    Case,
    Hall
}
