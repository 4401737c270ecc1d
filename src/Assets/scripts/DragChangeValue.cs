/*
 * Lets the user change a Slider's value by dragging horizontally over this UI element. Entering or
 * pressing sets a custom cursor with its hotspot at the texture's centre. Leaving or releasing
 * restores SelectThing's replacement cursor or the default one, and isCuroseChange keeps the
 * custom cursor for the whole press. A press starts an UndoManager action for the selected objects
 * when the parent has an InputInteractiveSlider, and the release ends it. Drag events pass their
 * horizontal delta to SetPosition, and user32 calls wrap the cursor at the screen edges so a drag
 * can go on past them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Runtime.InteropServices;

[RequireComponent(typeof(RectTransform))]
public class DragChangeValue : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler,IPointerUpHandler,IPointerDownHandler,IDragHandler
{
    /// <summary>
    /// Reused by SetMousePos as the in/out buffer for the user32 cursor calls.
    /// </summary>
    protected POINT point;
    public Slider slider;
    public Texture2D cursorTexture;
    protected RectTransform rectTrans;
    /// <summary>
    /// True between pointer down and up, so OnPointerExit leaves the custom cursor in place while
    /// the button is held.
    /// </summary>
    protected bool isCuroseChange=false;
    protected bool isDrag=false;
    /// <summary>
    /// Sequential layout gives the two ints the same order as the Win32 POINT that the user32
    /// imports marshal.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
        public POINT(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public override string ToString()
        {
            return string.Format("[Point X:{0}, Y:{1}]", X, Y);
        }
    }
    [DllImport("User32", EntryPoint = "SetCursorPos")]
    private static extern bool SetCursorPos(int x, int y);
    [DllImport("User32", EntryPoint = "GetCursorPos")]
    private static extern bool GetCursorPos(out POINT pt);

    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = true)]
    public static extern IntPtr GetForegroundWindow();
    [DllImport("user32.dll")]
    public static extern bool ClientToScreen(IntPtr hWnd, out POINT pt);

    [DllImport("user32.dll")]
    public static extern bool ScreenToClient(IntPtr hWnd, out POINT pt);

    public float dragSpeed = 1f;
    void Start()
    {
        rectTrans = GetComponent<RectTransform>();
    }

    void Update()
    {
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        // The cursor is swapped only when no mouse button is held, so dragging in from another
        // control does not change it.
        if(!Input.GetMouseButton(0)&&!Input.GetMouseButton(1)&&!Input.GetMouseButton(2))
        Cursor.SetCursor(cursorTexture,
        new Vector2(cursorTexture.width * 0.5f, cursorTexture.height * 0.5f), CursorMode.Auto);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
            if (!isCuroseChange)
            {
                // While a replacement object is selected, its texture is the cursor, centred the
                // same way; otherwise null restores the system cursor.
                if (SelectThing.replaceThingObj != null)
                {
                    Cursor.SetCursor(SelectThing.replaceTexture,
                   new Vector2(SelectThing.replaceTexture.width * 0.5f, SelectThing.replaceTexture.height * 0.5f), CursorMode.Auto);
                }
                else
                {
                    Cursor.SetCursor(null,
            Vector2.zero, CursorMode.Auto);
                }
            }

    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if(transform.parent.GetComponent<InputInteractiveSlider>())
        {
            List<ThingObject> thingList = new List<ThingObject>();
            // Each selected entry must carry a SceneObjectRecordUIItem; its ThingObject is what
            // the undo action records.
            for(int i=0;i< SelectThing.GetCurrSelectList().Count;i++)
            {
                var tmpObj= SelectThing.GetCurrSelectList()[i].GetComponent<SceneObjectRecordUIItem>();
                thingList.Add(tmpObj.objectListItem.GetThingObject());
            }
            // Position axes record a Move, scale and size fields record a Scale, and angles record
            // a Rotate.
            switch(transform.parent.GetComponent<InputInteractiveSlider>().transformType)
            {
                case TransformTypeValue.X:
                case TransformTypeValue.Y:
                case TransformTypeValue.Z:
                    UndoManager.Instance.StartAction(thingList, UndoManager.ActionType.Move);
                    break;
                case TransformTypeValue.XScale:
                case TransformTypeValue.YScale:
                case TransformTypeValue.ZScale:
                case TransformTypeValue.Length:
                case TransformTypeValue.Width:
                case TransformTypeValue.height:
                    UndoManager.Instance.StartAction(thingList, UndoManager.ActionType.Scale);
                    break;
                case TransformTypeValue.XAngle:
                case TransformTypeValue.YAngle:
                case TransformTypeValue.ZAngle:
                    UndoManager.Instance.StartAction(thingList, UndoManager.ActionType.Rotate);
                    break;
            }
        }
        isCuroseChange = true;
        Cursor.SetCursor(cursorTexture,
        new Vector2(cursorTexture.width * 0.5f, cursorTexture.height * 0.5f), CursorMode.Auto);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        isCuroseChange = false;
        if (!RectTransformUtility.RectangleContainsScreenPoint(rectTrans, eventData.position))
        {
            if (SelectThing.replaceThingObj != null)
            {
                Cursor.SetCursor(SelectThing.replaceTexture,
               new Vector2(SelectThing.replaceTexture.width * 0.5f, SelectThing.replaceTexture.height * 0.5f), CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(null,
        Vector2.zero, CursorMode.Auto);
            }
        }
        // Runs on every release, whether or not OnPointerDown started an action.
        UndoManager.Instance.EndAction();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Only OnDrag sets isDrag, so the begin and end events do not change the slider.
        isDrag = false;
        SetPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        SetPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        SetPosition(eventData);
    }
    public bool IsDrag()
    {
        return isDrag;
    }

    /// <summary>
    /// Moves the cursor to client-area X value of the foreground window through ClientToScreen and
    /// SetCursorPos, then reads it back into point in client coordinates.
    /// </summary>
    private void SetMousePos(float value)
    {
        IntPtr handle = GetForegroundWindow();
        GetCursorPos(out point);
        point.X = (int)value;
        ClientToScreen(handle, out point);
        SetCursorPos(point.X, point.Y);

        GetCursorPos(out point);
        ScreenToClient(handle, out point);
    }

    public void SetPosition(PointerEventData eventData)
    {
        RectTransform rectangle = GetComponent<RectTransform>();
        Vector3 worldPos;
        //将屏幕坐标转换为世界坐标
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectangle, eventData.position,
            eventData.enterEventCamera,
            out worldPos) && isDrag && eventData.dragging)
        {
            //获取鼠标位移
            float mousePos = eventData.delta.x;
            // At an edge the cursor jumps to the opposite side, so the drag can continue without
            // the pointer getting stuck.
            if (Input.mousePosition.x<=0)
            {
                SetMousePos(Screen.width);
            }
            else if (Input.mousePosition.x >= Screen.width - 1)
            {
                SetMousePos(0.0f);
            }
            // A wrap makes the next delta nearly the whole screen width. With Screen.width 1920
            // the limit is 1720, so a delta of -1900 becomes -1 and no jump reaches the slider.
            if (mousePos <= -(Screen.width-200))
            {
                mousePos = -1f;
            }
            else if (mousePos >= (Screen.width - 200))
            {
                mousePos = 1f;
            }
            // The delta is scaled so that 300 pixels sweep the full range. With range 0 to 100 and
            // dragSpeed 1, a delta of 3 adds 3 × 100 / 300 = 1.
            slider.value += mousePos * (slider.maxValue - slider.minValue) / 300 * dragSpeed;
        }
    }

}
