/*
 * Keeps a ThingObject's light colour in step with a colour swatch while the drag colour panel is
 * attached to the swatch or the drag handle is moved. It also offers the same right-click copy and
 * paste of colours through the static FindUIObject fields. InitData must run before
 * ShowLightColor, because ShowLightColor reads iColorComponent before it sets the target and
 * starts the sync.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILightColor : MonoBehaviour
{
	private UIColorComponent iColorComponent;
	private ThingObject currThingObj;
	private bool isListen;
	private DragChangeValue dragChange;
	private UIColorComponent preColorComponent;

	void Start()
	{
		
	}

	public void InitData()
	{
		iColorComponent = transform.Find("ShowColor/Color").GetComponent<UIColorComponent>();
		dragChange = transform.Find("dragIamge").GetComponent<DragChangeValue>();
		preColorComponent = null;
	}

	void Update()
	{
		// Nothing runs until ShowLightColor has set the target and turned isListen on.
		if(isListen && iColorComponent != null)
		{
			if(iColorComponent.dragColorPanel != null && iColorComponent.dragColorPanel.objColor != null 
				&& iColorComponent.dragColorPanel.objColor.transform == iColorComponent.transform)
			{
				// Assigning only on a difference avoids setting the light's colour every frame.
				if(currThingObj.thingLight.color != iColorComponent.GetShowColor())
				{
					currThingObj.thingLight.color = iColorComponent.GetShowColor();
				}
			}
			
			if(dragChange.IsDrag() && currThingObj != null)
			{
				if(currThingObj.thingLight.color != iColorComponent.GetShowColor())
				{
					currThingObj.thingLight.color = iColorComponent.GetShowColor();
				}
			}
			OnRightPointerClick();
		}
	}

	public void ShowLightColor(ThingObject thingObject)
	{
		// Listening is off while the swatch shows the light's current colour, so showing it does
		// not write back to the light.
		isListen = false;
		currThingObj = thingObject;
		iColorComponent.SetShowColor(currThingObj.thingLight.color);
		isListen = true;
	}

	public void OnRightPointerClick()
	{
		if(Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(0))
		{
			RectTransform colorRect = iColorComponent.GetComponent<RectTransform>();
			if(!RectTransformUtility.RectangleContainsScreenPoint(colorRect, Input.mousePosition))
			{
				if(!RectTransformUtility.RectangleContainsScreenPoint(FindUIObject.mouseRightMenu.GetRectTrans(),Input.mousePosition))
				{
					FindUIObject.mouseRightMenu.HideMenuPanel();
				}
			}
			else if(Input.GetMouseButtonDown(1))
			{
				preColorComponent = iColorComponent;
			}
		}

		// preColorComponent is armed by a right press inside the swatch, and InitData clears it,
		// so each such press opens the menu once.
		if(Input.GetMouseButtonUp(1) && preColorComponent == iColorComponent)
		{
			InitData();
			FindUIObject.mouseRightMenu.ShowMenuPanel(CopyColor, "复制", PasetColor, "粘贴");
			if(FindUIObject.copyColorState)
			{
				FindUIObject.mouseRightMenu.OpenAndDisableButton(true);
			}
			else
			{
				FindUIObject.mouseRightMenu.OpenAndDisableButton(false);
			}
		}
	}

	private void CopyColor()
	{
		FindUIObject.copyColor = iColorComponent.GetShowColor();
		FindUIObject.copyColorState = true;
		FindUIObject.mouseRightMenu.HideMenuPanel();
	}

	private void PasetColor()
	{
		iColorComponent.SetShowColor(FindUIObject.copyColor);
		// With no target light, pasting changes only the swatch.
		if(currThingObj != null)
			currThingObj.thingLight.color = iColorComponent.GetShowColor();
		FindUIObject.mouseRightMenu.HideMenuPanel();
	}
}
