using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 颜色色块：显示一个颜色，点击后打开调色板编辑这个色块
[RequireComponent(typeof(Image))]
public class UIColorComponent : MonoBehaviour, IPointerClickHandler
{
    // 正在编辑色块的调色板，没有打开过时为空
    public DragColorPanel dragColorPanel;

    private Color showColor = Color.white;

    public Color GetShowColor()
    {
        return showColor;
    }

    public void SetShowColor(Color color)
    {
        showColor = color;
        // 色块不显示透明度
        GetComponent<Image>().color = new Color(color.r, color.g, color.b);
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
            dragColorPanel = FindObjectOfType<DragColorPanel>();
        }
        if (dragColorPanel != null)
        {
            dragColorPanel.ShowColorPanel(this);
        }
    }
}
