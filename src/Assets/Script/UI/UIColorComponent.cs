/*
 * A swatch that keeps a full color, shows it opaque on its Image, and keeps an optional brightness
 * slider in step with it. A left click hands the swatch to a DragColorPanel, whose picker then
 * calls SetShowColor. A slider drag rebuilds the color with the new V and keeps the rest.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 颜色色块：显示一个颜色，点击后打开调色板编辑这个色块
[RequireComponent(typeof(Image))]
public class UIColorComponent : MonoBehaviour, IPointerClickHandler
{
    // 正在编辑色块的调色板，没有打开过时为空
    public DragColorPanel dragColorPanel;
    // 行标签拖动时改变的滑动条：色块颜色的亮度（HSV 的 V），没有时为空
    public Slider slider;

    private Color showColor = Color.white;
    private bool isSetSlider;

    void Start()
    {
        if (slider != null)
        {
            slider.onValueChanged.AddListener(OnSliderChange);
        }
    }

    public Color GetShowColor()
    {
        return showColor;
    }

    public void SetShowColor(Color color)
    {
        showColor = color;
        // 色块不显示透明度
        GetComponent<Image>().color = new Color(color.r, color.g, color.b);
        if (slider != null)
        {
            float h, s, v;
            Color.RGBToHSV(color, out h, out s, out v);
            // Setting slider.value raises onValueChanged; the flag makes OnSliderChange ignore
            // that call so it does not rebuild the color it was just given.
            isSetSlider = true;
            slider.value = v;
            isSetSlider = false;
        }
    }

    // 拖动改变亮度，色相、饱和度和透明度不变
    private void OnSliderChange(float value)
    {
        if (isSetSlider)
        {
            return;
        }
        float h, s, v;
        Color.RGBToHSV(showColor, out h, out s, out v);
        // Example: showColor (1, 0.5, 0.5) has h 0, s 0.5, v 1; dragging to 0.5 gives (0.5, 0.25,
        // 0.25).
        Color color = Color.HSVToRGB(h, s, value);
        color.a = showColor.a;
        SetShowColor(color);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }
        // 调色板是 FindUIObject 实例化的 UIPrefabs/Picker，关闭（隐藏）后也能再次打开
        if (dragColorPanel == null && FindUIObject.colorPicker != null)
        {
            dragColorPanel = FindUIObject.colorPicker.GetComponent<DragColorPanel>();
        }
        if (dragColorPanel == null)
        {
            // FindObjectOfType searches only active objects, so this fallback finds a panel only
            // while it is shown.
            dragColorPanel = FindObjectOfType<DragColorPanel>();
        }
        if (dragColorPanel != null)
        {
            dragColorPanel.ShowColorPanel(this);
        }
    }
}
