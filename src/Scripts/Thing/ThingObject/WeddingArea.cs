/*
 * Represents one functional area of a plan as a ThingObject that owns child things, a placement
 * anchor and a camera anchor. InitArea sets the area's identity and places its node through
 * ApplyAnchor, which also derives a default camera view from the anchor. The camera methods record
 * and restore the main camera for each area and switch between a perspective view and a top-down
 * orthographic view. The XML methods save the children and the anchor, and reload the anchor
 * unless isLayout or hallMatch is set. Vectors are written as comma-separated invariant-culture
 * numbers.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// 方案的功能区域（宴会厅、舞台、迎宾区、桌子等），包含区域内的物件、摆放锚点和摄像机锚点
/// </summary>
public class WeddingArea : ThingObject
{
    private const float CameraHeight = 1.6f;    // 摄像机锚点的高度
    private const float CameraDistance = 6f;    // 摄像机在区域正前方的距离（宴会厅锚点本身就是观察点）
    private const float TopViewHeight = 30f;    // 顶视图摄像机的高度

    #region member variables
    private WeddingAreaType m_AreaType;
    private string m_AliasName;
    private bool m_HasEdited;
    private bool m_IsAreaExist = true;
    public AnchorObject areaAnchor = new AnchorObject();
    public AnchorObject cameraAnchor = new AnchorObject();
    #endregion

    #region properties
    public WeddingAreaType AreaType { get { return m_AreaType; } }
    public string AliasName { get { return m_AliasName; } }
    public bool HasEdited { get { return m_HasEdited; } set { m_HasEdited = value; } }
    // 2D户型中没有该功能区时，区域不显示
    public bool IsAreaExist { get { return m_IsAreaExist; } set { m_IsAreaExist = value; } }
    /// <summary>
    /// Virtual, so subclasses can supply a different list; ClearThings and SaveToXml both go
    /// through it.
    /// </summary>
    public virtual List<ThingObject> ThingList { get { return ChildThings; } }
    #endregion

    #region public methods
    public void InitArea(string name, string aliasName, WeddingAreaType areaType)
    {
        InitThing(name, string.Empty, ThingObjectType.Area);
        m_AliasName = aliasName;
        m_AreaType = areaType;
        ApplyAnchor();
    }

    public void RemoveThing(ThingObject thing)
    {
        if (thing != null)
        {
            // In Unity, Destroy only takes effect at the end of the frame, so the parent link is
            // cleared now.
            thing.ParentThing = null;
            Destroy(thing.gameObject);
            m_HasEdited = true;
        }
    }

    // removeNode: 同时删除克隆的节点（桌子、桁架，见子类）
    public virtual void ClearThings(bool removeNode = true)
    {
        // A copy is iterated because RemoveThing clears each thing's parent, which can change
        // ThingList during the loop.
        List<ThingObject> things = new List<ThingObject>(ThingList);
        foreach (ThingObject thing in things)
        {
            RemoveThing(thing);
        }
        // Resetting here overrides the true set by each RemoveThing, so a full clear does not
        // count as an edit.
        m_HasEdited = false;
    }

    // show: 显示或隐藏区域；showAll: 桌子、桁架等同时显示所有克隆（宴会厅全景）
    public virtual void Toggle(bool show, bool showAll = true)
    {
        // An area flagged as absent stays hidden even when show is true.
        gameObject.SetActive(show && m_IsAreaExist);
    }

    // 把区域节点摆到锚点，摄像机锚点取区域（或上级区域）正前方的观察位置
    public void ApplyAnchor(AnchorObject parent = null)
    {
        Transform trans = gameObject.transform;
        trans.position = areaAnchor.position;
        trans.rotation = Quaternion.Euler(areaAnchor.rotation);
        trans.localScale = areaAnchor.scale;

        AnchorObject viewAnchor = parent != null ? parent : areaAnchor;
        // Example: a stage anchor at (0,0,0) with rotation y = 90 gives forward (1,0,0), so the
        // camera anchor lands at (6,1.6,0) facing y = 270, back toward the area. The hall, and any
        // area given a parent, uses distance 0, so the camera stands on the anchor itself.
        float distance = AreaType == WeddingAreaType.Hall || parent != null ? 0f : CameraDistance;
        Vector3 forward = Quaternion.Euler(0f, viewAnchor.rotation.y, 0f) * Vector3.forward;
        cameraAnchor.position = viewAnchor.position + forward * distance + Vector3.up * CameraHeight;
        cameraAnchor.rotation = new Vector3(0f, viewAnchor.rotation.y + 180f, 0f);
        cameraAnchor.scale = Vector3.one;
    }

    public void RecordCameraAnchor()
    {
        Camera cam = Camera.main;
        // A top view never overwrites the stored camera anchor, so it keeps the last perspective
        // pose.
        if (cam != null && !cam.orthographic)
        {
            cameraAnchor.FromObject(cam.transform);
        }
    }

    public void RestoreCameraAnchor()
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return;
        }
        if (cam.orthographic)
        {
            // 顶视图：在区域正上方向下看
            cam.transform.position = areaAnchor.position + Vector3.up * TopViewHeight;
            // Only the yaw of the stored anchor is reused, so the top view keeps the heading of
            // the perspective view.
            cam.transform.rotation = Quaternion.Euler(90f, cameraAnchor.rotation.y, 0f);
        }
        else
        {
            cam.transform.position = cameraAnchor.position;
            cam.transform.rotation = Quaternion.Euler(cameraAnchor.rotation);
        }
    }

    public void SwitchCameraMode(bool topView)
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return;
        }
        // Recording before the switch stores the current perspective pose, and restoring after it
        // moves the camera to the pose for the new mode.
        RecordCameraAnchor();
        cam.orthographic = topView;
        RestoreCameraAnchor();
    }
    #endregion

    #region xml methods
    public virtual XmlElement SaveToXml(XmlDocument xmlDoc)
    {
        // The element takes the area's Name, so Name must be a valid XML element name or
        // CreateElement throws.
        XmlElement areaNode = xmlDoc.CreateElement(Name);
        foreach (ThingObject thing in ThingList)
        {
            areaNode.AppendChild(thing.SaveToXml(xmlDoc, false));
        }
        return areaNode;
    }

    public virtual XmlElement SaveAnchorToXml(XmlDocument xmlDoc)
    {
        XmlElement anchorNode = xmlDoc.CreateElement(Name);
        anchorNode.AppendChild(AnchorToXml(xmlDoc, areaAnchor));
        return anchorNode;
    }

    // 宴会厅模式或户型大厅中锚点来自当前大厅，方案中保存的锚点只用于原大厅
    public virtual void LoadAnchorFromXml(XmlElement anchorNode, bool isLayout, bool hallMatch)
    {
        if (isLayout || hallMatch)
        {
            return;
        }
        // Only the first child element is read; any further anchors are ignored.
        foreach (XmlElement node in anchorNode)
        {
            areaAnchor = AnchorFromXml(node);
            ApplyAnchor();
            break;
        }
    }

    protected static XmlElement AnchorToXml(XmlDocument xmlDoc, AnchorObject anchor)
    {
        XmlElement node = xmlDoc.CreateElement("Anchor");
        node.SetAttribute("position", VectorToString(anchor.position));
        node.SetAttribute("rotation", VectorToString(anchor.rotation));
        node.SetAttribute("scale", VectorToString(anchor.scale));
        return node;
    }

    protected static AnchorObject AnchorFromXml(XmlElement node)
    {
        AnchorObject anchor = new AnchorObject();
        anchor.position = VectorFromString(node.GetAttribute("position"), Vector3.zero);
        anchor.rotation = VectorFromString(node.GetAttribute("rotation"), Vector3.zero);
        anchor.scale = VectorFromString(node.GetAttribute("scale"), Vector3.one);
        return anchor;
    }

    private static string VectorToString(Vector3 v)
    {
        // At most three decimals in invariant culture: (1.23456, 0, -2.5) becomes "1.235,0,-2.5",
        // so the separators never clash with a decimal comma.
        return v.x.ToString("0.###", CultureInfo.InvariantCulture) + "," + v.y.ToString("0.###", CultureInfo.InvariantCulture) + "," + v.z.ToString("0.###", CultureInfo.InvariantCulture);
    }

    private static Vector3 VectorFromString(string value, Vector3 defaultValue)
    {
        // A missing attribute reads as an empty string, which splits into one part and yields the
        // default. Three parts that are not numbers make float.Parse throw.
        string[] values = value.Split(',');
        if (values.Length != 3)
        {
            return defaultValue;
        }
        return new Vector3(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture), float.Parse(values[2], CultureInfo.InvariantCulture));
    }
    #endregion
}
