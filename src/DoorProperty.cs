/*
 * Lays out a door assembly from its inspector values. SetDoorData is the public entry and runs
 * SetDoorHeight on this component. That method first deletes child objects whose names end in
 * "(Clone)". It then gives doorHeight to the frame and door-leaf LayoutDecProperty components and
 * sizes the top piece to fill the rest of Height, placing it on the frame. Last, it sets each
 * leaf's yaw from its OpenDoorType. Single doors also flip the leaf with a negative x scale
 * according to isMirror.
 */
using UnityEngine;

[AddComponentMenu("Effects/DoorProperty")]
public class DoorProperty : MonoBehaviour
{
    /// <summary>
    /// Total height of the assembly; the top piece receives Height minus the frame height, e.g.
    /// Height 3 and doorHeight 2.1 give a top Height of 0.9 placed at local y 2.1.
    /// </summary>
    public float Height;
    /// <summary>
    /// Height given to the frame and to every leaf that gets resized; nothing here clamps it to
    /// Height, so a larger value makes the top piece's Height negative.
    /// </summary>
    public float doorHeight;
    public DoorType doorType;
    public GameObject doorFrameObj;
    public GameObject topObj;
    public GameObject openDoorObj;
    public OpenDoorType openDoorType;
    /// <summary>
    /// Second leaf and its opening type; only the DualDoor branch reads these two fields.
    /// </summary>
    public GameObject openDoorObj_1;
    public OpenDoorType openDoorType_1;
    /// <summary>
    /// Only the SingleDoor branch reads this. True makes the leaf's x scale negative and false
    /// makes it positive.
    /// </summary>
    public bool isMirror;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Entry point for callers; it acts on this component's own fields and children.
    /// </summary>
    public void SetDoorData()
    {
        SetDoorHeight(this);
    }

    /// <summary>
    /// Walks the direct children only, from the last index down to 0. DestroyImmediate removes a
    /// child at once and shifts later indices, so counting down keeps the indices still to visit
    /// valid.
    /// </summary>
    void ClearMiddleCloneObj(Transform trans)
    {
        for (int cC = trans.childCount - 1; cC >= 0; --cC)
        {
            GameObject tChgo = trans.GetChild(cC).gameObject;
            if (tChgo.name.EndsWith("(Clone)"))
            {
                DestroyImmediate(trans.GetChild(cC).gameObject);
            }
        }
    }

    /// <summary>
    /// 设置门高度
    /// </summary>
    void SetDoorHeight(DoorProperty doorProperty)
    {
        // Runs before the frame/top check, so clones are removed even when the method then only
        // logs an error.
        ClearMiddleCloneObj(doorProperty.transform);


        // Both the frame and the top piece are needed for either door type; without one of them
        // nothing is laid out.
        if (doorProperty.doorFrameObj != null && doorProperty.topObj != null)
        {
            switch (doorProperty.doorType)
            {

                #region 单扇门的处理
                case DoorType.SingleDoor:
                    // ComputePut is called after each Height assignment, so the new value takes
                    // effect before the next step reads it.
                    LayoutDecProperty doorFrameProperty = doorProperty.doorFrameObj.GetComponent<LayoutDecProperty>();
                    doorFrameProperty.Height = doorProperty.doorHeight;
                    doorFrameProperty.ComputePut();

                    if (doorProperty.openDoorObj != null)
                    {
                        LayoutDecProperty openDoorProperty = doorProperty.openDoorObj.GetComponent<LayoutDecProperty>();
                        openDoorProperty.Height = doorProperty.doorHeight;
                        openDoorProperty.ComputePut();
                    }

                    LayoutDecProperty topProperty = doorProperty.topObj.GetComponent<LayoutDecProperty>();

                    // Reads the frame's Height back after its ComputePut call rather than reusing
                    // doorHeight, so the top starts where the frame ends.
                    topProperty.Height = doorProperty.Height - doorFrameProperty.Height;
                    topProperty.transform.localPosition = new Vector3(topProperty.transform.localPosition.x, doorFrameProperty.Height, topProperty.transform.localPosition.z);

                    //门板方向
                    if (doorProperty.openDoorObj != null)
                    {
                        Vector3 scale = doorProperty.openDoorObj.transform.localScale;
                        Vector3 pos = doorProperty.openDoorObj.transform.localPosition;
                        // Makes the sign of the leaf's x scale match isMirror. When it flips, the
                        // x position is negated too, which moves the leaf to the mirrored side of
                        // the parent's origin.
                        if (doorProperty.isMirror == false)
                        {
                            if (scale.x < 0)
                            {
                                doorProperty.openDoorObj.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
                                doorProperty.openDoorObj.transform.localPosition = new Vector3(-pos.x, pos.y, pos.z);
                            }
                        }
                        else
                        {
                            if (scale.x > 0)
                            {
                                doorProperty.openDoorObj.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
                                doorProperty.openDoorObj.transform.localPosition = new Vector3(-pos.x, pos.y, pos.z);
                            }

                        }
                        // Scale is read again because the flip above may have changed its sign,
                        // and the yaw choice below depends on it.
                        scale = doorProperty.openDoorObj.transform.localScale;
                        switch (doorProperty.openDoorType)
                        {
                            case OpenDoorType.Close:
                                doorProperty.openDoorObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                                break;
                            case OpenDoorType.Door_Minus90:
                                // A mirrored leaf gets the opposite yaw so that it swings the same
                                // way relative to its hinge. For example, isMirror true with
                                // Door_Minus90 leaves scale.x negative and gives a yaw of +90.
                                if (scale.x < 0)
                                {
                                    doorProperty.openDoorObj.transform.localEulerAngles = new Vector3(0, 90, 0);
                                }
                                else
                                {
                                    doorProperty.openDoorObj.transform.localEulerAngles = new Vector3(0, -90, 0);
                                }

                                break;
                            case OpenDoorType.Door_Plus90:
                                if (scale.x < 0)
                                {
                                    doorProperty.openDoorObj.transform.localEulerAngles = new Vector3(0, -90, 0);
                                }
                                else
                                {
                                    doorProperty.openDoorObj.transform.localEulerAngles = new Vector3(0, 90, 0);
                                }
                                break;
                        }
                    }

                    // In this branch the top piece is computed last, after the leaf has been
                    // resized and rotated.
                    topProperty.ComputePut();

                    break;
                #endregion


                #region 双扇门的处理
                case DoorType.DualDoor:

                    // Uses the same frame and top layout as the single door, but the top is
                    // computed before the leaves.
                    LayoutDecProperty doorFrameProperty_1 = doorProperty.doorFrameObj.GetComponent<LayoutDecProperty>();

                    doorFrameProperty_1.Height = doorProperty.doorHeight;
                    doorFrameProperty_1.ComputePut();

                    LayoutDecProperty topProperty_1 = doorProperty.topObj.GetComponent<LayoutDecProperty>();

                    topProperty_1.Height = doorProperty.Height - doorFrameProperty_1.Height;
                    topProperty_1.transform.localPosition = new Vector3(topProperty_1.transform.localPosition.x, doorFrameProperty_1.Height, topProperty_1.transform.localPosition.z);
                    topProperty_1.ComputePut();

                    // Both leaves must be assigned. If only one is set, neither is resized or
                    // rotated.
                    if (doorProperty.openDoorObj != null && doorProperty.openDoorObj_1 != null)
                    {
                        LayoutDecProperty openDoorProperty = doorProperty.openDoorObj.GetComponent<LayoutDecProperty>();
                        openDoorProperty.Height = doorProperty.doorHeight;
                        openDoorProperty.ComputePut();

                        LayoutDecProperty openDoorProperty_1 = doorProperty.openDoorObj_1.GetComponent<LayoutDecProperty>();
                        openDoorProperty_1.Height = doorProperty.doorHeight;
                        openDoorProperty_1.ComputePut();
                    }

                    if (doorProperty.openDoorObj != null && doorProperty.openDoorObj_1 != null)
                    {
                        // No mirroring here: each leaf's yaw comes straight from its own type
                        // (Close 0, Minus90 -90, Plus90 90), whatever its scale.
                        switch (doorProperty.openDoorType)
                        {
                            case OpenDoorType.Close:
                                doorProperty.openDoorObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                                break;
                            case OpenDoorType.Door_Minus90:
                                doorProperty.openDoorObj.transform.localEulerAngles = new Vector3(0, -90, 0);
                                break;
                            case OpenDoorType.Door_Plus90:
                                doorProperty.openDoorObj.transform.localEulerAngles = new Vector3(0, 90, 0);
                                break;
                        }

                        switch (doorProperty.openDoorType_1)
                        {
                            case OpenDoorType.Close:
                                doorProperty.openDoorObj_1.transform.localEulerAngles = new Vector3(0, 0, 0);
                                break;
                            case OpenDoorType.Door_Minus90:
                                doorProperty.openDoorObj_1.transform.localEulerAngles = new Vector3(0, -90, 0);
                                break;
                            case OpenDoorType.Door_Plus90:

                                doorProperty.openDoorObj_1.transform.localEulerAngles = new Vector3(0, 90, 0);
                                break;
                        }
                    }

                    break;
                    #endregion
            }
        }
        else
        {
            // Reached when doorFrameObj or topObj is unassigned; the clone cleanup above has
            // already run by then.
            Debug.LogError("请检测【" + doorProperty.transform.name + "】对象门框、门上边墙、门板不存在");
        }


    }


    /// <summary>
    /// Picks which branch of SetDoorHeight runs. DualDoor uses the second leaf fields, and
    /// SingleDoor uses isMirror.
    /// </summary>
    public enum DoorType
    {
        SingleDoor,
        DualDoor
    }
    /// <summary>
    /// Yaw preset for a leaf: Close sets all local Euler angles to zero, and the two others turn
    /// the leaf a quarter turn about its local y axis.
    /// </summary>
    public enum OpenDoorType
    {
        Close,
        Door_Minus90,
        Door_Plus90
    }
}
