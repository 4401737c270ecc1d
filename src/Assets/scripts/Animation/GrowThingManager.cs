/*
 * Registers objects that should appear through a grow animation and groups them by wedding area,
 * by owning table and by thing type. A caller sets the current area with SetCurrentArea, parses a
 * group name with GetThingTypeByName, then calls AddGrowThing. AddGrowThing finds or creates the
 * GrowThingArea for that area and table and files the object under its type. Readers fetch areas
 * with GetThingArea or GetTableList, and lists with GetGrowThingList, which drops entries whose
 * objects were destroyed. All state lives in the one lazily created instance until ClearAll
 * empties it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 生长动画的物件：单个物件，或组内子物件逐个生长
/// </summary>
public class GrowThing
{
    /// <summary>
    /// Root object; once it is destroyed, GetGrowThingList prunes the entry.
    /// </summary>
    public GameObject BaseObject;
    /// <summary>
    /// Objects animated one after another: the children of BaseObject for a group, otherwise
    /// BaseObject alone.
    /// </summary>
    public List<GameObject> ObjectList = new List<GameObject>();
    public GrowAniType AnimateType;
    public int Layer;
}

/// <summary>
/// 一个区域（舞台或一张桌子）的生长动画物件，按类型分组
/// </summary>
public class GrowThingArea
{
    private WeddingAreaType m_AreaType;
    private GameObject m_Owner;     // 桌子区域节点（其他区域为空）
    /// <summary>
    /// Lists keep registration order; a type gets its list on its first add.
    /// </summary>
    private Dictionary<GrowThingType, List<GrowThing>> m_ThingList = new Dictionary<GrowThingType, List<GrowThing>>();

    public GrowThingArea(WeddingAreaType areaType, GameObject owner)
    {
        m_AreaType = areaType;
        m_Owner = owner;
    }

    public WeddingAreaType AreaType { get { return m_AreaType; } }
    public GameObject Owner { get { return m_Owner; } }

    public void AddGrowThing(GrowThingType thingType, GrowThing thing)
    {
        if (!m_ThingList.ContainsKey(thingType))
        {
            m_ThingList.Add(thingType, new List<GrowThing>());
        }
        m_ThingList[thingType].Add(thing);
    }

    // 不会返回null；已删除的物件不再参与动画
    public List<GrowThing> GetGrowThingList(GrowThingType thingType)
    {
        // A fresh list is returned, so callers can't change the stored one, but the pruning below
        // does change it.
        List<GrowThing> things = new List<GrowThing>();
        List<GrowThing> list;
        if (m_ThingList.TryGetValue(thingType, out list))
        {
            // Walks backwards so RemoveAt does not shift unchecked entries; Unity's == null also
            // holds for destroyed objects.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].BaseObject == null)
                {
                    list.RemoveAt(i);
                }
            }
            things.AddRange(list);
        }
        return things;
    }
}

/// <summary>
/// 方案的生长动画登记：组名 "ani-类型-层-动画[-g]" 的组，例如 "ani-desk-1-movedown"、"ani-prop-2-zoom-g"（g：组内子物件逐个生长）
/// </summary>
public class GrowThingManager
{
    private static GrowThingManager m_Instance;

    public static GrowThingManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GrowThingManager();
            }
            return m_Instance;
        }
    }

    private bool m_EnableGrow;
    private WeddingAreaType m_CurrentArea = WeddingAreaType.Hall;
    private List<GrowThingArea> m_AreaList = new List<GrowThingArea>();

    public bool EnableGrow { get { return m_EnableGrow; } set { m_EnableGrow = value; } }

    public bool HasGrowThing
    {
        get
        {
            foreach (GrowThingArea area in m_AreaList)
            {
                // Table areas count only when a table node was found; table areas with a null
                // owner are ignored.
                if ((area.AreaType != WeddingAreaType.MainTable && area.AreaType != WeddingAreaType.GuestTable) || area.Owner != null)
                {
                    foreach (GrowThingType thingType in Enum.GetValues(typeof(GrowThingType)))
                    {
                        // This query prunes destroyed entries as a side effect.
                        if (area.GetGrowThingList(thingType).Count > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    public void ClearAll()
    {
        m_AreaList.Clear();
    }

    public void SetCurrentArea(WeddingAreaType areaType)
    {
        m_CurrentArea = areaType;
    }

    public GrowThingType GetThingTypeByName(string name, out bool isGroup, out int layer, out GrowAniType aniType)
    {
        GrowThingType thingType = GrowThingType.None;
        isGroup = false;
        layer = 0;
        aniType = GrowAniType.None;

        // Example: "ani-prop-2-zoom-g" splits into ani, prop, 2, zoom, g. The first part is
        // ignored, prop and zoom are matched to enum names without regard to case, layer becomes 2
        // and isGroup true. Missing or unmatched parts keep the None or 0 defaults, and a
        // non-numeric layer leaves 0.
        string[] parts = name.Split('-');
        if (parts.Length > 1)
        {
            thingType = ParseEnum(parts[1], GrowThingType.None);
        }
        if (parts.Length > 2)
        {
            int.TryParse(parts[2], out layer);
        }
        if (parts.Length > 3)
        {
            aniType = ParseEnum(parts[3], GrowAniType.None);
        }
        if (parts.Length > 4)
        {
            isGroup = parts[4].Trim().Equals("g", StringComparison.OrdinalIgnoreCase);
        }
        return thingType;
    }

    // hide: 物件先隐藏，由生长动画显示
    public void AddGrowThing(GameObject obj, GrowThingType thingType, bool isGroup, int layer, GrowAniType aniType, bool hide)
    {
        GameObject owner = null;
        // Only table areas get an owner; other areas share one GrowThingArea with a null owner.
        if (m_CurrentArea == WeddingAreaType.MainTable || m_CurrentArea == WeddingAreaType.GuestTable)
        {
            // 每张桌子（模板桌或克隆桌）各有一组动画
            for (Transform trans = obj.transform.parent; trans != null && owner == null; trans = trans.parent)
            {
                // The nearest ancestor with WeddingArea wins, since the loop stops once owner is
                // set; if none is found, owner stays null and the thing is hidden from
                // HasGrowThing and GetTableList.
                if (trans.GetComponent<WeddingArea>())
                {
                    owner = trans.gameObject;
                }
            }
        }

        GrowThingArea area = null;
        foreach (GrowThingArea item in m_AreaList)
        {
            if (item.AreaType == m_CurrentArea && item.Owner == owner)
            {
                area = item;
                break;
            }
        }
        if (area == null)
        {
            area = new GrowThingArea(m_CurrentArea, owner);
            m_AreaList.Add(area);
        }

        GrowThing growThing = new GrowThing();
        growThing.BaseObject = obj;
        growThing.AnimateType = aniType;
        growThing.Layer = layer;
        if (isGroup)
        {
            // Children are captured now; children added later are not animated.
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                growThing.ObjectList.Add(obj.transform.GetChild(i).gameObject);
            }
        }
        // A group with no children, or a non-group, falls back to the object itself, so ObjectList
        // is never empty.
        if (growThing.ObjectList.Count == 0)
        {
            growThing.ObjectList.Add(obj);
        }
        area.AddGrowThing(thingType, growThing);

        if (hide)
        {
            obj.SetActive(false);
        }
    }

    public GrowThingArea GetThingArea(WeddingAreaType areaType)
    {
        foreach (GrowThingArea area in m_AreaList)
        {
            // Returns the first area of that type in registration order; for table types this may
            // be any table, or one with a null owner.
            if (area.AreaType == areaType)
            {
                return area;
            }
        }
        return null;
    }

    // 模板桌在前，然后是各张克隆桌
    public List<GrowThingArea> GetTableList(bool main)
    {
        WeddingAreaType areaType = main ? WeddingAreaType.MainTable : WeddingAreaType.GuestTable;
        List<GrowThingArea> tableList = new List<GrowThingArea>();
        foreach (GrowThingArea area in m_AreaList)
        {
            // Order follows m_AreaList, that is, the order in which each table first registered a
            // thing.
            if (area.AreaType == areaType && area.Owner != null)
            {
                tableList.Add(area);
            }
        }
        return tableList;
    }

    /// <summary>
    /// Linear scan over enum values comparing names to the trimmed text case-insensitively; returns
    /// defaultValue when nothing matches.
    /// </summary>
    private static T ParseEnum<T>(string value, T defaultValue)
    {
        foreach (T item in Enum.GetValues(typeof(T)))
        {
            if (item.ToString().Equals(value.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                return item;
            }
        }
        return defaultValue;
    }
}
