/*
 * Edits one numeric HaloMaterial property through a slider and a text box kept in sync, plus an
 * optional on/off toggle. SetShowValue rebinds listeners and sets the range and the starting value
 * with isListen false, then enables writes. A slider change rewrites the text to two decimals and
 * sends the unrounded value to the material. A finished text edit is parsed, clamped and pushed
 * into the slider, and reaches the material through the slider's own change event.
 */
using UnityEngine;
using UnityEngine.UI;

// 显示范围类型
public class UIRange : MonoBehaviour
{
    private Text textName;
    private Slider slider;
    private InputField inputField;
    private HaloMaterial currMaterialStruct;
    private Toggle openToggle;
    private RectTransform node;
    private bool isListen;

    private void InitData()
    {
        node = transform.Find("Node").GetComponent<RectTransform>();
        textName = transform.Find("Node/Name").GetComponent<Text>();
        openToggle = transform.Find("Open").GetComponent<Toggle>();
        openToggle.onValueChanged.RemoveAllListeners();
        openToggle.onValueChanged.AddListener(OnOpenToggleChange);
        openToggle.isOn = true;
        slider = transform.Find("Node/Slider").GetComponent<Slider>();
        slider.onValueChanged.RemoveAllListeners();
        slider.onValueChanged.AddListener(OnSliderChangeClick);
        slider.value = 0;
        inputField = transform.Find("Node/InputField").GetComponent<InputField>();
        // Limits typed characters to a decimal number; onEndEdit still handles text that fails to
        // parse.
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
    /// <summary>
    /// 开关值改变
    /// </summary>
    /// <param name="value"></param>
    public void OnOpenToggleChange(bool value)
    {
        if (isListen)
        {
            currMaterialStruct.SetPropertyOpen(this.gameObject.name, value);
        }
    }
    /// <summary>
    /// 滑动条点击改变事件
    /// </summary>
    /// <param name="value"></param>
    public void OnSliderChangeClick(float value)
    {
        if (isListen)
        {
            // Reads the slider's own value; 0.456 shows as "0.46" while 0.456 itself goes to the
            // material.
            value = slider.value;
            inputField.text = value.ToString("f2");
            if (currMaterialStruct != null)
            {
                currMaterialStruct.SetProperty(this.gameObject.name, slider.value);
            }
        }
    }
    public void OnInputFieldChangeClick(string value)
    {
        if (isListen)
        {
            float v = 0;
            // If the text doesn't parse, v stays 0 and is written back without clamping.
            if (float.TryParse(inputField.text, out v))
            {
                // Out-of-range input is pinned to the nearest bound: with a range of 0 to 1,
                // typing 1.5 shows "1.00" and sets the slider to 1.
                if (v <= slider.minValue)
                {
                    v = slider.minValue;
                }
                else if (v >= slider.maxValue)
                {
                    v = slider.maxValue;
                }

            }
            inputField.text = v.ToString("f2");
            // Setting the slider raises onValueChanged only when the value actually changes, and
            // that call to OnSliderChangeClick is what writes the material.
            slider.value = v;
        }
    }
    /// <summary>
    /// 设置显示的值
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    public void SetShowValue(HaloMaterial materialStruct, string name, float value, float min, float max)
    {
        isListen = false;
        InitData();
        currMaterialStruct = materialStruct;
        textName.text = name;
        inputField.text = value.ToString("f2");
        // The range is set before the value, so the slider doesn't clamp the new value to the
        // previous range. The text set just above shows the value before any clamping.
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = value;
        isListen = true;
    }
    /// <summary>
    /// 隐藏开关按钮
    /// </summary>
    public void HideOpenToggle()
    {
        openToggle.gameObject.SetActive(false);
        node.offsetMin = new Vector2(0, 0);
    }
    /// <summary>
    /// 显示开关按钮
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="type"></param>
    public void ShowOpenToggle(bool isOpen, ShaderPropertyOpen type)
    {
        isListen = false;
        openToggle.gameObject.SetActive(true);
        openToggle.isOn = isOpen;
        if (type != ShaderPropertyOpen.Normal)
        {
            openToggle.interactable = false;
        }
        float width = openToggle.GetComponent<RectTransform>().rect.width;
        node.offsetMin = new Vector2(width, 0);
        isListen = true;
    }
}
