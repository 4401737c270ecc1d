/*
 * Keeps one of WeddingManager's light colours, chosen by the day and outside flags, in step with a
 * colour swatch, and offers a right-click copy and paste menu for that colour. SetDirectionValue
 * finds the child components, stores the flags and shows the starting colour, and only then
 * enables the per-frame sync in Update. The copied colour and the flag saying one exists live in
 * static FindUIObject fields, so UILightColor shares them.
 */
using UnityEngine;

public class UIDirectionColor : MonoBehaviour
{
	private UIColorComponent iColorComponent;
	private bool isListen;
	private DragChangeValue dragChange;
	private bool isDayScene;
	private bool isOutSideHall;
	private UIColorComponent preColorComponent;

	void Start()
	{
	}
    
    void Update()
	{
		// isListen stays false until SetDirectionValue finishes, so nothing is written while the
		// starting colour is shown.
		if(isListen)
		{
			ChangeColor();
		}
	}

	private void ChangeColor()
	{
		if(iColorComponent != null)
		{
			// The swatch colour is pushed while the drag colour panel is attached to this swatch
			// or the drag handle is being dragged, and only when it differs from the stored
			// colour.
			if(iColorComponent.dragColorPanel != null && iColorComponent.dragColorPanel.objColor != null
				&& iColorComponent.dragColorPanel.objColor.transform == iColorComponent.transform)
			{
				if (WeddingManager.Instance && WeddingManager.Instance.GetLightColor(isDayScene, isOutSideHall) != iColorComponent.GetShowColor())
				{
                    WeddingManager.Instance.SetLightColor(iColorComponent.GetShowColor(), isDayScene, isOutSideHall);
				}
			}
			if(dragChange.IsDrag())
			{
				if (WeddingManager.Instance.GetLightColor(isDayScene, isOutSideHall) != iColorComponent.GetShowColor())
				{
                    WeddingManager.Instance.SetLightColor(iColorComponent.GetShowColor(), isDayScene, isOutSideHall);
				}
			}
			OnRightPointerClick();
		}
	}

	public void InitData()
	{
		iColorComponent = transform.Find("ShowColor/Color").GetComponent<UIColorComponent>();
		dragChange = transform.Find("dragIamge").GetComponent<DragChangeValue>();
		preColorComponent = null;
	}

	public void SetDirectionValue(Color color, bool isDay, bool isOutSide)
	{
		isListen = false;
		InitData();
        isDayScene = isDay;
		isOutSideHall = isOutSide;
		iColorComponent.SetShowColor(color);
		isListen = true;	
	}

	public void OnRightPointerClick()
	{
		// A left or right press outside both the swatch and the menu hides the menu. A right press
		// inside the swatch arms preColorComponent, and the matching right release opens the menu.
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

		if(Input.GetMouseButtonUp(1) && preColorComponent == iColorComponent)
		{
			// InitData clears preColorComponent, so each right press inside the swatch opens the
			// menu only once.
			InitData();
			FindUIObject.mouseRightMenu.ShowMenuPanel(CopyColor, "复制", PasetColor, "粘贴");
			// The menu is told whether any colour has been copied yet.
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
        // Pasting writes to the light at once instead of waiting for the next Update.
        WeddingManager.Instance.SetLightColor(iColorComponent.GetShowColor(), isDayScene, isOutSideHall);
		FindUIObject.mouseRightMenu.HideMenuPanel();
	}
}
