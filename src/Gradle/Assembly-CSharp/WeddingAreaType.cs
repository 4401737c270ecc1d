/// <summary>
/// Eleven area kinds numbered 0 to 10, with Thing first and Decorate last.
/// </summary>
public enum WeddingAreaType
{
    Thing,
    Case,
    Hall,
    MainTable,
    GuestTable,
    TrussLight,
    Stage,
    Welcome,
    Sign,
    Food,
    Decorate
}
