/*
 * InitTableGroup must run first; it creates the template table, a child area named like the group.
 * An anchor set with isClone false moves the template, and one with isClone true creates a new
 * clone table filled with clones of the template's things. Toggle, LoadAnchorFromXml and
 * ResetAnchorForMovePath keep the clones in step with the template. Saving writes the template
 * anchor followed by the clone anchors.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 主桌/客桌区域：一张模板桌（编辑区域）和每个桌子锚点上的一张克隆桌，克隆桌复制模板桌的物件
/// </summary>
public class WeddingAreaTableGroup : WeddingArea
{
    #region member variables
    private WeddingArea m_TemplateArea;                                 // 模板桌
    private List<WeddingArea> m_CloneList = new List<WeddingArea>();   // 克隆桌
    private bool m_IsTemplateSet;                                       // 模板桌锚点已设置
    private bool m_IsShowAll = true;
    #endregion

    #region properties
    public WeddingArea WorkingArea { get { return m_TemplateArea; } }
    // 只有模板桌的物件属于方案（保存、计数）
    public override List<ThingObject> ThingList { get { return m_TemplateArea.ThingList; } }
    #endregion

    #region public methods
    public void InitTableGroup(string name, string aliasName, WeddingAreaType areaType)
    {
        InitArea(name, aliasName, areaType);
        m_TemplateArea = CreateTable(name);
    }

    public void SetAreaAnchorFromNode(Transform anchorNode, bool isClone)
    {
        AnchorObject anchor = new AnchorObject();
        anchor.FromObject(anchorNode);
        SetTableAnchor(anchor, isClone);
    }

    public void SetAreaAnchorFromPosition(Vector3 position, float angleY, bool isClone)
    {
        AnchorObject anchor = new AnchorObject();
        anchor.position = position;
        anchor.rotation = new Vector3(0f, angleY, 0f);
        SetTableAnchor(anchor, isClone);
    }

    // 没有模板桌锚点时，第一张克隆桌的位置作为模板桌（移动路径环绕模板桌）
    public void ResetAnchorForMovePath(bool keepClone)
    {
        // Runs only while the template has no anchor of its own. Without keepClone, the first
        // clone is removed, so the template takes its place instead of sitting on the same spot.
        if (!m_IsTemplateSet && m_CloneList.Count > 0)
        {
            WeddingArea firstClone = m_CloneList[0];
            m_TemplateArea.areaAnchor.FromAnchor(firstClone.areaAnchor);
            m_TemplateArea.ApplyAnchor();
            m_IsTemplateSet = true;
            if (!keepClone)
            {
                m_CloneList.RemoveAt(0);
                DestroyTable(firstClone);
            }
        }
    }

    public void ClearCloneThings()
    {
        foreach (WeddingArea table in m_CloneList)
        {
            DestroyTable(table);
        }
        m_CloneList.Clear();
        // With the clones gone, the template counts as unanchored again.
        m_IsTemplateSet = false;
    }

    public override void ClearThings(bool removeNode = true)
    {
        // The template clears with the given removeNode and clone tables only lose their things;
        // removeNode then destroys the clone tables as well.
        m_TemplateArea.ClearThings(removeNode);
        foreach (WeddingArea table in m_CloneList)
        {
            table.ClearThings(false);
        }
        if (removeNode)
        {
            ClearCloneThings();
        }
    }

    public override void Toggle(bool show, bool showAll = true)
    {
        base.Toggle(show, showAll);
        if (show)
        {
            // 从单独编辑模板桌回到全景时，克隆桌按模板桌重新复制
            if (showAll && (!m_IsShowAll || m_TemplateArea.HasEdited || IsCloneOutdated()))
            {
                RefreshCloneThings();
            }
            m_IsShowAll = showAll;
            foreach (WeddingArea table in m_CloneList)
            {
                table.gameObject.SetActive(showAll);
            }
        }
    }

    public override XmlElement SaveAnchorToXml(XmlDocument xmlDoc)
    {
        XmlElement anchorNode = xmlDoc.CreateElement(Name);
        // The template anchor goes first; LoadAnchorFromXml treats the first child as the template
        // and every later one as a clone.
        anchorNode.AppendChild(AnchorToXml(xmlDoc, m_TemplateArea.areaAnchor));
        foreach (WeddingArea table in m_CloneList)
        {
            anchorNode.AppendChild(AnchorToXml(xmlDoc, table.areaAnchor));
        }
        return anchorNode;
    }

    // 锚点在区域物件之后加载：原大厅用方案保存的桌子锚点，然后按模板桌复制克隆桌
    public override void LoadAnchorFromXml(XmlElement anchorNode, bool isLayout, bool hallMatch)
    {
        // Otherwise the current anchors are kept, and only the clone things are refreshed.
        if (!isLayout && !hallMatch && anchorNode.HasChildNodes)
        {
            ClearCloneThings();
            bool isClone = false;
            foreach (XmlElement node in anchorNode)
            {
                SetTableAnchor(AnchorFromXml(node), isClone);
                isClone = true;
            }
        }
        RefreshCloneThings();
    }
    #endregion

    #region private methods
    private WeddingArea CreateTable(string tableName)
    {
        WeddingArea table = new GameObject(tableName).AddComponent<WeddingArea>();
        table.InitArea(Name, AliasName, AreaType);
        table.ParentThing = this;
        table.gameOjbect.transform.parent = gameOjbect.transform;
        return table;
    }

    private void DestroyTable(WeddingArea table)
    {
        table.ParentThing = null;
        Destroy(table.gameObject);
    }

    private void SetTableAnchor(AnchorObject anchor, bool isClone)
    {
        WeddingArea table = m_TemplateArea;
        if (isClone)
        {
            // Clone tables are numbered from 1: the group name plus the clone count after adding,
            // so a third clone gets the name with 3 appended.
            table = CreateTable(Name + (m_CloneList.Count + 1));
            m_CloneList.Add(table);
        }
        else
        {
            m_IsTemplateSet = true;
        }
        table.areaAnchor.FromAnchor(anchor);
        table.ApplyAnchor();
        if (isClone)
        {
            CloneThingsTo(table);
            // A clone created while only the template is shown starts hidden.
            table.gameObject.SetActive(m_IsShowAll);
        }
    }

    private bool IsCloneOutdated()
    {
        foreach (WeddingArea table in m_CloneList)
        {
            // Only counts are compared; edits that keep the count rely on HasEdited.
            if (table.ChildThings.Count != m_TemplateArea.ThingList.Count)
            {
                return true;
            }
        }
        return false;
    }

    private void RefreshCloneThings()
    {
        foreach (WeddingArea table in m_CloneList)
        {
            table.ClearThings(false);
            CloneThingsTo(table);
        }
        // Cleared so the next Toggle doesn't copy again until something changes.
        m_TemplateArea.HasEdited = false;
    }

    private void CloneThingsTo(WeddingArea table)
    {
        foreach (ThingObject thing in m_TemplateArea.ThingList)
        {
            ThingObject cloneThing = thing.Clone();
            cloneThing.ParentThing = table;
            // worldPositionStays false keeps the clone's local position, rotation and scale under
            // the clone table.
            cloneThing.gameOjbect.transform.SetParent(table.gameOjbect.transform, false);
            AddGrowThings(cloneThing);
        }
    }

    // 克隆桌的生长动画物件和模板桌一样登记
    private void AddGrowThings(ThingObject thing)
    {
        // IndexOf == 0 means the name starts with ani-. Children are visited whether or not their
        // parent matched.
        if (GrowThingManager.Instance.EnableGrow && thing.IsGroup && thing.Name.IndexOf("ani-") == 0)
        {
            GrowThingManager.Instance.SetCurrentArea(AreaType);
            GrowThingManager.Instance.AddGrowThing(thing.gameObject, (GrowThingType)thing.GTType, thing.GTIsGroup,
                thing.GTLayer, (GrowAniType)thing.GTAniType, false);
        }
        foreach (ThingObject child in thing.ChildThings)
        {
            AddGrowThings(child);
        }
    }
    #endregion
}
