/*
 * Wraps a light and an optional hall copy. Setters write both, getters read only the main light,
 * and setEnabled and SetCullingMask apply one computed value to both.
 */
using UnityEngine;

// 物件灯光：同时修改灯光和它在宴会厅里的副本灯光（子节点 LightHall）
public class LightProperty
{
    // 灭灯（夜景）时，方案中的物件灯光才亮
    public static bool enableLight = false;

    private Light m_Light;
    private Light m_HallLight;

    public LightProperty(Light light, Light hallLight)
    {
        m_Light = light;
        m_HallLight = hallLight;
    }

    public LightType type { get { return m_Light.type; } }

    public Color color
    {
        get { return m_Light.color; }
        set
        {
            m_Light.color = value;
            if (m_HallLight != null)
            {
                m_HallLight.color = value;
            }
        }
    }

    public float intensity
    {
        get { return m_Light.intensity; }
        set
        {
            m_Light.intensity = value;
            if (m_HallLight != null)
            {
                m_HallLight.intensity = value;
            }
        }
    }

    public float range
    {
        get { return m_Light.range; }
        set
        {
            m_Light.range = value;
            if (m_HallLight != null)
            {
                m_HallLight.range = value;
            }
        }
    }

    public float spotAngle
    {
        get { return m_Light.spotAngle; }
        set
        {
            m_Light.spotAngle = value;
            if (m_HallLight != null)
            {
                m_HallLight.spotAngle = value;
            }
        }
    }

    public void setEnabled(bool enabled)
    {
        // A light is on only when asked for and enableLight is true. Changing enableLight alone
        // does not update any light until setEnabled runs again.
        bool bOn = enabled && enableLight;
        m_Light.enabled = bOn;
        if (m_HallLight != null)
        {
            m_HallLight.enabled = bOn;
        }
    }

    // mask 来自图层多选框：0 不影响任何层，-1 影响所有层，否则第 i 位为物件层 i（5 为宴会厅装饰层）
    public void SetCullingMask(int mask, bool isInHall)
    {
        int cullingMask = mask;
        // 0 and -1 pass through unchanged. Other masks are rebuilt bit by bit, and bits above 5
        // are dropped.
        if (mask != 0 && mask != -1)
        {
            cullingMask = 0;
            for (int i = 0; i <= 5; i++)
            {
                if ((mask & (1 << i)) != 0)
                {
                    // For example, mask 0b100001 in the hall sets the bits for Layer_Hall_Thing1
                    // and Layer_Hall.
                    cullingMask |= 1 << LayerProperty.layerValue(i, isInHall);
                }
            }
        }

        m_Light.cullingMask = cullingMask;
        if (m_HallLight != null)
        {
            m_HallLight.cullingMask = cullingMask;
        }
    }
}
