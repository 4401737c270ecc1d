// Stand-in for UnityEngine.Input (Unity engine); written for this project, no Unity code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Holds the input state that the host sets with the Set* members. Down/Up events are seen during the next
    // frame only; "Mouse X", "Mouse Y", "Mouse ScrollWheel", mouseScrollDelta and inputString last one frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly List<Touch> s_Touches = new List<Touch>();
        static Vector3 s_MousePosition;
        static Vector2 s_ScrollDelta;
        static string s_InputString = "";
        static readonly Dictionary<string, KeyCode> s_KeyNames = BuildKeyNames();

        internal static void Reset()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Axes.Clear(); s_Touches.Clear();
            s_MousePosition = Vector3.zero; s_ScrollDelta = Vector2.zero; s_InputString = "";
        }
        internal static void EndFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            s_Axes.Remove("Mouse X"); s_Axes.Remove("Mouse Y"); s_Axes.Remove("Mouse ScrollWheel");
            s_ScrollDelta = Vector2.zero;
            s_InputString = "";
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch t = s_Touches[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) s_Touches.RemoveAt(i);
                else if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved) { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; s_Touches[i] = t; }
            }
        }

        // ---- host side ----
        public static void SetMousePosition(Vector3 position)
        {
            Vector3 d = position - s_MousePosition;
            s_MousePosition = position;
            s_Axes["Mouse X"] = d.x * 0.1f;
            s_Axes["Mouse Y"] = d.y * 0.1f;
        }
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) { if (s_Held.Add(key)) s_Down.Add(key); }
            else if (s_Held.Remove(key)) s_Up.Add(key);
        }
        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }
        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }
        public static void SetMouseScroll(float delta)
        {
            s_ScrollDelta = new Vector2(0f, delta);
            s_Axes["Mouse ScrollWheel"] = delta * 0.1f;
        }
        public static void SetTouches(params Touch[] touches) { s_Touches.Clear(); if (touches != null) s_Touches.AddRange(touches); }
        public static void SetInputString(string text) { s_InputString = text ?? ""; }

        // ---- Unity API ----
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Vector2 mouseScrollDelta { get { return s_ScrollDelta; } }
        /// <summary>
        /// Always true here, while Unity reports whether a mouse is actually connected.
        /// </summary>
        public static bool mousePresent { get { return true; } }
        /// <summary>
        /// Always false here, while Unity reports whether the device supports touch.
        /// </summary>
        public static bool touchSupported { get { return false; } }
        public static bool multiTouchEnabled { get; set; }
        public static string inputString { get { return s_InputString; } }
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }
        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetKey(string name) { return s_Held.Contains(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return s_Down.Contains(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return s_Up.Contains(KeyFromName(name)); }
        public static bool GetMouseButton(int button) { return s_Held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return s_Down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return s_Up.Contains(KeyCode.Mouse0 + button); }

        static KeyCode[] ButtonKeys(string name)
        {
            switch (name)
            {
                // Only these six fixed button names, mapped to keyboard and mouse keys, exist
                // here. Unity reads buttons from the Input Manager settings, whose defaults also
                // include joystick buttons.
                case "Fire1": return new[] { KeyCode.Mouse0, KeyCode.LeftControl };
                case "Fire2": return new[] { KeyCode.Mouse1, KeyCode.LeftAlt };
                case "Fire3": return new[] { KeyCode.Mouse2, KeyCode.LeftShift };
                case "Jump": return new[] { KeyCode.Space };
                case "Submit": return new[] { KeyCode.Return, KeyCode.KeypadEnter };
                case "Cancel": return new[] { KeyCode.Escape };
            }
            throw new ArgumentException("Input Button " + name + " is not setup.");
        }
        public static bool GetButton(string name) { foreach (KeyCode k in ButtonKeys(name)) if (s_Held.Contains(k)) return true; return false; }
        public static bool GetButtonDown(string name) { foreach (KeyCode k in ButtonKeys(name)) if (s_Down.Contains(k)) return true; return false; }
        public static bool GetButtonUp(string name) { foreach (KeyCode k in ButtonKeys(name)) if (s_Up.Contains(k)) return true; return false; }

        public static float GetAxis(string axisName)
        {
            float v;
            if (s_Axes.TryGetValue(axisName, out v)) return v;
            switch (axisName)
            {
                // Held keys give -1, 0 or 1 at once here. Unity's GetAxis instead eases toward
                // those values by the axis gravity and sensitivity.
                case "Horizontal": return KeyAxis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return KeyAxis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
                case "Mouse X": case "Mouse Y": case "Mouse ScrollWheel": return 0f;
            }
            // An axis name that was never set and is not listed here gives 0. Unity instead throws
            // an ArgumentException for an axis that is not set up.
            return 0f;
        }
        public static float GetAxisRaw(string axisName)
        {
            float v = GetAxis(axisName);
            if (axisName == "Horizontal" || axisName == "Vertical") return v > 0f ? 1f : v < 0f ? -1f : 0f;
            return v;
        }
        static float KeyAxis(KeyCode p1, KeyCode p2, KeyCode n1, KeyCode n2)
        {
            float v = 0f;
            if (s_Held.Contains(p1) || s_Held.Contains(p2)) v += 1f;
            if (s_Held.Contains(n1) || s_Held.Contains(n2)) v -= 1f;
            return v;
        }

        /// <summary>
        /// Only the names that BuildKeyNames adds are known here, and any other name throws. Unity
        /// also accepts further names, such as joystick buttons.
        /// </summary>
        static KeyCode KeyFromName(string name)
        {
            KeyCode k;
            if (name != null && s_KeyNames.TryGetValue(name.ToLowerInvariant(), out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
        static Dictionary<string, KeyCode> BuildKeyNames()
        {
            var d = new Dictionary<string, KeyCode>();
            for (char c = 'a'; c <= 'z'; c++) d[c.ToString()] = (KeyCode)c;
            for (int i = 0; i <= 9; i++) { d[i.ToString()] = KeyCode.Alpha0 + i; d["[" + i + "]"] = KeyCode.Keypad0 + i; }
            for (int i = 1; i <= 15; i++) d["f" + i] = KeyCode.F1 + i - 1;
            string[] pairs = {
                "up", "UpArrow", "down", "DownArrow", "left", "LeftArrow", "right", "RightArrow", "space", "Space", "return", "Return",
                "enter", "KeypadEnter", "escape", "Escape", "backspace", "Backspace", "tab", "Tab", "delete", "Delete", "insert", "Insert",
                "home", "Home", "end", "End", "page up", "PageUp", "page down", "PageDown", "left shift", "LeftShift", "right shift", "RightShift",
                "left ctrl", "LeftControl", "right ctrl", "RightControl", "left alt", "LeftAlt", "right alt", "RightAlt",
                "left cmd", "LeftCommand", "right cmd", "RightCommand", "mouse 0", "Mouse0", "mouse 1", "Mouse1", "mouse 2", "Mouse2",
                "-", "Minus", "=", "Equals", ",", "Comma", ".", "Period", "/", "Slash", ";", "Semicolon", "'", "Quote", "[", "LeftBracket", "]", "RightBracket",
                "\\", "Backslash", "`", "BackQuote", "[+]", "KeypadPlus", "[-]", "KeypadMinus", "[*]", "KeypadMultiply", "[/]", "KeypadDivide", "[.]", "KeypadPeriod" };
            for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = (KeyCode)Enum.Parse(typeof(KeyCode), pairs[i + 1]);
            return d;
        }
    }
}
