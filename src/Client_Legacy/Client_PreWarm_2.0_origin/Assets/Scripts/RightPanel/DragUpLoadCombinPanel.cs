/*
 * Lets the user drag this element's parent panel around the screen. Begin-drag records the offset
 * between the panel and the pointer's world point. Each drag step then moves the parent to the
 * pointer plus that offset and clamps it to the screen edges.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class DragUpLoadCombinPanel : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    private bool isClick;
    private Vector3 moveOff;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnDrag(PointerEventData eventData)
    {
        isClick = true;
        SetDragPosition(eventData);
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Clearing isClick makes SetDragPosition only record moveOff for this first event, so the
        // panel keeps its grab offset instead of jumping to the pointer.
        isClick = false;
        SetDragPosition(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        SetDragPosition(eventData);
    }

    private void SetDragPosition(PointerEventData eventData)
    {
        RectTransform rect = this.GetComponent<RectTransform>();
        Vector3 worldPosition;
        // If the screen point cannot be projected onto this rect's plane, the event is ignored.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, eventData.position, eventData.pressEventCamera, out worldPosition))
        {
            if (isClick)
            {
                Transform panelTrans = rect.parent;
                panelTrans.position = new Vector3((worldPosition + moveOff).x, (worldPosition + moveOff).y, panelTrans.position.z);
                if (panelTrans.position.x <= 0)
                {
                    panelTrans.position = new Vector3(0, panelTrans.position.y);
                }
                if (panelTrans.position.y <= 0)
                {
                    panelTrans.position = new Vector2(panelTrans.position.x, 0);
                }
                if (panelTrans.position.x >= Screen.width)
                {
                    panelTrans.position = new Vector2(Screen.width, panelTrans.position.y);
                }
                // The top limit keeps half the panel height below the screen top. On a 1080-pixel
                // screen with a 400-high panel, y stops at 880.
                if (panelTrans.position.y >= Screen.height - panelTrans.GetComponent<RectTransform>().rect.height * 0.5f)
                {
                    panelTrans.position = new Vector2(panelTrans.position.x, Screen.height - panelTrans.GetComponent<RectTransform>().rect.height * 0.5f);
                }
            }
            else
            {
                moveOff = rect.parent.position - worldPosition;
            }
        }

    }



}
