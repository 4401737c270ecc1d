/*
 * The constructor's flag becomes is_layout, and that is the only field it sets. Every string
 * starts empty and thingList starts as an empty dictionary, so an item that was never filled reads
 * as empty values instead of null.
 */
using System.Collections.Generic;

/// <summary>
/// 宴会厅列表项：厅房（资源包和光照贴图），或户型设计（is_layout，XML 和临摹图）
/// </summary>
public class RDHallItem : RequestDataItem
{
    public bool is_layout;
    public string id = string.Empty;
    public string name = string.Empty;
    public string hotel_name = string.Empty;
    public string description = string.Empty;
    public string cover = string.Empty;
    public string asset_file = string.Empty;
    public string asset_file_lm = string.Empty;
    public string painting_file = string.Empty;
    public string house_styles = string.Empty;   // 户型的风格，逗号分隔
    public RDThingType type = RDThingType.WeddingHall;
    // 户型布置中的素材，key 为素材 id
    public Dictionary<string, RDThingAsset> thingList = new Dictionary<string, RDThingAsset>();

    public RDHallItem(bool isLayout)
    {
        is_layout = isLayout;
    }
}
