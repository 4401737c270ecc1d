/*
 * Turns a click on a tool entry into a new light of tagSignType placed in front of the main
 * camera. OnPointerClick clears the selection, enters pick-up mode and refuses with a tip in the
 * Hall and Decorate areas. In edit-thing mode only a left click proceeds, and an unsaved original
 * thing first brings up a save prompt. LoadLightThing creates the light through WeddingManager,
 * registers it in the object list and selects it with the axis in position mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToolPackeItem : MonoBehaviour, IPointerClickHandler
{	
	private RectTransform rectTransform;
	public TagSignType tagSignType;
	void Start ()
	{
		InitData();
	}

	public void InitData()
	{
		rectTransform = GetComponent<RectTransform>();
	}

	void Update ()
	{	
		
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if(RectTransformUtility.RectangleContainsScreenPoint(rectTransform, eventData.position))
		{
			// Selection is cleared and pick-up mode is set before the checks, so a refused click
			// still leaves both changed.
			SelectThing.HideAllSelectState();
            SelectThing.pickUPType = PickUPType.PickUping;
			if (!WeddingManager.Instance)
			{
				HBLog.Error("wedding data don't inlitization.");
				return;
			}
			if (WeddingManager.Instance.WorkingArea.AreaType == WeddingAreaType.Hall)
			{
				FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState("宴会厅中不能摆放婚礼素材和灯光，请到婚礼方案区域摆放");
				return;
			}
			if (WeddingManager.Instance.WorkingArea.AreaType == WeddingAreaType.Decorate)
			{
				FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState("宴会物件编辑中不能摆放灯光");
				return;
			}

			// Outside edit-thing mode any button loads the light; inside it, only left clicks do.
			if (WeddingManager.Instance.IsEditThingMode)
			{
				if (eventData.button == PointerEventData.InputButton.Left)
				{
					if (SelectThing.IsHaveOringThingInEditorThing())
					{
						// With unsaved changes the user decides in a dialog; otherwise the edited
						// platform object is destroyed before the light is created.
						if (WeddingManager.Instance.NeedSaveThing())
						{
							TipNeedSaveThing();
						}
						else
						{
							ShowObectListManage.DestoryObjectThingPlatform();
							LoadLightThing(tagSignType);
						}
					}
					else
					{
						LoadLightThing(tagSignType);
					}
				}
			}
			else
			{
				LoadLightThing(tagSignType);
			}
		}
	}

	public void TipNeedSaveThing()
	{
		// The dialog is wired to LeftPanelFuctionManage.TipSaveThing and to GiveUpThingSave, which
		// discards the platform object and goes on to load the light.
		FindUIObject.messageTipShow.ShowButnAndAddEvent(LeftPanelFuctionManage.TipSaveThing, true, 
			GiveUpThingSave, 460, 200);
		FindUIObject.messageTipShow.SetShowLable("当前原始素材未保存，是否保存", "是", "否", "提示");
	}

	private void GiveUpThingSave()
	{
		ShowObectListManage.DestoryObjectThingPlatform();
		LoadLightThing(tagSignType);
		FindUIObject.messageTipShow.HidePanel();
	}

	private void LoadLightThing(TagSignType type)
	{
		switch(type)
		{
			case TagSignType.PointLight:
				ThingObject wedLightObj = WeddingManager.Instance.CreateLight("", LightType.Point);
				GameObject light = wedLightObj.gameOjbect;
				// Places the light two units along the camera's view direction.
				light.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 2;
				light.transform.rotation = Quaternion.identity;
				light.transform.localScale = Vector3.one;
				// The record and gizmo components are added only when absent, so a light never
				// gets a second copy.
				if(!light.GetComponent<SceneObjectRecordUIItem>())
				{
					light.AddComponent<SceneObjectRecordUIItem>();
				}
				light.GetComponent<SceneObjectRecordUIItem>().objectState = ObjectState.Landing;
				if(!light.GetComponent<LightGizmo>())
				{
					light.AddComponent<LightGizmo>();
				}
				ShowObectListManage.CreateUIItemDependentThingObject(wedLightObj,false, true);

				FindUIObject.axisTrans.GetComponent<CoordAxisControl>().coordTypeValue = CoordTypeValue.Positon;
                SelectThing.SimpleObjectSelectEffect(wedLightObj, true);
				break;
			case TagSignType.SpotLight:
				ThingObject wedTmpLightObj = WeddingManager.Instance.CreateLight("", LightType.Spot);
				GameObject tmpLight = wedTmpLightObj.gameOjbect;
				tmpLight.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 2;
				// Rotating 90 degrees about X turns the light's forward axis, along which a Unity
				// spot light shines, straight down.
				tmpLight.transform.rotation = Quaternion.Euler(90 , 0, 0);
				tmpLight.transform.localScale = Vector3.one;

				if (!tmpLight.GetComponent<SceneObjectRecordUIItem>())
				{
					tmpLight.AddComponent<SceneObjectRecordUIItem>();
				}
				tmpLight.GetComponent<SceneObjectRecordUIItem>().objectState = ObjectState.Landing;
				if (!tmpLight.GetComponent<LightGizmo>())
				{
					tmpLight.AddComponent<LightGizmo>();
				}
				ShowObectListManage.CreateUIItemDependentThingObject(wedTmpLightObj,false, true);

				FindUIObject.axisTrans.GetComponent<CoordAxisControl>().coordTypeValue = CoordTypeValue.Positon;
                SelectThing.SimpleObjectSelectEffect(wedTmpLightObj, true);
				break;
			// A directional light entry creates nothing.
			case TagSignType.DirectionalLight:
				break;
		}
	}
}
