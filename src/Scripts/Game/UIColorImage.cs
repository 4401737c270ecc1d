/*
 * Mirrors a ColorPicker's value onto this Image: the RGB goes to the image and the alpha goes to a
 * child Slider. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ColorImage : MonoBehaviour {
    Image image;
    public ColorPicker colorPicker;
    Slider slider;
    void Awake()
    {
        image = GetComponent<Image>();
        // Takes the first Slider found on this object or its children.
        slider = GetComponentInChildren<Slider>();
        colorPicker.onValueChanged.AddListener(OnColorChange);
    }

    // Use this for initialization
    void Start () {
	}
	
    void OnDestroy()
    {
        colorPicker.onValueChanged.RemoveListener(OnColorChange);
    }
    /// <summary>
    /// 颜色显示改变
    /// </summary>
    /// <param name="color"></param>
    void OnColorChange(Color color)
    {
        // The three-argument Color has alpha 1, so the preview stays opaque and only the slider
        // shows the alpha.
        image.color = new Color(color.r, color.g, color.b);
        slider.value = color.a;
    }
}
