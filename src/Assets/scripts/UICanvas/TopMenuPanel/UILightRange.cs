/*
 * Binds one slider and one decimal input field to a single property of a selected ThingObject's
 * thingLight, chosen by rangeValueType and bounded by minValue and maxValue. InitData must run
 * first to find the controls and attach the handlers. ShowLightValue then loads a light into the
 * slider, after which edits flow from the input field to the slider and from the slider to the
 * light and the text. The isListen flag keeps the slider update made in ShowLightValue from
 * writing back to the light.
 */
using HBClasses;
using HBLib;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILightRange : MonoBehaviour
{
    public enum RangeValueType
    {
        Instensity,
        Range,
        SpotAngle
    }
    public RangeValueType rangeValueType;

    public float minValue;
    public float maxValue;
    private InputField inputField;
    private Slider slider;
    private ThingObject currThingObj;
    private bool isListen = false;


    void Start()
    {
    }

    public void InitData()
    {
        inputField = this.transform.Find("ShowText/InputField").GetComponent<InputField>();
        slider = this.transform.Find("ShowText/Slider").GetComponent<Slider>();
        // Zero is set before the range, so setting minValue and maxValue clamps it, giving
        // minValue whenever minValue is above zero.
        slider.value = 0;
        slider.minValue = minValue;
        slider.maxValue = maxValue;

        inputField.text = "0";
        inputField.contentType = InputField.ContentType.DecimalNumber;//只能数字字符

        // Clearing first lets InitData run more than once without stacking duplicate handlers.
        inputField.onEndEdit.RemoveAllListeners();
        inputField.onEndEdit.AddListener(OnInputFieldChange);

        slider.onValueChanged.RemoveAllListeners();
        slider.onValueChanged.AddListener(OnSliderChange);
    }

    void Update()
    {

    }
    private void OnDestroy()
    {
        inputField.onEndEdit.RemoveListener(OnInputFieldChange);
        slider.onValueChanged.RemoveListener(OnSliderChange);
    }

    public void ShowLightValue(ThingObject thingObject)
    {
        // Turned off so the slider assignment below only updates the display and does not write
        // back to the light.
        isListen = false;
        currThingObj = thingObject;

        // With a null object, the slider keeps its previous value and later edits change no light.
        if (currThingObj != null)
        {
            switch (rangeValueType)
            {
                case RangeValueType.Instensity:
                    // The slider clamps to its range, so a light outside min/max is shown clamped
                    // but is left unchanged until the slider moves.
                    slider.value = currThingObj.thingLight.intensity;
                    break;
                case RangeValueType.Range:
                    slider.value = currThingObj.thingLight.range;
                    break;
                case RangeValueType.SpotAngle:
                    slider.value = currThingObj.thingLight.spotAngle;
                    break;
            }
        }
        inputField.text = slider.value.ToString("f2");
        isListen = true;
    }


    private void OnInputFieldChange(string value)
    {
        if (isListen)
        {
            float tmpValue = 0;
            // Out-of-range input is clamped to the limit, so with max 10, "12" becomes 10.00;
            // unparsable text leaves tmpValue at 0, which the slider then clamps.
            if (float.TryParse(inputField.text, out tmpValue))//验证重置输入的数据是不是一个真确的值
            {
                if (tmpValue <= slider.minValue)
                {
                    inputField.text = slider.minValue.ToString("f2");
                    tmpValue = slider.minValue;
                }
                else if (tmpValue >= slider.maxValue)
                {
                    inputField.text = slider.maxValue.ToString("f2");
                    tmpValue = slider.maxValue;
                }
            }
            else
            {
                inputField.text = "0";
            }
            inputField.text = tmpValue.ToString("f2");
            // OnSliderChange fires only if this changes the slider value, and it is that handler
            // that writes the light.
            slider.value = tmpValue;
        }
    }

    private void OnSliderChange(float value)
    {
        if (isListen)
        {
            value = slider.value;
            inputField.text = value.ToString("f2");

            if (currThingObj != null)
            {
                switch (rangeValueType)
                {
                    case RangeValueType.Instensity:
                        currThingObj.thingLight.intensity = value;
                        break;
                    case RangeValueType.Range:

                        // Range and spot angle also change the gizmo outline, so it is redrawn
                        // when the object has a LightGizmo.
                        currThingObj.thingLight.range = value;
                        LightGizmo lightGizmo = currThingObj.GetComponent<LightGizmo>();
                        if (lightGizmo)
                            lightGizmo.DrawRangleLine();
                        else
                            HBLog.Warning("light miss script of draw line.");
                        break;
                    case RangeValueType.SpotAngle:
                        currThingObj.thingLight.spotAngle = value;

                        LightGizmo lightGizmo2 = currThingObj.GetComponent<LightGizmo>();
                        if (lightGizmo2)
                            lightGizmo2.DrawRangleLine();
                        else
                            HBLog.Warning("light miss script of draw line.");
                        break;
                }
            }
        }
    }
}
