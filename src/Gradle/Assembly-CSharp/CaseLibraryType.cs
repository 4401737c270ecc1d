/// <summary>
/// Two library choices: ServerCase is 0 and MyCase is 1.
/// </summary>
public enum CaseLibraryType
{
    ServerCase,
    MyCase
}
