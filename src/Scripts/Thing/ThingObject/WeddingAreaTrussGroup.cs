/*
 * Every pair of template light and anchor gets one clone. Adding a light clones it onto all
 * anchors, and adding an anchor clones all lights onto it, so 3 lights and 4 anchors give 12
 * clones. ClearCloneThings keeps the templates but drops anchors and clones. ClearThings drops
 * templates and clones, and drops anchors only when removeNode is set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 桁架灯区域：方案中的桁架灯作为模板，复制到2D户型中每个桁架的锚点上
/// </summary>
public class WeddingAreaTrussGroup : WeddingArea
{
    #region member variables
    private List<GameObject> m_TrussLightList = new List<GameObject>();     // 桁架灯模板
    private List<AnchorObject> m_AnchorList = new List<AnchorObject>();     // 桁架锚点
    private List<GameObject> m_CloneList = new List<GameObject>();          // 桁架灯克隆
    #endregion

    #region public methods
    public void AddTrussLight(GameObject trussLight)
    {
        m_TrussLightList.Add(trussLight);
        foreach (AnchorObject anchor in m_AnchorList)
        {
            CloneTrussLight(trussLight, anchor);
        }
    }

    public void SetAreaAnchorFromPosition(Vector3 position, float angleY, Vector3 scale)
    {
        AnchorObject anchor = new AnchorObject();
        anchor.position = position;
        anchor.rotation = new Vector3(0f, angleY, 0f);
        anchor.scale = scale;
        m_AnchorList.Add(anchor);
        foreach (GameObject trussLight in m_TrussLightList)
        {
            CloneTrussLight(trussLight, anchor);
        }
    }

    // hideTemplate: 户型大厅中只显示桁架上的克隆，模板灯隐藏
    public void ClearCloneThings(bool hideTemplate)
    {
        DestroyClones();
        m_AnchorList.Clear();
        foreach (GameObject trussLight in m_TrussLightList)
        {
            // The implicit bool check skips templates that have been destroyed.
            if (trussLight)
            {
                trussLight.SetActive(!hideTemplate);
            }
        }
    }

    public override void ClearThings(bool removeNode = true)
    {
        base.ClearThings(removeNode);
        DestroyClones();
        m_TrussLightList.Clear();
        if (removeNode)
        {
            // Kept anchors receive clones of any light added later.
            m_AnchorList.Clear();
        }
    }

    public override void ForceResetWithLight(bool forChilds = true)
    {
        base.ForceResetWithLight(forChilds);
        foreach (GameObject clone in m_CloneList)
        {
            ThingObject thing = clone.GetComponent<ThingObject>();
            if (thing)
            {
                thing.ForceResetWithLight(forChilds);
            }
        }
    }
    #endregion

    #region private methods
    private void CloneTrussLight(GameObject trussLight, AnchorObject anchor)
    {
        GameObject clone = Instantiate(trussLight, gameObject.transform);
        // Instantiate copies the template's active state, and ClearCloneThings may have hidden the
        // template, so the clone is switched on.
        clone.SetActive(true);
        clone.transform.position = anchor.position;
        clone.transform.rotation = Quaternion.Euler(anchor.rotation);
        // Scales multiply per axis: template (1, 2, 1) and anchor (3, 1, 1) give (3, 2, 1).
        // Position and rotation are set in world space.
        clone.transform.localScale = Vector3.Scale(trussLight.transform.localScale, anchor.scale);
        m_CloneList.Add(clone);
    }

    private void DestroyClones()
    {
        foreach (GameObject clone in m_CloneList)
        {
            Destroy(clone);
        }
        m_CloneList.Clear();
    }
    #endregion
}
