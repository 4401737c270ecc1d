/// <summary>
/// Two display levels: Major is 0 and Ordinary is 1.
/// </summary>
public enum MaterShowType
{
    Major,
    Ordinary
}
