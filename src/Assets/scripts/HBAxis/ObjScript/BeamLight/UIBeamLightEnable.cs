/*
 * Ties a Toggle to the LightEnable flag of the selected object's BeamLightManage. Call InitData
 * before ShowOpenLight, which loads the flag into the toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIBeamLightEnable : MonoBehaviour
{
	//当前选中的对象
	private ThingObject currThingObj;

	//开关组件
	private Toggle toggle;

	//是否监听组件数值的改变
	private bool isListen;
	
	void Start ()
	{
	}
	public void InitData()
	{
		//获取UI当前的开关状态
		toggle = transform.Find("Toggle").GetComponent<Toggle>();
		
		toggle.onValueChanged.RemoveAllListeners();

		toggle.onValueChanged.AddListener(OnToggleChange);
	}
	
	void Update ()
	{
		
	}
	void OnDestroy()
	{
		//移除组件中事件的监听
		toggle.onValueChanged.RemoveListener(OnToggleChange);
	}
	//展示光环开关状态
	public void ShowOpenLight(ThingObject thingObject)
	{
		// isListen stays false while isOn is set, so the resulting onValueChanged does not write
		// the same value back.
		isListen = false;
		
		currThingObj = thingObject;
		
		toggle.isOn = thingObject.gameOjbect.GetComponent<BeamLightManage>().LightEnable;
		
		isListen = true;
	}
	//组件开关状态发生改变
	public void OnToggleChange(bool value)
	{
		if (isListen == true && currThingObj != null)
		{
			currThingObj.GetComponent<BeamLightManage>().LightEnable = value;
		}
	}
}
