/*
 * Mirrors a ThingObject's LightEnable flag in a Toggle and writes the user's changes back.
 * InitData must run first, to find the toggle and attach OnToggleChange.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILightEnable : MonoBehaviour
{
	private ThingObject currThingObj;
	private Toggle toggle;
	private bool isListen;

	void Start ()
	{
		
	}

	void Update ()
	{
		
	}

	public void InitData()
	{
		toggle = transform.Find("Toggle").GetComponent<Toggle>();
		toggle.onValueChanged.RemoveAllListeners();
		toggle.onValueChanged.AddListener(OnToggleChange);
	}

	private void OnDestroy()
	{
		toggle.onValueChanged.RemoveListener(OnToggleChange);
	}

	public void ShowOpenLight(ThingObject thingObject)
	{
		// Listening stops while the toggle is set from the light, so that change is not written
		// back.
		isListen = false;
		currThingObj = thingObject;
		toggle.isOn = currThingObj.LightEnable;
		isListen = true;
	}

	public void OnToggleChange(bool value)
	{
		if (isListen && currThingObj != null)
		{
			currThingObj.LightEnable = value;
		}
	}
}
