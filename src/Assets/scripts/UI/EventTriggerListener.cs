/*
 * Forwards pointer and deselect events from a UI object to optional callbacks. Each callback
 * receives the object plus an int and a string fixed at registration. Get attaches one listener
 * per GameObject and reuses it on later calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI事件监听：回调带上注册时的两个参数
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IDeselectHandler
{
    public delegate void VoidDelegate(GameObject go, int param1, string param2);

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onDeselect;

    private int m_param1;
    private string m_param2;

    /// <summary>
    /// 取得（没有就添加）物体上的监听，并记下回调参数
    /// </summary>
    public static EventTriggerListener Get(GameObject go, int param1, string param2)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        // Each Get call overwrites the parameters seen by every callback on this object, while
        // delegates already assigned are kept, so the last call's values win.
        listener.m_param1 = param1;
        listener.m_param2 = param2;
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A null callback is skipped, so only events that were assigned do anything.
        if (onClick != null) onClick(gameObject, m_param1, m_param2);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject, m_param1, m_param2);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject, m_param1, m_param2);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject, m_param1, m_param2);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject, m_param1, m_param2);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (onDeselect != null) onDeselect(gameObject, m_param1, m_param2);
    }
}
