/*
 * Builds a door layout under this object in one call: CreateMultiDoorData first destroys children
 * left from a previous build (names ending in "(Clone)"), then, by doorType, shows the single-leaf
 * template, the double-leaf template or both and hides every other child. Each shown template gets
 * Height and its own door height pushed into its DoorProperty, is rebuilt with SetDoorData and is
 * moved to the local origin. In MultiDoor mode doorNum then picks a row of templates and clones
 * laid side by side along local X, spaced by singleWidth and twoDoorWidth and centered on the
 * origin.
 */
using UnityEngine;

public class MultiDoorProperty : MonoBehaviour
{
    /// <summary>
    /// 单扇门
    /// 双扇门
    /// 对开门
    /// </summary>
    public enum DoorType
    {
        SingleDoor,
        DualDoor,
        MultiDoor,
    }

	//门高
	public float Height;

	/// <summary>
	/// Selects the branch in CreateMultiDoor: SingleDoor uses only singleDoor, DualDoor only
	/// twoDoor, and MultiDoor uses both plus doorNum.
	/// </summary>
	public DoorType doorType;

    //单扇门
    public DoorProperty singleDoor;
	/// <summary>
	/// Copied into the single template's DoorProperty.doorHeight before SetDoorData, while Height
	/// goes to both templates.
	/// </summary>
	public float doorHeight;
	/// <summary>
	/// Width of one single leaf as used for spacing; rows only join without gaps or overlap when
	/// this matches the template's real width.
	/// </summary>
	public float singleWidth;

	//是否产生镜像
	public bool isMirror;
    
    //双扇门
    public DoorProperty twoDoor;
    /// <summary>
    /// Door height given to the double template in place of doorHeight.
    /// </summary>
    public float doorHeight_1;

    /// <summary>
    /// Width of one double-leaf unit used for spacing, in the same way as singleWidth.
    /// </summary>
    public float twoDoorWidth;
	/// <summary>
	/// Leaf count for MultiDoor mode, counting a double as two: 1 shows one single, 2 one double, 3
	/// one of each, 4 two doubles, and above 4 a mix whose singles plus twice its doubles equals
	/// doorNum; zero or less only logs an error.
	/// </summary>
	public int doorNum;

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Public entry for rebuilding the layout; it can be run repeatedly because each run first
    /// removes the clones made by the previous one.
    /// </summary>
    public void CreateMultiDoorData()
    {
        CreateMultiDoor(this);
    }

    /// <summary>
    /// 一键生成门对象
    /// </summary>
    /// <param name="multiDoor"></param>
    private void CreateMultiDoor(MultiDoorProperty multiDoor)
    {
        // Runs before the show/hide loops so that old clones are already gone and not visited
        // among the children, and so repeated builds do not stack copies.
        ClearMiddleCloneObj(multiDoor.transform);

        //第一个子对象为单扇
        //第二个子对象为双扇
        switch (multiDoor.doorType)
        {
            case DoorType.SingleDoor:
                if (multiDoor.singleDoor != null)
                {
                    // Only a direct child that is the singleDoor object is shown; every other
                    // child, including the double template, is hidden.
                    for (int i = 0; i < multiDoor.transform.childCount; i++)
                    {
                        Transform child = multiDoor.transform.GetChild(i);
                        if (child != multiDoor.singleDoor.transform)
                        {
                            child.gameObject.SetActive(false);
                        }
                        else
                        {
                            child.gameObject.SetActive(true);
                        }
                    }

                    DoorProperty door = multiDoor.singleDoor.GetComponent<DoorProperty>();
                    door.Height = multiDoor.Height;
                    door.doorHeight = multiDoor.doorHeight;
                    door.SetDoorData();

                    // The template is reset to the origin because a MultiDoor build may have moved
                    // it off center.
                    door.transform.localPosition = Vector3.zero;
                }
                else
                {
                    Debug.LogError("请检测【" + multiDoor.transform.name + "】对象singleDoor不存在");
                }
                break;
            case DoorType.DualDoor:
                if (multiDoor.twoDoor != null)
                {
                    for (int i = 0; i < multiDoor.transform.childCount; i++)
                    {
                        Transform child = multiDoor.transform.GetChild(i);
                        if (child != multiDoor.twoDoor.transform)
                        {
                            child.gameObject.SetActive(false);
                        }
                        else
                        {
                            child.gameObject.SetActive(true);
                        }
                    }

                    DoorProperty door_1 = multiDoor.twoDoor.GetComponent<DoorProperty>();
                    door_1.Height = multiDoor.Height;
                    door_1.doorHeight = multiDoor.doorHeight_1;
                    door_1.SetDoorData();

                    door_1.transform.localPosition = Vector3.zero;
                }
                else
                {
                    Debug.LogError("请检测【" + multiDoor.transform.name + "】对象singleDoor不存在");
                }
                break;
            case DoorType.MultiDoor:
                // Both templates are required here, even when doorNum ends up hiding one of them.
                if (multiDoor.singleDoor != null && multiDoor.twoDoor != null)
                {
                    for (int i = 0; i < multiDoor.transform.childCount; i++)
                    {
                        Transform child = multiDoor.transform.GetChild(i);
                        if (child == multiDoor.singleDoor.transform|| child == multiDoor.twoDoor.transform)
                        {
                            child.gameObject.SetActive(true);
                        }
                        else
                        {
                            child.gameObject.SetActive(false);
                        }
                    }

                    DoorProperty door = multiDoor.singleDoor.GetComponent<DoorProperty>();
                    door.Height = multiDoor.Height;
                    door.doorHeight = multiDoor.doorHeight;
                    door.SetDoorData();

                    DoorProperty door_1 = multiDoor.twoDoor.GetComponent<DoorProperty>();
                    door_1.Height = multiDoor.Height;
                    door_1.doorHeight = multiDoor.doorHeight_1;
                    door_1.SetDoorData();

                    // Both templates start at the origin, and the doorNum cases below move them
                    // from there.
                    door.transform.localPosition = Vector3.zero;
                    door_1.transform.localPosition = Vector3.zero;

                    // Templates are only hidden here, so the remaining single or double stays at
                    // the origin.
                    if (multiDoor.doorNum == 1)
                    {
                        door_1.gameObject.SetActive(false);
                    }
                    else if (multiDoor.doorNum == 2)
                    {
                        door.gameObject.SetActive(false);
                    }
                    else if(multiDoor.doorNum == 3)
                    {
                        //计算单扇门与双扇门无缝结合时双扇门的初始的位置
                        float offset = (multiDoor.singleWidth + multiDoor.twoDoorWidth) * 0.5f;
                        Vector3 positionResult = door.transform.localPosition;
                        // Example with singleWidth 1 and twoDoorWidth 2: offset is 1.5, the single
                        // centers at -1 (spanning -1.5 to -0.5) and the double at 0.5 (spanning
                        // -0.5 to 1.5), so the pair touches and is centered on zero.
                        float sign = multiDoor.singleWidth * 0.5f - offset;
                        door.gameObject.SetActive(true);
                        door.transform.localPosition = new Vector3(sign, positionResult.y, positionResult.z);

                        sign += (multiDoor.singleWidth + multiDoor.twoDoorWidth) * 0.5f;
                        door_1.gameObject.SetActive(true);
                        door_1.transform.localPosition = new Vector3(sign, positionResult.y, positionResult.z);
                    }
                    else if (multiDoor.doorNum == 4)
                    {
                        door.gameObject.SetActive(false);
                        float offset = multiDoor.twoDoorWidth;
                        Vector3 positionResult = door_1.transform.localPosition;
                        // sign starts at -twoDoorWidth/2, so the template and its clone sit at
                        // -t/2 and +t/2, two doubles edge to edge around the origin; the clone's
                        // name ends in "(Clone)", so the next build removes it.
                        float sign = multiDoor.twoDoorWidth*0.5f - offset;
                        door_1.gameObject.SetActive(true);
                        door_1.transform.localPosition = new Vector3(sign, positionResult.y, positionResult.z);

                        //实例化另外一个双扇门
                        sign += (multiDoor.twoDoorWidth);
                        GameObject temp = GameObject.Instantiate(door_1.gameObject, multiDoor.transform);
                        temp.transform.localPosition = new Vector3(sign, positionResult.y, positionResult.z);
                    }
                    else if (multiDoor.doorNum > 4)
                    {
                        // Start from as many doubles as fit (doorNum/2) with the odd leftover as
                        // one single, then trade (doubles-1)/2 doubles for two singles each,
                        // keeping singles + 2 × doubles = doorNum. Example: 7 gives 3 doubles and
                        // 1 single, then trades 1, ending with 2 doubles and 3 singles; 5 gives 2
                        // doubles and 1 single with no trade.
                        int multiDoorNum = multiDoor.doorNum / 2;
                        int singleDoorNum = multiDoor.doorNum - multiDoorNum * 2;
                        int removeSigeleNum = (multiDoorNum - 1)/2;
                        multiDoorNum -=  removeSigeleNum;
                        singleDoorNum += removeSigeleNum *2;

                        // Half the total row width; positions subtract it so the row runs from
                        // -offset to +offset.
                        float offset = (multiDoor.singleWidth * singleDoorNum + multiDoor.twoDoorWidth * multiDoorNum) * 0.5f;
                        // Whichever kind has at least as many pieces starts at the left edge, with
                        // singles winning a tie, and the two kinds then alternate with a period of
                        // singleWidth + twoDoorWidth.
                        if (multiDoorNum <= singleDoorNum)
                        {
                            //多扇门是居中对称门
                            Vector3 deaultSingle = new Vector3(multiDoor.singleWidth * 0.5f - offset, multiDoor.singleDoor.transform.localPosition.y, multiDoor.singleDoor.transform.localPosition.z);
                            //单扇门双扇门的初始位置
                            float signSingle = deaultSingle.x;
                            // Example with 3 singles, 2 doubles and widths 1 and 2: offset is 3.5,
                            // singles land at -3, 0 and 3 and doubles at -1.5 and 1.5, giving
                            // single, double, single, double, single from -3.5 to 3.5.
                            float sign = multiDoor.singleWidth + multiDoor.twoDoorWidth * 0.5f - offset;
                            for (int i = 0; i < singleDoorNum; i++)
                            {
                                // The first position reuses the template itself, and later ones
                                // are clones parented under this object.
                                if (i == 0)
                                {
                                    door.transform.localPosition = new Vector3(deaultSingle.x, deaultSingle.y, deaultSingle.z);
                                    signSingle += multiDoor.singleWidth + multiDoor.twoDoorWidth;
                                }
                                else
                                {
                                    GameObject temp = GameObject.Instantiate(door.gameObject, multiDoor.transform);
                                    temp.transform.localPosition = new Vector3(signSingle, deaultSingle.y, deaultSingle.z);
                                    signSingle += multiDoor.singleWidth + multiDoor.twoDoorWidth;
                                }
                            }

                            for (int i = 0; i < multiDoorNum; i++)
                            {
                                if (i == 0)
                                {
                                    door_1.transform.localPosition = new Vector3(sign, deaultSingle.y, deaultSingle.z);
                                    sign += multiDoor.singleWidth + multiDoor.twoDoorWidth;
                                }
                                else
                                {
                                    GameObject temp = GameObject.Instantiate(door_1.gameObject, multiDoor.transform);
                                    temp.transform.localPosition = new Vector3(sign, deaultSingle.y, deaultSingle.z);
                                    sign += multiDoor.singleWidth + multiDoor.twoDoorWidth;
                                }
                            }
                        }
                        else
                        {
                            //单扇门是居中对称门
                            Vector3 defaultTwo = new Vector3(multiDoor.twoDoorWidth * 0.5f - offset, multiDoor.singleDoor.transform.localPosition.y, multiDoor.singleDoor.transform.localPosition.z);
                            //双扇门单扇门初始位置
                            float signTwo = defaultTwo.x;
                            // Example with 2 doubles, 1 single and widths 1 and 2: offset is 2.5,
                            // doubles land at -1.5 and 1.5 and the single at 0, so a double closes
                            // each end of the row.
                            float sign = multiDoor.twoDoorWidth + multiDoor.singleWidth * 0.5f - offset;
                            for (int i = 0; i < multiDoorNum; i++)
                            {
                                if (i == 0)
                                {
                                    door_1.transform.localPosition = new Vector3(defaultTwo.x, defaultTwo.y, defaultTwo.z);
                                    signTwo += multiDoor.singleWidth + multiDoor.twoDoorWidth;
                                }
                                else
                                {
                                    GameObject temp = GameObject.Instantiate(door_1.gameObject, multiDoor.transform);
                                    temp.transform.localPosition = new Vector3(signTwo, defaultTwo.y, defaultTwo.z);
                                    signTwo += multiDoor.singleWidth + multiDoor.twoDoorWidth;
                                }
                            }

                            for (int i = 0; i < singleDoorNum; i++)
                            {
                                if (i == 0)
                                {
                                    door.transform.localPosition = new Vector3(sign, defaultTwo.y, defaultTwo.z);
                                    sign += multiDoor.singleWidth + multiDoor.twoDoorWidth;
                                }
                                else
                                {
                                    GameObject temp = GameObject.Instantiate(door.gameObject, multiDoor.transform);
                                    temp.transform.localPosition = new Vector3(sign, defaultTwo.y, defaultTwo.z);
                                    sign += multiDoor.singleWidth + multiDoor.twoDoorWidth;
                                }
                            }
                        }

                    }
                    else
                    {
                        // Reached only for doorNum of zero or less; both templates then stay shown
                        // at the origin.
                        Debug.LogError("门的数量必须大于0");
                    }
                }
                else
                {
                    Debug.LogError("请检测【" + multiDoor.transform.name + "】对象singleDoor不存在");
                }
                break;
        }
    }

    /// <summary>
    /// 清除门对象
    /// </summary>
    /// <param name="trans"></param>
    private void ClearMiddleCloneObj(Transform trans)
    {
        // Walks backwards because DestroyImmediate removes the child at once and shifts the
        // indices of the children after it.
        for (int i = trans.childCount - 1;i >= 0; i--)
        {
            GameObject clearObj = trans.GetChild(i).gameObject;
            // Relies on Unity naming Instantiate copies with a "(Clone)" suffix; any child whose
            // name ends that way is destroyed, template or not.
            if (clearObj.name.EndsWith("(Clone)"))
            {
                DestroyImmediate(trans.GetChild(i).gameObject);
            }
        }
    }
}
