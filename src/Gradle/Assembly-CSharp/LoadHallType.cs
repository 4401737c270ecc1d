/// <summary>
/// Four hall loading modes, with CreatEmptyHall first at 0.
/// </summary>
public enum LoadHallType
{
    CreatEmptyHall,
    ChangeHall,
    CaseAndHall,
    OnlyCase
}
