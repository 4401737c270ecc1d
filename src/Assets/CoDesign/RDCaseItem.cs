/*
 * One case list entry with its own fields, its hall and its things keyed by asset id; type is
 * WeddingCase unless a caller changes it.
 */
using System.Collections.Generic;

/// <summary>
/// 婚礼方案列表项，包含它的宴会厅和素材
/// </summary>
public class RDCaseItem : RequestDataItem
{
    public bool isOwn;   // 自己的方案
    public string id = string.Empty;
    public string name = string.Empty;
    public string description = string.Empty;
    public string cover = string.Empty;
    public string xml_file = string.Empty;
    public int category_id;
    public RDThingType type = RDThingType.WeddingCase;
    public RDHallItem hallItem = new RDHallItem(false);   // 默认大厅，请求方案信息后替换
    // 方案中的素材，key 为素材 id
    public Dictionary<string, RDThingAsset> thingList = new Dictionary<string, RDThingAsset>();

    public RDCaseItem(bool isOwn)
    {
        this.isOwn = isOwn;
    }

    /// <summary>
    /// Only ever sets isOwn to true; nothing here sets it back to false.
    /// </summary>
    public void SetOwn()
    {
        isOwn = true;
    }
}
