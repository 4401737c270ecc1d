/*
 * Pointer handlers for a UI element that swap the system cursor to cursorTexture, with its hotspot
 * at the centre, while hovering or pressing. isCuroseChange is set on press and cleared on
 * release, so leaving the element mid-drag keeps the custom cursor until the button comes up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI专属的拖拽变更值
/// </summary>
[RequireComponent(typeof (RectTransform))]
public class UI2DDragChangeValue : DragChangeValue
{
    #region 脚本重写
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    #endregion

    #region 鼠标进入事件处理区域
    public override void OnPointerEnter(PointerEventData eventData)
    {
        // The hover cursor is only shown when no mouse button is held, so dragging in from
        // elsewhere leaves the cursor alone.
        if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1) && !Input.GetMouseButton(2))
        {
            Cursor.SetCursor(cursorTexture, new Vector2(cursorTexture.width * 0.5f, cursorTexture.height * 0.5f), CursorMode.Auto);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (!isCuroseChange)
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        isCuroseChange = true;
        Cursor.SetCursor(cursorTexture, new Vector2(cursorTexture.width * 0.5f, cursorTexture.height * 0.5f), CursorMode.Auto);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        isCuroseChange = false;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
    #endregion
}
