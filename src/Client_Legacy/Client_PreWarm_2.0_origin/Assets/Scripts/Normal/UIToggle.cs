/*
 * Ties one UI toggle to a light setting chosen by uIToggleType. InitData wires up the child
 * toggle, ShowOpenState loads the current state from a ThingObject or the wedding manager, and
 * OnToggleChange writes the user's changes back. isListen is cleared while ShowOpenState sets
 * isOn, so loading a value is not sent back as an edit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIToggle : MonoBehaviour
{
    private ThingObject currThingObj;
    private Toggle toggle;
    private bool isListen;
    public UIToggleType uIToggleType;
    public enum UIToggleType
    {
        Emiss,
        ShowHide,
        TopAnimLight,
        CamerHalo,
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Call this before ShowOpenState or OnDestroy, because toggle is assigned only here. Removing
    /// all listeners first keeps repeated calls from adding the handler twice.
    /// </summary>
    public void InitData()
    {
        toggle = transform.Find("ShowText/Toggle").GetComponent<Toggle>();
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener(OnToggleChange);
    }
    private void OnDestroy()
    {
        toggle.onValueChanged.RemoveListener(OnToggleChange);
    }
    /// <summary>
    /// 显示开关状态
    /// </summary>
    public void ShowOpenState(ThingObject thingObject)
    {
        isListen = false;
        currThingObj = thingObject;
        if (uIToggleType == UIToggleType.Emiss)
        {
            // The toggle shows the inverse of the disable flag: on means DisableEmissLightOn is
            // false.
            this.toggle.isOn = !currThingObj.DisableEmissLightOn;
        }
        else if (uIToggleType == UIToggleType.ShowHide)
        {
            this.toggle.isOn = !currThingObj.HideLightOn;
        }
        else if (uIToggleType == UIToggleType.TopAnimLight)//电脑动画光源
        {
            this.toggle.isOn = WeddingManager.Instance.IsLightAnim;
        }
        else if (uIToggleType == UIToggleType.CamerHalo)//相机光晕
        {

        }
        isListen = true;
    }
    public void OnToggleChange(bool value)
    {
        if (isListen)
        {
            if (currThingObj != null)
            {
                if (uIToggleType == UIToggleType.Emiss)
                {
                    // Writes the inverse back, so unchecking the toggle sets the disable flag to
                    // true.
                    currThingObj.DisableEmissLightOn = !value;
                }
                else if (uIToggleType == UIToggleType.ShowHide)
                {
                    currThingObj.HideLightOn = !value;
                }
            }
            else if (uIToggleType == UIToggleType.TopAnimLight)//电脑动画光源
            {
                WeddingManager.Instance.SwitchLightAnim(value);
            }
            else if (uIToggleType == UIToggleType.CamerHalo)//相机光晕
            {

            }
        }
    }
}
