/*
 * Drives a two-option dropdown that shows and sets whether a ThingObject counts as in the hall.
 * ShowThingLayer moves the dropdown to match an object, and a later user change calls SetHallLayer
 * on it.
 */
using UnityEngine;

public class ShowDecorateLayer : MonoBehaviour
{
    private UnityEngine.UI.Dropdown dropdown;
    private ThingObject currThingObj;
    private bool isListen=false;

    void Awake()
    {
        InitData();
    }

    public void InitData()
    {
        dropdown = transform.Find("Dropdown").GetComponent<UnityEngine.UI.Dropdown>();
        dropdown.ClearOptions();

        // The loop values 8 and 9 only choose the label, so option index 0 is the in-hall entry,
        // matching ShowThingLayer.
        for (int i = 8; i <= 9; i++)
        {
            string name = string.Empty;
            if (i == 8)
            {
                name = "宴会厅内";
            }
            else if (i == 9)
            {
                name = "宴会厅外";
            }
            UnityEngine.UI.Dropdown.OptionData m_DropOption = new UnityEngine.UI.Dropdown.OptionData(name);
            dropdown.options.Add(m_DropOption);
        }
        dropdown.value = 0;
        dropdown.captionText.text = dropdown.options[dropdown.value].text;
        dropdown.onValueChanged.RemoveAllListeners();
        dropdown.onValueChanged.AddListener(OnDropDownChange);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        dropdown.onValueChanged.RemoveListener(OnDropDownChange);
    }

    public void OnDropDownChange(int value)
    {
        if (isListen && currThingObj != null)
        {
            int layer = 5;
            // Index 0 passes true, so the first option marks the object as in the hall.
            currThingObj.SetHallLayer(layer, value==0?true:false, true);
        }
    }

    public void ShowThingLayer(ThingObject thingObject)
    {
        // isListen is false while dropdown.value is set, so any onValueChanged this raises does
        // not write back to the object.
        isListen = false;
        if (thingObject != null)
        {
            currThingObj = thingObject;
            if (currThingObj.isInHall)
            {
                dropdown.value = 0;
            }
            else
            {
                dropdown.value = 1;
            }
            dropdown.captionText.text = dropdown.options[dropdown.value].text;
        }
        else
        {
            HBLog.Error("thingObject is not exist, Don't set layer");
        }
        isListen = true;
    }
}
