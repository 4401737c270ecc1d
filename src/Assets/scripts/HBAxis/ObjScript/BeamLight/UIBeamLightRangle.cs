/*
 * Edits one angle of the selected object's BeamLightManage through a linked slider and input
 * field. The inspector's beamLightRangType chooses which angle. InitData binds the controls and
 * must run first. ShowLightValue then loads the angle with listening off, and later slider or
 * input edits go back to the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIBeamLightRangle : MonoBehaviour
{
	//最大最小值
	public float minValue;
	public float maxValue;

	//输入框
	private InputField inputField;

	//滑动条
	private Slider slider;

	//是否监听组件的数值改变
	private bool isListen;

	//当前选中的对象
	private ThingObject currThingObj;

	//光源效果的类型
	public enum BeamLightRangType
	{
		HandlerYAngle,			//光柄的Y轴角度
		TuberXAngle,			//光管的X轴角度
	}
	/// <summary>
	/// The inspector value decides whether LightHandlerAngle or LightTuberAngle is read and
	/// written.
	/// </summary>
	public BeamLightRangType beamLightRangType = BeamLightRangType.HandlerYAngle;
	
	void Start ()
	{
		
	}
	public void InitData()
	{
		//获取面板的组件
		inputField = transform.Find("ShowText/InputField").GetComponent<InputField>();
		slider = transform.Find("ShowText/Slider").GetComponent<Slider>();

		//设置滑动条参数
		slider.value = 0;
		slider.minValue = minValue;
		slider.maxValue = maxValue;

		//输入框数据清0
		inputField.text = "0";
		inputField.contentType = InputField.ContentType.DecimalNumber;

		inputField.onEndEdit.RemoveAllListeners();
		inputField.onEndEdit.AddListener(OnInputFieldChange);

		//组件绑定
		slider.onValueChanged.RemoveAllListeners();
		slider.onValueChanged.AddListener(OnSliderChange);
	}
	
	void Update ()
	{
	}
	void OnDestroy()
	{
		//移除监听
		inputField.onEndEdit.RemoveListener(OnInputFieldChange);
		slider.onValueChanged.RemoveListener(OnSliderChange);
	}
	//展示光环角度
	public void ShowLightValue(ThingObject thingObject)
	{
		// Listening is off while the slider is loaded, so OnSliderChange does not write the angle
		// back.
		isListen = false;
		
		currThingObj = thingObject;

		//获取角度并显示到UI
		GetBeamLightAngleToUI();

		//输入框显示滑动条的数值
		inputField.text = slider.value.ToString("f2");

		isListen = true;
	}
	private void GetBeamLightAngleToUI()
	{
		switch (beamLightRangType) 
		{
			case BeamLightRangType.HandlerYAngle://光柄Y轴

				if (currThingObj != null )
				{
					slider.value = currThingObj.gameOjbect.GetComponent<BeamLightManage>().LightHandlerAngle;
				}
			
			break;
			
			case BeamLightRangType.TuberXAngle://光管X轴角度

				if (currThingObj != null )
				{
					slider.value = currThingObj.gameOjbect.GetComponent<BeamLightManage>().LightTuberAngle;
				}
				
			break;
		}
	}
	private void SetBeamLightAngle()
	{
		switch (beamLightRangType) 
		{
			case BeamLightRangType.HandlerYAngle://光柄Y轴
				
				if (currThingObj != null )
				{
					currThingObj.gameOjbect.GetComponent<BeamLightManage>().LightHandlerAngle = slider.value;
					// Only the handler angle refreshes the bottom panel's transform display.
					FindUIObject.bottomPanelInputSlider.ShowUIWithTransform();
				}
				
			break;
			
			case BeamLightRangType.TuberXAngle://光管X轴角度
				
				if (currThingObj != null )
				{
					currThingObj.gameOjbect.GetComponent<BeamLightManage>().LightTuberAngle = slider.value;
				}
				
			break;
		}
	}
	//输入框数值改变
	private void OnInputFieldChange(string value)
	{
		if (isListen == true)
		{
			float value1 = 0;
			//判断当前的数据是否合法合理，修改数据
			if (float.TryParse(inputField.text, out value1) == true)
			{
				if (value1 <= slider.minValue)
				{
					inputField.text = slider.minValue.ToString("f2");
				}
				else if (value1 >= slider.maxValue)
				{
					inputField.text = slider.maxValue.ToString("f2");
				}
			}
			else
			{
				inputField.text = "0";
			}
			
			// Text that does not parse leaves value1 at 0, so the field shows 0.00.
			inputField.text = value1.ToString("f2");
			// Assigning slider.value clamps it to the slider range. When the value changes,
			// onValueChanged fires OnSliderChange, which writes the angle.
			slider.value = value1;
		}
	}
	//滑动条的数值改变
	private void OnSliderChange(float value)
	{
		if (isListen == true)
		{
			// slider.value is read again, so the field and the object get the value after the
			// slider's own clamping.
			value = slider.value;
			inputField.text = value.ToString("f2");

			SetBeamLightAngle();
		}
	}
}
