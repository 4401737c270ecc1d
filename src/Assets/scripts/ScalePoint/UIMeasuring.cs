/*
 * Draws size marks for a selected UI object: a length line above its top edge and a width line
 * beside its right edge, each pushed out by space. InitData must run first to find the two child
 * lines, and a null target hides the marks.
 */
using UnityEngine;

/// <summary>
/// 尺寸标注：在选中的摆设上方标长度、右侧标宽度
/// </summary>
public class UIMeasuring : MonoBehaviour
{
    public RectTransform target;    //当前标注的对象
    private ScaleLine lengthLine;
    private ScaleLine widthLine;
    private float space = 10f;      //标注线离对象边的距离

    public void InitData()
    {
        lengthLine = transform.Find("LengthLine").GetComponent<ScaleLine>();
        widthLine = transform.Find("WidthLine").GetComponent<ScaleLine>();
        lengthLine.InitData();
        widthLine.InitData();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示对象的尺寸标注，标注跟随对象旋转
    /// </summary>
    public void ShowMeasuring(RectTransform rect)
    {
        if (rect == null)
        {
            Hide();
            return;
        }
        target = rect;
        gameObject.SetActive(true);
        // Parenting to the target and then resetting the local transform puts the marks in the
        // target's own rect space, so they move and rotate with it.
        transform.SetParent(rect);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        Rect r = rect.rect;
        // The length line runs left to right at yMax + space; the width line runs top to bottom at
        // xMax + space.
        lengthLine.ShowScaleLine(new Vector2(r.xMin, r.yMax + space), new Vector2(r.xMax, r.yMax + space), PointLineManage.PointWidth);
        widthLine.ShowScaleLine(new Vector2(r.xMax + space, r.yMax), new Vector2(r.xMax + space, r.yMin), PointLineManage.PointWidth);
    }
}
