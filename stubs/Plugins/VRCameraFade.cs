// Stand-in for the Unity VR Samples' VRCameraFade (global copy); written for this project, no Unity code. It fades its colour on simulated time and draws nothing.
using System;
using System.Collections;
using UnityEngine;

public class VRCameraFade : MonoBehaviour
{
    public event Action OnFadeComplete;

    public Color m_FadeColor = Color.black;

    Color m_CurrentColor = new Color(0f, 0f, 0f, 0f);
    bool m_IsFading;

    public void FadeOut(float duration)
    {
        if (m_IsFading) return;
        StartCoroutine(BeginFade(new Color(m_FadeColor.r, m_FadeColor.g, m_FadeColor.b, 0f), m_FadeColor, duration));
    }

    public void FadeIn(float duration)
    {
        if (m_IsFading) return;
        StartCoroutine(BeginFade(m_FadeColor, new Color(m_FadeColor.r, m_FadeColor.g, m_FadeColor.b, 0f), duration));
    }

    IEnumerator BeginFade(Color from, Color to, float duration)
    {
        m_IsFading = true;
        float timer = 0f;
        while (timer <= duration)
        {
            m_CurrentColor = Color.Lerp(from, to, duration > 0f ? timer / duration : 1f);
            timer += Time.deltaTime;
            yield return null;
        }
        m_CurrentColor = to;
        m_IsFading = false;
        if (OnFadeComplete != null) OnFadeComplete();
    }
}
