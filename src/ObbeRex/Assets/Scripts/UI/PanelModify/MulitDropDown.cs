/*
 * Shows a drop-down list of toggles that edit an integer bitmask. Entries named "-2" and "-1"
 * stand for the whole mask being 0 or -1, and every other entry names a bit index. InitShowData
 * must run first: it subscribes the caller's callback, rebuilds the entries from the Item
 * template, and syncs the toggles and label to the starting mask. Each entry's OpenCloseLayout
 * reacts to its toggle by calling SetOn or SetOff or by writing currCullMaskValue, and reports the
 * result through currentCullMask. Pointer-up lays out the entries with RefreshShow and opens or
 * closes Template, and Update closes it on a left click outside both rects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;

public class MulitDropDown : Selectable, IPointerUpHandler
{
	public RectTransform Template;
	public RectTransform contentNode;
	public RectTransform Item;
	public delegate void CullMaskLayout(int cullMask);

	private RectTransform rectTrans;
	private Text showText;
	[HideInInspector]
	public int currCullMaskValue = 0;
	/// <summary>
	/// Multicast callback that receives the new mask after each change made through the entries.
	/// </summary>
	public CullMaskLayout currentCullMask;

	protected override void Awake()
	{
		base.Awake();
		Template.gameObject.SetActive(false);
		rectTrans = GetComponent<RectTransform>();
		// Requires a child named "Label" that holds a Text.
		showText = transform.Find("Label").GetComponent<Text>();
	}

	protected override void Start ()
	{
		base.Start();
	}

	/// <summary>
	/// 初始化相关数据
	/// </summary>
	public void InitShowData(CullMaskLayout action, List<string> showList, int cullMask)
	{
		// Removing the handler before adding it keeps a single subscription when the same handler
		// is passed again.
		if (currentCullMask != null)
		{
			currentCullMask -= action;
		}
		currentCullMask += action;

		contentNode.sizeDelta = new Vector2(contentNode.sizeDelta.x, 0);
		Clear();
		currCullMaskValue = cullMask;
		// Bit indices 0 to 5 serve the entries after the first two, so showList can hold at most
		// eight labels before typeList runs out.
		List<int> typeList = new List<int>();
		for (int i = 0; i <= 5; i++)
		{
			typeList.Add(i);
		}

		for (int i = 0; i < showList.Count; i++)
		{
			// The first label becomes the "-2" entry and the second the "-1" entry, and label i
			// from index 2 on gets bit i-2. For example, a seven-label list yields entries named
			// -2, -1, 0, 1, 2, 3, 4.
			if (i == 0)
			{
				CreateItem(showList[i], int.Parse("-2"));
			}
			else if (i == 1)
			{
				CreateItem(showList[i], int.Parse("-1"));
			}
			else
			{
				CreateItem(showList[i], typeList[i - 2]);
			}

		}
		// CreateItem sets each toggle from IsOn, and C# keeps only five bits of a shift count, so
		// -2 and -1 test bits 30 and 31. A mask of -1 therefore lights both special entries and 0
		// lights neither, and these calls set which one stays lit.
		if (currCullMaskValue == 0)
		{
			CloseAllLayout();
		}
		else if (currCullMaskValue == -1)
		{
			OpenAllLayout();
		}
		SetShowLable(currCullMaskValue);
	}

	// 设置图层显示名字
	public void SetShowLable(int layout)
	{
		// For 0 or -1 the label copies the text of the matching special entry; any other mask
		// shows the joined labels of the lit entries.
		if (layout == 0)
		{
			GameObject closeObj = ByNameToObject("-2");
			if (closeObj != null)
			{
				showText.text = closeObj.GetComponentInChildren<Text>(true).text;
			}
		}
		else if (layout == -1)
		{
			GameObject openObj = ByNameToObject("-1");
			if (openObj != null)
			{
				showText.text = openObj.GetComponentInChildren<Text>(true).text;
			}
		}
		else
		{
			showText.text = GetShowLayoutName();
		}
	}

	/// <summary>
	/// Joins the labels of lit entries with commas, skipping children whose name contains "Item".
	/// More than three lit entries give "Mix....", and none gives an empty string. For example, lit
	/// entries labelled A and B give "A,B" once the trailing comma is cut.
	/// </summary>
	public string GetShowLayoutName()
	{
		int showCount = 0;
        string lebelName = string.Empty;
		for (int i = 0; i < contentNode.childCount; i++)
		{
			if (!contentNode.GetChild(i).name.Contains("Item"))
			{
				if (contentNode.GetChild(i).GetComponent<Toggle>().isOn)
				{
					showCount ++;
                    lebelName += contentNode.GetChild(i).GetComponentInChildren<Text>(true).text + "," ;
				}
			}
		}
		if (showCount > 3)
		{
			lebelName = "Mix....";
		}
		else if (showCount > 0 && showCount <= 3)
		{
			lebelName = lebelName.Substring(0, lebelName.Length - 1);
		}
        return lebelName;
	}

	void Update()
	{
		// A left press outside both the control and the open list hides the list; the Template
		// test is false once that object is destroyed.
		if (Template && Input.GetMouseButtonDown(0) && !RectTransformUtility.RectangleContainsScreenPoint(rectTrans, Input.mousePosition) &&
			!RectTransformUtility.RectangleContainsScreenPoint(Template, Input.mousePosition))
		{
			Template.gameObject.SetActive(false);
		}
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		RefreshShow();
		// Every pointer-up flips the list between shown and hidden, after the entries are laid
		// out.
		Template.gameObject.SetActive(!Template.gameObject.activeSelf);
		if (Template.gameObject.activeSelf)
		{
			// If the list hanging below the control would reach below y 0, it is moved above
			// instead. For example, a 30-high control at y 100 with a 200-high list gives
			// 100-30-200 = -130, so the list's y becomes 100+200 = 300.
			if (rectTrans.position.y - rectTrans.rect.height - Template.rect.height < 0)
			{
				Template.position = new Vector3(Template.position.x, rectTrans.position.y + Template.rect.height, 0);
			}
			else
			{
				Template.anchoredPosition = new Vector3(0, 2, 0);
			}
		}
	}

	/// <summary>
	/// 判断一个整型j 用byte存储时 第i位是否为'1'
	/// </summary>
	/// <param name="layer">图层索引</param>
	/// <returns>true为1false为0</returns>
	public bool IsOn(int layer)
	{
		// Tests one bit of the mask. Only the low five bits of the shift count are used, so layer
		// -1 tests bit 31.
		return ((currCullMaskValue & (1 << layer)) != 0);
	}

	/// <summary>
	/// 设置整型j 用byte存储时 将第i位设置成'1'
	/// </summary>
	public void SetOn(int layer)
	{
		// Sets the bit and then reports the whole mask; for example, mask 5 with layer 3 becomes
		// 13.
		currCullMaskValue |= (1 << layer);
		if (currentCullMask != null)
		{
			currentCullMask(currCullMaskValue);
		}
	}

	/// <summary>
	/// 设置整型j 用byte存储时 将第i位设置成'0'
	/// </summary>
	public void SetOff(int layer)
	{
		// Clears the bit and then reports the whole mask; for example, mask 13 with layer 3
		// becomes 5.
		currCullMaskValue &= ~(1 << layer);
		if (currentCullMask != null)
		{
			currentCullMask(currCullMaskValue);
		}
	}

	/// <summary>
	/// 创建一个图层选项
	/// </summary>
	/// <param name="showLable">显示名字</param>
	/// <param name="layoutIndex">图层类型</param>
	public GameObject CreateItem(string showLable, int layoutIndex)
	{
		GameObject item = Instantiate(Item.gameObject);
		item.SetActive(true);
		// The entry's name is its key: OpenCloseLayout parses it back to an integer and
		// ByNameToObject searches for it.
		item.name = layoutIndex.ToString();
		item.transform.SetParent(contentNode);
		item.GetComponentInChildren<Text>(true).text = showLable;
		// InitData sets the toggle before it starts listening, so building an entry does not
		// itself change the mask.
		item.GetComponent<OpenCloseLayout>().InitData(IsOn(layoutIndex), this);
		return item;
	}

	/// <summary>
	/// 清空数据
	/// </summary>
	public void Clear()
	{
		// Entries are gathered before any are destroyed, because DestroyImmediate removes a child
		// at once and would shift the indices the loop walks.
		ArrayList objectList = new ArrayList();
		for (int i = 0; i < contentNode.childCount; i++)
		{
			if (!contentNode.GetChild(i).name.Contains("Item"))
			{
				objectList.Add(contentNode.GetChild(i).gameObject);
			}
		}
		foreach (GameObject obj in objectList)
		{
			DestroyImmediate(obj);
		}
	}

	protected override void OnDestroy()
	{
		Clear();
		base.OnDestroy();
	}

	/// <summary>
	/// 刷新显示
	/// </summary>
	public void RefreshShow()
	{
		List<GameObject> objectList = new List<GameObject>();
		contentNode.sizeDelta = new Vector2(contentNode.sizeDelta.x, 0);
		for (int i = 0; i < contentNode.childCount; i++)
		{
			if (!contentNode.GetChild(i).name.Contains("Item"))
			{
				objectList.Add(contentNode.GetChild(i).gameObject);
			}
		}

		float height = Item.GetComponent<RectTransform>().rect.height;
		for (int i = 0; i < objectList.Count; i++)
		{
			// Entries stack downward from 3 units below the top, one Item height apart. A width of
			// -2 makes each entry 2 units narrower than its anchors.
			objectList[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -3 - height * i);
			objectList[i].GetComponent<RectTransform>().sizeDelta = 
				new Vector2(-2, objectList[i].GetComponent<RectTransform>().sizeDelta.y);

			// Content height grows by each entry's height, plus 8 for the first entry. For
			// example, three entries of height 20 sit at y -3, -23 and -43, the content becomes 68
			// high, and Template takes the same size.
			float offSet = Mathf.Abs(height);
			if (i == 0)
			{
				offSet += 8;
			}
			contentNode.sizeDelta = new Vector2(contentNode.sizeDelta.x, contentNode.sizeDelta.y + offSet);
			Template.sizeDelta = contentNode.sizeDelta;
		}
	}

	/// <summary>
	/// Returns the first child of contentNode whose name matches exactly, or null.
	/// </summary>
	public GameObject ByNameToObject(string name)
	{
		for (int i = 0; i < contentNode.childCount; i++)
		{
			if (contentNode.GetChild(i).name == name)
			{
				return contentNode.GetChild(i).gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Lights only the "-2" entry and turns off every other entry, including "-1". Each toggle
	/// whose isOn changes raises onValueChanged, so OpenCloseLayout.OnToggleChange runs for it.
	/// </summary>
	public void CloseAllLayout()
	{
		for (int i = 0; i < contentNode.childCount; i++)
		{
			if (!contentNode.GetChild(i).name.Contains("Item"))
			{
				if (contentNode.GetChild(i).name != "-2")
				{
					contentNode.GetChild(i).GetComponent<Toggle>().isOn = false;
				}
				else
				{
					contentNode.GetChild(i).GetComponent<Toggle>().isOn = true;
				}
			}
		}
	}

	/// <summary>
	/// Mirror of CloseAllLayout: every entry except "-2" is turned on, including "-1".
	/// </summary>
	public void OpenAllLayout()
	{
		for (int i = 0; i < contentNode.childCount; i++)
		{
			if (!contentNode.GetChild(i).name.Contains("Item"))
			{
				if (contentNode.GetChild(i).name != "-2")
				{
					contentNode.GetChild(i).GetComponent<Toggle>().isOn = true;
				}
				else
				{
					contentNode.GetChild(i).GetComponent<Toggle>().isOn = false;
				}
			}
		}
	}
}
