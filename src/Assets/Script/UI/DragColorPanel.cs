/*
 * Hosts a child ColorPicker, subscribing to its change event in Awake and unsubscribing in
 * OnDestroy. ShowColorPanel activates the panel, loads the swatch's color into the picker, then
 * targets that swatch so that each later picker change is written into it.
 */
using UnityEngine;

// 调色板面板：记录正在编辑的色块，拾色器的颜色改变时写回色块
public class DragColorPanel : MonoBehaviour
{
    // 正在编辑的色块
    public GameObject objColor;

    private ColorPicker colorPicker;

    void Awake()
    {
        colorPicker = GetComponentInChildren<ColorPicker>(true);
        colorPicker.onValueChanged.AddListener(OnColorChange);
    }

    void OnDestroy()
    {
        colorPicker.onValueChanged.RemoveListener(OnColorChange);
    }

    // 面板关闭后不再编辑任何色块
    void OnDisable()
    {
        objColor = null;
    }

    public void ShowColorPanel(UIColorComponent colorComponent)
    {
        gameObject.SetActive(true);
        // Cleared first so that any change event raised while the picker loads the new color
        // writes to no swatch.
        objColor = null;
        colorPicker.CurrentColor = colorComponent.GetShowColor();
        objColor = colorComponent.gameObject;
    }

    private void OnColorChange(Color color)
    {
        if (objColor != null)
        {
            objColor.GetComponent<UIColorComponent>().SetShowColor(color);
        }
    }
}
