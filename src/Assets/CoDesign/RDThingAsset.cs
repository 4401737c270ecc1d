/// <summary>
/// 方案、户型或组合素材中包含的素材的资源信息
/// </summary>
public class RDThingAsset
{
    public string name = string.Empty;
    public string raw_id = string.Empty;
    public string raw_name = string.Empty;
    public string asset_file = string.Empty;   // 原始素材的资源包
    public string xml_file = string.Empty;
    public int category_id;
    public RDThingType type;

    public RDThingAsset(bool isGroup)
    {
        // Unlike RDThingItem, this constructor has no raw option: it sets only ThingGroup or
        // ThingSimple.
        type = isGroup ? RDThingType.ThingGroup : RDThingType.ThingSimple;
    }
}
