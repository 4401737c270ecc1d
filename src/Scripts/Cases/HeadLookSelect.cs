/*
 * Each frame, once root has a child, this stores in the shared static lookCaseIndex which case the
 * camera's yaw points at, keeping the previous value when none matches. Separately, a left click
 * raycasts from the mouse, and a hit object named "VRCaseItem" plus a number passes that number to
 * VRPageMove.onItemButtonClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeadLookSelect : MonoBehaviour {
    public Transform camerTran;
    public Transform root;
    Transform rootRound;

    RaycastHit hitTarget;
    Camera current;
    public static int lookCaseIndex = -1;

    // Use this for initialization
    void Start () {
        current = camerTran.GetComponent<Camera>();
    }

	// Update is called once per frame
	void Update () {
        if (rootRound == null)
        {
            if (root != null && root.childCount > 0)
            {
                rootRound = root.GetChild(0);
            }
        }
        else
        {
            if (GetLookCaseIndex() != -1)
            {
                lookCaseIndex = GetLookCaseIndex();
            }
        }
            if (current != null)
        {
            Ray _ray = current.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(_ray, out hitTarget))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (hitTarget.collider.gameObject != null)
                    {
                        Debug.Log(hitTarget.collider.gameObject.gameObject);
                        if (hitTarget.transform.name.IndexOf("VRCaseItem") == 0)
                        {
                            // The prefix "VRCaseItem" is 10 characters, so "VRCaseItem3" yields
                            // Substring(10, 1) = "3", giving 3; a non-numeric suffix makes
                            // int.Parse throw.
                            int num = int.Parse(hitTarget.transform.name.Substring(10, hitTarget.transform.name.Length - 10));
                            VRPageMove.onItemButtonClick(num);
                        }
                    }
                }
            }
        }
    }

    public int GetLookCaseIndex()
    {
        int index = -1;
        List<float> anglesY = rootRound.GetComponent<VRCaseParentAnim>().GetChildEulerAnglesY();
        for (int i=0,length= anglesY.Count;i< length; i++)
        {
            // DeltaAngle gives the signed difference in -180..180. If ricticalAngle were 40, the
            // window would be -19.8 to 20. When several children match, the last one wins.
            if (Mathf.DeltaAngle(camerTran.localEulerAngles.y, anglesY[i]) >= -VRPageMove.ricticalAngle/2 + 0.2f)
            {
                if (Mathf.DeltaAngle(camerTran.localEulerAngles.y, anglesY[i]) <= VRPageMove.ricticalAngle/2)
                {
                    index = i;
                }
            }
        }
        return index;
    }
}
