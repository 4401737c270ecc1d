/*
 * Wraps one material plus a list of distinct LOD materials. Every setter writes the main material
 * first and then each LOD in insertion order, so all levels carry the same shader values and
 * keywords.
 */
using System.Collections.Generic;
using UnityEngine;

// 材质属性基类：把着色器的值写入材质，以及它的各级 LOD 材质
public class MaterialPropertyBase
{
    private Material m_Material;
    private List<Material> m_LodMaterials = new List<Material>();

    public MaterialPropertyBase(Material material)
    {
        m_Material = material;
    }

    public Material material
    {
        get { return m_Material; }
    }

    public bool IsValid()
    {
        return m_Material != null;
    }

    public void AddLod(Material lodMaterial)
    {
        // Null, the main material itself, and materials already listed are ignored, so a value is
        // never written twice to the same material.
        if (lodMaterial != null && lodMaterial != m_Material && !m_LodMaterials.Contains(lodMaterial))
        {
            m_LodMaterials.Add(lodMaterial);
        }
    }

    /// <summary>
    /// Setters call the main material directly; IsValid is the check callers have for a null main
    /// material.
    /// </summary>
    public void SetInt(string name, int value)
    {
        m_Material.SetInt(name, value);
        foreach (Material lod in m_LodMaterials)
        {
            lod.SetInt(name, value);
        }
    }

    public void SetFloat(string name, float value)
    {
        m_Material.SetFloat(name, value);
        foreach (Material lod in m_LodMaterials)
        {
            lod.SetFloat(name, value);
        }
    }

    public void SetColor(string name, Color value)
    {
        m_Material.SetColor(name, value);
        foreach (Material lod in m_LodMaterials)
        {
            lod.SetColor(name, value);
        }
    }

    public void SetVector(string name, Vector4 value)
    {
        m_Material.SetVector(name, value);
        foreach (Material lod in m_LodMaterials)
        {
            lod.SetVector(name, value);
        }
    }

    // 着色器关键字，开启或关闭
    public void SetKeyword(string keyword, bool enable)
    {
        SetKeyword(m_Material, keyword, enable);
        foreach (Material lod in m_LodMaterials)
        {
            SetKeyword(lod, keyword, enable);
        }
    }

    /// <summary>
    /// Shared by the public SetKeyword, so the main and LOD materials get the same enable or
    /// disable call.
    /// </summary>
    private void SetKeyword(Material mat, string keyword, bool enable)
    {
        if (enable)
        {
            mat.EnableKeyword(keyword);
        }
        else
        {
            mat.DisableKeyword(keyword);
        }
    }
}
