/*
 * Keeps a Dropdown in step with the object selected in a Show2DPropertyManage panel and writes the
 * user's pick back to that panel. Awake finds the Dropdown and subscribes to its change event and
 * to propertyManage.onPropertyChange, so propertyManage must already be assigned by then. On each
 * selection change, the options are rebuilt from FindUIObject.areaList for a UIPlane or from
 * wallList for a UILine, and the entry matching the object's name is chosen. OnDropDownClick then
 * passes the picked text to AssignmentValue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI2DDropDown : MonoBehaviour
{
    public Show2DPropertyManage propertyManage;

    private Dropdown areaType;

    private ShowValueType type;
    private bool isListen = false;

    #region 重写脚本
    void Awake()
    {
        InitData();

        propertyManage.onPropertyChange.AddListener(OnPropertyManageChange);
	}

    void InitData()
    {
        areaType = transform.Find("Node/Dropdown").GetComponent<Dropdown>();
        // Clearing listeners added from script first ensures that OnDropDownClick is registered
        // only once.
        areaType.onValueChanged.RemoveAllListeners();
        areaType.onValueChanged.AddListener(OnDropDownClick);
    }
	
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    void OnDestroy()
    {
        areaType.onValueChanged.RemoveListener(OnDropDownClick);

        propertyManage.onPropertyChange.RemoveListener(OnPropertyManageChange);
    }
    #endregion
    /// <summary>
    /// 监听属性面板的类型改变
    /// </summary>
    public void OnPropertyManageChange(Transform trans)
    {
        // Listening is off while the options and value are rebuilt, so assigning areaType.value
        // does not write back to propertyManage.
        isListen = false;
       
        // Only ShowValueType.Name is handled. For any other type, only isListen changes.
        switch (type)
        {
            //区域
            case ShowValueType.Name:
                // UIPlane is checked before UILine. A transform with neither component keeps the
                // old options.
                if(trans.GetComponent<UIPlane>())
                { 
                    areaType.options.Clear();
                    for (int i = 0; i < FindUIObject.areaList.Count; i++)
                    {
                        Dropdown.OptionData data = new Dropdown.OptionData(FindUIObject.areaList[i]);
                        areaType.options.Add(data);
                    }

                    var plane = trans.GetComponent<UIPlane>();
                    if (plane)
                    {
                        // If no option text equals the plane's AreaName, index 0 stays selected.
                        int selectValue = 0;
                        for (int i = 0; i < areaType.options.Count; i++)
                        {
                            if (plane.AreaName == areaType.options[i].text) 
                            {
                                selectValue = i;
                                break;
                            }
                        }
                        areaType.value = selectValue;
                        // The options list was replaced, so the caption is refreshed to show the
                        // chosen entry.
                        areaType.RefreshShownValue();
                    }
                }
                else if(trans.GetComponent<UILine>())
                {
                    areaType.options.Clear();
                    for (int i = 0; i < FindUIObject.wallList.Count; i++)
                    {
                        Dropdown.OptionData data = new Dropdown.OptionData(FindUIObject.wallList[i]);
                        areaType.options.Add(data);
                    }

                    var wall = trans.GetComponent<UILine>();
                    if (wall)
                    {
                        int selectValue = 0;
                        for (int i = 0; i < areaType.options.Count; i++)
                        {
                            if (wall.WallName == areaType.options[i].text)
                            {
                                selectValue = i;
                                break;
                            }
                        }
                        areaType.value = selectValue;
                        areaType.RefreshShownValue();
                    }
                }
                break;
        }

        isListen = true;
    }

    public void OnDropDownClick(int value)
    {
        // isListen starts false, so picks made before the first OnPropertyManageChange are
        // ignored. The value indexes the current options list.
        if(isListen)
        {
            propertyManage.AssignmentValue(type, areaType.options[value].text);
        }
    }
}
