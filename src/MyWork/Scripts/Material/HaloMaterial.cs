/*
 * Wraps a material together with a list of shader property groups and writes edited values onto
 * the material. GetPropertyItem finds an item by its ByName, checking each group's own property
 * first and then that group's children. SetPropertyOpen and SetProperty both use this lookup and
 * do nothing when the name is not found. SetProperty can store the value on the item; then, if the
 * base reports IsValid, it writes the value through the base setter chosen by the item's value
 * type. For integer keyword properties it also switches the keyword on or off. The group list
 * starts empty, and its getter returns the live list for callers to fill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HaloMaterial : MaterialPropertyBase
{
    /// <summary>
    /// 相应键值存储变量
    /// </summary>
    public const string Use_Emiss = "use_Emiss";  //是否使用自发光

    /// <summary>
    /// Backing field for useEmiss; apart from that property, nothing in this class reads it, and it
    /// is never written to the material.
    /// </summary>
    private bool m_UseEmiss;

    /// <summary>
    /// Created empty with each instance; a lookup on an empty list returns null.
    /// </summary>
    private List<ShaderPropertyGroup> m_ShaderGroupList = new List<ShaderPropertyGroup>();

    public HaloMaterial(Material material)
        : base(material)
    {

    }

    public bool useEmiss
    {
        get
        {
            return m_UseEmiss;
        }
        set
        {
            m_UseEmiss = value;
        }
    }
    /// <summary>
    /// Returns the list itself, not a copy, so groups that callers add to it are exactly what
    /// GetPropertyItem searches.
    /// </summary>
    public List<ShaderPropertyGroup> ShaderGroupList
    {
        get { return m_ShaderGroupList; }
    }

    /// <summary>
    /// The first match ends the search. If two items share a name, the earlier group wins, and
    /// within a group the top-level property wins over its children. Returns null when nothing
    /// matches.
    /// </summary>
    public ShaderPropertyItem GetPropertyItem(string name)
    {
        ShaderPropertyItem propertyItem = null;
        foreach (var item in m_ShaderGroupList)
        {
            if (item.Property.BaseProperty.ByName == name)
            {
                propertyItem = item.Property;
            }
            if (propertyItem == null)
            {
                foreach (var child in item.childs)
                {
                    if (child.BaseProperty.ByName == name)
                    {
                        propertyItem = child;
                        break;
                    }
                }
            }
            if (propertyItem != null)
            {
                break;
            }
        }
        return propertyItem;
    }

    public void SetPropertyOpen(string name, bool isOpen)
    {
        var prop = GetPropertyItem(name);
        if (prop != null)
        {
            prop.IsOpen = isOpen;
        }
    }


    /// <summary>
    /// When isChangeValue is false, the item keeps its old value, but the passed value is still
    /// written to the material, so it must still have the right type. isOpenDefault only has an
    /// effect when the value is stored.
    /// </summary>
    public void SetProperty(string name, object value, bool isOpenDefault = false, bool isChangeValue = true)
    {
        var prop = GetPropertyItem(name);
        if (prop != null)
        {
            if (isChangeValue)
            {
                prop.Value = value;
                if (isOpenDefault)
                {
                    prop.OpenDefaultValue = value;
                }
            }
            // If the base reports the material as not valid, nothing is written to the shader; the
            // value, if stored, stays on the item only.
            if (IsValid())
            {
                // Only Keyword and Property types are written to the material; an item of any
                // other ShaderType is at most stored on the item.
                if (prop.BaseProperty.ShaderType == ShaderPropertyType.Keyword || prop.BaseProperty.ShaderType == ShaderPropertyType.Property)
                {
                    // value is unboxed with a direct cast, so it must hold exactly the matching
                    // type, an int for Int or a float for Float; a boxed long or double here
                    // throws InvalidCastException.
                    if (prop.BaseProperty.ValueType == ShaderPropertyValueType.Int)
                    {
                        //整数值需要判断是否启用了某些关键字
                        SetInt(prop.BaseProperty.SelfName, (int)value);
                        if (prop.BaseProperty.ShaderType == ShaderPropertyType.Keyword)
                        {
                            // The int has already been written under the same name; any nonzero
                            // value then enables the keyword and 0 disables it, so both 1 and 2
                            // turn it on.
                            if (((int)value) == 0)
                            {
                                SetKeyword(prop.BaseProperty.SelfName, false);
                            }
                            else
                            {
                                SetKeyword(prop.BaseProperty.SelfName, true);
                            }
                        }
                    }
                    else if (prop.BaseProperty.ValueType == ShaderPropertyValueType.Float)
                    {
                        SetFloat(prop.BaseProperty.SelfName, (float)value);
                    }
                    else if (prop.BaseProperty.ValueType == ShaderPropertyValueType.Color)
                    {
                        SetColor(prop.BaseProperty.SelfName, (Color)value);
                    }
                    else if (prop.BaseProperty.ValueType == ShaderPropertyValueType.Vector4)
                    {
                        SetVector(prop.BaseProperty.SelfName, (Vector4)value);
                    }
                }
            }
        }
    }
}
