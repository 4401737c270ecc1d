/*
 * Ties one colour swatch in a panel to one colour property of a selected object's BeamLightManage,
 * chosen by beamLightColorType. ShowLightColor loads the object's current colour into the swatch
 * and turns listening on. After that, Update writes the swatch colour back to the object whenever
 * the shared colour panel targets this swatch or the drag control reports a drag. Update also
 * hides the right-click menu on clicks outside it and opens a copy/paste menu on a right press and
 * release over the swatch. Copy and paste share a colour and a flag held on FindUIObject, so
 * swatches can paste colours copied from each other.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIBeamLightColor : MonoBehaviour
{
	//变色面板
	private UIColorComponent iColorComponent;

	//是否监听面板数据的变化
	private bool isListen;

	//拖动组件
	private DragChangeValue dragChange;

	//记录前一个选中的对象，用于消除复制颜色
	private UIColorComponent preColorComponent;

	//当前操作
	private ThingObject currThingObj;

	//光源效果的类型
	public enum BeamLightColorType
	{
		LensFare,			//镜头光晕
		LightBeamStart,		//光束起点
		LightBeamEnd,		//光束终点
		LightRay,			//光线
	}
	/// <summary>
	/// Picks which BeamLightManage colour this instance reads and writes; as a public field it can
	/// be set per swatch in the inspector.
	/// </summary>
	public BeamLightColorType beamLightColorType = BeamLightColorType.LensFare;

	void Start ()
	{

	}
	public void InitData()
	{
		//获取到组件
		iColorComponent = transform.Find("ShowColor/Color").GetComponent<UIColorComponent>();

		//获取拖动组件
		dragChange = transform.Find("dragIamge").GetComponent<DragChangeValue>();
		
		//记录上一个变色组件
		preColorComponent = null;
	}
	void Update ()
	{
		// Nothing runs until InitData has filled iColorComponent and ShowLightColor has set
		// isListen.
		if (isListen == true && iColorComponent != null)
		{
			//监测到当前颜色发生了改变
			if (iColorComponent.dragColorPanel != null && iColorComponent.dragColorPanel.objColor != null  
			    && iColorComponent.dragColorPanel.objColor.transform == iColorComponent.transform)
			{
				//设置光环颜色
				SetBeamLightColorToCurrObj();
			}

			//当前颜色发生了拖动
			if (dragChange.IsDrag() == true)
			{
				//设置光环颜色
				SetBeamLightColorToCurrObj();
			}

			//右键选择
			OnRightPointerClick();
		}
	}
	//展示光环颜色
	public void ShowLightColor(ThingObject thingObject)
	{
		isListen = false;
		
		//记录操作对象
		currThingObj = thingObject;

		//设置UI颜色
		SetBeamLightColorToObj();

		isListen = true;
	}
	//监测到组件颜色发生改变，设置光环颜色
	private void SetBeamLightColorToCurrObj()
	{
		// Each branch writes only when the colours differ, so the property is left untouched on
		// frames where the swatch has not changed; both Update checks may call this in one frame,
		// and the second call then does nothing.
		switch (beamLightColorType) 
		{
			case BeamLightColorType.LensFare://镜头光晕

				if (currThingObj != null )
				{
					Color showColor = currThingObj.gameOjbect.GetComponent<BeamLightManage>().LenFareColor;
					if (showColor!= iColorComponent.GetShowColor())
					{
						currThingObj.gameOjbect.GetComponent<BeamLightManage>().LenFareColor = iColorComponent.GetShowColor();
					}
				}

			break;
			
			case BeamLightColorType.LightRay://光线
				
			break;

			case BeamLightColorType.LightBeamStart://光束起点
				
				if (currThingObj != null )
				{
					Color showColor = currThingObj.gameOjbect.GetComponent<BeamLightManage>().ParticleStartColor;
					if (showColor!= iColorComponent.GetShowColor())
					{
						currThingObj.gameOjbect.GetComponent<BeamLightManage>().ParticleStartColor = iColorComponent.GetShowColor();
					}
				}

			break;

			case BeamLightColorType.LightBeamEnd://光束终点
				
				if (currThingObj != null )
				{
					Color showColor = currThingObj.gameOjbect.GetComponent<BeamLightManage>().ParticleEndColor;
					if (showColor!= iColorComponent.GetShowColor())
					{
						currThingObj.gameOjbect.GetComponent<BeamLightManage>().ParticleEndColor = iColorComponent.GetShowColor();
					}
				}

			break;
		}
	}
	private void SetBeamLightColorToObj()
	{
		switch (beamLightColorType) 
		{
		case BeamLightColorType.LensFare://镜头光晕
			
			if (currThingObj != null )
			{
				Color color = currThingObj.gameOjbect.GetComponent<BeamLightManage>().LenFareColor;
				
				iColorComponent.SetShowColor(color);
			}
			
			break;
			
		case BeamLightColorType.LightRay://光线
			
			break;
			
		case BeamLightColorType.LightBeamStart://光束起点
			
			if (currThingObj != null )
			{
				Color color = currThingObj.gameOjbect.GetComponent<BeamLightManage>().ParticleStartColor;
				
				iColorComponent.SetShowColor(color);
			}
			
			break;
			
		case BeamLightColorType.LightBeamEnd://光束终点
			
			if (currThingObj != null )
			{
				Color color = currThingObj.gameOjbect.GetComponent<BeamLightManage>().ParticleEndColor;
				
				iColorComponent.SetShowColor(color);
			}
			
			break;
		}
	}
	//右键选择颜色
	public void OnRightPointerClick()
	{
		//左键和右键按下进行检测
		if (Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(0))
		{
			// A left or right press outside both the swatch and the menu hides the menu; a right
			// press inside the swatch marks this swatch as the one that may open the menu.
			RectTransform rt = iColorComponent.GetComponent<RectTransform>();
			//判断当前鼠标是否点击在控件中
			if (RectTransformUtility.RectangleContainsScreenPoint(rt, Input.mousePosition) == false)
			{
				//判断当前鼠标是否点击在菜单控件中
				if (RectTransformUtility.RectangleContainsScreenPoint(FindUIObject.mouseRightMenu.GetRectTrans(), Input.mousePosition) == false)
				{
					FindUIObject.mouseRightMenu.HideMenuPanel();
				}
			}
			else if (Input.GetMouseButtonDown(1))//右键按下
			{
				//记录当前操作的颜色组件
				preColorComponent = iColorComponent;
			}
		}
		//判断右键是否抬起，且不是复制粉底上的颜色
		if (Input.GetMouseButtonUp(1) && preColorComponent == iColorComponent)
		{
			// InitData also resets preColorComponent to null, so the next menu needs a fresh right
			// press on the swatch.
			InitData();
			//显示菜单面板
			FindUIObject.mouseRightMenu.ShowMenuPanel(CopyColor, "复制", PasetColor, "粘贴");
			
			//记录了之前的颜色
			if (FindUIObject.copyColorState == true)
			{
				// Passes true only once some swatch has copied a colour.
				FindUIObject.mouseRightMenu.OpenAndDisableButton(true);
			}
			else
			{
				FindUIObject.mouseRightMenu.OpenAndDisableButton(false);
			}
		}
	}
	//复制颜色
	private void CopyColor()
	{
		// The colour is stored on FindUIObject, so a swatch of any type can paste it.
		FindUIObject.copyColor = iColorComponent.GetShowColor();
		FindUIObject.copyColorState = true;
		FindUIObject.mouseRightMenu.HideMenuPanel();
	}
	//粘贴颜色
	private void PasetColor()
	{
		iColorComponent.SetShowColor(FindUIObject.copyColor);
		// Pushes the pasted colour to the object at once, instead of waiting for Update's panel or
		// drag checks.
		SetBeamLightColorToCurrObj();
		FindUIObject.mouseRightMenu.HideMenuPanel();
	}
}
