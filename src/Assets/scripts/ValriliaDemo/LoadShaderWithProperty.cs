/*
 * Builds a list of on/off toggles for the shader property groups of the material being previewed,
 * and writes each toggle change back to that material. InitData finds the Content container and
 * its template "Item", then LoadUseProperty removes the old rows, clears the shared dictionary and
 * rebuilds both. A toggle change passes through OnToggleChange, which writes 1 or 0 to the
 * material, updates the dictionary that GetUseList exposes and asks LoadShaderPropertyItem to
 * refresh. The "use_Mask" row also drives the preview's mask and colour channel state through
 * ResetingUseMaskState. The isListen flag is false while rows are built, so nothing is written
 * back during that time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Linq;

//获取当前预览模型材质列表的可开启的mask通道
public class LoadShaderUseProperty : MonoBehaviour
{

	RectTransform prefabRect;
	RectTransform contentRect;
	bool isListen;//是否监听
	/// <summary>
	/// Static, so every instance shares it. It maps a property ByName to true when that property's
	/// value casts to 1, and LoadUseProperty clears it on each load.
	/// </summary>
	static Dictionary<string, bool> dicUseProperty = new Dictionary<string, bool>();//记录已监听的通道值
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	//物件预览初始化调用
	public void InitData()
	{
		// InitData must run before LoadUseProperty or ClearChilidOfContent, because both use
		// contentRect and prefabRect.
		contentRect = transform.Find("Viewport/Content").GetComponent<RectTransform>();
		prefabRect = contentRect.Find("Item").GetComponent<RectTransform>();
		LoadUseProperty();
	}
	//加载需要的mask列表
	void LoadUseProperty()
	{
		//先移除上一次加载的条目
		ClearChilidOfContent();
		//重置用于记录监听值得字典
		dicUseProperty.Clear();


		// Old rows and dictionary entries are already gone at this point, so with no preview
		// instance or no current thing the list stays empty.
		if (ShowMaterialPreview.Instance && ShowMaterialPreview.Instance.currentThing != null)
		{

			//当前使用的材质通道
			HaloMaterial haloMatCls = ShowMaterialPreview.Instance.currentThing.GetMaterial(ShowMaterialPreview.Instance.currMatIndex);
			if (haloMatCls == null)
			{
				return;
			}
			List<ShaderPropertyGroup> shaderProGroupList = new List<ShaderPropertyGroup>();

			// Keeps every group except base groups and the one named "mask".
			for (int i = 0; i < haloMatCls.ShaderGroupList.Count; i++)
			{
				ShaderPropertyGroup groupCls = haloMatCls.ShaderGroupList[i];

				if (groupCls.Property.BaseProperty.ShaderType != ShaderPropertyType.BaseGroup
					&& groupCls.Property.BaseProperty.ByName != "mask")
				{
					if (groupCls.Property.BaseProperty.ByName == "use_Mask")
					{
						// "use_Mask" is moved to the front, so it is always the first row; for
						// example, [A, use_Mask, B] becomes [use_Mask, A, B].
						shaderProGroupList.Insert(0, groupCls);
					}
					else
					{
						shaderProGroupList.Add(groupCls);
					}
				}

			}

			//监听关闭
			isListen = false;

			for (int i = 0; i < shaderProGroupList.Count; i++)
			{
				// Only Major mode creates UI rows; in any other mode the only effect is applying
				// the "use_Mask" value to the preview.
				if (ShowMaterialPreview.Instance.useType == UseType.Major)
				{
					GameObject go = GameObject.Instantiate(prefabRect.gameObject) as GameObject;
					go.SetActive(true);
					go.transform.SetParent(contentRect);
					// The row name is the property ByName, which OnToggleChange uses as the
					// property key and the dictionary key.
					go.name = shaderProGroupList[i].Property.BaseProperty.ByName;
					Toggle toggle = go.GetComponent<Toggle>();
					// A value counts as on only when its int cast equals 1, so 0 and any other
					// value give off. isOn is set before the listener is attached, so this fires
					// no callback.
					toggle.isOn = ((int)shaderProGroupList[i].Property.Value) == 1 ? true : false;
					// Syncs the preview with the starting state, because the assignment above
					// raised no OnToggleChange.
					ResetingUseMaskState(go, toggle.isOn);
					// The lambda captures go, a new local on each pass, so each toggle reports its
					// own row.
					toggle.onValueChanged.AddListener(delegate (bool value)
					{
						OnToggleChange(value, go);
					});
					UITipLable tipLable = go.GetComponent<UITipLable>();
					tipLable.SetTipBackWidth(shaderProGroupList[i].Property.BaseProperty.ChinaName);
				}
				else if (
				shaderProGroupList[i].Property.BaseProperty.ByName == "use_Mask")
				{
					ShowMaterialPreview.Instance.SetPreviewUseMask(((int)shaderProGroupList[i].Property.Value) == 1 ? true : false);
				}

				// If two groups share a ByName, only the first one's value is recorded.
				if (!dicUseProperty.ContainsKey(shaderProGroupList[i].Property.BaseProperty.ByName))
				{
					dicUseProperty.Add(shaderProGroupList[i].Property.BaseProperty.ByName, ((int)shaderProGroupList[i].Property.Value) == 1 ? true : false);

				}
			}

			isListen = true;
			VerticalLayoutGroup layout = contentRect.GetComponent<VerticalLayoutGroup>();
			// Height = top padding + (spacing + item height) × count; for example, 10 + (5 + 30) ×
			// 4 = 150. The count includes groups that got no row when the mode is not Major.
			contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, layout.padding.top + (layout.spacing + prefabRect.rect.height) * shaderProGroupList.Count);
			shaderProGroupList.Clear();

		}
	}
	//销毁物件的时候销毁监听。
	private void OnDestroy()
	{
		if (contentRect)
		{
			for (int i = 0; i < contentRect.childCount; i++)
			{
				if (prefabRect && prefabRect != contentRect.GetChild(i))
				{
					GameObject go = contentRect.GetChild(i).gameObject;
					Toggle toggle = go.GetComponent<Toggle>();
					toggle.onValueChanged.RemoveListener(delegate (bool value)
					{
						OnToggleChange(value, go);
					});
				}
			}
		}
	}
	//选中变化
	public void OnToggleChange(bool value, GameObject obj)
	{
		if (isListen && ShowMaterialPreview.Instance && ShowMaterialPreview.Instance.currentThing != null)
		{
			ThingObject currObj = ShowMaterialPreview.Instance.currentThing;
			int currIndex = ShowMaterialPreview.Instance.currMatIndex;

			// LoadShaderPropertyItem.isRefreshing is a static flag. While it is set, the change is
			// dropped before anything is written.
			if (LoadShaderPropertyItem.isRefreshing)
			{
				return;
			}
			LoadShaderPropertyItem.isRefreshing = true;

			// A true toggle writes 1 and a false one writes 0, under the property named by the
			// row.
			currObj.SetMateiralProperty(currIndex, obj.name, value ? 1 : 0, true);
			//额外处理mask变化
			if (obj.name == "use_Mask")
			{

				ShowMaterialPreview.Instance.SetPreviewUseMask(value);

			}

			// Only keys recorded during LoadUseProperty are updated; new keys are never added
			// here.
			if (dicUseProperty.ContainsKey(obj.name))
			{
				dicUseProperty[obj.name] = value;

			}

			ResetingUseMaskState(obj, value);

			LoadShaderPropertyItem.RefreshPropertyShow();
		}



	}
	//通道开关选中变化
	private void ResetingUseMaskState(GameObject obj, bool value)
	{
		// Only the "use_Mask" row changes channel state. Turning it on moves SINGLE to R and
		// enables the mask and the R channel. Turning it off returns to SINGLE and closes every
		// channel.
		if (obj.name == "use_Mask")
		{
			if (value)
			{
				if (ShowMaterialPreview.Instance.currentChananel == ColorChananelTyle.SINGLE)
				{
					ShowMaterialPreview.Instance.currentChananel = ColorChananelTyle.R;
				}
				ShowMaterialPreview.Instance.SetPreviewUseMask(true);
				ShowMaterialPreview.Instance.SetPreviewRChananel(true);
			}
			else
			{
				ShowMaterialPreview.Instance.currentChananel = ColorChananelTyle.SINGLE;
				ShowMaterialPreview.Instance.SetPreviewUseMask(false);
				ShowMaterialPreview.Instance.ClosePreviewAllChnananel();
			}
		}
	}

	//获取监听列表
	public static Dictionary<string, bool> GetUseList()
	{
		// Returns the shared dictionary instance itself, so callers see later loads and toggle
		// changes.
		return dicUseProperty;
	}

	//清理加载的mask通道开关。
	void ClearChilidOfContent()
	{
		// The objects are collected first because DestroyImmediate removes children at once, which
		// would shift the indices while the loop is still walking them.
		System.Collections.ArrayList list = new System.Collections.ArrayList();
		for (int i = 0; i < contentRect.childCount; i++)
		{
			if (contentRect.GetChild(i) != prefabRect.transform)
			{
				list.Add(contentRect.GetChild(i).gameObject);
			}

		}
		foreach (GameObject obj in list)
		{
			GameObject.DestroyImmediate(obj);
		}
	}

	public float GetWidth()
	{
		return transform.GetComponent<RectTransform>().rect.width;
	}
}
