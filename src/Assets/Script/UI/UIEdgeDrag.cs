/*
 * Turns a handle into a horizontal splitter: dragging it moves the handle along x and resizes
 * ShowImageRect, while topMiddelRect and bottomMiddelRect stay flush with the handle's far side.
 * OnBeginDrag clears isDrag, so SetDragPosition records the pointer-to-handle offset, the starting
 * anchored position and the panel width. OnDrag and OnEndDrag then apply moves relative to those
 * recorded values. isReverseMove selects a panel on the right-hand side, where moving the handle
 * right shrinks the panel. The pointer handlers switch to textureCurose on hover and keep it for
 * the whole press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class UIEdgeDrag : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public bool isReverseMove; //是否反向移动
    public RectTransform ShowImageRect;
    public RectTransform topMiddelRect;
    public RectTransform bottomMiddelRect;
    public Texture2D textureCurose;
    private Vector2 startPos = Vector2.zero;
    private Vector3 moveOff = Vector3.zero;
    private float showImagePanleWidth;
    private bool isDrag;
    /// <summary>
    /// Minimum gap between the handle and the screen edge on the panel's side. World x positions
    /// are compared directly with Screen.width.
    /// </summary>
    private float distanceToScreenEdge = 50;
    private bool isCuroseChange;// 鼠标是否由Down时改变
    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update() { }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // With isDrag false, SetDragPosition takes the capture branch and moves nothing.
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
        // isDrag is still true from OnDrag, so the release position is applied as a final move.
        SetDragPosition(eventData);
    }
    private void SetDragPosition(PointerEventData eventData)
    {
        RectTransform rect = GetComponent<RectTransform>();
        Vector3 worldPosition;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, eventData.position, eventData.pressEventCamera, out worldPosition))
        {
            if (isDrag)
            {
                if (!isReverseMove)
                {
                    float maxX = Screen.width;

                    // For a left-side panel, the handle's x must stay above 50 and below
                    // Screen.width; moves outside that range are dropped.
                    if ((worldPosition + moveOff).x > distanceToScreenEdge)
                    {
                        if ((worldPosition + moveOff).x < maxX)
                        {
                            rect.position = new Vector3((worldPosition + moveOff).x, rect.position.y, rect.position.z);

                            // The width grows by how far the handle moved from its start: a
                            // starting width of 300 with the handle 40 right of startPos gives
                            // 340.
                            ShowImageRect.sizeDelta = new Vector2(showImagePanleWidth + (rect.anchoredPosition.x - startPos.x), ShowImageRect.sizeDelta.y);

                            // ShowImageRect.sizeDelta.x + rect.rect.width
                            // 要加上当前的宽度因为 offsetMin是从父物体的左边缘开始算的，等于一张与父物体一样大的图片拼上当前物体的宽
                            //  - 1是为了抵消线重叠的1个像素
                            topMiddelRect.offsetMin = new Vector2(ShowImageRect.sizeDelta.x + rect.rect.width - 1, topMiddelRect.offsetMin.y);
                            bottomMiddelRect.offsetMin = new Vector2(ShowImageRect.sizeDelta.x + rect.rect.width - 1, bottomMiddelRect.offsetMin.y);

                        }
                    }


                }
                else
                {
                    float maxX = 0;
                    // For a right-side panel, x must stay above 0 and below Screen.width minus 50.
                    if ((worldPosition + moveOff).x < Screen.width - distanceToScreenEdge)
                    {
                        if ((worldPosition + moveOff).x > maxX)
                        {
                            rect.position = new Vector3((worldPosition + moveOff).x, rect.position.y, rect.position.z);
                            // The delta is subtracted here, so moving the handle 40 to the right
                            // turns a 300-wide panel into 260.
                            ShowImageRect.sizeDelta = new Vector2(showImagePanleWidth - (rect.anchoredPosition.x - startPos.x), ShowImageRect.sizeDelta.y);
                            // offsetMax is measured inward from the parent's right edge, hence the
                            // negation; a 260 panel with a 6-wide handle gives -265.
                            topMiddelRect.offsetMax = new Vector2(-(ShowImageRect.rect.width + rect.rect.width - 1), topMiddelRect.offsetMax.y);
                            bottomMiddelRect.offsetMax = new Vector2(-(ShowImageRect.rect.width + rect.rect.width - 1), bottomMiddelRect.offsetMax.y);
                        }
                    }

                }

            }
            else
            {
                // Storing the handle minus the pointer keeps the grab point under the pointer,
                // instead of snapping the handle to it on the first move.
                moveOff = rect.position - worldPosition;
                startPos = rect.anchoredPosition;
                showImagePanleWidth = ShowImageRect.rect.width;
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
            // While a button is held, the custom cursor stays even after the pointer leaves the
            // handle; OnPointerUp restores it instead.
            Cursor.SetCursor(null, new Vector2(textureCurose.width * 0.5f, textureCurose.height * 0.5f), CursorMode.Auto);

        }
    }
    /// <summary>
    /// 在鼠标安下到松开期间为显示的样式
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        isCuroseChange = true;
        Cursor.SetCursor(textureCurose, new Vector2(textureCurose.width * 0.5f, textureCurose.height * 0.5f), CursorMode.Auto);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        isCuroseChange = false;
        // On a release over the handle the custom cursor stays, since the pointer still hovers;
        // OnPointerExit resets it later.
        if (!RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), eventData.position))
        {
            Cursor.SetCursor(null, new Vector2(textureCurose.width * 0.5f, textureCurose.height * 0.5f), CursorMode.Auto);
        }
    }
}
