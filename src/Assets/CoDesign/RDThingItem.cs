/*
 * Describes one entry in a material list from the server, with download state and progress
 * inherited from RequestDataItem. The constructor picks the type, and isRaw takes priority over
 * isGroup: (true, true) gives ThingRaw, while (false, true) gives ThingGroup. For group materials,
 * assetList holds the contained assets.
 */
using System.Collections.Generic;

/// <summary>
/// 素材列表项：原始素材、婚礼素材或组合素材
/// </summary>
public class RDThingItem : RequestDataItem
{
    public string id = string.Empty;
    public string raw_id = string.Empty;
    public string name = string.Empty;
    public string raw_name = string.Empty;
    public string cover = string.Empty;
    public string asset_file = string.Empty;   // 原始素材的资源包
    public string xml_file = string.Empty;     // 婚礼素材、组合素材的 XML
    public int category_id;
    public bool is_favorite;
    public RDThingType type;
    // 组合素材的子素材，key 为子素材 id
    public Dictionary<string, RDThingAsset> assetList = new Dictionary<string, RDThingAsset>();

    public RDThingItem(bool isRaw, bool isGroup)
    {
        if (isRaw)
        {
            type = RDThingType.ThingRaw;
        }
        else
        {
            type = isGroup ? RDThingType.ThingGroup : RDThingType.ThingSimple;
        }
    }
}
