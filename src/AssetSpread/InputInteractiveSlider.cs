/*
 * Binds one InputField and one Slider, two ways, to the single transform property chosen by
 * transformType. Changes from the scene arrive through inputSliderManage.onChangeTranform and are
 * written into both controls while isListen is false, so the slider's own change event does not
 * write them back. User edits leave through OnSliderChangeValue or OnInputFieldEndEdit to
 * AssignTranformValue. OnPointerDown opens an undo action over the current selection, and the end
 * of an input field edit closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class InputInteractiveSlider : MonoBehaviour, IPointerDownHandler
{
    public InputSliderManage inputSliderManage;
    public TransformTypeValue transformType;
    InputField inputField;
    Slider slider;
    public float minValue;
    public float maxValue;
    /// <summary>
    /// False only while OnTransformChangeValue is writing the controls, to stop echo writes.
    /// </summary>
    bool isListen = true;

    void Awake()
    {
        inputField = transform.Find("ShowText/InputField").GetComponent<InputField>();
        slider = transform.Find("ShowText/Slider").GetComponent<Slider>();

        // Listeners added here are removed in OnDestroy, so inputSliderManage does not call into a
        // destroyed object.
        inputSliderManage.onChangeTranform.AddListener(OnTransformChangeValue);
        inputField.onEndEdit.AddListener(OnInputFieldEndEdit);
        slider.onValueChanged.AddListener(OnSliderChangeValue);
        // The limits are copied once, so later edits to minValue or maxValue never reach the
        // slider.
        slider.minValue = minValue;
        slider.maxValue = maxValue;
    }

    void OnDestroy()
    {
        inputSliderManage.onChangeTranform.RemoveListener(OnTransformChangeValue);
        inputField.onEndEdit.RemoveListener(OnInputFieldEndEdit);
        slider.onValueChanged.RemoveListener(OnSliderChangeValue);
    }

    void Start()
    {
      
    }

    void Update()
    {
    }

    /// <summary>
    /// Positions are shown times 100 (localPosition.x 1.25 shows 125.0). Raw scales are shown as
    /// they are. Length, height and Width multiply scale by the bounds size and 100 (scale 2 with
    /// bounds x 0.5 shows 100.0). The slider clamps to its range, so the text shows the clamped
    /// value.
    /// </summary>
    void OnTransformChangeValue(Transform trans)
    {
        isListen = false;
        switch (transformType)
        {
            case TransformTypeValue.X:
                slider.value = trans.localPosition.x * 100;
                inputField.text=slider.value.ToString("f1");
                break;
            case TransformTypeValue.Y:
                slider.value = trans.localPosition.y * 100;
                inputField.text = slider.value.ToString("f1");
                break;
            case TransformTypeValue.Z:
                slider.value = trans.localPosition.z * 100;
                inputField.text = slider.value.ToString("f1");
                break;
            case TransformTypeValue.XScale:
                slider.value = trans.localScale.x;
                inputField.text = slider.value.ToString("f1");
                break;
            case TransformTypeValue.YScale:
                slider.value = trans.localScale.y;
                inputField.text = slider.value.ToString("f1");
                break;
            case TransformTypeValue.ZScale:
                slider.value = trans.localScale.z;
                inputField.text = slider.value.ToString("f1");
                break;
            case TransformTypeValue.Length:
                slider.value = trans.localScale.x * InputSliderManage.currentBounds.size.x * 100;
                inputField.text = slider.value.ToString("f1");
                break;
            case TransformTypeValue.height:
                slider.value = trans.localScale.y * InputSliderManage.currentBounds.size.y * 100;
                inputField.text = slider.value.ToString("f1");
                break;
            case TransformTypeValue.Width:
                slider.value = trans.localScale.z * InputSliderManage.currentBounds.size.z * 100;
                inputField.text = slider.value.ToString("f1");
                break;
            case TransformTypeValue.XAngle:
                // When the manager's XAngle lies beyond ±90, the X control shows that stored
                // angle, and Y and Z show their euler values minus 180. For example, XAngle 120
                // shows 120.0, and Y euler 200 shows 20.0.
                if (inputSliderManage.XAngle < -90 && inputSliderManage.XAngle > -270 || inputSliderManage.XAngle > 90 && inputSliderManage.XAngle < 270)
                {
                    slider.value = inputSliderManage.XAngle;
                    inputField.text = slider.value.ToString("f1");
                }
                else if (inputSliderManage.XAngle < 0)
                {
                    slider.value = trans.eulerAngles.x-360;
                    inputField.text = slider.value.ToString("f1");
                }
                else
                {
                    slider.value = trans.eulerAngles.x;
                    inputField.text = slider.value.ToString("f1");
                }
                break;
            case TransformTypeValue.YAngle:
                if (inputSliderManage.XAngle < -90 && inputSliderManage.XAngle > -270 || inputSliderManage.XAngle > 90 && inputSliderManage.XAngle < 270)
                {
                    slider.value = trans.eulerAngles.y-180;
                    inputField.text = slider.value.ToString("f1");
                }
                else if (inputSliderManage.YAngle < 0)
                {
                    slider.value = trans.eulerAngles.y-360;
                    inputField.text = slider.value.ToString("f1");
                }
                else
                {
                    slider.value = trans.eulerAngles.y;
                    inputField.text = slider.value.ToString("f1");
                }
                break;
            case TransformTypeValue.ZAngle:
                if (inputSliderManage.XAngle < -90 && inputSliderManage.XAngle > -270 || inputSliderManage.XAngle > 90 && inputSliderManage.XAngle < 270)
                {
                    slider.value = trans.eulerAngles.z-180;
                    inputField.text = slider.value.ToString("f1");
                }
                else if (inputSliderManage.ZAngle < 0)
                {
                    slider.value = trans.eulerAngles.z-360;
                    inputField.text = slider.value.ToString("f1");
                }
                else
                {
                    slider.value = trans.eulerAngles.z;
                    inputField.text = slider.value.ToString("f1");
                }
                break;
        }
        // Restored only after every control write, so scene-driven updates never call
        // AssignTranformValue.
        isListen = true;
    }

    void OnInputFieldEndEdit(string strValue)
    {
        // The strValue argument is ignored; the text is read again from the field.
        if (isListen)
        {
            float value = 0;
            if (float.TryParse(inputField.text, out value))
            {
                // Values at or past a limit snap to it and rewrite the text; for example, 250 with
                // max 200 becomes 200.0.
                if (value <= minValue)
                {
                    inputField.text = minValue.ToString("f1");
                    value = minValue;
                }
                else if (value >= maxValue)
                {
                    inputField.text = maxValue.ToString("f1");
                    value = maxValue;
                }
            }
            else
            {
                // Text that does not parse resets the field and the value to zero.
                inputField.text = "0";
                value = 0;
            }
            // Formatting and parsing again rounds to one decimal, so 12.34 is applied as 12.3.
            strValue = value.ToString("f1");
            inputSliderManage.AssignTranformValue(transformType,float.Parse(strValue));
        }
        // Runs even while isListen is false, closing whatever action OnPointerDown opened.
        UndoManager.Instance.EndAction();
    }

    void OnSliderChangeValue(float value)
    {
        if (isListen)
        {
            value = slider.value;
            // Every slider move while listening is applied at once, with no rounding.
            inputSliderManage.AssignTranformValue(transformType, value);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        //执行变换前记录要变化物体的原有属性值
        List<ThingObject> listThingObject = new List<ThingObject>();
        // Each selected item must carry a SceneObjectRecordUIItem so its ThingObject can be
        // recorded.
        for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
        {
            var record = SelectThing.GetCurrSelectList()[i].GetComponent<SceneObjectRecordUIItem>();
            listThingObject.Add(record.objectListItem.GetThingObject());
        }
        // The action type follows the control group: positions record Move, scales and sizes
        // record Scale, and angles record Rotate.
        switch (transformType)
        {
            case TransformTypeValue.X:
            case TransformTypeValue.Y:
            case TransformTypeValue.Z:
                UndoManager.Instance.StartAction(listThingObject, UndoManager.ActionType.Move);
                break;
            case TransformTypeValue.XScale:
            case TransformTypeValue.YScale:
            case TransformTypeValue.ZScale:
            case TransformTypeValue.Length:
            case TransformTypeValue.Width:
            case TransformTypeValue.height:
                UndoManager.Instance.StartAction(listThingObject, UndoManager.ActionType.Scale);
                break;
            case TransformTypeValue.XAngle:
            case TransformTypeValue.YAngle:
            case TransformTypeValue.ZAngle:
                UndoManager.Instance.StartAction(listThingObject, UndoManager.ActionType.Rotate);
                break;
        }
    }
}
