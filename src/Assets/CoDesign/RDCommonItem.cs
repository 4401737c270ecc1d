/// <summary>
/// 公共资源（shader、贴图、材质、网格的资源包）
/// </summary>
public class RDCommonItem
{
    public string id = string.Empty;
    public string name = string.Empty;
    public string asset_file = string.Empty;
    /// <summary>
    /// Starts as Common, but as a public field a caller can still reassign it.
    /// </summary>
    public RDThingType type = RDThingType.Common;
}
