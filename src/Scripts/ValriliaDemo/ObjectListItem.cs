/*
 * One row of the scene object list, bound to a ThingObject and nesting its child rows as child
 * transforms. Expanding or collapsing shows or hides those child rows, resizes the row that
 * belongs to the object, then asks ShowObectListManage to lay out the rows again. A row may be
 * linked to a counterpart through searchUIItem so the two visibility toggles stay in step.
 * isListen is turned off while code sets toggle state, so that state does not flow back to the
 * object. Clicks go to SelectThing with Ctrl and Shift handling, and the colour helpers swap whole
 * ColorBlocks to keep a row highlighted or to undo that.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ObjectListItem : MonoBehaviour
{
	/// <summary>
	/// True after UpdateUIItemHeightWithShowChild, false after HideChildeUIItem; OnFlodOutClick
	/// uses it to choose between them.
	/// </summary>
	public bool IsExpand = false;
	public bool isSearchUI = false;
	ThingObject selectThingObj;//当前物体的信息类
	ObjectListItem searchUIItem;     //关联的实物item
	Toggle itemToggle;
	Button itemButton;
	Button flodOutButton;
	InputField itemNameInput;
	Text typeText; //类型显示
	Color btnNormalColor;
	Color btnHeightColor;
	RectTransform thingItemRect; //基本条目容器
	/// <summary>
	/// While false, OnChangeToggleValue ignores toggle events raised by code.
	/// </summary>
	bool isListen;//是否监听

	void Awake()
	{
		InitData();
	}

	public void InitData()
	{
		thingItemRect = transform.Find("ThingItem").GetComponent<RectTransform>();
		flodOutButton = thingItemRect.Find("FlodOutNode/FlodOut").GetComponent<Button>();
		// At Awake no object is bound yet, so this call does nothing; that is why it can run
		// before the other lookups.
		ShowChildUIItem();
		itemToggle = thingItemRect.Find("ToggleNode/Toggle").GetComponent<Toggle>();
		// Set before the listener is attached, so no visibility change reaches an object.
		itemToggle.isOn = true;
		itemNameInput = thingItemRect.Find("TextNode").GetComponent<InputField>();
		typeText = thingItemRect.Find("TextNode/TypeLable").GetComponent<Text>();
		itemButton = transform.Find("SelectButton").GetComponent<Button>();
		// The original normal and highlighted colours are stored here so the colour helpers can
		// rebuild blocks from them later.
		btnNormalColor = itemButton.colors.normalColor;
		btnHeightColor = itemButton.colors.highlightedColor;
		itemButton.onClick.AddListener(OnShowTransformClick);
		flodOutButton.onClick.AddListener(OnFlodOutClick);
		itemToggle.onValueChanged.AddListener(OnChangeToggleValue);
		itemNameInput.onValueChanged.AddListener(OnChangeNameClick);
	}
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// A right click over the select button opens the context UI only when this row's object is
		// in the current selection.
		if (Input.GetMouseButtonDown(1) && RectTransformUtility.RectangleContainsScreenPoint(itemButton.GetComponent<RectTransform>(), Input.mousePosition))
		{
			if (SelectThing.IsExitCurrSelectList(selectThingObj.gameOjbect.transform))
			{
				SelectThing.MouseRightTriggerShowUI(Input.mousePosition, true, isSearchUI);
			}
		}
	}

	private void OnDestroy()
	{
		itemButton.onClick.RemoveListener(OnShowTransformClick);
		flodOutButton.onClick.RemoveListener(OnFlodOutClick);
		itemToggle.onValueChanged.RemoveListener(OnChangeToggleValue);
		itemNameInput.onValueChanged.RemoveListener(OnChangeNameClick);
	}

	/// <summary>
	/// 展开按钮显示按钮，当前自身物件是普通组物件的话，其次是否有子物件。
	/// </summary>
	public void ShowHideExpandButtonClick()
	{
		if (flodOutButton != null && selectThingObj != null)
		{
			// The expand button shows only for a row that has children and is either a normal
			// group or an Area.
			if (selectThingObj.ChildThings.Count > 0)
			{
				if (selectThingObj.IsNormalGroup || selectThingObj.ObjectType == ThingObjectType.Area)
				{
					flodOutButton.gameObject.SetActive(true);
				}
				else
				{
					flodOutButton.gameObject.SetActive(false);
				}
			}
			else
			{
				flodOutButton.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// 隐藏展开按钮
	/// </summary>
	public void HideFlodButton()
	{
		flodOutButton.gameObject.SetActive(false);
	}
	/// <summary>
	/// 物件名改变时监听名字改变
	/// </summary>
	public void OnChangeNameClick(string showName)
	{
		if (selectThingObj != null)
		{
			// Only normal groups that are not Areas take the typed name; edits in other rows never
			// reach the object.
			if (selectThingObj.IsNormalGroup && selectThingObj.ObjectType != ThingObjectType.Area)
			{
				selectThingObj.Name = showName;
			}
		}
	}
	/// <summary>
	/// 点击输名称输入框
	/// </summary>
	public void DisableChangeNameInput(bool value = false)
	{
		itemNameInput.interactable = value;
	}
	/// <summary>
	/// 设置物件类型
	/// </summary>
	public void SetThingTypeName(string name = "")
	{
		typeText.text = name;
	}
	/// <summary>
	/// 移除本物体，将子物体返回到移除父节点下。
	/// </summary>
	public void DestroyObjectAndTransferChild()
	{
		Transform parentTsf = transform.parent;
		if (parentTsf)
		{
			// The child rows are collected before being reparented, because SetParent takes them
			// out of this transform and would shift the loop's indices.
			List<Transform> childTsfList = new List<Transform>();
			for (int i = 0; i < transform.childCount; i++)
			{
				if (transform.GetChild(i).GetComponent<ObjectListItem>())
				{
					childTsfList.Add(transform.GetChild(i));
				}

			}
			for (int i = 0; i < childTsfList.Count; i++)
			{
				childTsfList[i].SetParent(parentTsf);
				RectTransform rect = childTsfList[i].GetComponent<RectTransform>();
				// Each moved row is stretched across the parent's width, anchored to the top and
				// placed at its origin, with its height kept.
				rect.anchorMin = new Vector2(0, 1);
				rect.anchorMax = new Vector2(1, 1);
				rect.sizeDelta = new Vector2(0, rect.sizeDelta.y);
				rect.anchoredPosition = Vector2.zero;
			}

		}
		// With no parent, the child rows are destroyed together with this row.
		DestroyImmediate(gameObject);
	}
	/// <summary>
	///  当前物体的显示状态监听。
	/// </summary>
	public void OnChangeToggleValue(bool value)
	{
		if (isListen && selectThingObj != null && selectThingObj.gameOjbect != null)
		{
			selectThingObj.active = value;
			if (searchUIItem != null)
			{
				// SetObjectItemToggleState assigns only when the state differs, so if the two rows
				// link to each other the echo stops after one round.
				searchUIItem.SetObjectItemToggleState(value);
			}

			if (value)
			{
				if (selectThingObj.GetComponent<HighlightableObject>())
				{
					selectThingObj.GetComponent<SceneObjectRecordUIItem>().ShowOutlineAndUIHeightLight();
				}
			}

			// Every toggle change also makes the name text ignore clicks again and gives mouse
			// control back to the scene.
			OpenNameInputState(false);
		}
	}

	/// <summary>
	/// 显示和隐藏当前物件的子物件状态。
	/// </summary>
	public void OnFlodOutClick()
	{
		if (IsExpand)
		{
			HideChildeUIItem();
		}
		else
		{

			ShowChildUIItem();
		}
		OpenNameInputState(false);
	}

	public void HideChildeUIItem(bool isSortChild = true)
	{
		if (selectThingObj != null)
		{
			IsExpand = false;
			// Rotation 0 marks collapsed and -90 marks expanded (see
			// UpdateUIItemHeightWithShowChild).
			flodOutButton.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			SceneObjectRecordUIItem objUI = selectThingObj.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
			if (objUI == null || objUI.objectListItem == null)
			{
				return;
			}
			// Works on the row the object points to through SceneObjectRecordUIItem, which need
			// not be this instance.
			RectTransform objectListUITran = objUI.objectListItem.GetComponent<RectTransform>();
			for (int i = 0; i < objectListUITran.childCount; i++)
			{
				if (objectListUITran.GetChild(i).GetComponent<ObjectListItem>())
				{

					objectListUITran.GetChild(i).gameObject.SetActive(false);
				}
				else
				{
					//自身条目
					if (objectListUITran.GetChild(i) == thingItemRect)
					{
						// The height shrinks to the base item's height alone.
						objectListUITran.sizeDelta = new Vector2(objectListUITran.sizeDelta.x, thingItemRect.rect.height);
					}
				}
			}
			ShowObectListManage.SetRootNodeThingUIItemPos(selectThingObj, isSortChild);
		}
	}

	public void ShowChildUIItem()
	{
		if (selectThingObj != null)
		{
			//更新自己高度
			UpdateUIItemHeightWithShowChild();
			ShowObectListManage.SetRootNodeThingUIItemPos(selectThingObj, true);
		}
	}

	/// <summary>
	/// 当前物体显示子物体时，更新自己条目的高度，
	/// </summary>
	public void UpdateUIItemHeightWithShowChild()
	{
		IsExpand = true;
		flodOutButton.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
		SceneObjectRecordUIItem objUI = selectThingObj.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
		if (objUI == null || objUI.objectListItem == null)
		{
			return;
		}
		RectTransform objectListUITran = objUI.objectListItem.GetComponent<RectTransform>();
		// Height = own item + every child row. For example, an item of 30 with children of 30 and
		// 90 (one of them expanded) gives 150, since an expanded child's height already counts its
		// own children.
		float height = thingItemRect.rect.height;
		for (int i = 0; i < objectListUITran.childCount; i++)
		{

			if (objectListUITran.GetChild(i).GetComponent<ObjectListItem>())
			{

				objectListUITran.GetChild(i).gameObject.SetActive(true);
				height += objectListUITran.GetChild(i).GetComponent<RectTransform>().rect.height;
			}

		}
		objectListUITran.sizeDelta = new Vector2(objectListUITran.sizeDelta.x, height);
	}

	/// <summary>
	/// 设置对应的实体物体UI
	/// </summary>
	/// <param name="showUI"></param>
	public void SetSearchUIItem(ObjectListItem showUI)
	{
		// isListen is off while isOn is assigned, so the resulting OnChangeToggleValue does not
		// write to the object.
		isListen = false;
		if (showUI != null)
		{
			searchUIItem = showUI;
			//上方搜索UI
			if (isSearchUI)
			{
				// Only a search row copies its toggle state from the row it is linked to.
				itemToggle.isOn = showUI.GetObjectItemToggleState();
			}
		}
		isListen = true;
	}

	public void SetSearchUIHeightState()
	{
		SetButtonHeight();
	}

	/// <summary>
	/// 获取对应的实体物体的UI
	/// </summary>
	/// <returns></returns>
	public ObjectListItem GetSearchUIItem()
	{
		return searchUIItem;
	}

	public ThingObject GetThingObject()
	{
		return selectThingObj;
	}

	public void SetSelectThingObject(ThingObject thingobj)
	{
		isListen = false;
		// A null argument keeps the previously bound object.
		if (thingobj != null)
		{
			selectThingObj = thingobj;
			itemToggle.isOn = selectThingObj.active;
		}
		isListen = true;
	}

	public string Name
	{
		get
		{
			return itemNameInput.text;
		}

		set
		{
			// Setting the text raises onValueChanged, so this goes through OnChangeNameClick and
			// can rename a normal group.
			itemNameInput.text = value;
		}
	}

	public void SetObjectItemHeight()
	{
		SetButtonHeight();
		//点击到当前选中物体上将显示显设置
		if (selectThingObj != null && selectThingObj.gameOjbect != null)
		{
			//左下右侧面板去到转换面板
			FindUIObject.bottomPanelInputSlider.ShowUIWithTransform();
		}

	}

	/// <summary>
	/// 设置按钮的颜色状态为高亮状态
	/// </summary>
	void SetButtonHeight()
	{
		// normalColor is set to the highlight colour, so the row stays highlighted without
		// hovering. A new ColorBlock starts with every field zero, so the multiplier and fade are
		// set explicitly.
		if (itemButton != null)
		{
			ColorBlock block;
			block = new ColorBlock();
			block.normalColor = btnHeightColor;
			block.pressedColor = btnHeightColor;
			block.highlightedColor = btnHeightColor;
			block.disabledColor = itemButton.colors.disabledColor;
			block.colorMultiplier = 1;
			block.fadeDuration = 0.1f;
			itemButton.colors = block;
		}
	}

	/// <summary>
	/// 恢复按钮颜色
	/// </summary>
	public void RestoreButtonColor()
	{
		OpenNameInputState(false);
		if (itemButton != null)
		{
			ColorBlock block;
			block = new ColorBlock();
			block.normalColor = btnNormalColor;
			// Returns the normal colour at rest while hover and press still show the highlight.
			block.pressedColor = btnHeightColor;
			block.highlightedColor = btnHeightColor;
			block.disabledColor = itemButton.colors.disabledColor;
			block.colorMultiplier = 1;
			block.fadeDuration = 0.1f;
			itemButton.colors = block;
		}
	}
	/// <summary>
	/// 鼠标移动出框
	/// </summary>
	public void HideUIButtonHeightEffect()
	{
		OpenNameInputState(false);
		if (itemButton != null)
		{
			ColorBlock block;
			block = new ColorBlock();
			block.normalColor = btnNormalColor;
			block.pressedColor = btnHeightColor;
			// Unlike RestoreButtonColor, hovering also shows the normal colour, so the row shows
			// no highlight at all.
			block.highlightedColor = btnNormalColor;
			block.disabledColor = itemButton.colors.disabledColor;
			block.colorMultiplier = 1;
			block.fadeDuration = 0.1f;
			itemButton.colors = block;
		}
	}

	public void SetObjectItemToggleState(bool isOn)
	{
		// Assigns only on a real change, which avoids raising onValueChanged when nothing differs.
		if (itemToggle != null && itemToggle.isOn != isOn)
		{
			itemToggle.isOn = isOn;

		}
	}

	public bool GetObjectItemToggleState()
	{
		return itemToggle.isOn;
	}
	/// <summary>
	/// 点击层级条目触发。
	/// </summary>
	public void OnShowTransformClick()
	{
		if (selectThingObj != null && selectThingObj.gameOjbect != null)
		{
			// Left Ctrl adds this object to the selection. Left Shift selects every row from the
			// first selected object's row through this one. A plain click selects only this
			// object.
			if (Input.GetKey(KeyCode.LeftControl))
			{
				//左CTRL多选。
				SelectThing.MultipleSelectObject(selectThingObj, true);
			}
			else if (Input.GetKey(KeyCode.LeftShift))
			{
				//左Shift多选
				if (SelectThing.GetCurrSelectList().Count > 0)
				{
					SceneObjectRecordUIItem uiItem = SelectThing.GetCurrSelectList()[0].GetComponent<SceneObjectRecordUIItem>();
					if (uiItem)
					{
						ShowObectListManage.SeekAllUIItemWhithStartUIToEndUI(uiItem.objectListItem, this);
					}
				}
			}
			else
			{
				SelectThing.SimpleObjectSelectEffect(selectThingObj, false);
			}
		}

	}
	/// <summary>
	/// 打开ui的文本选中状态
	/// </summary>
	public void OpenNameInputState(bool value)
	{

		if (itemNameInput != null && itemNameInput.textComponent != null)
		{
			// raycastTarget on the text decides whether clicks reach the input field. Opening it
			// selects the field and stops the mouse from steering the scene; closing it gives that
			// control back.
			itemNameInput.textComponent.raycastTarget = value;
			if (value)
			{
				itemNameInput.Select();
				FindUIObject.mouseControl.enabled = false; //鼠标不能控制右侧场景
			}
			else
			{
				FindUIObject.mouseControl.enabled = true;

			}
		}
	}


}
