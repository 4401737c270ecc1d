/*
 * Keeps close handlers in a static table keyed by string; each key holds one multicast delegate
 * that handlers are combined into or removed from.
 */
using System;
using System.Collections.Generic;

//--------------
//--自定义窗口标题栏：关闭窗口时调用登记的关闭事件（如提示保存后退出）
//--------------
public static class UITitleBar {

    // 关闭事件，按登记的key区分
    private static Dictionary<string, Action> m_CloseEvents = new Dictionary<string, Action>();

    static public void RegisterCloseEvent(Action handler, string key) {
        Action events;
        m_CloseEvents.TryGetValue(key, out events);
        // A missing key leaves events null, and null plus handler is just handler.
        m_CloseEvents[key] = events + handler;
    }

    static public void UnregisterCloseEvent(Action handler, string key) {
        Action events;
        if(m_CloseEvents.TryGetValue(key, out events)) {
            events -= handler;
            if(events == null) {
                m_CloseEvents.Remove(key);
            } else {
                m_CloseEvents[key] = events;
            }
        }
    }
}
