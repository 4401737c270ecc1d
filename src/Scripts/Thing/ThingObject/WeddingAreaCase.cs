/*
 * Holds one wedding scheme made of nine child areas (hall, stage, welcome, sign, food, main and
 * guest table groups, truss lights, decorate) and coordinates them. InitCase must run first: every
 * lookup, layout, save and load walks the list it fills. Area anchors come either from a saved
 * scene node tree or from a 2D hall layout in millimetres converted to 3D metres, and
 * SetMovePathWithAnchor builds a move path from those anchors. Scheme areas and decorate are saved
 * and loaded separately; both load coroutines yield every ten things and report progress through
 * LoadedProgress and IsLoadDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using FenvoVan;
using UnityEngine;

public class WeddingAreaCase : WeddingArea
{
    #region member variables
    /// <summary>
    /// Index into m_AreaList of the area currently shown. Its default of 0 is the hall, because
    /// InitCase adds the hall first, and SwitchWorkingArea is its only writer.
    /// </summary>
    private int m_WorkingAreaIdx;
    /// <summary>
    /// Set by InitCase, forced on by the hallMatchMode setter, cleared by ClearThings; LoadFromXml
    /// passes it to each area's anchor loader.
    /// </summary>
    private bool m_IsHallMatchMode;
    private int m_LoadTotalCount;   // 加载物件总数
    private int m_loadedCount;      // 已加载物件数
    /// <summary>
    /// Filled once by InitCase in this fixed order: hall, stage, welcome, sign, food, main table
    /// group, guest table group, truss group, decorate. Every lookup returns the first entry of a
    /// type, so this order decides which entry is found.
    /// </summary>
    private List<WeddingArea> m_AreaList = new List<WeddingArea>();
    /// <summary>
    /// Rebuilt by each SaveToXml from the things in all non-decorate areas; empty until the first
    /// save.
    /// </summary>
    private List<string> m_AllThingIds = new List<string>();
    /// <summary>
    /// Starts true so that LoadedProgress reports 1 before any load. Each load coroutine sets it
    /// false at its start and true only after its final yield.
    /// </summary>
    private bool m_IsLoadDone = true;
    #endregion

    #region properties
    public bool hallMatchMode
    {
        get
        {
            return m_IsHallMatchMode;
        }
        // Any assigned value, false included, turns match mode on; only InitCase and ClearThings
        // can turn it off.
        set
        {
            // 一旦进入宴会厅模式，就算转换到其他已经包含宴会厅功能的方案，场景大小也需要转换，所以不能退出宴会厅模式
            m_IsHallMatchMode = true;
        }
    }

    /// <summary>
    /// Returns the same list instance that SaveToXml refills, so a later save changes what earlier
    /// callers hold.
    /// </summary>
    public List<string> AllThingIds
    {
        get
        {
            return m_AllThingIds;
        }
    }

    public bool IsLoadDone
    {
        get
        {
            return m_IsLoadDone;
        }
    }
    #endregion

    #region public methods
    /// <summary>
    /// Gives a value from 0 to 1 for the running load. For example, 25 of 100 things loaded gives
    /// 0.25. A ThingCount of 0 gives 0 while loading, and the value is 1 again once IsLoadDone is
    /// set.
    /// </summary>
    public float LoadedProgress()
    {
        float progress = 1f;
        if (!m_IsLoadDone)
        {
            progress = m_LoadTotalCount > 0 ? (float)m_loadedCount / m_LoadTotalCount : 0f;
        }
        return progress;
    }

    /// <summary>
    /// For the main or guest table group it goes one level further, to that group's own working
    /// area, so callers get a table area rather than the group. It needs InitCase to have filled
    /// the list.
    /// </summary>
    public WeddingArea WorkingArea
    {
        get
        {
            WeddingArea wedding_area = m_AreaList[m_WorkingAreaIdx];
            if (wedding_area.AreaType == WeddingAreaType.MainTable ||
                wedding_area.AreaType == WeddingAreaType.GuestTable)
            {
                WeddingAreaTableGroup wedding_table_group = wedding_area as WeddingAreaTableGroup;
                wedding_area = wedding_table_group.WorkingArea;
            }

            return wedding_area;
        }
    }

    /// <summary>
    /// Resets match mode, initialises itself as a Case area, then creates the nine child areas
    /// under its own GameObject. The working index and the first-match lookups depend on the order
    /// they are added in. Calling it again appends another nine.
    /// </summary>
    public void InitCase(string name, string aliasName, bool matchMode = false)
    {
        m_IsHallMatchMode = matchMode;

        base.InitArea(name, aliasName, WeddingAreaType.Case);

        m_AreaList.Add(CreateWeddingArea(WeddingAreaType.Hall, "hall", "宴会厅"));
        m_AreaList.Add(CreateWeddingArea(WeddingAreaType.Stage, "stagearea", "主舞台"));
        m_AreaList.Add(CreateWeddingArea(WeddingAreaType.Welcome, "welcomearea", "迎宾区"));
        m_AreaList.Add(CreateWeddingArea(WeddingAreaType.Sign, "signarea", "签到区"));
        m_AreaList.Add(CreateWeddingArea(WeddingAreaType.Food, "foodarea", "甜品区"));

        // The table and truss creators return subclasses; they are stored in the same list so that
        // type searches and the as-casts in GetTableGroup and GetTrussGroup find them.
        m_AreaList.Add((WeddingArea)CreateWeddingAreaTable(WeddingAreaType.MainTable, "maintable", "主桌"));
        m_AreaList.Add((WeddingArea)CreateWeddingAreaTable(WeddingAreaType.GuestTable, "guesttable", "客桌"));

        m_AreaList.Add((WeddingArea)CreateWeddingAreaTruss(WeddingAreaType.TrussLight, "trusslight", "桁架灯"));
        m_AreaList.Add(CreateWeddingArea(WeddingAreaType.Decorate, "decorate", "厅物件"));
    }

    /// <summary>
    /// Adds the component to a fresh named GameObject and initialises it. It links the area to this
    /// case in two ways: through ParentThing, which GetThingArea walks, and through the transform
    /// parent in the scene hierarchy.
    /// </summary>
    private WeddingArea CreateWeddingArea(WeddingAreaType type, string name, string aliasName)
    {
        WeddingArea weddingArea = new GameObject(name).AddComponent<WeddingArea>();
        weddingArea.InitArea(name, aliasName, type);
        weddingArea.ParentThing = this;
        weddingArea.gameOjbect.transform.parent = this.gameOjbect.transform;

        return weddingArea;
    }

    /// <summary>
    /// Same pattern as CreateWeddingArea, but initialises through InitTableGroup instead of
    /// InitArea.
    /// </summary>
    private WeddingAreaTableGroup CreateWeddingAreaTable(WeddingAreaType type, string name, string aliasName)
    {
        WeddingAreaTableGroup weddingAreaTable = new GameObject(name).AddComponent<WeddingAreaTableGroup>();
        weddingAreaTable.InitTableGroup(name, aliasName, type);
        weddingAreaTable.ParentThing = this;
        weddingAreaTable.gameOjbect.transform.parent = this.gameOjbect.transform;

        return weddingAreaTable;
    }

    /// <summary>
    /// Same pattern again, for the truss light group.
    /// </summary>
    private WeddingAreaTrussGroup CreateWeddingAreaTruss(WeddingAreaType type, string name, string aliasName)
    {
        WeddingAreaTrussGroup weddingAreaTruss = new GameObject(name).AddComponent<WeddingAreaTrussGroup>();
        weddingAreaTruss.InitArea(name, aliasName, type);
        weddingAreaTruss.ParentThing = this;
        weddingAreaTruss.gameOjbect.transform.parent = this.gameOjbect.transform;

        return weddingAreaTruss;
    }

    /// <summary>
    /// Resets match mode, then clears every child area with removeNode passed through unchanged.
    /// The working index and the case's own anchor are left as they are.
    /// </summary>
    public override void ClearThings(bool removeNode = true)
    {
        // 做方案这里需要清理宴会厅模式，当打开方案时不需要清理
        m_IsHallMatchMode = false;
        for (int i = 0; i < m_AreaList.Count; ++i)
        {
            m_AreaList[i].ClearThings(removeNode);
        }
    }

    /// <summary>
    /// Counts only the direct entries of each list entry's ThingList, so children inside groups are
    /// not added, and the decorate area is skipped. For example, 3 stage things and 2 sign things
    /// give 5.
    /// </summary>
    public int GetThingNums(bool forCase = true)
    {
        int count = 0;
        foreach (var area in m_AreaList)
        {
            if (forCase && area.AreaType != WeddingAreaType.Decorate)
            {
                count += area.ThingList.Count;
            }
        }
        return count;
    }

    /// <summary>
    /// Matches names ignoring case, so an element named StageArea finds "stagearea". Table groups
    /// resolve to their working area, and the result is null when no name matches. Both load
    /// coroutines use it to route XML elements to areas.
    /// </summary>
    private WeddingArea GetAreaByName(string areaName)
    {
        WeddingArea searchArea = null;
        for (int i = 0; i < m_AreaList.Count; ++i)
        {
            if (areaName.Equals(m_AreaList[i].Name, StringComparison.OrdinalIgnoreCase))
            {
                searchArea = m_AreaList[i];
                if (searchArea.AreaType == WeddingAreaType.MainTable || searchArea.AreaType == WeddingAreaType.GuestTable)
                {
                    WeddingAreaTableGroup wedding_table_group = searchArea as WeddingAreaTableGroup;
                    searchArea = wedding_table_group.WorkingArea;
                }
                break;
            }
        }

        return searchArea;
    }

    /// <summary>
    /// Returns the first area of the given type. For main or guest tables it returns the group's
    /// working area; GetTableGroup returns the group itself. The result is null when the type is
    /// absent.
    /// </summary>
    public WeddingArea GetArea(WeddingAreaType areaType)
    {
        WeddingArea searchArea = null;
        for (int i = 0; i < m_AreaList.Count; ++i)
        {
            if (m_AreaList[i].AreaType == areaType)
            {
                searchArea = m_AreaList[i];
                if (areaType == WeddingAreaType.MainTable || areaType == WeddingAreaType.GuestTable)
                {
                    WeddingAreaTableGroup wedding_table_group = searchArea as WeddingAreaTableGroup;
                    searchArea = wedding_table_group.WorkingArea;
                }
                break;
            }
        }

        return searchArea;
    }

    /// <summary>
    /// Returns the group object itself, unlike GetArea. The result is null when no entry has the
    /// type or that entry is not a WeddingAreaTableGroup.
    /// </summary>
    public WeddingAreaTableGroup GetTableGroup(bool bMainTable)
    {
        WeddingAreaTableGroup wedding_table_group = null;

        var filter_type = bMainTable ? WeddingAreaType.MainTable : WeddingAreaType.GuestTable;
        for (int i = 0; i < m_AreaList.Count; ++i)
        {
            if (m_AreaList[i].AreaType == filter_type)
            {
                wedding_table_group = m_AreaList[i] as WeddingAreaTableGroup;
                break;
            }
        }

        return wedding_table_group;
    }

    /// <summary>
    /// Same first-match lookup for the truss group, which the anchor setup and LoadThingFromXml
    /// use.
    /// </summary>
    public WeddingAreaTrussGroup GetTrussGroup()
    {
        WeddingAreaTrussGroup wedding_truss_group = null;

        for (int i = 0; i < m_AreaList.Count; ++i)
        {
            if (m_AreaList[i].AreaType == WeddingAreaType.TrussLight)
            {
                wedding_truss_group = m_AreaList[i] as WeddingAreaTrussGroup;
                break;
            }
        }

        return wedding_truss_group;
    }

    /// <summary>
    /// The hall is special in both directions. Leaving the hall hides every area; entering it shows
    /// every area with the second Toggle argument true, while other areas are toggled alone with
    /// false. The camera anchor is recorded only when the type changes, but it is always restored.
    /// Example: switching from hall to stage hides all nine areas, then shows only the stage.
    /// </summary>
    public void SwitchWorkingArea(WeddingAreaType areaType)
    {
        WeddingArea oldArea = m_AreaList[m_WorkingAreaIdx];
        if (oldArea.AreaType != areaType)
        {
            if (oldArea.AreaType == WeddingAreaType.Hall)
            {
                for (int i = 0; i < m_AreaList.Count; ++i)
                {
                    m_AreaList[i].Toggle(false, false);
                }
            }
            else
            {
                oldArea.Toggle(false, false);
            }
            oldArea.RecordCameraAnchor();
        }

        // If no area has the requested type, the index keeps its old value and the old area is
        // shown again.
        for (int i = 0; i < m_AreaList.Count; ++i)
        {
            if (m_AreaList[i].AreaType == areaType)
            {
                m_WorkingAreaIdx = i;
                break;
            }
        }

        WeddingArea partyHall = m_AreaList[m_WorkingAreaIdx];
        if (partyHall.AreaType == WeddingAreaType.Hall)
        {
            for (int i = 0; i < m_AreaList.Count; ++i)
            {
                m_AreaList[i].Toggle(true, true);
            }
        }
        else
        {
            partyHall.Toggle(true, false);
        }
        partyHall.RestoreCameraAnchor();
    }

    // 根据数据更新锚点（先创建3D场景，再加载方案），锚点信息里保存了最开始的数据
    public void SetAreaAnchorFromNode(Transform anchorRoot)
    {
        // Each table group drops its clones and rebuilds from every child of anchorRoot whose name
        // starts with the group's name. The second argument is false only for the child named
        // exactly name plus "Anchor". For "maintable", the child "maintableAnchor" passes false,
        // and any longer name with that prefix passes true. ResetAnchorForMovePath(false) runs
        // afterwards.
        foreach (var area in m_AreaList)
        {
            if (area.AreaType == WeddingAreaType.MainTable || area.AreaType == WeddingAreaType.GuestTable)
            {
                WeddingAreaTableGroup tableGroup = area as WeddingAreaTableGroup;
                tableGroup.ClearCloneThings();
                for (int i = 0; i < anchorRoot.childCount; ++i)
                {
                    var child = anchorRoot.GetChild(i);
                    if (child.name.IndexOf(area.Name) == 0)
                    {
                        tableGroup.SetAreaAnchorFromNode(child, child.name != area.Name + "Anchor");
                    }
                }
                tableGroup.ResetAnchorForMovePath(false);
            }
            else
            {
                // Every other area reads the single child named name plus "Anchor"; decorate reads
                // the hall's node instead. The hall's rotation is zeroed after copying. Areas
                // without a matching node keep their current anchor.
                string anchorName = area.Name;
                if (area.AreaType == WeddingAreaType.Decorate)
                {
                    anchorName = GetArea(WeddingAreaType.Hall).Name;
                }
                Transform anchorNode = anchorRoot.Find(anchorName + "Anchor");
                if (anchorNode)
                {
                    area.areaAnchor.FromObject(anchorNode);
                    if (area.AreaType == WeddingAreaType.Hall)
                    {
                        area.areaAnchor.rotation = Vector3.zero;
                    }
                    area.ApplyAnchor();
                    HBLog.Debug("-- hall anchor " + area.Name + " position: " + area.areaAnchor.position);
                }
            }
        }

        // Once all areas are placed, the truss clones are cleared with false here, whereas
        // SetAreaAnchorFromHall2D passes true.
        var trussGroup = GetTrussGroup();
        trussGroup.ClearCloneThings(false);
    }

    // 2D大厅中生成方案，2D中坐标单位是毫米，需要转化为3D中的米；且方向与3D正好相反，正方向为z正，3D中正方向为z负
    public void SetAreaAnchorFromHall2D(List<CRThing> hallThingList, List<CRThing> hallTableList, CRRegion hallRegion, Vector3 hallRootPos
        , int tableNum = 0)
    {
        // hall
        var partyHall = GetArea(WeddingAreaType.Hall);
        // The hall anchor starts at the centre of the region box, converted from millimetres to
        // metres, at y 0, offset by hallRootPos, and facing 180 degrees. For example, a box from
        // (0,0) to (20000,10000) gives (10,0,5) plus hallRootPos. The stage may later replace this
        // position, and the result is then clamped.
        if (hallRegion != null && partyHall != null)
        {
            Vector2 regionCenter = (hallRegion.boxMin + hallRegion.boxMax) * 0.001f * 0.5f;
            partyHall.areaAnchor.position = new Vector3(regionCenter.x, 0f, regionCenter.y) + hallRootPos;
            partyHall.areaAnchor.rotation = new Vector3(0f, 180f, 0f);
        }

        // 设置各功能区的初始位置、旋转角度、并继续摆放功能区内的粒子节点等
        foreach (var area in m_AreaList)
        {
            // Only stage, welcome, sign and food map to a 2D thing type. The other areas stay
            // Invalid here and are placed further down the method.
            CRThingType thingType = CRThingType.Invalid;

            if (area.AreaType == WeddingAreaType.Stage)
            {
                thingType = CRThingType.Stage;
            }
            else if (area.AreaType == WeddingAreaType.Welcome)
            {
                thingType = CRThingType.Welcome;
            }
            else if (area.AreaType == WeddingAreaType.Sign)
            {
                thingType = CRThingType.Sign;
            }
            else if (area.AreaType == WeddingAreaType.Food)
            {
                thingType = CRThingType.Food;
            }

            if (thingType != CRThingType.Invalid)
            {
                CRThing findThing = null;
                // The first 2D thing of the matching type wins. When there is none, the area is
                // marked as absent and its anchor is left untouched.
                foreach (var thing in hallThingList)
                {
                    if (thing.type == thingType)
                    {
                        findThing = thing;
                        break;
                    }
                }

                if (findThing != null)
                {
                    area.IsAreaExist = true;

                    // 设置区域的锚点
                    area.areaAnchor.position = new Vector3(findThing.position.x, 0f, findThing.position.y) * 0.001f + hallRootPos;
                    float dirAngleY = findThing.rotateAngle;
                    // Applies one plus or minus 360 correction, then snaps. An angle within 45
                    // degrees of 0 becomes 180, and one strictly between 135 and 225 becomes 0.
                    // Side angles are kept as they are. For example, -30 becomes 330 and then 180;
                    // 170 becomes 0; 90 stays 90.
                    dirAngleY = dirAngleY < 0 ? dirAngleY + 360f : dirAngleY > 360f ? dirAngleY - 360f : dirAngleY;
                    if (dirAngleY <= 45 || dirAngleY >= 315)
                    {
                        dirAngleY = 180f;
                    }
                    else if (dirAngleY > 135 && dirAngleY < 225)
                    {
                        dirAngleY = 0;
                    }
                    area.areaAnchor.rotation = new Vector3(0f, dirAngleY, 0f);

                    // The offset follows the snapped axis. For a facing of 180 the direction is
                    // -z, so z drops by 0.1 m.
                    Vector3 dirVec = GetAnchorRotateDir(dirAngleY);
	                area.areaAnchor.position += dirVec * 0.1f;  // 原点在门里，于是向里微调一小段

                    // 设置缩放比例
                    var thingRuleSize = CRThingRule.GetThingRuleSize(findThing.type);
                    // The scale is the 2D size over the rule's x size, applied uniformly only when
                    // it is more than 10% away from 1. For example, 1.05 gives 1 and 1.2 gives
                    // 1.2. LoadFromXml uses the same band to scale light ranges.
                    float scaleMul = findThing.size / thingRuleSize.x;
                    if (scaleMul > 1.1f || scaleMul < 0.9f)
                    {
                        area.areaAnchor.scale = Vector3.one * scaleMul;
                    }
                    else
                    {
                        area.areaAnchor.scale = Vector3.one;
                    }

                    area.ApplyAnchor();
                    HBLog.Debug("-- hall2d anchor " + area.Name + " position: " + area.areaAnchor.position);

                    // 舞台下方为主舞台，是摄像机中心，其他区域是次要区域
                    if (findThing.type == CRThingType.Stage && partyHall != null)
                    {
                        // The hall copies the stage anchor and moves 8 m along the stage's facing
                        // axis. hallRegion then becomes the region containing the stage point,
                        // which is still in millimetres. If that lookup returns null, the clamp
                        // below is skipped.
                        partyHall.areaAnchor.FromAnchor(area.areaAnchor);
                        dirVec = GetAnchorRotateDir(partyHall.areaAnchor.rotation.y);
                        partyHall.areaAnchor.position += dirVec * 8f;

                        hallRegion = CloseRegionManager.Instance.GetRegionIncludePoint(findThing.position);
                    }
                }
                else
                {
                    area.IsAreaExist = false;
                }
            }
        }

        // 限制主要区域（宴会厅）的位置在大厅范围内
        if (hallRegion != null)
        {
            // Keeps the hall at least 4 m inside the region box on x and z, offset by hallRootPos.
            // For example, with a box min x of 0, a root x of 0 and a hall x of 2, x becomes 4.
            Vector2 innerBoxMin = hallRegion.boxMin * 0.001f;
            Vector2 innerBoxMax = hallRegion.boxMax * 0.001f;
            Vector3 area_position = partyHall.areaAnchor.position;
            if (area_position.x < innerBoxMin.x + 4f + hallRootPos.x)
            {
                area_position.x = innerBoxMin.x + 4f + hallRootPos.x;
            }
            else if (area_position.x > innerBoxMax.x - 4f + hallRootPos.x)
            {
                area_position.x = innerBoxMax.x - 4f + hallRootPos.x;
            }
            if (area_position.z < innerBoxMin.y + 4f + hallRootPos.z)
            {
                area_position.z = innerBoxMin.y + 4f + hallRootPos.z;
            }
            else if (area_position.z > innerBoxMax.y - 4f + hallRootPos.z)
            {
                area_position.z = innerBoxMax.y - 4f + hallRootPos.z;
            }
            partyHall.areaAnchor.position = area_position;
        }
        partyHall.ApplyAnchor();

        // 重设主舞台和装饰的位置，使协调（实际重设装饰节点的位置）
        var decorateArea = GetArea(WeddingAreaType.Decorate);
        // The decorate anchor is reset to the root with no rotation, then applied with the hall
        // anchor passed in.
        decorateArea.areaAnchor.position = hallRootPos;
        decorateArea.areaAnchor.rotation = Vector3.zero;
        decorateArea.ApplyAnchor(partyHall.areaAnchor);

        // 设置所有的宾客桌的位置
        var mainTableGroup = GetTableGroup(true);
        var guestTableGroup = GetTableGroup(false);
        // Both groups drop their clones first. The first main table and the first guest table pass
        // false as the third argument; later ones pass true.
        mainTableGroup.ClearCloneThings();
        guestTableGroup.ClearCloneThings();
        bool bMainTableSet = true;
        bool bGuestTableSet = true;
        // tableindex counts every entry of hallTableList, tables or not. With tableNum above 0 the
        // loop stops after that many entries; tableNum 3, for example, reads only the first three
        // entries.
        int tableindex = 0;
        foreach (var thing in hallTableList)
        {
            if (thing.type == CRThingType.MainTable || thing.type == CRThingType.GuestTable)
            {
                Vector3 tablePos = new Vector3(thing.position.x, 0f, thing.position.y) * 0.001f;	// 桌子中心
                if (thing.type == CRThingType.MainTable)    // 生成主桌的移动路点模板
                {
                    mainTableGroup.SetAreaAnchorFromPosition(tablePos + hallRootPos, 180f, !bMainTableSet);
                    bMainTableSet = false;
                }
                else // 生成客桌的移动路点模板
                {
                    guestTableGroup.SetAreaAnchorFromPosition(tablePos + hallRootPos, 180f, !bGuestTableSet);
                    bGuestTableSet = false;
                }
            }

            ++tableindex;
            if (tableNum > 0 && tableindex >= tableNum)
            {
                break;
            }
        }

        // 设置桁架中所有灯的初始位置和缩放
        var trussGroup = GetTrussGroup();
        // The truss group is cleared with true, then one anchor is added per truss light thing in
        // hallThingList.
        trussGroup.ClearCloneThings(true);
        foreach (var thing in hallThingList)
        {
            if (thing.type == CRThingType.TrussLight)
            {
                Vector3 lightPos = new Vector3(thing.position.x, 0f, thing.position.y) * 0.001f;	// 灯中心
                Vector3 lightScale = Vector3.one;
                // Height and size arrive in millimetres. Scale x is the size in metres over 20, so
                // a 10000 mm truss gives 0.5. Scale y shrinks only below 6 m: 4.5 m gives 0.75,
                // otherwise it stays 1.
                float height = Hall3D.GetHeightContainPosWithRegion(thing.position) * 0.001f;
                float size = thing.size * 0.001f;
                lightScale.x = size / 20f;
                if (height < 6f)	// 这说明桁架新建后改动了大厅空间大小，导致桁架不在大厅内
                {
                    lightScale.y = height / 6f;
                }
                
                float dirAngleY = thing.rotateAngle;
                // Same normalisation and snapping as for the function areas above.
                dirAngleY = dirAngleY < 0 ? dirAngleY + 360f : dirAngleY > 360f ? dirAngleY - 360f : dirAngleY;
                if (dirAngleY <= 45 || dirAngleY >= 315)
                {
                    dirAngleY = 180f;
                }
                else if (dirAngleY > 135 && dirAngleY < 225)
                {
                    dirAngleY = 0;
                }
                trussGroup.SetAreaAnchorFromPosition(lightPos + hallRootPos, dirAngleY, lightScale);
            }
        }
    }
    #endregion

    #region xml methods
    /// <summary>
    /// Makes three passes over the non-decorate areas: it gathers all ids, sums the direct
    /// ThingList counts into ThingCount, and appends each area's XML. The load coroutines advance
    /// m_loadedCount once per direct child of an area element, and LoadedProgress divides that by
    /// this count. Table anchors go into a trailing "anchors" element.
    /// </summary>
    public override XmlElement SaveToXml(XmlDocument xmlDoc)
    {
        m_AllThingIds.Clear();
        foreach (var area in m_AreaList)
        {
            if (area.AreaType == WeddingAreaType.Decorate)
            {
                continue;
            }
            foreach (var thing in area.ThingList)
            {
                thing.GetThingAllIds(m_AllThingIds);
            }
        }

        int thing_count = 0;

        for (int i = 0; i < m_AreaList.Count; ++i)
        {
            if (m_AreaList[i].AreaType == WeddingAreaType.Decorate)
            {
                continue;
            }

            thing_count += m_AreaList[i].ThingList.Count;
        }

        XmlElement weddingAreaNode = xmlDoc.CreateElement("WeddingAreas");
        weddingAreaNode.SetAttribute("ThingCount", string.Empty + thing_count);
        for (int i = 0; i < m_AreaList.Count; ++i)
        {
            if (m_AreaList[i].AreaType == WeddingAreaType.Decorate)
            {
                continue;
            }

            weddingAreaNode.AppendChild(m_AreaList[i].SaveToXml(xmlDoc));
        }
        // anchors只是记录锚点相关的信息，没有保存具体物件
        XmlElement anchor_node = xmlDoc.CreateElement("anchors");
        // Only the main and guest table groups write anchors here; LoadFromXml matches each child
        // of "anchors" back to a list entry by name.
        for (int i = 0; i < m_AreaList.Count; ++i)
        {
            if (m_AreaList[i].AreaType == WeddingAreaType.MainTable || m_AreaList[i].AreaType == WeddingAreaType.GuestTable)
            {
                anchor_node.AppendChild(m_AreaList[i].SaveAnchorToXml(xmlDoc));	// 可以没有桌子物件仅保留桌子锚点
            }
        }
        weddingAreaNode.AppendChild(anchor_node);

        return weddingAreaNode;
    }

    /// <summary>
    /// Runs as an iterator. It marks loading, reads ThingCount (Int32.Parse throws on a non-numeric
    /// value) and clears GrowThingManager. An "anchors" element restores area anchors; other
    /// elements are routed through GetAreaByName, and names matching no area are skipped. It yields
    /// every tenth thing, plus once more before IsLoadDone turns true.
    /// </summary>
    public IEnumerator LoadFromXml(XmlElement nodeList, RDCaseItem caseItem)
    {
        HBProfileManager.Instance.BeginSample("WeddingArea::LoadFromXml");
        m_IsLoadDone = false;

        m_loadedCount = 0;
        if (nodeList.HasAttribute("ThingCount"))
        {
            m_LoadTotalCount = Int32.Parse(nodeList.GetAttribute("ThingCount"));
        }
        else
        {
            m_LoadTotalCount = 0;
        }
        HBLog.Debug("thing count: " + m_LoadTotalCount);

        GrowThingManager.Instance.ClearAll();

        foreach (XmlElement xe in nodeList)
        {
            if (xe.Name == "anchors")
            {
                // Anchors match the list entries themselves, ignoring case, so table anchors go to
                // the group rather than its working area. Each area also receives the layout flag
                // and the match mode.
                foreach (XmlElement anchor_child_item in xe)    // 各个功能区域的全局位置
                {
                    WeddingArea weddingArea = null;
                    for (int i = 0; i < m_AreaList.Count; ++i)
                    {
                        if (anchor_child_item.Name.Equals(m_AreaList[i].Name, StringComparison.OrdinalIgnoreCase))
                        {
                            weddingArea = m_AreaList[i];
                            weddingArea.LoadAnchorFromXml(anchor_child_item, caseItem.hallItem.is_layout, m_IsHallMatchMode);
                            break;
                        }
                    }
                }
                continue;
            }

            WeddingArea area = GetAreaByName(xe.Name);
            if (area != null)
            {
                // The area type is set before this area's things load, so it is current while
                // LoadThingFromXml registers groups with GrowThingManager.
                if (GrowThingManager.Instance.EnableGrow)
                {
                    GrowThingManager.Instance.SetCurrentArea(area.AreaType);
                }

                HBProfileManager.Instance.BeginSample("WeddingArea::LoadFromXml - foreach");
                foreach (XmlElement thingNode in xe)
                {
                    ThingObject thingObject = LoadThingFromXml(thingNode, area, caseItem.thingList, caseItem.hallItem.is_layout);
                    // Light ranges follow the area scale with the same 10% band as the 2D layout.
                    // A range of 10 in an area scaled 1.5 becomes 15; at 1.05 it is unchanged.
                    if (thingObject != null && thingObject.IsLight)
                    {
                        float scaleMul = area.areaAnchor.scale.x;
                        if (scaleMul > 1.1f || scaleMul < 0.9f)
                        {
                            thingObject.thingLight.range = thingObject.thingLight.range * scaleMul;
                        }
                    }

                    // Counted for every direct child, even when LoadThingFromXml returns null.
                    // With 25 things, it yields after the 10th and the 20th.
                    ++m_loadedCount;
                    if (m_loadedCount % 10 == 0)
                    {
                        yield return null;
                    }
                }
                HBProfileManager.Instance.EndSample();
            }
        }

        yield return null;

        m_IsLoadDone = true;
        HBProfileManager.Instance.EndSample();
    }

    /// <summary>
    /// Writes only the decorate area under the same root name, "WeddingAreas". The Unity object
    /// test treats a null or destroyed area as absent, which gives ThingCount 0 and no child
    /// element.
    /// </summary>
    public XmlElement SaveDecorateToXml(XmlDocument xmlDoc)
    {
        int thing_count = 0;
        var decorateArea = GetArea(WeddingAreaType.Decorate);
        if (decorateArea)
        {
            thing_count = decorateArea.ThingList.Count;
        }

        XmlElement weddingAreaNode = xmlDoc.CreateElement("WeddingAreas");
        weddingAreaNode.SetAttribute("ThingCount", string.Empty + thing_count);
        if (decorateArea)
        {
            weddingAreaNode.AppendChild(decorateArea.SaveToXml(xmlDoc));
        }

        return weddingAreaNode;
    }

    /// <summary>
    /// Same counting and yielding as LoadFromXml, but it does not clear GrowThingManager, has no
    /// "anchors" branch and does not scale light ranges. Any element whose name matches an area is
    /// loaded, not only decorate.
    /// </summary>
    public IEnumerator LoadDecorateFromXml(XmlElement nodeList, RDHallItem hallItem)
    {
        HBProfileManager.Instance.BeginSample("WeddingArea::LoadDecorateFromXml");
        m_IsLoadDone = false;

        m_loadedCount = 0;
        if (nodeList.HasAttribute("ThingCount"))
        {
            m_LoadTotalCount = Int32.Parse(nodeList.GetAttribute("ThingCount"));
        }
        else
        {
            m_LoadTotalCount = 0;
        }
        HBLog.Debug("thing count: " + m_LoadTotalCount);

        foreach (XmlElement xe in nodeList)
        {
            WeddingArea area = GetAreaByName(xe.Name);
            if (area != null)
            {
                HBProfileManager.Instance.BeginSample("WeddingArea::LoadFromXml - foreach");
                foreach (XmlElement thingNode in xe)
                {
                    LoadThingFromXml(thingNode, area, hallItem.thingList, hallItem.is_layout);

                    ++m_loadedCount;
                    if (m_loadedCount % 10 == 0)
                    {
                        yield return null;
                    }
                }
                HBProfileManager.Instance.EndSample();
            }
        }
        yield return null;

        m_IsLoadDone = true;
        HBProfileManager.Instance.EndSample();
    }

    /// <summary>
    /// Builds one thing from an element and returns it. "Group" gives an empty thing whose
    /// "ThingList" children load recursively with it as parent. "Light" gives a point light, or a
    /// spot light when type is "Spot". Names starting with "T_" load an asset, and any other name
    /// returns null. The Create event fires after the element's own attributes load, before any
    /// group children load.
    /// </summary>
    public ThingObject LoadThingFromXml(XmlElement thingNode, ThingObject parent,
                                        Dictionary<string, RDThingAsset> thingAssetList, bool bHallLayout)
    {
        ThingObject thingObject = null;
        if (thingNode.Name == "Group")
        {
            string group_name = thingNode.GetAttribute("name");
            ThingObject newGroup = ThingManager.CreateEmpty(group_name);
            // With a null parent, the new group is left unattached.
            if (parent != null)
            {
                newGroup.ParentThing = parent;
                newGroup.gameOjbect.transform.parent = parent.gameOjbect.transform;
            }
            newGroup.LoadFromXml(thingNode);

            // 再回调判断相关的，如爆炸
            ThingManager.DoThingEvent(newGroup, parent, ThingEventType.Create, true);

            foreach (XmlElement childNode in thingNode)
            {
                if (childNode.Name == "ThingList")
                {
                    foreach (XmlElement item in childNode)
                    {
                        LoadThingFromXml(item, newGroup, thingAssetList, bHallLayout);
                    }
                }
            }
            thingObject = newGroup;

            // Applies only while growth is enabled and only to groups whose name starts with
            // "ani-". The type, group flag, layer and animation type parsed from the name are
            // copied onto the thing, and the group is registered.
            if (GrowThingManager.Instance.EnableGrow && group_name.IndexOf("ani-") == 0)
            {
                bool isGroup = false;
                int layer = 0;
                GrowAniType growAniType = GrowAniType.None;
                GrowThingType growthingType = GrowThingManager.Instance.GetThingTypeByName(group_name, out isGroup, out layer, out growAniType);
                thingObject.GTType = (int)growthingType;
                thingObject.GTIsGroup = isGroup;
                thingObject.GTLayer = layer;
                thingObject.GTAniType = (int)growAniType;
                GrowThingManager.Instance.AddGrowThing(newGroup.gameObject, growthingType, isGroup, layer, growAniType, true);
            }
        }
        else if (thingNode.Name == "Light")
        {
            LightType lightType = LightType.Point;
            if (thingNode.GetAttribute("type") == "Spot")
            {
                lightType = LightType.Spot;
            }
            var thingLight = ThingManager.CreateLight(thingNode.GetAttribute("name"), lightType);
            var icon = thingLight.gameObject.transform.Find("LightIcon");
            // The light's LightIcon child, when present, is hidden.
            if (icon)
            {
                icon.gameObject.SetActive(false);
            }
            if (parent != null)
            {
                thingLight.ParentThing = parent;
                thingLight.gameOjbect.transform.parent = parent.gameOjbect.transform;
            }
            thingLight.LoadFromXml(thingNode);

            ThingManager.DoThingEvent(thingLight, parent, ThingEventType.Create, true);
            thingObject = thingLight;
        }
        else if (thingNode.Name.IndexOf("T_") == 0)
        {
            // The text after the two-character prefix is the asset name looked up in
            // thingAssetList. For example, "T_chair" looks up "chair". When the asset load returns
            // null, no further setup runs and null is returned.
            string thing_name = thingNode.Name.Substring(2);
            var newThing = ThingManager.LoadThingFromAsset(thing_name, thingAssetList, parent);
            thingObject = newThing;
            if (newThing != null)
            {
                newThing.LoadFromXml(thingNode);
                // 再回调判断相关的，如爆炸
                ThingManager.DoThingEvent(newThing, parent, ThingEventType.Create, true);

                // 桁架灯初始化
                if (thing_name == "3518")
                {
                    // For this one asset name, the thing is added to the truss group when one
                    // exists. It is hidden in hall layout mode and shown otherwise.
                    var trussGroup = GetTrussGroup();
                    if (trussGroup != null)
                    {
                        trussGroup.AddTrussLight(newThing.gameObject);
                    }
                    if (bHallLayout)
                    {
                        newThing.gameObject.SetActive(false);
                    }
                    else
                    {
                        newThing.gameObject.SetActive(true);
                    }
                }
            }
        }

        return thingObject;
    }
    #endregion

    /// <summary>
    /// Builds seven clips from the current anchors, with the last argument running from 2 to 8: a
    /// stage approach line, a stage side sweep, circles at the main and guest tables, then moves at
    /// welcome, sign and food. Layout mode shortens the stage offsets and probes region walls for
    /// the three side areas. It needs InitCase and anchors already set.
    /// </summary>
    public void SetMovePathWithAnchor(MovePath movePath, bool bHallLayout)
    {
        movePath.InitMovePath(string.Empty, string.Empty);

        float movePropX = 23.2f;
        float movePropZ = 14f; // 体验进场高度需要调小，否则就是偏移太多：门在小门厅靠内墙，宴会厅在小门厅的中间，自然没有那么深
        if (bHallLayout)
        {
            movePropX = 19.2f;
            movePropZ = 10f;
        }

        AnchorObject anchor = GetAreaAnchor(WeddingAreaType.Stage);
        float areaAngleY = anchor.rotation.y;
        Vector3 dirVec = GetAnchorRotateDir(areaAngleY);
        // Example: with the stage at the origin facing 180, the direction is (0,0,-1). The target
        // is (0,1.2,-23.2) and tPos is (0,1.2,-9.2); layout mode gives -19.2 and -9.2.
        Vector3 targetPos = anchor.position + dirVec * movePropX;
        targetPos.y = 1.2f;
        Vector3 tPos = targetPos - dirVec * movePropZ;
        movePath.AddPathClip(MovePath.PathClipType.MoveLine, targetPos, tPos, areaAngleY + 180f, 20f, false, 2);

        // Second clip: a point 7 m in front at 1.5 m height, shifted 2 m along the axis turned by
        // 90 degrees, ending 4 m back the other way across the stage front.
        targetPos = anchor.position + dirVec * 7f;
        targetPos.y = 1.5f;
        dirVec = GetAnchorRotateDir(areaAngleY + 90f);
        targetPos += dirVec * 2f;
        tPos = targetPos - dirVec * 4f;
        movePath.AddPathClip(MovePath.PathClipType.MoveLineRotate, targetPos, tPos, areaAngleY + 180f, 10f, true, 3);

        // Table circles centre on each group's working-area anchor at 1 m height. The start point
        // sits 2 m along z, with opposite signs for main and guest tables, and both signs flip in
        // layout mode.
        anchor = GetAreaAnchor(WeddingAreaType.MainTable);
        tPos = anchor.position;
        tPos.y = 1f;
        if (bHallLayout)
        {
            targetPos = tPos + Vector3.forward * 2f;    // 2D中z正方向为视线方向的后面，3D中z正方向为视线方向，3D z的正方向为2D z的负方向
        }
        else
        {
            targetPos = tPos - Vector3.forward * 2f;
        }
        movePath.AddPathClip(MovePath.PathClipType.MoveCircle, targetPos, tPos, 0f, 20f, false, 4);
        anchor = GetAreaAnchor(WeddingAreaType.GuestTable);
        tPos = anchor.position;
        tPos.y = 1f;
        if (bHallLayout)
        {
            targetPos = tPos - Vector3.forward * 2f;
        }
        else
        {
            targetPos = tPos + Vector3.forward * 2f;
        }
        movePath.AddPathClip(MovePath.PathClipType.MoveCircle, targetPos, tPos, 0f, 20f, false, 5);

        anchor = GetAreaAnchor(WeddingAreaType.Welcome);
        areaAngleY = anchor.rotation.y;
        dirVec = GetAnchorRotateDir(areaAngleY);
        // In layout mode the point is probed 5 m beyond a spot 1 m in front of the anchor, pulled
        // in if a region wall is closer; otherwise it is a fixed 6.6 m.
        if (bHallLayout)
        {
            targetPos = GetTargetPointInRegion(anchor.position + dirVec, dirVec, 5f);
            targetPos.y = 1.2f;
        }
        else
        {
            targetPos = anchor.position + dirVec * 6.6f;
            targetPos.y = 1.5f;
        }
        dirVec = GetAnchorRotateDir(areaAngleY + 90f);
        targetPos += dirVec * 2f;
        // Welcome's side move starts 2 m to one side and ends back at the unshifted point.
        tPos = targetPos - dirVec * 2f;
        movePath.AddPathClip(MovePath.PathClipType.MoveLine, targetPos, tPos, areaAngleY + 180f, 10f, false, 6);

        anchor = GetAreaAnchor(WeddingAreaType.Sign);
        areaAngleY = anchor.rotation.y;
        dirVec = GetAnchorRotateDir(areaAngleY);
        if (bHallLayout)
        {
            targetPos = GetTargetPointInRegion(anchor.position + dirVec, dirVec, 5f);
            targetPos.y = 1.2f;
        }
        else
        {
            targetPos = anchor.position + dirVec * 6.8f;
            targetPos.y = 1.5f;
        }
        dirVec = GetAnchorRotateDir(areaAngleY + 90f);
        // Sign mirrors this: it starts 2 m to the other side and ends 2 m past the centre.
        targetPos -= dirVec * 2f;
        tPos = targetPos + dirVec * 4f;
        movePath.AddPathClip(MovePath.PathClipType.MoveLineRotate, targetPos, tPos, areaAngleY + 180f, 10f, false, 7);

        anchor = GetAreaAnchor(WeddingAreaType.Food);
        areaAngleY = anchor.rotation.y;
        dirVec = GetAnchorRotateDir(areaAngleY);
        if (bHallLayout)
        {
            targetPos = GetTargetPointInRegion(anchor.position + dirVec, dirVec, 5f);
            targetPos.y = 1.2f;
        }
        else
        {
            targetPos = anchor.position + dirVec * 6.8f;
            targetPos.y = 1.5f;
        }
        dirVec = GetAnchorRotateDir(areaAngleY + 90f);
        // Food starts 2 m to welcome's side and ends 2 m beyond the centre on the other side.
        targetPos += dirVec * 2f;
        tPos = targetPos - dirVec * 4f;
        movePath.AddPathClip(MovePath.PathClipType.MoveLineRotate, targetPos, tPos, areaAngleY + 180f, 10f, true, 8);
    }

    /// <summary>
    /// Returns startPos plus moveDir times moveDist, unless that segment crosses an edge of the
    /// region holding the start. In that case x and z move to 80% of the way to the first crossing
    /// edge found. It works in millimetres to match region data and converts back. Example: start x
    /// 0, distance 5 m, wall at 3000 mm gives 2400 mm, which is 2.4 m.
    /// </summary>
    private Vector3 GetTargetPointInRegion(Vector3 startPos, Vector3 moveDir, float moveDist)
    {
        Vector3 pos = startPos + moveDir * moveDist;

        // 射线距离会影响到是否相交的问题
        Vector2 rayStart = new Vector2(startPos.x, startPos.z);
        Vector2 rayDir = new Vector2(moveDir.x, moveDir.z);
        Vector2 rayEend = rayStart + rayDir * moveDist;
        rayStart *= 1000f;
        rayEend *= 1000f;

        var regionContain = CloseRegionManager.Instance.GetRegionIncludePoint(rayStart);
        if (regionContain != null)
        {
            for (int i = 0; i < regionContain.withPoints.Count; ++i)
            {
                var p1 = regionContain.withPoints[i];
                // The last point connects back to the first, closing the polygon. An edge counts
                // only when LineIntersection returns 1, and its point is read from
                // GetLastIntersection.
                var p2 = i < regionContain.withPoints.Count - 1 ? regionContain.withPoints[i + 1] : regionContain.withPoints[0];
                var intersectionType = CRUtility.LineIntersection(rayStart, rayEend, p1.point, p2.point);
                if (intersectionType == 1)
                {
                    var intersectionPoint = CRUtility.GetLastIntersection();
                    intersectionPoint = rayStart + (intersectionPoint - rayStart) * 0.8f;
                    pos.x = intersectionPoint.x * 0.001f;
                    pos.z = intersectionPoint.y * 0.001f;
                    break;
                }
            }
        }

        return pos;
    }

    #region anchor methods
    /// <summary>
    /// Applies one plus or minus 360 correction, then maps the angle to an axis. Up to 45 or from
    /// 315 gives +z, up to 135 gives +x, up to 225 gives -z, and up to 315 gives -x. For example,
    /// 90 gives (1,0,0) and -30 becomes 330, giving +z.
    /// </summary>
    private Vector3 GetAnchorRotateDir(float rotateYAngle)
    {
        rotateYAngle = rotateYAngle < 0 ? rotateYAngle + 360f : rotateYAngle > 360f ? rotateYAngle - 360f : rotateYAngle;
        Vector3 dirVec = Vector3.zero;
        if (rotateYAngle <= 45 || rotateYAngle >= 315)
        {
            dirVec.z = 1f;
        }
        else if (rotateYAngle < 135)
        {
            dirVec.x = 1f;
        }
        else if (rotateYAngle < 225)
        {
            dirVec.z = -1f;
        }
        else if (rotateYAngle < 315)
        {
            dirVec.x = -1f;
        }

        return dirVec;
    }

    /// <summary>
    /// Returns the first anchor of the type, taken through the working area for table types. The
    /// result is null when the type is absent.
    /// </summary>
    private AnchorObject GetAreaAnchor(WeddingAreaType areaType)
    {
        AnchorObject anchor = null;
        for (int i = 0; i < m_AreaList.Count; ++i)
        {
            WeddingArea area = m_AreaList[i];
            if (area.AreaType == areaType)
            {
                if (area.AreaType == WeddingAreaType.MainTable || area.AreaType == WeddingAreaType.GuestTable)
                {
                    WeddingAreaTableGroup wedding_table_group = area as WeddingAreaTableGroup;
                    anchor = wedding_table_group.WorkingArea.areaAnchor;
                }
                else
                {
                    anchor = area.areaAnchor;
                }
                break;
            }
        }

        return anchor;
    }
    #endregion

    /// <summary>
    /// Walks up ParentThing until it finds an object of type Area and returns it as a WeddingArea;
    /// the result is null if the chain ends first. It depends on the parent links set by the create
    /// helpers and LoadThingFromXml.
    /// </summary>
    public static WeddingArea GetThingArea(ThingObject to)
    {
        WeddingArea area = null;
        while (to != null && area == null)
        {
            if (to.ObjectType == ThingObjectType.Area)
            {
                area = to as WeddingArea;
            }
            else
            {
                to = to.ParentThing;
            }
        }

        return area;
    }
}
