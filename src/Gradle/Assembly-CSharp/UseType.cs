/// <summary>
/// Three use kinds, with None at 0 followed by Major and Ordinary.
/// </summary>
public enum UseType
{
    None,
    Major,
    Ordinary
}
