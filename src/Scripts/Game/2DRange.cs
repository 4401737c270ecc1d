/*
 * A Unity control that pairs a slider with an input field to show and edit one numeric property,
 * chosen by type, of the object selected through Show2DPropertyManage. When propertyManage raises
 * onPropertyChange, the selected transform's UIThingElement or UIPlane value is scaled by
 * PointLineManage.enlargeConversion into the slider and text. User edits flow the other way,
 * scaled by narrowConversion, into propertyManage.AssignmentValue. The isListen flag stays false
 * until the first property change and during each refresh, so user edits before any selection, and
 * the code's own slider writes, are not sent back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UI2DRange : MonoBehaviour {
    /// <summary>
    /// show 2d range property script
    /// </summary>
    public Show2DPropertyManage propertyManage;

    /// <summary>
    /// On Object named slider!!
    /// </summary>
    private Slider slider;
    /// <summary>
    /// on object named inputField
    /// </summary>
    private InputField inputField;
    /// <summary>
    /// who set control panle value
    /// </summary>
    private bool isListen = false;
    /// <summary>
    /// all the minValue
    /// </summary>
    public float minValue;
    /// <summary>
    /// all the maxValue
    /// </summary>
    public float maxValue;
    /// <summary>
    /// mask panel the object
    /// </summary>
    GameObject maskObj;
    /// <summary>
    /// set the property value type
    /// </summary>
    public ShowValueType type = ShowValueType.Length;

    void Awake() {
        // The slider and input field must be cached before subscribing, because every callback
        // uses them; a null propertyManage makes the next line throw.
        InitData();
        //listen the other object show!!
        propertyManage.onPropertyChange.AddListener(OnPropertyManageChange);


    }
    /// <summary>
    /// init the data value set
    /// </summary>
    private void InitData() {
        slider = transform.Find("Node/Slider").GetComponent<Slider>();
        // Clearing first keeps OnSliderChangeClick registered only once if InitData runs again.
        slider.onValueChanged.RemoveAllListeners();
        slider.onValueChanged.AddListener(OnSliderChangeClick);
        // This assignment fires onValueChanged, but isListen is still false, so nothing is written
        // back.
        slider.value = 0;

        inputField = transform.Find("Node/InputField").GetComponent<InputField>();
        // Count-like types use integer entry; Length, Width and Height accept decimals.
        if (type == ShowValueType.TableNum || type == ShowValueType.DoorNum || type == ShowValueType.TableId) {
            inputField.contentType = InputField.ContentType.IntegerNumber;
        } else {
            inputField.contentType = InputField.ContentType.DecimalNumber;
        }


        inputField.onEndEdit.RemoveAllListeners();
        inputField.onEndEdit.AddListener(OnInputFieldChangeClick);
        inputField.text = "0";
        //set the slider value
        slider.minValue = minValue;
        // Bounds are set after the value, so a minValue above zero clamps the slider up while the
        // text still reads "0".
        slider.maxValue = maxValue;
    }


    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    void OnDestroy() {
        // Unsubscribing stops propertyManage from calling into this destroyed component.
        slider.onValueChanged.RemoveListener(OnSliderChangeClick);
        inputField.onEndEdit.RemoveListener(OnInputFieldChangeClick);
        propertyManage.onPropertyChange.RemoveListener(OnPropertyManageChange);
    }
    /// <summary>
    /// mask the object!!
    /// </summary>
    /// <param name="disable"></param>
    public void IsDisable(bool disable = false) {

        // The mask is looked up on every call; while it is active it covers the control.
        maskObj = transform.Find("Node/Mask").gameObject;
        if (disable) {
            maskObj.SetActive(true);
        } else {
            maskObj.SetActive(false);
        }
    }
    /// <summary>
    /// change the value
    /// </summary>
    /// <param name="trans"></param>
    public void OnPropertyManageChange(Transform trans) {
        // Turning listening off stops the slider assignments below from echoing back through
        // OnSliderChangeClick.
        isListen = false;
        switch (type) {
            case ShowValueType.Length:
                if (trans.GetComponent<UIThingElement>()) {
                    UIThingElement door = trans.GetComponent<UIThingElement>();
                    slider.value = door.Length * PointLineManage.enlargeConversion;
                    // The text is read back from slider.value, so it shows the value after the
                    // slider clamped it to its range.
                    inputField.text = slider.value.ToString("f2");
                } else if (trans.GetComponent<UIPlane>()) {
                    UIPlane plane = trans.GetComponent<UIPlane>();
                    slider.value = plane.TableHSpace * PointLineManage.enlargeConversion;
                    inputField.text = slider.value.ToString("f2");
                }
                break;
            case ShowValueType.Width:
                if (trans.GetComponent<UIThingElement>()) {
                    UIThingElement door = trans.GetComponent<UIThingElement>();
                    slider.value = door.Width * PointLineManage.enlargeConversion;
                    inputField.text = slider.value.ToString("f2");
                } else if (trans.GetComponent<UIPlane>()) {
                    UIPlane plane = trans.GetComponent<UIPlane>();
                    slider.value = plane.TableVSpace * PointLineManage.enlargeConversion;
                    inputField.text = slider.value.ToString("f2");
                }
                break;
            case ShowValueType.Height:
                // Height checks UIPlane first, while Length and Width check UIThingElement first.
                if (trans.GetComponent<UIPlane>()) {
                    UIPlane plane = trans.GetComponent<UIPlane>();
                    if (plane) {
                        slider.value = plane.Height * PointLineManage.enlargeConversion;
                        inputField.text = slider.value.ToString("f2");
                    }
                } else if (trans.GetComponent<UIThingElement>()) {
                    UIThingElement door = trans.GetComponent<UIThingElement>();
                    slider.value = door.Height * PointLineManage.enlargeConversion;
                    inputField.text = slider.value.ToString("f2");
                }
                break;
            case ShowValueType.DoorNum:
                UIThingElement data = trans.GetComponent<UIThingElement>();
                if (data) {
                    // The count is the length divided by doorLength, truncated; for example,
                    // length 5 with doorLength 2 gives 2.
                    slider.value =(int) (data.Length / Show2DPropertyManage.doorLength);
                    inputField.text = slider.value.ToString();
                }
                break;
            case ShowValueType.TableNum:
                UIPlane plane1 = trans.GetComponent<UIPlane>();
                if (plane1) {
                    // TableNum always resets to 0 rather than reading a value from the plane.
                    slider.value =0;
                    inputField.text = slider.value.ToString();
                }
                break;
            case ShowValueType.TableId:
                UIThingElement ele = trans.GetComponent<UIThingElement>();
                // Only guest desks show their number; any other transform leaves the previous
                // value in place.
                if (ele && ele.elementType == UIThingElement.ElementType.GuestDesk) {
                    slider.value = ele.CrThing.number;
                    inputField.text = slider.value.ToString(); ;
                }
                break;
        }
        isListen = true;
    }
    /// <summary>
    /// slder change value function
    /// </summary>
    /// <param name="value"></param>
    public void OnSliderChangeClick(float value) {
        if (isListen) {
            
            // Integer types show the raw value. TableNum only updates the text and is never
            // assigned to the property.
            if (type == ShowValueType.DoorNum || type == ShowValueType.TableNum ||type == ShowValueType.TableId) {
                inputField.text = value.ToString();
                if (type == ShowValueType.DoorNum || type == ShowValueType.TableId) {
                    propertyManage.AssignmentValue(type, (int)value);
                }
            } else {
                value = slider.value;
                inputField.text = value.ToString("f2");
                // The displayed value is converted with narrowConversion before it is sent.
                float slide_value = value * PointLineManage.narrowConversion;
                propertyManage.AssignmentValue(type, (float)slide_value);
            }
        }
    }
    /// <summary>
    /// inputfield change value
    /// </summary>
    /// <param name="value"></param>
    public void OnInputFieldChangeClick(string value) {
        if (isListen) {
            if (type == ShowValueType.Length || type == ShowValueType.Width || type == ShowValueType.Height) {
                float temp = 0;
                // If parsing fails, temp stays 0 and is then clamped; "abc" with a minValue of 1
                // becomes "1.00".
                float.TryParse(inputField.text, out temp);
                // This clamps to the slider's bounds. Only the text and the property change; the
                // slider keeps its old position.
                if (temp <= slider.minValue) {
                    temp = slider.minValue;
                } else if (temp >= slider.maxValue) {
                    temp = slider.maxValue;
                }
                inputField.text = temp.ToString("f2");
                // Re-parsing the rounded text makes the stored value match the two decimals shown;
                // 3.456 becomes 3.46 before conversion.
                float input_value = float.Parse(inputField.text) * PointLineManage.narrowConversion;
                propertyManage.AssignmentValue(type, (float)input_value);
            } else {
                int temp = 0;
                int.TryParse(inputField.text, out temp);
                // The cast truncates a fractional bound; for example, a maxValue of 9.7 clamps to
                // 9.
                if (temp <= minValue) {
                    temp = (int)minValue;
                } else if (temp >= maxValue) {
                    temp = (int)maxValue;
                }
                inputField.text = temp.ToString();
                // TableNum edits are clamped for display but never sent to propertyManage.
                if(type == ShowValueType.DoorNum || type == ShowValueType.TableId) {
                    propertyManage.AssignmentValue(type, (int)temp);
                }

            }
        }
    }
    /// <summary>
    /// get value
    /// </summary>
    /// <returns></returns>
    public float GetSliderValue() {
        // This returns the text's value, not the slider's, and float.Parse throws if the text is
        // not a number.
        return float.Parse(inputField.text);
    }
}
