/*
 * Edits one channel of a Vector4 shader property on a HaloMaterial through a slider, a numeric
 * input field and an optional on/off toggle. SetShowValue looks up the controls via InitData and
 * stores the vector and material. SetTypeValue picks which component the slider shows. Slider
 * edits write that component back and push the whole vector under this GameObject's name, while
 * typed values are clamped and passed through the slider. isListen is cleared during each
 * programmatic update, so only user changes reach the material.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVector : MonoBehaviour
{
    private Text textName;
    private Slider slider;
    private InputField inputField;
    private Toggle openToggle;
    private RectTransform node;

    //各个属性的值
    private HaloMaterial currMaterialStruct;
    private ColorChananelTyle type;
    /// <summary>
    /// Holds the last known full vector. Each edit changes only the selected channel, and the other
    /// three are sent back as stored.
    /// </summary>
    private Vector4 preVector4;
    private bool isListen = false;

    private void InitData()
    {
        textName = transform.Find("Node/Name").GetComponent<Text>();
        openToggle = transform.Find("Open").GetComponent<Toggle>();
        openToggle.onValueChanged.AddListener(OnOpenToggleChange);
        node = transform.Find("Node").GetComponent<RectTransform>();
        slider = transform.Find("Node/Slider").GetComponent<Slider>();
        slider.onValueChanged.RemoveAllListeners();
        slider.onValueChanged.AddListener(OnSliderChangeClick);
        // InitData is called only from SetShowValue, which has already cleared isListen, so this
        // reset does not reach the material.
        slider.value = 0;

        inputField = transform.Find("Node/InputField").GetComponent<InputField>();
        inputField.contentType = InputField.ContentType.DecimalNumber;
        inputField.onEndEdit.RemoveAllListeners();
        inputField.onEndEdit.AddListener(OnInputFieldChangeClick);
        inputField.text = "0";
    }


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnDestroy()
    {
        slider.onValueChanged.RemoveListener(OnSliderChangeClick);
        inputField.onEndEdit.RemoveListener(OnInputFieldChangeClick);
        openToggle.onValueChanged.RemoveListener(OnOpenToggleChange);
    }
    public void OnOpenToggleChange(bool value)
    {
        if (isListen)
        {
            // The GameObject's name is the property key passed to the material, for both the
            // on/off state and the vector value.
            currMaterialStruct.SetPropertyOpen(gameObject.name, value);
        }
    }
    public void OnSliderChangeClick(float value)
    {
        if (isListen)
        {
            value = slider.value;
            inputField.text = value.ToString("f2");
            if (currMaterialStruct != null)
            {
                switch (type)
                {
                    case ColorChananelTyle.R:
                        // Replaces only x. The y, z and w values come from preVector4, so the
                        // other channels keep their values.
                        preVector4 = new Vector4(slider.value, preVector4.y, preVector4.z, preVector4.w);
                        currMaterialStruct.SetProperty(gameObject.name, preVector4, false, true);
                        break;
                    case ColorChananelTyle.G:
                        preVector4 = new Vector4(preVector4.x, slider.value, preVector4.z, preVector4.w);
                        currMaterialStruct.SetProperty(gameObject.name, preVector4, false, true);
                        break;
                    case ColorChananelTyle.B:
                        preVector4 = new Vector4(preVector4.x, preVector4.y, slider.value, preVector4.w);
                        currMaterialStruct.SetProperty(gameObject.name, preVector4, false, true);
                        break;
                    case ColorChananelTyle.A:
                        preVector4 = new Vector4(preVector4.x, preVector4.y, preVector4.z, slider.value);
                        currMaterialStruct.SetProperty(gameObject.name, preVector4, false, true);
                        break;
                }
            }

        }
    }

    public void OnInputFieldChangeClick(string value)
    {
        if (isListen)
        {
            float showValue = 0;
            // Parses the field's text rather than the argument. If the text cannot be parsed,
            // showValue stays 0 and both controls are reset to 0.
            if (float.TryParse(inputField.text, out showValue))
            {
                // Clamps to the slider range, so 1.7 with a range of 0 to 1 becomes 1.00.
                if (showValue <= slider.minValue)
                {
                    showValue = slider.minValue;

                }
                else if (showValue >= slider.maxValue)
                {
                    showValue = slider.maxValue;
                }
            }
            inputField.text = showValue.ToString("f2");
            // Because isListen is true, this fires OnSliderChangeClick, and that handler is what
            // writes the typed value to the material.
            slider.value = showValue;
        }
    }
    /// <summary>
    /// 设置显示当前值
    /// </summary>
    public void SetShowValue(HaloMaterial materialStruct, string name, Vector4 value, ColorChananelTyle colorChananelTyle)
    {
        isListen = false;
        InitData();
        textName.text = name;
        // For SINGLE, the material, range and stored vector are left as they were; only the name
        // and the reset controls change.
        if (colorChananelTyle != ColorChananelTyle.SINGLE)
        {
            currMaterialStruct = materialStruct;
            textName.text = name;
            slider.minValue = 0;
            slider.maxValue = 1;
            preVector4 = value;
            SetTypeValue(colorChananelTyle);
        }
        isListen = true;
    }
    /// <summary>
    /// 设置通道
    /// </summary>
    /// <param name="colorChananelTyle"></param>
    public void SetTypeValue(ColorChananelTyle colorChananelTyle)
    {
        isListen = false;
        this.type = colorChananelTyle;
        // Loads the chosen component into the slider without sending anything; the field then
        // mirrors it with two decimals.
        switch (type)
        {
            case ColorChananelTyle.R:
                slider.value = preVector4.x;
                break;
            case ColorChananelTyle.G:
                slider.value = preVector4.y;
                break;
            case ColorChananelTyle.B:
                slider.value = preVector4.z;
                break;
            case ColorChananelTyle.A:
                slider.value = preVector4.w;
                break;
        }
        inputField.text = slider.value.ToString("f2");
        isListen = true;
    }

    /// <summary>
    /// 绑定属性不显示开关
    /// </summary>
    public void HideOpenToggle()
    {
        openToggle.gameObject.SetActive(false);
        node.offsetMin = new Vector2(0, 0);
    }
    /// <summary>
    /// 绑定属性显示开关
    /// </summary>
    public void ShowOpenToggle(bool isOpen, ShaderPropertyOpen type)
    {
        isListen = false;
        openToggle.gameObject.SetActive(true);
        openToggle.isOn = isOpen;
        //对必须组件的进行开关选择
        if (type != ShaderPropertyOpen.Normal)
        {
            // For any property kind other than Normal, the toggle stays visible but the user
            // cannot change it.
            openToggle.interactable = false;
        }
        float width = openToggle.GetComponent<RectTransform>().rect.width;
        // Moves the node's left edge right by the toggle width so the toggle and the controls do
        // not overlap. HideOpenToggle sets it back to 0.
        node.offsetMin = new Vector2(width, 0);
        isListen = true;
    }

}
