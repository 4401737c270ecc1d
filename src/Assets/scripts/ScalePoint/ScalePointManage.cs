/*
 * Places a set of eight handle points around a chosen UI element so it can be resized. The handles
 * live under one container whose references are held in static fields, so all instances share
 * them. InitData must run first to fill those fields, then ShowDragPoint sets the target and calls
 * SetDragPointPos. That method reparents the container onto the target and lays the handles out.
 * SetParentAndHide hands the container and the measuring UI back to the element parent.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScalePointManage : MonoBehaviour
{
	public static RectTransform rect = null;
	/// <summary>
	/// Static handle references, filled once by InitData and shared by every instance.
	/// </summary>
	private static RectTransform leftT;//左上角坐标点
	private static RectTransform leftM;//左c部坐标点
	private static RectTransform leftB;//左下角坐标点

	private static RectTransform rightT;//右上角坐标点
	private static RectTransform rightM;//右c部坐标点
	private static RectTransform rightB;//右下角坐标点

	private static RectTransform topM;//Md上角c部坐标点
	private static RectTransform bottomM;//下角c部坐标点
	/// <summary>
	/// Never assigned in this class, so the extra gap between element edge and handle stays 0.
	/// </summary>
	private static float space;

	public static Transform target;
	public const string tag_leftT = "leftT";
	public const string tag_leftM = "leftM";
	public const string tag_leftB = "leftB";

	public const string tag_rightT = "rightT";
	public const string tag_rightM = "rightM";
	public const string tag_rightB = "rightB";

	public const string tag_topM = "topM";
	public const string tag_bottomM = "bottomM";
	public void InitData()
	{
		rect = transform.GetComponent<RectTransform>();

		// Each child must be named exactly as the tag constants; a missing child makes Find return
		// null and the GetComponent call throw.
		leftT = transform.Find(tag_leftT).GetComponent<RectTransform>();
		leftM = transform.Find(tag_leftM).GetComponent<RectTransform>();
		leftB = transform.Find(tag_leftB).GetComponent<RectTransform>();

		rightT = transform.Find(tag_rightT).GetComponent<RectTransform>();
		rightM = transform.Find(tag_rightM).GetComponent<RectTransform>();
		rightB = transform.Find(tag_rightB).GetComponent<RectTransform>();

		topM = transform.Find(tag_topM).GetComponent<RectTransform>();
		bottomM = transform.Find(tag_bottomM).GetComponent<RectTransform>();
	}

	void Update()
	{
		
	}
	/// <summary>
	/// 显示拖拽点坐标
	/// </summary>
	public void ShowDragPoint(Transform targetTrans)
	{
		rect.gameObject.SetActive(true);
		target = targetTrans;
		// The target must be set before positioning, because SetDragPointPos returns early while
		// it is null.
		SetDragPointPos();
	}

	public void HideDragPoint()
	{
		rect.gameObject.SetActive(false);
		// Uses Unity's object truthiness, so a destroyed or unset measuring UI is skipped.
		if (FindUIObject.uIMeasuring)
		{
			FindUIObject.uIMeasuring.gameObject.SetActive(false);
		}
	}
	public void SetParentAndHide()
	{
		
		transform.SetParent(FindUIObject.thingElement);
		gameObject.SetActive(false);

		FindUIObject.uIMeasuring.transform.SetParent(FindUIObject.thingElement);
		FindUIObject.uIMeasuring.gameObject.SetActive(false);
	}
	/// <summary>
	/// 设置拖拽点平面坐标系
	/// </summary>
	public void SetDragPointPos()
	{
		if (target == null) return;
		RectTransform rt = target.GetComponent<RectTransform>();

		// Parenting to the target with zero rotation and anchored position centres the handles on
		// it and makes them follow its rotation.
		rect.SetParent(target);
		rect.localEulerAngles = Vector3.zero;
		rect.anchoredPosition = Vector2.zero;
		// Example: with a 200-wide target, 20-wide handles and space 0, Thorizontal = 100 + 0 + 10
		// = 110.
		float Thorizontal = rt.rect.width * 0.5f + space + leftT.rect.width * 0.5f;
		float Tvertical = rt.rect.height * 0.5f + space + leftT.rect.height * 0.5f;
		leftT.anchoredPosition = new Vector2(-Thorizontal, Tvertical);
		leftM.anchoredPosition = new Vector2(-Thorizontal, 0);
		leftB.anchoredPosition = new Vector2(-Thorizontal, -Tvertical);

		rightT.anchoredPosition = new Vector2(Thorizontal, Tvertical);
		rightM.anchoredPosition = new Vector2(Thorizontal, 0);
		rightB.anchoredPosition = new Vector2(Thorizontal, -Tvertical);

		topM.anchoredPosition = new Vector2(0, Tvertical);
		bottomM.anchoredPosition = new Vector2(0, -Tvertical);

		UIThingElement uIThing = target.GetComponent<UIThingElement>();
		if (uIThing)
		{
			SetColliderState(true);
			// All handles are re-shown first, since an earlier door target may have left some of
			// them hidden.
			SetShowState(true);
			// Door types keep only the two middle side handles visible, and their events are
			// turned off.
			if (uIThing.elementType == UIThingElement.ElementType.DoorWay ||
				uIThing.elementType == UIThingElement.ElementType.DoubleDoor ||
				uIThing.elementType == UIThingElement.ElementType.SingDoor ||
				uIThing.elementType == UIThingElement.ElementType.MultiDoor)
			{
				SetColliderState(false);
				leftT.gameObject.SetActive(false);
				leftB.gameObject.SetActive(false);
				rightT.gameObject.SetActive(false);
				rightB.gameObject.SetActive(false);
				topM.gameObject.SetActive(false);
				bottomM.gameObject.SetActive(false);
			}
			else
			{
				SetColliderState(true);
			}
		}
	}
	private void SetColliderState(bool isEnable)
	{
		// Only children that carry a ScalePointEvent are changed; other children are left alone.
		for (int i = 0; i < rect.childCount; i++)
		{
			ScalePointEvent sc = rect.GetChild(i).GetComponent<ScalePointEvent>();
			if (sc)
			{
				sc.enabled = isEnable;
			}
		}
	}
	private void SetShowState(bool isShow)
	{
		for (int i = 0; i < rect.childCount; i++)
		{
			GameObject sc = rect.GetChild(i).gameObject;
			if (sc)
			{
				sc.SetActive(isShow);
			}
		}
	}
}
