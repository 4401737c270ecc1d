/*
 * Lets the user edit a ThingObject's light culling mask through a MulitDropDown and writes each
 * new mask back through SetLightCullingMask. InitData must find the drop-down before
 * ShowCullingMask runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILightCullingMask : MonoBehaviour
{
	private MulitDropDown mulitDropDown;
	private ThingObject currThingObj;
	private bool isListen;

	void Start ()
	{
		
	}

	void Update ()
	{

	}

	public void InitData()
	{
		mulitDropDown = transform.Find("MulitDropDown").GetComponent<MulitDropDown>();
	}

	public void ShowCullingMask(ThingObject thingObject)
	{
		// InitShowData's toggle syncing raises mask callbacks, and these are ignored until setup
		// ends.
		isListen = false;
		currThingObj = thingObject;
		List<string> tmpStrings = new List<string>();
		tmpStrings.Add("所有层不受影响");
		tmpStrings.Add("所有层受影响");
		// Two special labels come first, then five layer labels for bits 0 to 4; a point light
		// adds a sixth label for bit 5.
		for (int i = 0; i <= 4; i++)
		{
			tmpStrings.Add("物件层" + (i + 1));
		}
		if (thingObject.IsLight && thingObject.thingLight.type == LightType.Point)
		{
			tmpStrings.Add("宴会厅");
		}
		mulitDropDown.InitShowData(SetLightCullMask, tmpStrings, currThingObj.cullingMask);
		isListen = true;
	}

	public void SetLightCullMask(int cullMask)
	{
		if(isListen && mulitDropDown.currentCullMask != null && currThingObj != null)
		{	
			currThingObj.SetLightCullingMask(cullMask);
		}
	}

	public void OnDestroy()
	{
		if (mulitDropDown.currentCullMask != null)
		{
			mulitDropDown.currentCullMask -= SetLightCullMask;
		}
	}
}
