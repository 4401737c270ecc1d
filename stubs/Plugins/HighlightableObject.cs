// Stand-in for the Highlighting System's HighlightableObject (older global API); written for this project, no vendor code. It keeps its highlight and draws nothing.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    Color m_ConstantColor;
    bool m_Constantly;

    public void ConstantOnImmediate(Color color)
    {
        m_ConstantColor = color;
        m_Constantly = true;
    }
}
