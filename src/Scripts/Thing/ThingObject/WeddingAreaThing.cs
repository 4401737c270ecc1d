/*
 * Copies the position and scale of the hallAnchor child into the area anchor, with rotation reset
 * to zero; without that child nothing changes.
 */
using UnityEngine;

/// <summary>
/// 独立素材区域（不关联宴会厅），摆在宴会厅的观察位置
/// </summary>
public class WeddingAreaThing : WeddingArea
{
    public void SetAreaAnchorFromNode(Transform anchorRoot)
    {
        Transform anchorNode = anchorRoot.Find("hallAnchor");
        if (anchorNode)
        {
            areaAnchor.FromObject(anchorNode);
            areaAnchor.rotation = Vector3.zero;
            ApplyAnchor();
        }
    }
}
