/*
 * Turns a handle into a vertical splitter between upPanelWithDrag above and downPanelWithDrag
 * below. OnBeginDrag clears isDrag, so SetPosition records the pointer offset, the starting
 * position and both panel measurements. Later drag calls move the handle in y and resize both
 * panels by the same delta. When the pointer leaves, or is released off the handle, the cursor
 * falls back to SelectThing.replaceTexture if SelectThing.replaceThingObj is set, and otherwise to
 * the system default.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class UIMiddleDrag : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public Texture2D textureCurose;
    private bool isDrag;
    private bool isCuroseChange;// 鼠标是否由Down时改变
    public RectTransform upPanelWithDrag, downPanelWithDrag;
    /// <summary>
    /// Captured when the drag starts. Each step is computed from these rather than from the current
    /// sizes, so a step depends only on the total distance moved since the drag began.
    /// </summary>
    private float upPanelHeiht, downPanelHeiht;
    private Vector3 moveOff = Vector3.zero;
    private Vector2 startPos = Vector2.zero;
    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update() { }

    /// <summary>
    /// 鼠标点击的时候触发，但不改变位置
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = false;
        SetPosition(eventData);
    }
    /// <summary>
    /// 拖动过程
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        SetPosition(eventData);
    }
    /// <summary>
    /// 当拖动结束的时候触发
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        SetPosition(eventData);
    }
    /// <summary>
    /// 位置设置
    /// </summary>
    /// <param name="eventData"></param>
    public void SetPosition(PointerEventData eventData)
    {
        RectTransform rect = GetComponent<RectTransform>();
        Vector3 worldPosition;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, eventData.position, eventData.enterEventCamera, out worldPosition))
        {
            if (isDrag)
            {
                // Moves outside 60 < y < Screen.height - 100 are dropped, and the handle stays at
                // its last accepted position.
                if ((worldPosition + moveOff).y > 60 && (worldPosition + moveOff).y < Screen.height - 100)
                {
                   
                    rect.position = new Vector3(rect.position.x, (worldPosition + moveOff).y, rect.position.z);

                    // Moving the handle up by d shortens the upper panel by d; a height of 400
                    // with d = 20 gives 380.
                    upPanelWithDrag.sizeDelta = new Vector2(upPanelWithDrag.sizeDelta.x, upPanelHeiht - (rect.anchoredPosition.y - startPos.y));

                    
                    // The lower panel's top edge follows by the same d; an offsetMax.y of -400
                    // becomes -380.
                    downPanelWithDrag.offsetMax = new Vector2(downPanelWithDrag.offsetMax.x, downPanelHeiht+ (rect.anchoredPosition.y - startPos.y));
                   

                }
            }
            else
            {
                // Storing the handle minus the pointer keeps the grab point under the pointer,
                // instead of snapping the handle to it.
                moveOff = rect.position - worldPosition;
                startPos = rect.anchoredPosition;
                upPanelHeiht = upPanelWithDrag.rect.height;
                downPanelHeiht = downPanelWithDrag.offsetMax.y;
             
            }
        }

    }
    /// <summary>
    /// 当鼠标进入和退出时鼠标显示样式
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        Cursor.SetCursor(textureCurose, new Vector2(textureCurose.width * 0.5f, textureCurose.height * 0.5f), CursorMode.Auto);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isCuroseChange)
        {
            if (SelectThing.replaceThingObj != null)
            {
                // Restores the replacement cursor with a centered hotspot, rather than the default
                // cursor.
                Cursor.SetCursor(SelectThing.replaceTexture, new Vector2(SelectThing.replaceTexture.width * 0.5f, SelectThing.replaceTexture.height * 0.5f), CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }

        }
    }
    /// <summary>
    /// 在鼠标安下到松开期间为显示的样式
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Flags the press so OnPointerExit leaves the resize cursor in place while the pointer
        // moves off the handle.
        isCuroseChange = true;
        Cursor.SetCursor(textureCurose, new Vector2(textureCurose.width * 0.5f, textureCurose.height * 0.5f), CursorMode.Auto);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        isCuroseChange = false;
        // If released inside the handle, the resize cursor stays until the pointer exits.
        if (!RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), eventData.position))
        {
            if (SelectThing.replaceThingObj != null)
            {
                Cursor.SetCursor(SelectThing.replaceTexture, new Vector2(SelectThing.replaceTexture.width * 0.5f, SelectThing.replaceTexture.height * 0.5f), CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
        }
    }
}
