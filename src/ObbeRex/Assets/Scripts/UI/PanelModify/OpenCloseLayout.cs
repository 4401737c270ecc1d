/*
 * Binds one drop-down entry's Toggle to its MulitDropDown and reads the entry's meaning from its
 * GameObject name: -2 for an empty mask, -1 for a full one, and 0 or more for a bit index. A
 * toggle change sets or clears that bit, then syncs the two special entries, the label and the
 * list's visibility. A pointer-up on a special entry instead overwrites the whole mask and reports
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OpenCloseLayout : MonoBehaviour, IPointerUpHandler
{
	private MulitDropDown currentmulitDropDown;
	private Toggle toggle;
	/// <summary>
	/// False while InitData sets the toggle, so OnToggleChange ignores that change.
	/// </summary>
	private bool isListen;

	private void Start()
	{
	}

	/// <summary>
	/// 初始化数据
	/// </summary>
	public void InitData(bool isOpen, MulitDropDown mulitDropDown)
	{
		isListen = false;
		toggle = GetComponent<Toggle>();
		currentmulitDropDown = mulitDropDown;
		toggle.isOn = isOpen;
		// Clearing the listeners first keeps exactly one listener when an entry is initialised
		// again.
		toggle.onValueChanged.RemoveAllListeners();
		toggle.onValueChanged.AddListener(OnToggleChange);
		isListen = true;
	}

	public void OnDestroy()
	{
		if (toggle != null && toggle.onValueChanged != null)
		{
			toggle.onValueChanged.RemoveListener(OnToggleChange);
		}
	}

	void Update()
	{

	}

	public void OnToggleChange(bool isOpen)
	{
		if (isListen && currentmulitDropDown != null)
		{
			// The name must parse as an integer; CreateItem names entries after their index, and a
			// non-numeric name would throw FormatException.
			int layerIndex = int.Parse(this.name);

			// Special entries change no bit here; their mask change comes from OnPointerUp.
			if (layerIndex >= 0)
			{
				if (isOpen)
				{
					currentmulitDropDown.SetOn(layerIndex);
				}
				else
				{
					currentmulitDropDown.SetOff(layerIndex);
				}
			}
			// A full mask lights "-1" and every layer entry, an empty mask lights only "-2", and
			// any other mask turns both special entries off.
			if (currentmulitDropDown.currCullMaskValue == -1)
			{
				GameObject obj = currentmulitDropDown.ByNameToObject("-1");
				if (obj != null)
				{
					obj.GetComponent<Toggle>().isOn = true;
				}
				currentmulitDropDown.OpenAllLayout();
			} 
			else if(currentmulitDropDown.currCullMaskValue == 0)
			{
				GameObject obj = currentmulitDropDown.ByNameToObject("-2");
				if (obj != null)
				{
					obj.GetComponent<Toggle>().isOn = true;
				}
				currentmulitDropDown.CloseAllLayout();
			}
			else
			{
				GameObject objTrue = currentmulitDropDown.ByNameToObject("-1");
				GameObject objFalse = currentmulitDropDown.ByNameToObject("-2");
				if (objTrue != null)
				{
					objTrue.GetComponent<Toggle>().isOn = false;
				}
				if (objFalse != null)
				{
					objFalse.GetComponent<Toggle>().isOn = false;
				}
			}

			currentmulitDropDown.SetShowLable(currentmulitDropDown.currCullMaskValue);
			currentmulitDropDown.Template.gameObject.SetActive(false);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (currentmulitDropDown != null)
		{
			int layerIndex = int.Parse(this.name);

			// Only special entries act here. The mask is overwritten and reported directly, and
			// the toggles are then synced. Their own change events call SetOn or SetOff, which
			// leave a mask of 0 or -1 unchanged.
			if (layerIndex < 0)
			{
				if (layerIndex == int.Parse("-2"))
				{
					currentmulitDropDown.currCullMaskValue = 0;
					if (currentmulitDropDown.currentCullMask != null)
					{
						currentmulitDropDown.currentCullMask(currentmulitDropDown.currCullMaskValue);
					}
					currentmulitDropDown.CloseAllLayout();
				}
				else if (layerIndex == int.Parse("-1"))
				{
					currentmulitDropDown.currCullMaskValue = -1;
					if (currentmulitDropDown.currentCullMask != null)
					{
						currentmulitDropDown.currentCullMask(currentmulitDropDown.currCullMaskValue);
					}
					currentmulitDropDown.OpenAllLayout();

				}
				currentmulitDropDown.SetShowLable(currentmulitDropDown.currCullMaskValue);

			}
		}
	}
}
