/*
 * Holds one upload's fields. Every string starts empty rather than null and childs starts as an
 * empty list, so a caller fills only the fields that its type uses.
 */
using System.Collections.Generic;

/// <summary>
/// 上传的数据：婚礼素材、组合素材、婚礼方案或宴会厅户型
/// </summary>
public class PostDataItem
{
    public PDThingType type;
    public string id = string.Empty;           // 空为新建，否则修改
    public string name = string.Empty;
    public string cover = string.Empty;        // 已上传的封面，空则上传临时封面文件
    public string raw_id = string.Empty;       // 婚礼素材的原始素材
    public string description = string.Empty;
    public string hall_id = string.Empty;      // 方案的宴会厅或户型
    /// <summary>
    /// Starts false, because the constructor sets only type and leaves every other field at its
    /// default.
    /// </summary>
    public bool hall_is_layout;
    public string hotel_name = string.Empty;
    public string painting_file = string.Empty;
    public string styles = string.Empty;
    public int category_id;
    public List<string> childs = new List<string>();   // 组合、方案、户型包含的素材 id

    public PostDataItem(PDThingType type)
    {
        this.type = type;
    }
}
