/*
 * Resizes the target UI element when one of its scale handles is dragged, and highlights the
 * handle while the pointer is over it. A drag calls SetDragPosition, then SetTargeSize, then
 * GetMousOff. SetTargeSize sets the target's pivot, adds the mapped pointer delta to its sizeDelta
 * and clamps the result to the element's minimum size. It then refreshes the collider, the change
 * value and the handle positions. The shared state is read from ScalePointManage.target,
 * ScalePointManage.rect and FindUIObject.scalePointManage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 缩放点事件
/// </summary>
public partial class ScalePointEvent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerEnterHandler,IPointerExitHandler
{
    /// <summary>
    /// Stays false for the OnBeginDrag call, so the press itself never resizes. OnDrag sets it
    /// true, and it stays true through OnEndDrag, so that call applies the last delta before the
    /// pivot is restored.
    /// </summary>
    private bool isDrag = false; //是否处于拖拽状态
    private Image showImage; //拖拽时高亮的图片对象
    private Color heightColor = new Color(88f / 255f, 163f / 255f, 243f / 255f, 1f);//高亮的颜色
    private Color normalColor = Color.white;//正常的颜色

    void Awake()
    {
        // The handle's own Image. It is tinted on pointer enter and exit.
        showImage = GetComponent<Image>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = false;
        SetDragPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        SetDragPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        SetDragPosition(eventData);
        // Runs after the final resize, undoing the pivot set by SetTargeSize on every resize step.
        ScalePointManage.target.GetComponent<UIThingElement>().RecoveryPivotPos();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        showImage.color = heightColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        showImage.color = normalColor;
    }

    /// <summary>
    /// 根据鼠标位置设置目标大小。（保持左下角不变）
    /// </summary>
    private void SetDragPosition(PointerEventData eventData)
    {
        RectTransform rect = GetComponent<RectTransform>();
        Vector3 worldPos;
        // A resize happens only when the pointer projects onto the handle's plane and a drag is in
        // progress.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, eventData.position, eventData.pressEventCamera, out worldPos))
        {
            if (isDrag)
            {
                SetTargeSize(eventData);
            }
        }
    }

    /// <summary>
    /// 重新设置变化的目标
    /// </summary>
    private void SetTargeSize(PointerEventData eventData)
    {
        RectTransform rect = GetComponent<RectTransform>();
        UIThingElement uiThingElement = ScalePointManage.target.GetComponent<UIThingElement>();
        RectTransform targetRect = ScalePointManage.target.GetComponent<RectTransform>();
        //中心点
        Vector2 pivot = Vector2.zero;
        //目标的宽高
        Vector2 tWH = targetRect.sizeDelta;
        //获取中心点
        GetPiovt(out pivot);
        // The pivot is applied before sizeDelta changes, so the resize grows away from that pivot.
        uiThingElement.SetPivotPos(pivot);
        tWH += GetMousOff(eventData, rect, targetRect);
        // Each axis is clamped on its own. For example, size (100,50) plus offset (-30,5) gives
        // (70,55); with a minWidth of 80 this becomes (80,55).
        if (tWH.x < uiThingElement.minWidth)
        {
            tWH = new Vector2(uiThingElement.minWidth, tWH.y);
        }
        if (tWH.y < uiThingElement.minHeight)
        {
            tWH = new Vector2(tWH.x, uiThingElement.minHeight);
        }
        targetRect.sizeDelta = tWH;
        uiThingElement.SetBoxCollider();
        uiThingElement.GetChangeValue();
        // Moves every handle to match the new size.
        FindUIObject.scalePointManage.SetDragPointPos();
    }

    /// <summary>
    /// 根据当前变化目标得到鼠标的偏移量
    /// </summary>
    private Vector2 GetMousOff(PointerEventData eventData, RectTransform rect, RectTransform targetRect)
    {
        Vector3 rectPos = rect.position;
        Vector2 offPos = eventData.delta;

        // Checks for a quarter turn, with z near 90 or 270 degrees. In that case the screen axes
        // are swapped onto the element's axes.
        if (Mathf.Abs(targetRect.eulerAngles.z - 270) <= 0.0001f || Mathf.Abs(targetRect.eulerAngles.z - 90) <= 0.0001f)
        {
            if (Mathf.Abs(targetRect.pivot.x - 0.5f) <= 0.0001f || Mathf.Abs(targetRect.pivot.y - 0.5f) <= 0.0001f)
            {
                // A handle level with the reference rect in x is a top or bottom edge handle.
                // Screen y then drives the rotated width only.
                if (Mathf.Abs(rectPos.x - ScalePointManage.rect.position.x) <= 0.1f)
                {
                    if (rectPos.y < ScalePointManage.rect.position.y)
                    {
                        offPos = new Vector2(-offPos.y, 0);
                    }
                    else
                    {
                        offPos = new Vector2(offPos.y, 0);
                    }
                }
                if (Mathf.Abs(rectPos.y - ScalePointManage.rect.position.y) <= 0.1f)
                {
                    if (rectPos.x < ScalePointManage.rect.position.x)
                    {
                        offPos = new Vector2(0, -offPos.x);
                    }
                    else
                    {
                        offPos = new Vector2(0, offPos.x);
                    }
                }
            }
            else
            {
                // Corner handle on a rotated target. Both deltas are swapped, with signs chosen by
                // the handle's quadrant.
                if (rectPos.y < ScalePointManage.rect.position.y)
                {
                    if (rectPos.x > ScalePointManage.rect.position.x)
                    {
                        offPos = new Vector2(-offPos.y, offPos.x);
                    }
                    else
                    {
                        offPos = new Vector2(-offPos.y, -offPos.x);
                    }
                }
                else
                {
                    if (rectPos.x < ScalePointManage.rect.position.x)
                    {
                        offPos = new Vector2(offPos.y, -offPos.x);
                    }
                    else
                    {
                        offPos = new Vector2(offPos.y, offPos.x);
                    }
                }
            }
        }
        else
        {
            // Unrotated edge handles zero the axis they do not control. Deltas are then negated on
            // the left or lower side, so dragging outward always grows the element. For example, a
            // left handle with delta (-10,3) becomes (-10,0), then (10,0): the width grows by 10.
            if (Mathf.Abs(rectPos.x - ScalePointManage.rect.position.x) <= 0.1f)
            {
                offPos = new Vector2(0, offPos.y);
            }
            if (Mathf.Abs(rectPos.y - ScalePointManage.rect.position.y) <= 0.1f)
            {
                offPos = new Vector2(offPos.x, 0);
            }
            if (rectPos.x < ScalePointManage.rect.position.x)
            {
                offPos = new Vector2(-offPos.x, offPos.y);
            }
            if (rectPos.y < ScalePointManage.rect.position.y)
            {
                offPos = new Vector2(offPos.x, -offPos.y);
            }
        }
		return offPos;
    }
}
