/*
 * Wraps a placed scene object, which may be a thing, a raw thing, a light, a group or an area. It
 * keeps the object's identity, its hall and layer settings and its light-off behaviour, plus a
 * list of HaloMaterial wrappers built from its renderer's materials. Groups form a tree through
 * ParentThing and m_Childs, and most operations recurse over that tree but act only on leaves.
 * InitThing must run first, because InitMaterialProperty and the layer and light methods branch on
 * ObjectType and on the beam-light flags it sets. The static isLightOff flag is shared by every
 * instance and decides emission, hide-on-light and beam effects whenever ForceResetWithLight or
 * the related setters run. SaveToXml and LoadFromXml round-trip transform, property flags, light
 * settings and material values, while Clone copies the object and rebuilds state that Instantiate
 * does not carry.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Unity copies [SerializeField] and public fields when it instantiates an object. m_Light,
/// m_Parent, m_PreviewGameObject and the two lists are not serialized, so RefactorFromThing and the
/// Init methods rebuild them.
/// </summary>
public class ThingObject : MonoBehaviour
{
    /// <summary>
    /// Chooses the branches taken everywhere else. Thing and ThingRaw get materials and beam
    /// handling, Light gets a LightProperty, and Group saves and recurses through children.
    /// </summary>
    [SerializeField] private ThingObjectType m_ObjectType;
    [SerializeField] private string m_ThingName;
    /// <summary>
    /// An empty id marks a plain group (IsNormalGroup), and a non-empty id on a group marks a thing
    /// group. GetThingAllNum counts only leaves whose id is non-empty.
    /// </summary>
    [SerializeField] private string m_Id;
    /// <summary>
    /// For ThingRaw, InitThing overwrites this with the object's own id, so the raw_id argument is
    /// ignored for that type.
    /// </summary>
    [SerializeField] private string m_RawId;

    [SerializeField] private bool m_LightEnable;
    /// <summary>
    /// When set, materials flagged useEmiss get use_Emiss = 1 only while isLightOff is true, and 0
    /// otherwise.
    /// </summary>
    [SerializeField] private bool m_DisableEmissLightOn;
    /// <summary>
    /// When set, a non-light object is active only while isLightOff is true. Saved as "hidelo".
    /// </summary>
    [SerializeField] private bool m_HideLightOn;
    [SerializeField] private bool m_IsInHall;
    [SerializeField] private bool m_IsUseEmiss;
    [SerializeField] private int m_Version;

    [SerializeField] private bool m_IsBeamLight;
    [SerializeField] private bool m_IsBeamLightGroup;
    /// <summary>
    /// A value of 0 or below means no category, and GetCategoryName then returns an empty string.
    /// </summary>
    [SerializeField] private int m_CategoryId = 0;
    [SerializeField] private string m_RawName;
    /// <summary>
    /// Logical layer index. LayerProperty.layerValue combines it with the hall flag to get the
    /// Unity layer actually applied. Saved as "layer".
    /// </summary>
    [SerializeField] private int m_Layer;
    /// <summary>
    /// The four grow fields are only stored and exposed through the GT properties. Nothing in this
    /// class reads them.
    /// </summary>
    [SerializeField] private int m_GrowType;
    [SerializeField] private bool m_GrowIsGroup;
    [SerializeField] private int m_GrowLayer;
    [SerializeField] private int m_GrowAniType;

    /// <summary>
    /// Shared by all instances. Changing it updates nothing by itself. Objects change only when
    /// ForceResetWithLight, DisableEmissLightOn or HideLightOn runs afterwards.
    /// </summary>
    public static bool isLightOff = false;

    /// <summary>
    /// Null unless InitLight found a Light component. IsLight tests this field, not ObjectType.
    /// </summary>
    private LightProperty m_Light;
    /// <summary>
    /// Child whose name contains "_view" after its first character. It is set only in
    /// InitMaterialBase, and only when the root itself has no MeshRenderer.
    /// </summary>
    private GameObject m_PreviewGameObject;
    /// <summary>
    /// Kept consistent with the parent's m_Childs only through the ParentThing setter. Assigning
    /// the field directly would leave the lists out of sync.
    /// </summary>
    private ThingObject m_Parent;
    /// <summary>
    /// Stored, and saved as "cullingMask", even when the object has no light.
    /// </summary>
    [SerializeField] private int m_CullingMask = 1;

     /// <summary>
     /// One entry per halo-shader material on the chosen renderer, in the renderer's material
     /// order. The index is the matIndex used by the material methods and the N in the "Material_N"
     /// XML elements.
     /// </summary>
     private List<HaloMaterial> m_MaterialList = new List<HaloMaterial>();
    /// <summary>
    /// A non-empty list makes layer, hall, light-reset and count operations recurse into the
    /// children instead of acting on this object.
    /// </summary>
    private List<ThingObject> m_Childs = new List<ThingObject>();

    #region Interface

    /// <summary>
    /// Sets identity and type, then prepares type-specific state. The beam checks look for
    /// BeamLightManage first, so an object that has both components is flagged only as a beam
    /// light. These flags are only ever set to true here and never cleared.
    /// </summary>
    public void InitThing(string name, string id, ThingObjectType type, string raw_id = null, string raw_name = "", int categoryId = 0)
    {
        m_ThingName = name;
        m_Id = id;
        m_RawId = raw_id;
        m_RawName = raw_name;
        m_CategoryId = categoryId;
        m_ObjectType = type;

        // Raw things are their own raw source, so the raw id and name mirror the primary ones
        // whatever arguments were passed.
        if (type == ThingObjectType.ThingRaw)
        {
            m_RawId = id;
            m_RawName = name;
        }
        else if (type == ThingObjectType.Light)
        {
            m_LightEnable = true;

            // LightEnable's setter is not used here, so the Light component's enabled state is
            // left unchanged until ForceResetWithLight runs.
            InitLight();
        }

        if (type == ThingObjectType.ThingRaw || type == ThingObjectType.Thing)
        {
            BeamLightManage beamLight = gameObject.GetComponent<BeamLightManage>();
            if (beamLight)
                m_IsBeamLight = true;
            else
            {
                BeamLightGroup beamLightGroup = gameObject.GetComponent<BeamLightGroup>();
                if (beamLightGroup)
                    m_IsBeamLightGroup = true;
            }
        }
    }

    public int DataVersion
    {
        get { return m_Version; }
        set { m_Version = value; }
    }

    public ThingObjectType ObjectType { get { return m_ObjectType; } }
    /// <summary>
    /// Renaming works only on plain groups. For every other type the setter is silently ignored.
    /// </summary>
    public string Name { get { return m_ThingName; }
        set {
            if (IsNormalGroup)
            {
                m_ThingName = value;
            }
        }
    }
    public string ThingId { get { return m_Id; } }
    public string ThingRawId { get { return m_RawId; } }
    public string ThingRawName { get { return m_RawName; } }
    public int CategoryId { get { return m_CategoryId; } }

    /// <summary>
    /// Looks up the raw category table for ThingRaw and the normal table for all other types. A
    /// missing id or a failed lookup gives an empty string.
    /// </summary>
    public string GetCategoryName()
    {
        ThingCategoryItem categoryItem = null;
        if (m_CategoryId > 0)
        {
            if (m_ObjectType == ThingObjectType.ThingRaw)
            {
                categoryItem = ThingCategoryManager.GetRawCategoryItem(m_CategoryId);
            }
            else
            {
                categoryItem = ThingCategoryManager.GetCategoryItem(m_CategoryId);
            }
        }

        return categoryItem != null ? categoryItem.WholeName : string.Empty;
    }

    public GameObject gameOjbect { get { return gameObject; } }
    public GameObject viewObject { get { return m_PreviewGameObject; } }
    /// <summary>
    /// Reads and writes activeSelf, so an object inside an inactive parent still reports true.
    /// </summary>
    public bool active { get { return gameObject.activeSelf; } set { gameObject.SetActive(value); } }
    public bool isInHall { get { return m_IsInHall; } }
    public int layer { get { return m_Layer; } }
    public int cullingMask { get { return m_CullingMask; } }
    public ThingObject ParentThing { get { return m_Parent; }
        // Detaches from the old parent's list before attaching to the new one. Re-assigning the
        // same parent therefore moves this object to the end of that list, and assigning null
        // detaches it. The Transform hierarchy is not changed.
        set
        {
            if (m_Parent != null)
            {
                m_Parent.m_Childs.Remove(this);
            }

            m_Parent = value;

            if (m_Parent != null)
            {
                m_Parent.m_Childs.Add(this);
            }
        }
    }
    public List<ThingObject> ChildThings { get { return m_Childs; } }
    public LightProperty thingLight { get { return m_Light; } }


    public bool IsArea { get { return ObjectType == ThingObjectType.Area; } }
    public bool IsGroup { get { return ObjectType == ThingObjectType.Group; } }
    /// <summary>
    /// Normal groups are always written as "Group" elements. Thing groups are written as groups
    /// only when SaveToXml is called with isSaveThing true.
    /// </summary>
    public bool IsNormalGroup { get { return string.IsNullOrEmpty(m_Id) && ObjectType == ThingObjectType.Group; } }
    public bool IsThingGroup { get { return !string.IsNullOrEmpty(m_Id) && ObjectType == ThingObjectType.Group; } }
    public bool HasChilds { get { return m_Childs.Count > 0; } }
    public int GTType { get { return m_GrowType; } set { m_GrowType = value; } }
    public bool GTIsGroup { get { return m_GrowIsGroup; } set { m_GrowIsGroup = value; } }
    public int GTLayer { get { return m_GrowLayer; } set { m_GrowLayer = value; } }
    public int GTAniType { get { return m_GrowAniType; } set { m_GrowAniType = value; } }
    public bool IsBeamLight { get { return m_IsBeamLight; } }
    public bool IsBeamLightGroup { get { return m_IsBeamLightGroup; } }

    /// <summary>
    /// A Light-type object whose hierarchy has no Light component is not IsLight. Such an object
    /// skips light saving, loading and culling-mask application.
    /// </summary>
    public bool IsLight { get { return m_Light != null; } }
    /// <summary>
    /// Without a LightProperty the value is only stored. ForceResetWithLight reads it later to
    /// enable or disable the Light components.
    /// </summary>
    public bool LightEnable
    {
       get { return m_LightEnable; }
       set
        {
            m_LightEnable = value;
            if (IsLight)
            {
                m_Light.setEnabled(m_LightEnable);
            }
        }
    }
    public bool IsUseEmiss { get { return m_IsUseEmiss; } }
    /// <summary>
    /// Applies the new flag at once to materials that use emission. It passes isChangeValue false,
    /// so the per-material useEmiss flags and m_IsUseEmiss stay as they were.
    /// </summary>
    public bool DisableEmissLightOn
    {
        get { return m_DisableEmissLightOn; }
        set
        {
            m_DisableEmissLightOn = value;

            if (m_IsUseEmiss)
            {
                // For example, flag true and isLightOff false gives 0, so emission is off while
                // the lights are on. Flag true and isLightOff true gives 1. Flag false always
                // gives 1.
                int enableEmiss = m_DisableEmissLightOn ? (isLightOff ? 1 : 0) : 1;

                for (int matIndex = 0; matIndex < m_MaterialList.Count; matIndex++)
                {
                    if (m_MaterialList[matIndex].useEmiss)
                    {
                        SetMateiralProperty(matIndex, "use_Emiss", enableEmiss, false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Has an effect only on objects without a LightProperty. Setting it to false, or setting it
    /// while isLightOff is true, forces the GameObject active whatever its earlier active state
    /// was.
    /// </summary>
    public bool HideLightOn
    {
        get { return m_HideLightOn; }
        set
        {
            m_HideLightOn = value;
            if (!IsLight)
            {
                if (m_HideLightOn && !isLightOff)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(true);
                }
            }
        }
    }


    /// <summary>
    /// Clearing the id turns a thing group into a normal group, which makes it renamable and always
    /// saved as a group. Returns false, and changes nothing, for any other object.
    /// </summary>
    public bool UnpickThingGroup()
    {
        if (IsThingGroup)
        {
            m_Id = string.Empty;

            return true;
        }

        return false;
    }

    /// <summary>
    /// With forChilds false, only this node's flag changes. Its children keep their own hall flags.
    /// </summary>
    public void SetInHall(bool bInHall, bool forChilds = true)
    {
        m_IsInHall = bInHall;
        if (m_Childs.Count > 0 && forChilds)
        {
            foreach (ThingObject item in m_Childs)
            {
                item.SetInHall(bInHall, forChilds);
            }
        }
    }
    /// <summary>
    /// Stores m_Layer on every visited node, but applies a Unity layer only at leaves. With
    /// forChilds false on a node that has children, only the stored value changes.
    /// </summary>
    public void SetLayer(int layer, bool forChilds = true)
    {
        m_Layer = layer;

        if (m_Childs.Count > 0)
        {
            if (forChilds)
            {
                foreach (ThingObject item in m_Childs)
                {
                    item.SetLayer(layer, forChilds);
                }
            }
        }
        else
        {
            // Uses the current isInHall value, so the hall flag must already be set. SetHallLayer
            // follows this order for that reason.
            int layerValue = LayerProperty.layerValue(layer, isInHall);
            SetObjectLayer(layerValue);
        }
    }
    public void SetHallLayer(int layer, bool isInHall, bool forChilds = true)
    {
        // Hall first, because SetLayer computes the Unity layer value from isInHall.
        SetInHall(isInHall, forChilds);
        SetLayer(layer, forChilds);
    }
    /// <summary>
    /// Chooses which transforms are relayered. A beam light relayers its own children, including
    /// the effect object. A beam group relayers the children of each direct child, and treats a
    /// child as a beam light when its name starts with "light-". The root's own layer is left
    /// alone, so the collider layer stays separate.
    /// </summary>
    private void SetObjectLayer(int layerValue)
    {
        if (IsBeamLight)
        {
            SetGameObjectLayer(gameObject, layerValue, true);
        }
        else if (IsBeamLightGroup)
        {
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                GameObject childObject = gameObject.transform.GetChild(i).gameObject;
                if (childObject.name.IndexOf("light-") == 0)
                {
                    SetGameObjectLayer(childObject, layerValue, true);
                }
                else
                {
                    SetGameObjectLayer(childObject, layerValue, false);
                }
            }
        }
        else
        {
            SetGameObjectLayer(gameObject, layerValue, false);
        }
    }
    /// <summary>
    /// Touches only direct children and skips any child whose name contains "_view" after the first
    /// character. For example, "chair_view" has index 5 and is skipped, while a name without
    /// "_view" gives -1 and is relayered.
    /// </summary>
    private void SetGameObjectLayer(GameObject go, int layerValue, bool bBeamLight = false)
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject childObject = go.transform.GetChild(i).gameObject;
            if (childObject.name.IndexOf("_view") <= 0)
            {
                childObject.layer = layerValue;

                // VFX
                if (bBeamLight && i == 0 && childObject.transform.childCount > 0)
                {
                    childObject.transform.GetChild(0).gameObject.layer = layerValue;
                }
            }
        }
    }

    /// <summary>
    /// Returns the same transforms that SetObjectLayer would relayer. It returns null for any type
    /// other than Thing or ThingRaw.
    /// </summary>
    public List<Transform> GetValidObjects()
    {
        List<Transform> objects = null;
        if (ObjectType == ThingObjectType.Thing || ObjectType == ThingObjectType.ThingRaw)
        {
            if (IsBeamLight)
            {
                objects = GetGameObjectValidObjects(gameObject, true);
            }
            else if (IsBeamLightGroup)
            {
                objects = new List<Transform>();
                for (int i = 0; i < gameObject.transform.childCount; i++)
                {
                    List<Transform> childObjects = null;
                    GameObject childObject = gameObject.transform.GetChild(i).gameObject;
                    if (childObject.name.IndexOf("light-") == 0)
                    {
                        childObjects = GetGameObjectValidObjects(childObject, true);
                    }
                    else
                    {
                        childObjects = GetGameObjectValidObjects(childObject, false);
                    }
                    if (childObjects != null && childObjects.Count > 0)
                    {
                        objects.AddRange(childObjects);
                    }
                }
            }
            else
            {
                objects = GetGameObjectValidObjects(gameObject, false);
            }
        }
        return objects;
    }
    /// <summary>
    /// Always returns a list, which is empty when nothing qualifies.
    /// </summary>
    private List<Transform> GetGameObjectValidObjects(GameObject go, bool bBeamLight = false)
    {
        List<Transform> objs = new List<Transform>();
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject childObject = go.transform.GetChild(i).gameObject;
            if (childObject.name.IndexOf("_view") <= 0)
            {
                objs.Add(childObject.transform);

                // VFX
                if (bBeamLight && i == 0 && childObject.transform.childCount > 0)
                {
                    objs.Add(childObject.transform.GetChild(0));
                }
            }
        }
        return objs;
    }
    /// <summary>
    /// A temporary override. m_Layer is not changed, so RestoreLayer can recompute the normal value
    /// later. forCollider changes only the root object's own layer.
    /// </summary>
    public void ForceLayerValue(int layerValue, bool forCollider = false)
    {
        if (forCollider)
        {
            gameObject.layer = layerValue;
        }
        else if (ObjectType == ThingObjectType.Thing || ObjectType == ThingObjectType.ThingRaw)
        {
            SetObjectLayer(layerValue);
        }
    }
    /// <summary>
    /// A collider restore always goes back to MyGlobal.Layer_3DThing, whatever the root's layer was
    /// before. A render restore recomputes the layer from m_Layer and isInHall.
    /// </summary>
    public void RestoreLayer(bool forCollider = false)
    {
        if (forCollider)
        {
            gameObject.layer = MyGlobal.Layer_3DThing;
        }
        else
        {
            if (ObjectType == ThingObjectType.Thing || ObjectType == ThingObjectType.ThingRaw)
            {
                int layerValue = LayerProperty.layerValue(layer, isInHall);
                SetObjectLayer(layerValue);
            }
        }
    }
    /// <summary>
    /// Applies the current isLightOff and global light settings. Nodes with children only recurse,
    /// and only leaves act. A light's Light and its "LightHall" Light turn on only when both
    /// m_LightEnable and LightProperty.enableLight are true. A thing's emission, visibility and
    /// beam effect follow isLightOff.
    /// </summary>
    public virtual void ForceResetWithLight(bool forChilds = true)
    {
        if (m_Childs.Count > 0)
        {
            if (forChilds)
            {
                foreach (ThingObject item in m_Childs)
                {
                    item.ForceResetWithLight(forChilds);
                }
            }
        }
        else if (ObjectType == ThingObjectType.Light)
        {
            // Searches the whole hierarchy, including the root, and takes the first Light found.
            // That may be the LightHall light itself, depending on the order of the hierarchy.
            Light light = gameObject.GetComponentInChildren<Light>();
            if (light != null)
            {
                Transform childTrans = gameObject.transform.Find("LightHall");
                Light lightHall = childTrans ? childTrans.GetComponent<Light>() : null;
                if (m_LightEnable && LightProperty.enableLight)
                {
                    light.enabled = true;
                    if (lightHall)
                    {
                        lightHall.enabled = true;
                    }
                }
                else
                {
                    light.enabled = false;
                    if (lightHall)
                    {
                        lightHall.enabled = false;
                    }
                }
            }
        }
        else if (ObjectType == ThingObjectType.Thing || ObjectType == ThingObjectType.ThingRaw)
        {
            // Only materials flagged useEmiss are changed. isChangeValue false keeps the emission
            // bookkeeping as it is.
            if (m_IsUseEmiss && m_DisableEmissLightOn)
            {
                for (int matIndex = 0; matIndex < m_MaterialList.Count; matIndex++)
                {
                    if (m_MaterialList[matIndex].useEmiss)
                    {
                        SetMateiralProperty(matIndex, "use_Emiss", isLightOff ? 1 : 0,false);
                    }
                }
            }

            if (m_HideLightOn)
            {
                // With hide-on-light set, the object is visible only when the lights are off.
                gameObject.SetActive(isLightOff);
            }


            // The effect object is found by position: first child, then its first child, then that
            // object's first child. Each step is skipped if the expected child is missing.
            if (IsBeamLight && gameObject.transform.childCount > 0)
            {
                Transform childTrans = gameObject.transform.GetChild(0);
                if (childTrans.childCount > 0)
                {
                    Transform vfxTrans = childTrans.GetChild(0);
                    if (vfxTrans.childCount > 0)
                    {
                        vfxTrans.GetChild(0).gameObject.SetActive(isLightOff);
                    }
                }
            }
            else if (IsBeamLightGroup)
            {
                BeamLightManage[] beamLights = gameObject.transform.GetComponentsInChildren<BeamLightManage>();
                foreach (var item in beamLights)
                {
                    // GetChild(0) here is called without a count check, so every BeamLightManage
                    // inside a beam group needs at least one child.
                    Transform childTrans = item.transform.transform.GetChild(0);
                    if (childTrans.childCount > 0)
                    {
                        Transform vfxTrans = childTrans.GetChild(0);
                        if (vfxTrans.childCount > 0)
                        {
                            vfxTrans.GetChild(0).gameObject.SetActive(isLightOff);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// If no Light exists anywhere in the hierarchy, m_Light keeps its previous value.
    /// Transform.Find with a plain name looks only at direct children.
    /// </summary>
    public void InitLight()
    {
        Light light = gameObject.GetComponentInChildren<Light>();
        if (light != null)
        {
            Transform childTrans = gameObject.transform.Find("LightHall");
            if (childTrans != null)
            {
                // The optional second Light, on a direct child named "LightHall", is handed to
                // LightProperty alongside the main one.
                m_Light = new LightProperty(light, childTrans.GetComponent<Light>());
            }
            else
            {
                m_Light = new LightProperty(light, null);
            }
        }
    }

    /// <summary>
    /// The mask is applied with the current hall flag, so SetInHall should run first. Without a
    /// light, the mask is only stored and saved.
    /// </summary>
    public void SetLightCullingMask(int cullingMask)
    {
        m_CullingMask = cullingMask;

        if (IsLight)
        {
            m_Light.SetCullingMask(cullingMask, isInHall);
        }
    }
    #endregion

    #region MaterialProperty

    public int materialCount { get { return m_MaterialList.Count; } }

    /// <summary>
    /// Returns null for an out-of-range index instead of throwing.
    /// </summary>
    public HaloMaterial GetMaterial(int matIndex)
    {
        if (matIndex >= 0 && matIndex < m_MaterialList.Count)
        {
            return m_MaterialList[matIndex];
        }

        return null;
    }

    /// <summary>
    /// Out-of-range indexes are ignored silently.
    /// </summary>
    public void SetMateiralPropertyOpen(int matIndex, string name, bool isOpen)
    {
        if (matIndex >= 0 && matIndex < m_MaterialList.Count)
        {
            m_MaterialList[matIndex].SetPropertyOpen(name, isOpen);
        }
    }
    /// <summary>
    /// isChangeValue false is used for runtime light toggles: the material changes but the emission
    /// bookkeeping does not. With true, useEmiss for this material is updated and m_IsUseEmiss is
    /// recomputed as an OR over all materials. For "use_Emiss" the value must be a boxed int,
    /// because of the unboxing cast.
    /// </summary>
    public void SetMateiralProperty(int matIndex, string name, object value, bool isChangeValue = true)
    {
        if (matIndex >= 0 && matIndex < m_MaterialList.Count)
        {
            m_MaterialList[matIndex].SetProperty(name, value, false, isChangeValue);
            if (isChangeValue)
            {
                if (name == "use_Emiss")
                {
                    m_MaterialList[matIndex].useEmiss = (int)value == 1;
                }
                m_IsUseEmiss = false;
                for (int i = 0; i < m_MaterialList.Count; i++)
                {
                    if (m_MaterialList[i].useEmiss)
                    {
                        m_IsUseEmiss = true;
                    }
                }
            }
        }
    }
    #endregion

    #region InitMaterialProperty
    /// <summary>
    /// Order matters: InitMaterialBase builds the wrapper list, then InitMaterialFromObject reads
    /// each material's current values into it. The list is appended to, not cleared, so a second
    /// call adds duplicate entries.
    /// </summary>
    public void InitMaterialProperty()
    {
        InitMaterialBase();

        InitMaterialFromObject();

        if (ObjectType == ThingObjectType.ThingRaw && m_MaterialList.Count > 0)
        {
            for (int i = 0; i < m_MaterialList.Count; i++)
            {
                ShaderPropertyItem emissProperty = m_MaterialList[i].GetPropertyItem("use_Emiss");
                // The cast expects the stored value to be a boxed int, which
                // InitMaterialFromObject produces for Int properties.
                if (emissProperty != null && (int)emissProperty.Value == 1)
                {
                    m_IsUseEmiss = true;
                    m_MaterialList[i].useEmiss = true;
                }
            }

            if (m_IsUseEmiss)
            {
                // forChilds false: applies the light-off emission state to this object only, now
                // that useEmiss is known.
                ForceResetWithLight(false);
            }
        }
    }

    /// <summary>
    /// Finds the main renderer: the root's MeshRenderer, else the first child renderer whose name
    /// contains "_lod" if a LODGroup exists, else the first child with a MeshRenderer whose name
    /// lacks both "_shadow" and "_view". The other "_lod" renderers are collected so their
    /// materials can be attached to matching main materials.
    /// </summary>
    private void InitMaterialBase()
    {
        MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();

        List<MeshRenderer> meshLODRenderList = null;
        if (meshRenderer == null)
        {
            LODGroup lodGroup = gameObject.GetComponent<LODGroup>();
            if (lodGroup)
            {
                meshLODRenderList = new List<MeshRenderer>();
                for (int i = 0; i < gameObject.transform.childCount; i++)
                {
                    GameObject childObject = gameObject.transform.GetChild(i).gameObject;
                    if (childObject.name.IndexOf("_view") > 0)
                    {
                        m_PreviewGameObject = childObject;
                    }
                    else if (childObject.name.IndexOf("_lod") > 0)
                    {
                        MeshRenderer lodRender = childObject.GetComponent<MeshRenderer>();
                        if (lodRender)
                        {
                            // The first "_lod" child in sibling order becomes the main renderer.
                            // For example, with children "x_lod0" and "x_lod1" in that order, lod0
                            // is main and lod1 goes to the LOD list.
                            if (meshRenderer == null)
                            {
                                meshRenderer = lodRender;
                            }
                            else
                            {
                                meshLODRenderList.Add(lodRender);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < gameObject.transform.childCount; i++)
                {
                    GameObject childObject = gameObject.transform.GetChild(i).gameObject;
                    if (childObject.name.IndexOf("_view") > 0)
                    {
                        m_PreviewGameObject = childObject;
                    }
                    else if (childObject.name.IndexOf("_shadow") < 0)
                    {
                        if (meshRenderer == null)
                        {
                            meshRenderer = childObject.GetComponent<MeshRenderer>();
                        }
                    }
                }
            }
        }

        // With no renderer found, the material list stays empty and all material operations become
        // no-ops.
        if (meshRenderer == null)
        {
            return;
        }

        // Renderer.materials returns per-renderer instances whose names end in " (Instance)". The
        // LOD matching below strips that suffix.
        Material[] meshMaterials = meshRenderer.materials;
        List<Material> meshLODMaterials = null;
        if(meshLODRenderList != null)
        {
            meshLODMaterials = new List<Material>();
            foreach (var r in meshLODRenderList)
            {
                Material[] lodMaterials = r.materials;
                foreach (var m in lodMaterials)
                {
                    meshLODMaterials.Add(m);
                }
            }
        }
        
        foreach (Material material in meshMaterials)
        {
            // Only halo-shader materials are wrapped, so matIndex counts halo materials, not
            // renderer slots.
            if (ShaderPropertyTable.BelongToHaloShader(material.shader.name))
            {
                Material origin_material = material;
                HaloMaterial haloMaterial = new HaloMaterial(origin_material);

                // LOD
                if (meshLODMaterials != null)
                {
                    foreach (Material lodMat in meshLODMaterials)
                    {
                        // For example, "wood_lod0 (Instance)" becomes "wood_lod", which matches
                        // LOD materials named "wood_lod1 (Instance)" and "wood_lod2 (Instance)".
                        string lodStr = material.name.Replace(" (Instance)", string.Empty);
                        lodStr = lodStr.Replace("_lod0", "_lod");
                        if (lodMat.name.IndexOf(lodStr) >= 0)
                        {
                            haloMaterial.AddLod(lodMat);
                        }
                    }
                }

                m_MaterialList.Add(haloMaterial);
            }
        }
    }
    /// <summary>
    /// Builds one ShaderPropertyGroup per table group. BaseGroup and MaskGroup groups are always
    /// created with base value 1. Other groups are created only when the material has the base
    /// property, and that value is read with GetInt.
    /// </summary>
    private void InitMaterialFromObject()
    {
        foreach (HaloMaterial haloMaterial in m_MaterialList)
        {
            Material material = haloMaterial.material;

            for (int i = 0; i < ShaderPropertyTable.GetHaloGroupNums(); i++)
            {
                ShaderPropertyGroup shaderPropertyGroup = null;
                ShaderPropertyBaseGroup baseGroup = ShaderPropertyTable.GetHaloGroup(i);
                if (baseGroup.BaseProperty.ShaderType == ShaderPropertyType.BaseGroup
                    || baseGroup.BaseProperty.ShaderType == ShaderPropertyType.MaskGroup)
                {
                    ShaderPropertyItem baseProperty = new ShaderPropertyItem(baseGroup.BaseProperty, 1);
                    shaderPropertyGroup = new ShaderPropertyGroup(baseProperty);
                }
                else if (material.HasProperty(baseGroup.BaseProperty.SelfName))
                {
                    ShaderPropertyItem baseProperty = new ShaderPropertyItem(baseGroup.BaseProperty, material.GetInt(baseGroup.BaseProperty.SelfName));
                    shaderPropertyGroup = new ShaderPropertyGroup(baseProperty);
                }

                if (shaderPropertyGroup != null)
                {
                    foreach (ShaderPropertyBase item in baseGroup.childs)
                    {
                        if (baseGroup.BaseProperty.ShaderType == ShaderPropertyType.MaskGroup)
                        {
                            // Mask-group children are added whether or not the material has the
                            // property, with value 0 and marked open.
                            ShaderPropertyItem childItem = new ShaderPropertyItem(item, 0);
                            childItem.IsOpen = true;
                            shaderPropertyGroup.childs.Add(childItem);
                        }
                        else if (material.HasProperty(item.SelfName))
                        {
                            // Stays boxed int 0 if the value type matches none of the four
                            // branches.
                            object itemValue = 0;
                            if (item.ValueType == ShaderPropertyValueType.Int)
                            {
                                itemValue = material.GetInt(item.SelfName);
                            }
                            else if (item.ValueType == ShaderPropertyValueType.Float)
                            {
                                itemValue = material.GetFloat(item.SelfName);
                            }
                            else if (item.ValueType == ShaderPropertyValueType.Color)
                            {
                                itemValue = material.GetColor(item.SelfName);
                            }
                            else if (item.ValueType == ShaderPropertyValueType.Vector4)
                            {
                                itemValue = material.GetVector(item.SelfName);
                            }

                            ShaderPropertyItem childItem = new ShaderPropertyItem(item, itemValue);
                            shaderPropertyGroup.childs.Add(childItem);
                        }
                    }
                    haloMaterial.ShaderGroupList.Add(shaderPropertyGroup);
                }
            }
        }
    }

    /// <summary>
    /// Pairs materials by index, so both objects need the same halo-material count. On a mismatch
    /// it logs a warning and copies nothing. Cloned groups are appended to the existing
    /// ShaderGroupList rather than replacing it.
    /// </summary>
    private void CloneMaterialFromThing(ThingObject cloneThing)
    {
        if (m_MaterialList.Count != cloneThing.m_MaterialList.Count)
        {
            HBLog.Warning("Warning: material is inconsistent with clone thing.", null);
            return;
        }

        for (int i = 0; i < m_MaterialList.Count; i++)
        {
            HaloMaterial haloBase = m_MaterialList[i];
            HaloMaterial haloClone = cloneThing.m_MaterialList[i];

            haloBase.useEmiss = haloClone.useEmiss;
            for (int j=0; j < haloClone.ShaderGroupList.Count; j++)
            {
                ShaderPropertyGroup shaderPropertyGroup = haloClone.ShaderGroupList[j].Clone();
                haloBase.ShaderGroupList.Add(shaderPropertyGroup);
            }
        }
    }
    #endregion

    /// <summary>
    /// The element name is "Group" for groups, "Light" for lights, and otherwise "T_" followed by
    /// the thing id, or by the raw id in simple mode. Location, Rotation and Scale use local values
    /// with at most three decimals, so 1.23456 is written as "1.235".
    /// </summary>
    public XmlElement SaveToXml(XmlDocument xmlDoc, bool isSaveThing, bool isThingSimple = false)
    {
        bool isGroup = false;
        if (IsNormalGroup || (isSaveThing && IsThingGroup))
        {
            isGroup = true;
        }

        string elementName = "Group";
        if (!isGroup)
        {
            if (IsLight)
            {
                elementName = "Light";
            }
            else
            {
                elementName = "T_" + (isThingSimple ? this.ThingRawId : this.ThingId);
            }
        }
        XmlElement xmlParent = xmlDoc.CreateElement(elementName);
        xmlParent.SetAttribute("name", Name);
        if (this.thingLight != null)
        {
            xmlParent.SetAttribute("type", string.Empty + thingLight.type);
        }

        XmlElement xmlLocation = xmlDoc.CreateElement("Location");
        Vector3 localPos = gameObject.transform.localPosition;
        xmlLocation.SetAttribute("x", localPos.x.ToString("0.###"));
        xmlLocation.SetAttribute("y", localPos.y.ToString("0.###"));
        xmlLocation.SetAttribute("z", localPos.z.ToString("0.###"));
        xmlParent.AppendChild(xmlLocation);

        XmlElement xmlRotation = xmlDoc.CreateElement("Rotation");
        // eulerAngles returns each angle in the 0 to 360 range, so negative rotations are saved as
        // their positive equivalents.
        Vector3 locaRot = gameObject.transform.localRotation.eulerAngles;
        xmlRotation.SetAttribute("x", locaRot.x.ToString("0.###"));
        xmlRotation.SetAttribute("y", locaRot.y.ToString("0.###"));
        xmlRotation.SetAttribute("z", locaRot.z.ToString("0.###"));
        xmlParent.AppendChild(xmlRotation);

        XmlElement xmlScale = xmlDoc.CreateElement("Scale");
        Vector3 localScale = gameObject.transform.localScale;
        xmlScale.SetAttribute("x", localScale.x.ToString("0.###"));
        xmlScale.SetAttribute("y", localScale.y.ToString("0.###"));
        xmlScale.SetAttribute("z", localScale.z.ToString("0.###"));
        xmlParent.AppendChild(xmlScale);

        XmlElement xmlProperty = xmlDoc.CreateElement("Property");
        // Simple mode omits layer, hidden state and hide-on-light.
        if (!isThingSimple)
        {
            xmlProperty.SetAttribute("layer", m_Layer.ToString());
            if (!this.active)
            {
                xmlProperty.SetAttribute("hide", "1");
            }
            if (m_HideLightOn)
            {
                xmlProperty.SetAttribute("hidelo", "1");
            }
        }
        // Written only when the flag is set, so the value is always "1". LoadFromXml treats a
        // missing attribute as false.
        if (IsUseEmiss && m_DisableEmissLightOn)
        {
            xmlProperty.SetAttribute("delo", m_DisableEmissLightOn ? "1" : "0");
        }
        if (IsBeamLight)
        {
            BeamLightManage beamLight = gameObject.GetComponent<BeamLightManage>();
            if (beamLight)
            {
                // Colours come from Color.ToString in the "RGBA(r, g, b, a)" form that LoadFromXml
                // strips and splits.
                xmlProperty.SetAttribute("bl_hAngle", beamLight.LightHandlerAngle.ToString());
                xmlProperty.SetAttribute("bl_tAngle", beamLight.LightTuberAngle.ToString());
                xmlProperty.SetAttribute("bl_flareColor", beamLight.LenFareColor.ToString());
                xmlProperty.SetAttribute("bl_psColor", beamLight.ParticleStartColor.ToString());
                xmlProperty.SetAttribute("bl_peColor", beamLight.ParticleEndColor.ToString());
            }
        }
        else if (IsBeamLightGroup)
        {
            BeamLightGroup beamLight = gameObject.GetComponent<BeamLightGroup>();
            if (beamLight)
            {
                xmlProperty.SetAttribute("bl1_flareColor", beamLight.color1LenFare.ToString());
                xmlProperty.SetAttribute("bl1_psColor", beamLight.color1ParticleStart.ToString());
                xmlProperty.SetAttribute("bl1_peColor", beamLight.color1ParticleEnd.ToString());
                xmlProperty.SetAttribute("bl2_flareColor", beamLight.color2LenFare.ToString());
                xmlProperty.SetAttribute("bl2_psColor", beamLight.color2ParticleStart.ToString());
                xmlProperty.SetAttribute("bl2_peColor", beamLight.color2ParticleEnd.ToString());
            }
        }
        xmlParent.AppendChild(xmlProperty);

        if (!isGroup)
        {
            if (IsLight)
            {
                XmlElement xmlLight = xmlDoc.CreateElement("Light");
                xmlLight.SetAttribute("color", thingLight.color.ToString());
                xmlLight.SetAttribute("range", thingLight.range.ToString());
                xmlLight.SetAttribute("intensity", thingLight.intensity.ToString());
                xmlLight.SetAttribute("spotAngle", thingLight.spotAngle.ToString());
                xmlLight.SetAttribute("cullingMask", cullingMask.ToString());
                if (!m_LightEnable)
                {
                    xmlLight.SetAttribute("disable", "1");
                }
                xmlParent.AppendChild(xmlLight);
            }
            else
            {
                // One "Material_i" element per halo material. Simple mode writes base values for
                // groups other than BaseGroup and MaskGroup, open flags and child values. Full
                // mode writes only children that are open and differ from their OpenDefaultValue.
                // Elements without attributes, and an empty MatList, are not appended.
                XmlElement xmlMatList = xmlDoc.CreateElement("MatList");
                for (int matIndex = 0; matIndex < m_MaterialList.Count; matIndex++)
                {
                    HaloMaterial haloMat = m_MaterialList[matIndex];

                    XmlElement matItem = xmlDoc.CreateElement("Material_" + matIndex);

                    foreach (ShaderPropertyGroup group in haloMat.ShaderGroupList)
                    {
                        if (isThingSimple)
                        {
                            if (group.Property.BaseProperty.ShaderType != ShaderPropertyType.BaseGroup && group.Property.BaseProperty.ShaderType != ShaderPropertyType.MaskGroup)
                            {
                                matItem.SetAttribute(group.Property.BaseProperty.ByName, group.Property.Value.ToString());
                            }

                            // Equals(1) is true only when the value is a boxed int equal to 1. A
                            // float 1 would not match.
                            if (group.Property.Value.Equals(1))
                            {
                                foreach (ShaderPropertyItem item in group.childs)
                                {
                                    if (item.BaseProperty.ShaderType == ShaderPropertyType.MaskGroup)
                                    {
                                        // Mask children always get an open flag of "1" or "0".
                                        // Normal-open children get one only when open, and others
                                        // get none.
                                        matItem.SetAttribute("_open_" + item.BaseProperty.ByName, item.IsOpen ? "1" : "0");
                                    }
                                    else if (item.IsOpen && item.BaseProperty.ShaderOpen == ShaderPropertyOpen.Normal)
                                    {
                                        matItem.SetAttribute("_open_" + item.BaseProperty.ByName, "1");
                                    }

                                    if (item.BaseProperty.ShaderType != ShaderPropertyType.MaskGroup)
                                    {
                                        matItem.SetAttribute(item.BaseProperty.ByName, item.Value.ToString());
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (group.Property.Value.Equals(1))
                            {
                                foreach (ShaderPropertyItem item in group.childs)
                                {
                                    // A child with no OpenDefaultValue is never written in full
                                    // mode.
                                    if (item.IsOpen && item.OpenDefaultValue != null && !item.Value.Equals(item.OpenDefaultValue))
                                    {

                                        matItem.SetAttribute(item.BaseProperty.ByName, item.Value.ToString());
                                    }
                                }
                            }
                        }
                    }

                    if (matItem.HasAttributes)
                    {
                        xmlMatList.AppendChild(matItem);
                    }
                }

                if (xmlMatList.HasChildNodes)
                {
                    xmlParent.AppendChild(xmlMatList);
                }
            }
        }
        else
        {
            XmlElement xmlThingList = xmlDoc.CreateElement("ThingList");
            foreach (ThingObject item in m_Childs)
            {
                // Children are saved with isThingSimple left at its default of false, whatever
                // this call used.
                xmlThingList.AppendChild(item.SaveToXml(xmlDoc,isSaveThing));
            }
            xmlParent.AppendChild(xmlThingList);
        }


        return xmlParent;
    }
    /// <summary>
    /// Reads the child elements of an element produced by SaveToXml. Every child node must be an
    /// element, because the loop casts each one to XmlElement. Nodes with other names, such as
    /// ThingList, are ignored, so group children are not loaded here. Ends with a light refresh of
    /// this object only.
    /// </summary>
    public void LoadFromXml(XmlElement nodeList, bool isThingSimple = false)
    {
        char[] spSplit = { ',' };

        foreach (XmlElement node in nodeList)
        {
            Vector3 pos = Vector3.zero;
            Vector3 rot = Vector3.zero;
            Vector3 scale = new Vector3(1, 1, 1);
            if (node.Name == "Location")
            {
                pos.x = float.Parse(node.GetAttribute("x"));
                pos.y = float.Parse(node.GetAttribute("y"));
                pos.z = float.Parse(node.GetAttribute("z"));
                gameObject.transform.localPosition = pos;
            }
            else if (node.Name == "Rotation")
            {
                rot.x = float.Parse(node.GetAttribute("x"));
                rot.y = float.Parse(node.GetAttribute("y"));
                rot.z = float.Parse(node.GetAttribute("z"));
                gameObject.transform.localRotation = Quaternion.Euler(rot);
            }
            else if (node.Name == "Scale")
            {
                scale.x = float.Parse(node.GetAttribute("x"));
                scale.y = float.Parse(node.GetAttribute("y"));
                scale.z = float.Parse(node.GetAttribute("z"));
                gameObject.transform.localScale = scale;
            }
            else if (node.Name == "Property")
            {
                BeamLightManage beamLightManage = this.IsBeamLight ? gameObject.GetComponent<BeamLightManage>() : null;
                BeamLightGroup beamLightGroup = this.IsBeamLightGroup ? gameObject.GetComponent<BeamLightGroup>() : null;
                // Reset before reading, so a missing "delo" clears the flag. "hide" and "hidelo"
                // can only switch their states on, never off.
                m_DisableEmissLightOn = false;
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (attribute.Name == "layer")
                    {
                        m_Layer = int.Parse(node.GetAttribute("layer"));
                    }
                    else if (attribute.Name == "hide")
                    {
                        if (int.Parse(attribute.Value) > 0)
                        {
                            this.active = false;
                        }
                    }
                    else if (attribute.Name == "delo")
                    {
                        if (int.Parse(attribute.Value) > 0)
                        {
                            m_DisableEmissLightOn = true;
                        }
                    }
                    else if (attribute.Name == "hidelo")
                    {
                        if (int.Parse(attribute.Value) > 0)
                        {
                            m_HideLightOn = true;
                        }
                    }
                    else if (beamLightManage)
                    {
                        if (attribute.Name == "bl_hAngle")
                        {
                            beamLightManage.LightHandlerAngle = float.Parse(attribute.Value);
                        }
                        else if (attribute.Name == "bl_tAngle")
                        {
                            float tmpAngle = float.Parse(attribute.Value);
                            // Wraps large angles into the negative range. For example, 350 becomes
                            // -10 and 30 stays 30.
                            beamLightManage.LightTuberAngle = tmpAngle > 45 ? tmpAngle - 360 : tmpAngle;
                        }
                        else if (attribute.Name == "bl_flareColor" || attribute.Name == "bl_psColor" || attribute.Name == "bl_peColor")
                        {
                            // Strips the five-character "RGBA(" prefix and the closing ")". For
                            // example, "RGBA(1.000, 0.500, 0.000, 1.000)" leaves four
                            // comma-separated parts. Any other part count skips the attribute.
                            string valueStr = attribute.Value.Substring(5, attribute.Value.Length - 6);
                            string[] valueSplit = valueStr.Split(spSplit);
                            if (valueSplit.Length == 4)
                            {
                                Color value = new Color(float.Parse(valueSplit[0], CultureInfo.InvariantCulture), float.Parse(valueSplit[1], CultureInfo.InvariantCulture), float.Parse(valueSplit[2], CultureInfo.InvariantCulture), float.Parse(valueSplit[3], CultureInfo.InvariantCulture));
                                if (attribute.Name == "bl_flareColor")
                                {
                                    beamLightManage.LenFareColor = value;
                                }
                                else if (attribute.Name == "bl_psColor")
                                {
                                    beamLightManage.ParticleStartColor = value;
                                }
                                else if (attribute.Name == "bl_peColor")
                                {
                                    beamLightManage.ParticleEndColor = value;
                                }
                            }
                        }
                    }
                    else if (beamLightGroup)
                    {
                        if (attribute.Name == "bl1_flareColor" || attribute.Name == "bl1_psColor" || attribute.Name == "bl1_peColor"
                              || attribute.Name == "bl2_flareColor" || attribute.Name == "bl2_psColor" || attribute.Name == "bl2_peColor")
                        {
                            string valueStr = attribute.Value.Substring(5, attribute.Value.Length - 6);
                            string[] valueSplit = valueStr.Split(spSplit);
                            if (valueSplit.Length == 4)
                            {
                                Color value = new Color(float.Parse(valueSplit[0], CultureInfo.InvariantCulture), float.Parse(valueSplit[1], CultureInfo.InvariantCulture), float.Parse(valueSplit[2], CultureInfo.InvariantCulture), float.Parse(valueSplit[3], CultureInfo.InvariantCulture));
                                // Alpha above 0.9 is replaced with 60/255, about 0.235. A saved
                                // 1.0 therefore loads as 0.235, while 0.5 is kept.
                                if (value.a > 0.9f)
                                {
                                    value.a = 60 / 255f;
                                }
                                if (attribute.Name == "bl1_flareColor")
                                {
                                    beamLightGroup.color1LenFare = value;
                                }
                                else if (attribute.Name == "bl1_psColor")
                                {
                                    beamLightGroup.color1ParticleStart = value;
                                }
                                else if (attribute.Name == "bl1_peColor")
                                {
                                    beamLightGroup.color1ParticleEnd = value;
                                }
                                else if (attribute.Name == "bl2_flareColor")
                                {
                                    beamLightGroup.color2LenFare = value;
                                }
                                else if (attribute.Name == "bl2_psColor")
                                {
                                    beamLightGroup.color2ParticleStart = value;
                                }
                                else if (attribute.Name == "bl2_peColor")
                                {
                                    beamLightGroup.color2ParticleEnd = value;
                                }
                            }
                        }
                    }
                }
                // Runs once after all attributes, so both colour sets are pushed to the group
                // together, even if no colour attribute was present.
                if (beamLightGroup)
                {
                    beamLightGroup.SetColor(beamLightGroup.color1LenFare, beamLightGroup.color1ParticleStart, beamLightGroup.color1ParticleEnd, true);
                    beamLightGroup.SetColor(beamLightGroup.color2LenFare, beamLightGroup.color2ParticleStart, beamLightGroup.color2ParticleEnd, false);
                }
            }
            else if (node.Name == "MatList")
            {
                foreach (XmlElement matItem in node)
                {
                    if (matItem.Name.IndexOf("Material_") == 0)
                    {
                        // "Material_" is nine characters long, so "Material_3" gives index 3.
                        // Indexes outside the current material list are skipped.
                        int matIndex = int.Parse(matItem.Name.Substring(9));
                        if (matIndex >= 0 && matIndex < m_MaterialList.Count)
                        {
                            foreach (XmlAttribute matAttribute in matItem.Attributes)
                            {
                                // "_open_" is six characters long. Open flags are read only in
                                // simple mode, which is the only mode that writes them.
                                if (isThingSimple && matAttribute.Name.IndexOf("_open_") == 0)
                                {
                                    string pID = matAttribute.Name.Substring(6);
                                    ShaderPropertyBase spbItem = ShaderPropertyTable.GetShaderProperty(pID);
                                    if (spbItem != null)
                                    {
                                        m_MaterialList[matIndex].SetPropertyOpen(pID, int.Parse(matAttribute.Value) > 0);
                                    }
                                }
                                else
                                {
                                    ShaderPropertyBase shaderPropertyBase = ShaderPropertyTable.GetShaderProperty(matAttribute.Name);
                                    if (shaderPropertyBase != null)
                                    {
                                        if (shaderPropertyBase.ValueType == ShaderPropertyValueType.Int)
                                        {
                                                m_MaterialList[matIndex].SetProperty(matAttribute.Name, int.Parse(matAttribute.Value), isThingSimple, true);
                                        }
                                        else if (shaderPropertyBase.ValueType == ShaderPropertyValueType.Float)
                                        {
                                            m_MaterialList[matIndex].SetProperty(matAttribute.Name, float.Parse(matAttribute.Value), isThingSimple, true);
                                        }
                                        else if (shaderPropertyBase.ValueType == ShaderPropertyValueType.Color)
                                        {
                                            string valueStr = matAttribute.Value.Substring(5, matAttribute.Value.Length - 6);
                                            string[] valueSplit = valueStr.Split(spSplit);
                                            if (valueSplit.Length == 4)
                                            {

                                                Color value = new Color(float.Parse(valueSplit[0], CultureInfo.InvariantCulture), float.Parse(valueSplit[1], CultureInfo.InvariantCulture), float.Parse(valueSplit[2], CultureInfo.InvariantCulture), float.Parse(valueSplit[3], CultureInfo.InvariantCulture));
                                                m_MaterialList[matIndex].SetProperty(matAttribute.Name, value, isThingSimple, true);
                                            }
                                        }
                                        else if (shaderPropertyBase.ValueType == ShaderPropertyValueType.Vector4)
                                        {
                                            // Vector4 text has the "(x, y, z, w)" form, so one
                                            // character is stripped from each end.
                                            string valueStr = matAttribute.Value.Substring(1, matAttribute.Value.Length - 2);
                                            string[] valueSplit = valueStr.Split(spSplit);
                                            if (valueSplit.Length == 4)
                                            {
                                                Vector4 value = new Vector4(float.Parse(valueSplit[0], CultureInfo.InvariantCulture), float.Parse(valueSplit[1], CultureInfo.InvariantCulture), float.Parse(valueSplit[2], CultureInfo.InvariantCulture), float.Parse(valueSplit[3], CultureInfo.InvariantCulture));
                                                m_MaterialList[matIndex].SetProperty(matAttribute.Name, value, isThingSimple, true);
                                            }
                                        }
                                    }
                                }
                            }
                            // Simple-mode data may switch emission on, so useEmiss and
                            // m_IsUseEmiss are updated from the loaded use_Emiss value.
                            if (isThingSimple)
                            {
                                ShaderPropertyItem emissProperty = m_MaterialList[matIndex].GetPropertyItem("use_Emiss");
                                if (emissProperty != null && (int)emissProperty.Value == 1)
                                {
                                    m_IsUseEmiss = true;
                                    m_MaterialList[matIndex].useEmiss = true;
                                }
                            }
                        }
                    }

                }
            }
            else if (node.Name == "Light" && IsLight)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (attribute.Name == "color")
                    {
                        string valueStr = attribute.Value.Substring(5, attribute.Value.Length - 6);
                        string[] valueSplit = valueStr.Split(spSplit);
                        if (valueSplit.Length == 4)
                        {
                            Color value = new Color(float.Parse(valueSplit[0], CultureInfo.InvariantCulture), float.Parse(valueSplit[1], CultureInfo.InvariantCulture), float.Parse(valueSplit[2], CultureInfo.InvariantCulture), float.Parse(valueSplit[3], CultureInfo.InvariantCulture));
                            thingLight.color = value;
                        }
                    }
                    else if (attribute.Name == "range")
                    {
                        thingLight.range = float.Parse(attribute.Value);
                    }
                    else if (attribute.Name == "intensity")
                    {
                        thingLight.intensity = float.Parse(attribute.Value);
                    }
                    else if (attribute.Name == "spotAngle")
                    {
                        thingLight.spotAngle = float.Parse(attribute.Value);
                    }
                    else if (attribute.Name == "cullingMask")
                    {
                        SetLightCullingMask(int.Parse(attribute.Value));
                    }
                    else if (attribute.Name == "disable")
                    {
                        if (int.Parse(attribute.Value) > 0)
                        {
                            // Only clears the flag and never sets it true. The final
                            // ForceResetWithLight call applies it to the Light components.
                            m_LightEnable = false;
                        }
                    }
                }
            }
        }

        // Brings the loaded flags into effect at once under the current isLightOff. forChilds is
        // false, so only this object is refreshed.
        if (m_IsUseEmiss || m_HideLightOn || IsLight || IsBeamLight || IsBeamLightGroup)
        {
            ForceResetWithLight(false);
        }
    }

    /// <summary>
    /// Uses the same group test as SaveToXml. Groups recurse into their children, while other
    /// objects add their non-empty id once, with duplicates skipped.
    /// </summary>
    public void GetThingAllIds(List<string> allThingIds, bool isSaveThing = false)
    {
        bool isGroup = false;
        if (IsNormalGroup || (isSaveThing && IsThingGroup))
        {
            isGroup = true;
        }

        if (!isGroup)
        {
            if (!string.IsNullOrEmpty(ThingId))
            {
                if (!allThingIds.Contains(ThingId))
                {
                    allThingIds.Add(ThingId);
                }
            }
        }
        else
        {
            foreach (ThingObject item in ChildThings)
            {
                item.GetThingAllIds(allThingIds, isSaveThing);
            }
        }
    }
    /// <summary>
    /// Counts leaves with a non-empty id. A node with children ignores its own id. For example, a
    /// group holding one leaf with an id and one without returns 1.
    /// </summary>
    public int GetThingAllNum()
    {
        int thingNum = 0;
        if (ChildThings.Count > 0)
        {
            foreach (ThingObject item in ChildThings)
            {
                thingNum += item.GetThingAllNum();
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(m_Id))
            {
                thingNum = 1;
            }
        }

        return thingNum;
    }

    public ThingObject Clone()
    {
        // The copy is placed under the same parent Transform. Its m_Parent is not serialized, so
        // the root copy has no ParentThing until the caller assigns one.
        GameObject cloneObject = Instantiate(gameObject, gameObject.transform.parent);
        ThingObject item = cloneObject.GetComponent<ThingObject>();
        item.RefactorFromThing(this);
        return item;
    }

    /// <summary>
    /// Rebuilds unserialized state on a fresh copy. Things rebuild the material list from the
    /// renderer and copy shader groups from the source instead of reading material values. Lights
    /// rebuild the LightProperty and reapply the mask. Groups pair children by sibling index, link
    /// them and recurse. Area objects are left as they are.
    /// </summary>
    private void RefactorFromThing(ThingObject cloneThing)
    {
        if (ObjectType == ThingObjectType.Thing || ObjectType == ThingObjectType.ThingRaw)
        {
            InitMaterialBase();
            CloneMaterialFromThing(cloneThing);
        }
        else if (ObjectType == ThingObjectType.Light)
        {
            InitLight();
            SetLightCullingMask(cullingMask);
        }
        else if (ObjectType == ThingObjectType.Group)
        {
            // Children are paired only when both sides have the same child count. Otherwise a
            // warning is logged and no child is linked.
            if (gameObject.transform.childCount == cloneThing.gameObject.transform.childCount)
            {
                for (int i = 0; i < gameObject.transform.childCount; i++)
                {
                    ThingObject it = gameObject.transform.GetChild(i).GetComponent<ThingObject>();
                    ThingObject cloneIt = cloneThing.gameObject.transform.GetChild(i).GetComponent<ThingObject>();
                    if (it)
                    {
                        // Linking through ParentThing also fills this copy's fresh m_Childs list.
                        it.ParentThing = this;
                        it.RefactorFromThing(cloneIt);
                    }
                }
            }
            else
            {
                HBLog.Warning("Warning: child is inconsistent with clone thing.", null);
            }
        }
    }

    public void DebugInfo(int level = 0)
    {
        string levelStr = string.Empty;
        // The depth sets the prefix: level 2 gives "--/ ", and each child is printed one level
        // deeper.
        for (int i = 0; i < level; i++)levelStr += "-";
        levelStr += "/ ";
        HBLog.Debug(levelStr + ThingId + " - " + Name + " - " + ObjectType + " | " + isInHall + " - " + m_Layer, null);

        level += 1;
        foreach (var item in m_Childs)
        {
            item.DebugInfo(level);
        }
    }
}
