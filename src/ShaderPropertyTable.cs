/*
 * Loads shader property descriptions from an XML text resource into static tables, and provides
 * editable items built on those descriptions. InitShaderProperty reads the resource into
 * ShaderPropertyBaseGroup entries, each a head ShaderPropertyBase plus its children, in XML order.
 * It then indexes every head and child by ByName for GetShaderProperty. ShaderPropertyItem pairs
 * one description with a current value and an open state, and ShaderPropertyGroup gathers items
 * the way a base group gathers descriptions. The static tables stay empty until InitShaderProperty
 * runs, and each call clears and rebuilds them.
 */
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

public class ShaderPropertyBase
{
    private ShaderPropertyType shaderType;
    private ShaderPropertyOpen shaderOpen;
    private string byName;
    private string chinaName;
    private string selfName;
    private ShaderPropertyValueType valueType;

    /// <summary>
    /// The loader sets these only for Float properties, so every other description keeps 0 for
    /// both.
    /// </summary>
    private float floatMin;
    private float floatMax;

    public ShaderPropertyBase(ShaderPropertyType shaderType, ShaderPropertyOpen shaderOpen, string byName, string chinaName,
                               string selfName, ShaderPropertyValueType valueType)
    {
        this.shaderType = shaderType;
        this.shaderOpen = shaderOpen;
        this.byName = byName;
        this.chinaName = chinaName;
        this.selfName = selfName;
        this.valueType = valueType;
    }

    public ShaderPropertyType ShaderType
    {
        get { return shaderType; }
    }

    public ShaderPropertyOpen ShaderOpen
    {
        get { return shaderOpen; }
    }

    public string ByName
    {
        get { return byName; }
    }

    public string ChinaName
    {
        get { return chinaName; }
    }

    public string SelfName
    {
        get { return selfName; }
    }

    public ShaderPropertyValueType ValueType
    {
        get { return valueType; }
    }

    public float FloatMin
    {
        get { return floatMin; }
        set { floatMin = value; }
    }

    public float FloatMax
    {
        get { return floatMax; }
        set { floatMax = value; }
    }
}

public class ShaderPropertyBaseGroup
{
    private ShaderPropertyBase m_Property;
    private List<ShaderPropertyBase> m_Childs = new List<ShaderPropertyBase>();

    public ShaderPropertyBaseGroup(ShaderPropertyBase property)
    {
        m_Property = property;
    }

    public ShaderPropertyBase BaseProperty
    {
        get
        {
            return m_Property;
        }
    }
    
    public List<ShaderPropertyBase> childs
    {
        get
        {
            return m_Childs;
        }
    }
}

/// <summary>
/// Holds the changeable state of one described property: its value, a second default used when
/// opened, and whether it is open.
/// </summary>
public class ShaderPropertyItem
{
    private ShaderPropertyBase m_Property;
    private object m_DefaultValue;
    private object m_Value;

    private object m_OpenDefaultValue;
    private bool m_IsOpen;

    public ShaderPropertyItem(ShaderPropertyBase property, object defaultValue)
    {
        m_Property = property;
        m_DefaultValue = defaultValue;
        // The current value and the open default start as the same object reference as the default
        // value.
        m_Value = m_DefaultValue;
        m_OpenDefaultValue = m_DefaultValue;
        
        // Always properties start open and the rest start closed. Because the IsOpen setter acts
        // only on Normal properties, an Always item stays open and a Disable item stays closed.
        if(property.ShaderOpen == ShaderPropertyOpen.Always)
        {
            m_IsOpen = true;
        }
        else
        {
            m_IsOpen = false;
        }
    }

    public ShaderPropertyBase BaseProperty
    {
        get
        {
            return m_Property;
        }
    }

    public object DefaultValue
    {
        get
        {
            return m_DefaultValue;
        }
    }

    public object Value
    {
        get
        {
            return m_Value;
        }

        set
        {
            m_Value = value;
            // Only Float properties are clamped. For example, with FloatMin 0 and FloatMax 1,
            // assigning 1.5f stores 1 and assigning -2f stores 0.
            if(m_Property.ValueType == ShaderPropertyValueType.Float)
            {
                // Unboxing needs a boxed float here. A boxed int or double assigned to a Float
                // property throws InvalidCastException.
                m_Value = Mathf.Clamp((float)m_Value, m_Property.FloatMin, m_Property.FloatMax);
            }
        }
    }

    public bool IsOpen
    {
        get
        {
            return m_IsOpen;
        }

        set
        {
            // 可切换的开关
            if (m_Property.ShaderOpen == ShaderPropertyOpen.Normal)
            {
                m_IsOpen = value;
            }
        }
    }

    public object OpenDefaultValue
    {
        get
        {
            return m_OpenDefaultValue;
        }

        set
        {
            m_OpenDefaultValue = value;
        }
    }

    public ShaderPropertyItem Clone()
    {
        // Value is assigned again through its setter, so a Float value is re-clamped. IsOpen only
        // copies across for Normal properties. The description and default value are shared by
        // reference with the source item.
        return new ShaderPropertyItem(m_Property, m_DefaultValue){Value = Value, OpenDefaultValue = OpenDefaultValue, IsOpen = IsOpen};
    }
}

public class ShaderPropertyGroup
{
    private ShaderPropertyItem m_Property;
    private List<ShaderPropertyItem> m_Childs = new List<ShaderPropertyItem>();

    public ShaderPropertyGroup(ShaderPropertyItem property)
    {
        m_Property = property;
    }

    public ShaderPropertyItem Property
    {
        get
        {
            return m_Property;
        }
    }

    public List<ShaderPropertyItem> childs
    {
        get
        {
            return m_Childs;
        }
    }

    public ShaderPropertyGroup Clone()
    {
        // The head item is shared by reference with the source group, while each child gets its
        // own copy from ShaderPropertyItem.Clone.
        ShaderPropertyGroup g = new ShaderPropertyGroup(m_Property);
        foreach(ShaderPropertyItem item in m_Childs)
        {
            ShaderPropertyItem t = item.Clone();
            g.childs.Add(t);
        }

        return g;
    }
}

public class ShaderPropertyTable
{
    /// <summary>
    /// Matched exactly and case-sensitively by BelongToHaloShader.
    /// </summary>
    private static string[] m_HaloShaderNames =
    {
        "Halo/Opaque",
        "Halo/Opaque_2side",
        "Halo/Transparent/AlphaBlend",
        "Halo/Transparent/AlphaBlend_2side",
        "Halo/Transparent/AlphaCut",
        "Halo/Transparent/AlphaCut_2side",
        "Halo/Flower/general_2side",
        "Halo/FX/Cotton",
        "Halo/FX/Glow/Lightplane",
        "Halo/FX/Glow/Blinking",
        "Halo/FX/Glow/Sphereglow",
    };

    /// <summary>
    /// Groups in XML order, excluding any group or child marked show="false". GetHaloGroup indexes
    /// into this list.
    /// </summary>
    private static List<ShaderPropertyBaseGroup> m_ShaderPropertyList = new List<ShaderPropertyBaseGroup>();

    /// <summary>
    /// Every head and child description in the list, keyed by ByName.
    /// </summary>
    private static Dictionary<string, ShaderPropertyBase> m_ShaderPropertys = new Dictionary<string, ShaderPropertyBase>();

    public ShaderPropertyTable()
    {
    }

    /// <summary>
    /// Returns true only for an exact match with one of the listed names. A null name finds no
    /// match and returns false.
    /// </summary>
    public static bool BelongToHaloShader(string shaderName)
    {
        foreach(string name in m_HaloShaderNames)
        {
            if(shaderName == name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns null when no description has that name, including hidden ones that were never
    /// indexed.
    /// </summary>
    public static ShaderPropertyBase GetShaderProperty(string byName)
    {
        ShaderPropertyBase spb = null;
        m_ShaderPropertys.TryGetValue(byName, out spb);
        return spb;
    }

    public static void InitShaderProperty()
    {
        LoadShaderXmlFile();
    }

    private static void LoadShaderXmlFile()
    {
        // Both tables are cleared first, so a missing resource leaves them empty and not stale.
        m_ShaderPropertys.Clear();
        m_ShaderPropertyList.Clear();
        Debug.Log("-- to load shader property xml.");
        string path = "TextFile/ShaderProperty10";
        TextAsset xml = (TextAsset)Resources.Load(path, typeof(TextAsset));
        if (xml == null)
        {
            Debug.Log("error -- can't find xml file: " + path);
            return;
        }

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml.text);

        // Requires a root element named ShaderProperty. The foreach casts each child to
        // XmlElement, so the root's children, and each group's children, are expected to be
        // elements only.
        XmlNodeList nodeList = doc.SelectSingleNode("ShaderProperty").ChildNodes;
        foreach (XmlElement elem in nodeList)
        {
            if (elem.Name == "Group")
            {
                bool show = true;
                if (elem.HasAttribute("show"))
                {
                    // bool.Parse accepts "true" or "false" in any letter case. Any other text
                    // throws FormatException.
                    show = bool.Parse(elem.GetAttribute("show"));
                }

                // 不显示
                if (!show)
                {
                    continue;
                }

                string byName = elem.GetAttribute("name");
                string chinaName = elem.GetAttribute("chinaName");
                string selfName = elem.GetAttribute("selfName");

                string t = elem.GetAttribute("type");

                // "base", "mask" and "key" choose a group kind. Any other value, or no type
                // attribute, makes the head a plain Property.
                ShaderPropertyType type = ShaderPropertyType.Property;
                if (t == "base")
                {
                    type = ShaderPropertyType.BaseGroup;
                }
                else if (t == "mask")
                {
                    type = ShaderPropertyType.MaskGroup;
                }
                else if (t == "key")
                {
                    type = ShaderPropertyType.Keyword;
                }

                // With no open attribute the property is Normal (toggleable). open="true" gives
                // Always and open="false" gives Disable.
                ShaderPropertyOpen open = ShaderPropertyOpen.Normal;
                if (elem.HasAttribute("open"))
                {
                    if (bool.Parse(elem.GetAttribute("open")))
                    {
                        open = ShaderPropertyOpen.Always;
                    }
                    else
                    {
                        open = ShaderPropertyOpen.Disable;
                    }
                }

                // Group heads are always described with the Int value type.
                ShaderPropertyBase spb = new ShaderPropertyBase(type, open, byName, chinaName, selfName, ShaderPropertyValueType.Int);
                ShaderPropertyBaseGroup spbg = new ShaderPropertyBaseGroup(spb);

                foreach (XmlElement node in elem)
                {
                    show = true;
                    if (node.HasAttribute("show"))
                    {
                        show = bool.Parse(node.GetAttribute("show"));
                    }

                    // 不显示
                    if (!show)
                    {
                        continue;
                    }

                    byName = node.GetAttribute("name");
                    chinaName = node.GetAttribute("chinaName");
                    selfName = node.GetAttribute("selfName");

                    // Children of a mask group take the MaskGroup type whatever their own type
                    // attribute says. Elsewhere only type="key" gives Keyword.
                    if (spbg.BaseProperty.ShaderType == ShaderPropertyType.MaskGroup)
                    {
                        type = ShaderPropertyType.MaskGroup;
                    }
                    else
                    {
                        t = node.GetAttribute("type");
                        type = t == "key" ? ShaderPropertyType.Keyword : ShaderPropertyType.Property;
                    }

                    open = ShaderPropertyOpen.Normal;
                    if (node.HasAttribute("open"))
                    {
                        if (bool.Parse(node.GetAttribute("open")))
                        {
                            open = ShaderPropertyOpen.Always;
                        }
                        else
                        {
                            open = ShaderPropertyOpen.Disable;
                        }
                    }

                    // Without a recognised value child, a property stays Int. The 0..1 range is
                    // used only if a FloatValue child appears.
                    ShaderPropertyValueType svt = ShaderPropertyValueType.Int;
                    float minValue = 0.0f;
                    float maxValue = 1.0f;
                    // When several value children are present, the last recognised one decides the
                    // type. A FloatValue child's bounds are kept even if a later child changes the
                    // type away from Float.
                    foreach (XmlElement valueNode in node)
                    {
                        if (valueNode.Name == "IntValue")
                        {
                            svt = ShaderPropertyValueType.Int;
                        }
                        else if (valueNode.Name == "FloatValue")
                        {
                            svt = ShaderPropertyValueType.Float;
                            // float.Parse uses the current culture, and a missing or non-numeric
                            // attribute throws.
                            minValue = float.Parse(valueNode.GetAttribute("minValue"));
                            maxValue = float.Parse(valueNode.GetAttribute("maxValue"));
                        }
                        else if (valueNode.Name == "ColorValue")
                        {
                            svt = ShaderPropertyValueType.Color;
                        }
                        else if (valueNode.Name == "Vector4Value")
                        {
                            svt = ShaderPropertyValueType.Vector4;
                        }
                        else if (valueNode.Name == "Vector2Value")
                        {
                            svt = ShaderPropertyValueType.Vector2;
                        }
                        else if (valueNode.Name == "Texture")
                        {
                            svt = ShaderPropertyValueType.Texture;
                        }
                    }

                    spb = new ShaderPropertyBase(type, open, byName, chinaName, selfName, svt);
                    if(svt == ShaderPropertyValueType.Float)
                    {
                        spb.FloatMin = minValue;
                        spb.FloatMax = maxValue;
                    }
                    spbg.childs.Add(spb);
                }

                m_ShaderPropertyList.Add(spbg);
            }
        }

        Debug.Log("== shader property talbe: " + m_ShaderPropertyList.Count);

        // Indexing happens after all groups are built. A name repeated anywhere among the shown
        // heads and children makes Dictionary.Add throw ArgumentException, which leaves the index
        // partly filled.
        foreach (ShaderPropertyBaseGroup spbg in m_ShaderPropertyList)
        {
            m_ShaderPropertys.Add(spbg.BaseProperty.ByName, spbg.BaseProperty);
            foreach(ShaderPropertyBase spb in spbg.childs)
            {
                m_ShaderPropertys.Add(spb.ByName, spb);
            }
        }
    }

    public static int GetHaloGroupNums()
    {
        return m_ShaderPropertyList.Count;
    }

    /// <summary>
    /// An index outside 0..GetHaloGroupNums()-1 returns null instead of throwing.
    /// </summary>
    public static ShaderPropertyBaseGroup GetHaloGroup(int index)
    {
        if(index >=0 && index < m_ShaderPropertyList.Count)
        {
            return m_ShaderPropertyList[index];
        }

        return null;
    }
    
}
