/*
 * Wraps one numeric InputField in the quick-combine panel; quickInputType marks it as a decimal or
 * an integer field. ShowValue writes a value from code, while edits the user finishes are clamped
 * to minValue..maxValue and rewritten in place. GetInputFieldValue returns the raw text for
 * parsing and needs InitData to have run first, which ShowValue does.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuickInput : MonoBehaviour
{
    //因为不同的面板绑定的这个脚本！需要判断合法化的值范围！！！
    public float minValue;
    public float maxValue;
    /// <summary>
    /// 设置好UI类型
    /// </summary>
    public enum QuickInputType
    {
        Radius=0,
        Angle ,
        Num,
        RowNum,
        ColNum,
        RowSpace,
        ColSpace
    }
    private InputField inputField;
    private bool isListen;
    public QuickInputType quickInputType;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void InitData()
    {
        inputField = transform.Find("InputField").GetComponent<InputField>();
        inputField.text = "0";
        if (quickInputType == QuickInputType.Radius || quickInputType == QuickInputType.Angle || quickInputType == QuickInputType.RowSpace || quickInputType == QuickInputType.ColSpace)
        {
            inputField.contentType = InputField.ContentType.DecimalNumber;
        }
        else
        {
            inputField.contentType = InputField.ContentType.IntegerNumber;
        }
        // Each ShowValue calls InitData, so clearing runtime listeners first keeps exactly one
        // OnInputFieldChange attached.
        inputField.onEndEdit.RemoveAllListeners();
        inputField.onEndEdit.AddListener(OnInputFieldChange);
    }
    private void OnDestroy()
    {
        if (inputField != null)
        {
            inputField.onEndEdit.RemoveListener(OnInputFieldChange);
        }
    }
    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="value"></param>
    public void ShowValue(float value)
    {
        // isListen stays false until the first ShowValue, so edits made before then are not
        // clamped.
        isListen = false;
        InitData();
        inputField.text = value.ToString();
        isListen = true;
    }
    /// <summary>
    /// 值合法化
    /// </summary>
    /// <param name="value"></param>
    private void OnInputFieldChange(string value)
    {
        if (isListen)
        {
            if (quickInputType == QuickInputType.Radius || quickInputType == QuickInputType.Angle || quickInputType == QuickInputType.RowSpace || quickInputType == QuickInputType.ColSpace)
            {
                float inputFloat = 0;
                // Unparseable text leaves 0, which is then clamped. Example with a range of 0-10:
                // 12.345 becomes 10.00 and 3.456 becomes 3.46.
                float.TryParse(inputField.text, out inputFloat);
                //浮点数值检测
                if (inputFloat <= minValue)
                {
                    inputFloat = minValue;
                }
                else if (inputFloat >= maxValue)
                {
                    inputFloat = maxValue;
                }
                inputField.text = inputFloat.ToString("f2");
            }
            else
            {
                int inputInt = 0;
                int.TryParse(inputField.text, out inputInt);
                //整数值检测
                if (inputInt <= minValue)
                {
                    inputInt = (int)minValue;
                }
                else if (inputInt >= maxValue)
                {
                    inputInt = (int)maxValue;
                }
                inputField.text = inputInt.ToString();
            }
        }
    }
    public string GetInputFieldValue()
    {
        return inputField.text;
    }

}
