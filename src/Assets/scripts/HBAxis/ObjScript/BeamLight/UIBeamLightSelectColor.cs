/*
 * Builds a grid of color swatches from the BeamLightColor XML resource. A choice writes that color
 * set to the selected object, either to a BeamLightManage or to one slot of a BeamLightGroup.
 * InitData reads the grid layout, loads the XML into colorList and clones the Item template once
 * per entry. ShowSelectColorPanle must be called after it to set the target and tick the matching
 * swatch. isListen suppresses writes while toggles are set in code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Xml;
using System;

//光环面板上，镜头光晕和光线两个颜色选择的面板
public class UIBeamLightSelectColor : MonoBehaviour
{
	//颜色预制组节点
	private RectTransform colorSelectTran;
	
	//展示预制组的增生节点
	private RectTransform contentRect;

	//预制组对象
	private GameObject prefabObj;

	//组件的开关
	private bool isListen;
	
	//当前的对象
	private ThingObject currThingObj;

	//组件
	private GridLayoutGroup gridLayout;

	//伸缩节点的宽度大小
	private float imageWidth;
	private float imageHeight;

	//图片之间的间距
	private float spaceWidth;
	private float spaceHeight;

	//左间隔
	private float lefteSpace;

	//上边间隔
	private float topSpace;

	//展示的节点对象
	private List<RectTransform> showItemList = new List<RectTransform>();

	//缓存所有管理中的颜色值
	List<BeamLightColor> colorList = new List<BeamLightColor>();
		
	//光源效果的类型
	public enum BeamLightType
	{
		Sample,			//单个文件，镜头光晕+光线
		GroupSing,		//组合文件,第一个颜色选择
		GroupDual,		//组合文件，第二个颜色选择

	}
	/// <summary>
	/// Sample writes all four colors to BeamLightManage. GroupSing and GroupDual write the first or
	/// second color of a BeamLightGroup.
	/// </summary>
	public BeamLightType beamLightType = BeamLightType.Sample;
	
	void Start ()
	{
	
	}
	void Update ()
	{
		
	}
	public void InitData()
	{
		//获取节点和组件
		colorSelectTran = transform.Find("ColorSelect").GetComponent<RectTransform>();
		colorSelectTran.gameObject.SetActive(true);

		contentRect = colorSelectTran.Find("Viewport/Content").GetComponent<RectTransform>();

		gridLayout = contentRect.GetComponent<GridLayoutGroup>();

		//获取伸缩节点横纵向的尺寸
		imageWidth = gridLayout.cellSize.x;
		imageHeight = gridLayout.cellSize.y;

		//获取横纵向的间隔
		spaceWidth = gridLayout.spacing.x;
		spaceHeight = gridLayout.spacing.y;

		//左边距
		lefteSpace = gridLayout.padding.left;
		//上边距
		topSpace = gridLayout.padding.top;

		//获取预制组的对象
		prefabObj = contentRect.Find("Item").gameObject;

		//加载配置文件中的颜色选择项
		LoadColorXmlData();

		//加载颜色选择项
		LoadSelectColorUIItem(colorList);
	}
	//读取配置文件
	public void LoadColorXmlData()
	{
		colorList.Clear();
		
		// The resource is loaded from a Resources folder under TextFile/BeamLightColor. If it is
		// missing, an error is logged and colorList stays empty.
		string beamLightPath = "TextFile/" + "BeamLightColor";
		
		TextAsset textAsset = (TextAsset)Resources.Load(beamLightPath);
		
		if (textAsset == null )
		{
			
			HBLog.Error("BeamLightColor.xml is not exist");
			
			return;
		}
		
		XmlDocument xml = new XmlDocument();
		
		xml.LoadXml(textAsset.text);
		
		// Only child elements named Group become entries. One BeamLightColor is added per Group,
		// in document order.
		XmlNodeList nodeList = xml.SelectSingleNode("BeamLightColor").ChildNodes;
		
		foreach (XmlElement nodeOnePare in nodeList)
		{
			BeamLightColor beamLightAll = new BeamLightColor();

			if (nodeOnePare.Name == "Group")
			{
				foreach (XmlElement nodeOne in nodeOnePare.ChildNodes)
				{
					// A value of "255|128|0|255" becomes (1, 0.502, 0, 1).
					string[] strList = nodeOne.GetAttribute("value").Split('|');

					float valueR = float.Parse(strList[0]) / 255.0f;
					float valueG = float.Parse(strList[1]) / 255.0f;
					float valueB = float.Parse(strList[2]) / 255.0f;
					float valueA = float.Parse(strList[3]) / 255.0f;

					// Names that are not matched leave that field at its default Color (all
					// zeros).
					if (nodeOne.GetAttribute("name") == "LensFlare")
					{
						beamLightAll.lensFlareColor = new Color(valueR,valueG,valueB,valueA);
					}
					else if (nodeOne.GetAttribute("name") == "LightRay")
					{
						beamLightAll.lightRayColor = new Color(valueR,valueG,valueB,valueA);
					}
					else if (nodeOne.GetAttribute("name") == "StartColor")
					{
						beamLightAll.particleStartColor = new Color(valueR,valueG,valueB,valueA);
					}
					else if (nodeOne.GetAttribute("name") == "EndColor")
					{
						beamLightAll.particleEndColor = new Color(valueR,valueG,valueB,valueA);
					}
				}
				colorList.Add(beamLightAll);
			}
		}
	}
	//加载颜色选择项
	private void LoadSelectColorUIItem(List<BeamLightColor> colorList)
	{
		showItemList.Clear();
		
		// Every child except the Item template is destroyed, so calling this again does not
		// duplicate swatches.
		ClearThingList();
		
		ToggleGroup toggleGrou = contentRect.GetComponent<ToggleGroup>();
		
		for (int i = 0; i < colorList.Count ; i++ )
		{
			GameObject go = (GameObject)GameObject.Instantiate(prefabObj);
			
			// The list index is kept in the object name, and OnSelectColorChange parses it back to
			// find the color set.
			go.name = i.ToString();
			
			go.SetActive(true);
			
			go.transform.SetParent(contentRect);
			
			Image imageColor = go.transform.Find("Background").GetComponent<Image>();
			
			// The swatch shows only the lens flare color. ShowSelectColorPanle later matches
			// against this same color.
			imageColor.color = colorList[i].lensFlareColor;
			
			Toggle toggle = go.GetComponent<Toggle>();
			
			// The shared ToggleGroup lets only one swatch be on at a time.
			toggle.group = toggleGrou;
		
			toggle.isOn = false;

			// Each lambda captures its own go, so every toggle reports its own swatch.
			toggle.onValueChanged.AddListener((bool value)=>{OnSelectColorChange(go,value);});
		
			showItemList.Add(go.transform.GetComponent<RectTransform>());
		}
	}
	//选择的颜色改变后，设置到当前光环上
	private void OnSelectColorChange(GameObject go,bool value)
	{
		if (isListen == true)
		{
			// Turning a toggle off does nothing. Only the swatch that turns on applies its colors.
			if (value == true)
			{
				int index = int.Parse(go.name);
			
				//修改光环的颜色
				if (currThingObj != null )
				{
					if (colorList.Count > 0 && index <= colorList.Count - 1 && index >= 0)
					{
						if (beamLightType == BeamLightType.Sample)
						{
							BeamLightManage beamLight = currThingObj.gameOjbect.GetComponent<BeamLightManage>();
							if (beamLight != null )
							{
								beamLight.LenFareColor = colorList[index].lensFlareColor;
								beamLight.LightLoadColor = colorList[index].lightRayColor;
								beamLight.ParticleStartColor = colorList[index].particleStartColor;
								beamLight.ParticleEndColor = colorList[index].particleEndColor;
							}
						}
						else if (beamLightType == BeamLightType.GroupSing || beamLightType == BeamLightType.GroupDual)
						{
							BeamLightGroup beamLight = currThingObj.gameOjbect.GetComponent<BeamLightGroup>();
							if (beamLight != null )
							{
								// A group uses the lens flare color and both particle colors. The
								// last argument is true for the first slot and false for the
								// second.
								beamLight.SetColor(colorList[index].lensFlareColor,colorList[index].particleStartColor,colorList[index].particleEndColor,beamLightType == BeamLightType.GroupSing ? true:false);
							}
						}
					}
				}
			}
		}
	}
	//展示当前的颜色值
	public void ShowSelectColorPanle(ThingObject thingObject)
	{
		isListen = false;

		//取消选中项
		for (int i = 1; i < contentRect.childCount ; i++ )
		{
			Toggle toggle = contentRect.GetChild(i).GetComponent<Toggle>();
			
			toggle.isOn = false;
		}
		
		//获取当前颜色值
		currThingObj = thingObject;

		// White is used when the expected component is missing.
		Color color = Color.white;
		if (beamLightType == BeamLightType.Sample)
		{
			BeamLightManage beamLight = currThingObj.gameOjbect.GetComponent<BeamLightManage>();
			color = beamLight != null? beamLight.LenFareColor:Color.white;
		}
		else if (beamLightType == BeamLightType.GroupSing || beamLightType == BeamLightType.GroupDual)
		{
			BeamLightGroup beamLight = currThingObj.gameOjbect.GetComponent<BeamLightGroup>();
			if (beamLightType == BeamLightType.GroupSing)
			{
				color = beamLight != null? beamLight.color1:Color.white;
			}
			else
			{
				color = beamLight != null? beamLight.color2:Color.white;
			}
		}

		//匹配对应的颜色选项
		for (int i = 1; i < contentRect.childCount ; i++ )
		{
			Toggle toggle = contentRect.GetChild(i).GetComponent<Toggle>();
			
			Image image = toggle.transform.Find("Background").GetComponent<Image>();
			
			// Only r, g and b are compared, within 0.001. The first matching swatch is ticked, and
			// if none matches, all stay off.
			if (Mathf.Abs(image.color.r - color.r) < 0.001f && 
			    Mathf.Abs(image.color.g - color.g) < 0.001f && 
			    Mathf.Abs(image.color.b - color.b) < 0.001f )
			{
				toggle.isOn = true;
				break;
			}
		}
		// Listening resumes only after the toggles match the object, so loading the panel never
		// writes colors.
		isListen = true;
	}
	//清空所有的预制组对象
	private void ClearThingList()
	{
		ArrayList objList = new ArrayList();
		for (int i = 0; i < contentRect.childCount; i++ )
		{
			//保留预制组对象
			if (prefabObj != contentRect.GetChild(i).gameObject)
			{
				objList.Add(contentRect.GetChild(i).gameObject);
			}
		}
		foreach (GameObject go in objList)
		{
			GameObject.DestroyImmediate(go);
		}
	}
	//调整底部面板的大小
	private void OnChangeShowImagePanleSize()
	{
		if (showItemList.Count > 0)
		{
			if (imageWidth + spaceWidth > 0)
			{
				// This count is swatches per row. With width 300, left padding 10, spacing 10 and
				// cell 50, (300 − 10 + 10) / 60 = 5.
				int rowCount = (int)((contentRect.rect.width - lefteSpace + spaceWidth) / (imageWidth + spaceWidth));
				
				if (rowCount <= 0 )
				{
					rowCount = 1;
				}
				//向上取整求行数
				int columnCount = (showItemList.Count - 1) / rowCount + 1;
				
				float height = (imageHeight + spaceHeight) * columnCount + topSpace;
				
				contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x,height);
			}
			
			// The outer node is 2 units taller than the content.
			colorSelectTran.sizeDelta = new Vector2(colorSelectTran.sizeDelta.x,contentRect.rect.height + 2);
		}
	}
	//隐藏颜色节点
	public void HideColorSelectPanle()
	{
		colorSelectTran.gameObject.SetActive(false);
	}
}
//颜色值的管理类
public class BeamLightColor
{
	public Color lensFlareColor;
	public Color lightRayColor;
	public Color particleStartColor;
	public Color particleEndColor;
	
	public override string ToString ()
	{
		// Prints the four colors for logging.
		return string.Format ("[lensFlare = {0}, lightRay = {1}, startColor = {2}, endColor = {3}]", lensFlareColor,lightRayColor,particleStartColor,particleEndColor);
	}
}
