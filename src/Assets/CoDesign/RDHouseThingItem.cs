/// <summary>
/// 宴会厅布置的资源（风格配置、室外、各风格的资源包）
/// </summary>
public class RDHouseThingItem
{
    public string id = string.Empty;
    public string name = string.Empty;
    public string asset_file = string.Empty;
    /// <summary>
    /// Starts as HouseThing; with no constructor, every new instance begins tagged this way.
    /// </summary>
    public RDThingType type = RDThingType.HouseThing;
}
