/*
 * Drives a ring of child case items, each needing a ShowAndVanishAnimat, and starts them rising or
 * sinking one after another from a chosen child. It also reports the children's yaw angles and the
 * local heights of the first and last child.
 */
using System.Collections.Generic;
using UnityEngine;

public class VRCaseParentAnim : MonoBehaviour {

    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void AllChildUpFloatMoveY(float waitTime,int index)
	{
		int length = transform.childCount;
		for (int i = 0; i < length; i++)
		{
			float delay = 0;
			if (i < index)
			{
				// Delays wrap around from index: with 5 children and index 3, children 3, 4, 0, 1,
				// 2 get 0, 1, 2, 3, 4 steps of recordupDownMoveDelay, plus waitTime.
				delay = (length - index + i) * VRPageMove.recordupDownMoveDelay+ waitTime;
            }
            else
            {
                delay = (i - index) * VRPageMove.recordupDownMoveDelay + waitTime;
            }

			transform.GetChild(i).GetComponent<ShowAndVanishAnimat>().UpMoveYAnim(VRPageMove.recordMoveDutaion, delay);
		}
	}

	public void AllChildDownSinkMoveY(int index)
	{
		int length = transform.childCount;
		for (int i = 0; i < length; i++)
		{
			float delay = 0;
			if (i < index)
			{
				delay = (length - index + i) * VRPageMove.recordupDownMoveDelay;
            }
            else
            {
                delay = (i - index) * VRPageMove.recordupDownMoveDelay;
            }
			transform.GetChild(i).GetComponent<ShowAndVanishAnimat>().DownMoveYAnim(VRPageMove.recordMoveDutaion, delay);
		}
	}

    public List<float> GetChildEulerAnglesY()
    {
        List<float> begin = new List<float>();

        for (int i=0,length=transform.childCount;i<length;i++)
        {
            begin.Add(transform.GetChild(i).eulerAngles.y);
        }
        return begin;
    }

	public float GetFirstCasePosY()
	{
		if (transform.childCount > 0)
		{
			return transform.GetChild(0).localPosition.y;
		}
		else
		{
			// With no children, both height getters return 100 instead of a height.
			return 100;
		}
    }
	public float GetLastCasePosY()
	{
		if (transform.childCount > 0)
		{
			return transform.GetChild(transform.childCount-1).localPosition.y;
		}
		else
		{
			return 100;
		}
	}
}
