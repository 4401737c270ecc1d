/*
 * Holds world position, world Euler angles and local scale. Both copy methods copy the three
 * vectors by value, so later changes to the source don't carry over.
 */
using UnityEngine;

/// <summary>
/// 锚点：功能区域和摄像机的摆放位置、旋转（欧拉角）和缩放
/// </summary>
public class AnchorObject
{
    public Vector3 position = Vector3.zero;
    public Vector3 rotation = Vector3.zero;
    public Vector3 scale = Vector3.one;

    public void FromObject(Transform trans)
    {
        position = trans.position;
        rotation = trans.eulerAngles;
        scale = trans.localScale;
    }

    public void FromAnchor(AnchorObject anchor)
    {
        position = anchor.position;
        rotation = anchor.rotation;
        scale = anchor.scale;
    }
}
