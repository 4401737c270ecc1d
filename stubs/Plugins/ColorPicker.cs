// Stand-in for the HSV colour picker asset's ColorPicker; written for this project, no vendor code. It keeps the picked colour and
// raises onValueChanged when it changes. The picker's own slider and box parts (the ColorValues channels) are not called by the
// project and are left out, so Assembly-CSharp's own ColorValues enum stays the only one.
using System;
using UnityEngine;
using UnityEngine.Events;

public class ColorPicker : MonoBehaviour
{
    [Serializable]
    public class ColorChangedEvent : UnityEvent<Color> { }

    public ColorChangedEvent onValueChanged = new ColorChangedEvent();

    Color m_Color = Color.red;

    public Color CurrentColor
    {
        get { return m_Color; }
        set
        {
            if (m_Color == value) return;
            m_Color = value;
            onValueChanged.Invoke(m_Color);
        }
    }
}
