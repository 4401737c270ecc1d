/// <summary>
/// Seven save operations, from SaveCase at 0 through SaveAs2DHall at 6.
/// </summary>
public enum UpdataDataType 
{
    SaveCase,
    SaveAsCase,
    SaveThing,
    SaveAsThing,
    SaveThingGroup,
    Save2DHall,
    SaveAs2DHall
}
