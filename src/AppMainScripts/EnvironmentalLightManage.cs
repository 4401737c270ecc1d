/*
 * Sets up an environment lighting panel. It pushes the day and night, inside and outside colors
 * from WeddingManager into four color widgets, then finds the child UI nodes. It shows the cookie
 * texture of the light tagged "cooklight" if there is one, then stacks the effect node under the
 * cookie node and sizes the parent content to fit. InitColor must run before SetCookieLight or
 * OnShowCookiePanle, because it assigns the static preview fields those methods use.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnvironmentalLightManage : MonoBehaviour
{
    public UIDirectionColor dayInside;
    public UIDirectionColor dayOutside;
    public UIDirectionColor nightInside;
    public UIDirectionColor nightOutside;

    GameObject cookieLightObj;
    /// <summary>
    /// Static so that the static SetCookieLight can update the preview; with several instances, the
    /// last one to run InitColor owns them.
    /// </summary>
    static RawImage showRawImage;
    static Text cookieName;
    UIToggle topAnimToggle;
    RectTransform effectRect;
    UIToggle camerHaloToggle;
    RectTransform content;

    void Start()
    {
    }

    void Update()
    {
    }

    public void InitColor()
    {
        // With no WeddingManager instance, only the color push is skipped; the node lookup and
        // layout below still run.
        if (WeddingManager.Instance)
        {
            dayInside.SetDirectionValue(WeddingManager.Instance.GetLightColor(true, true), true, true);
            dayOutside.SetDirectionValue(WeddingManager.Instance.GetLightColor(true, false), true, false);
            nightInside.SetDirectionValue(WeddingManager.Instance.GetLightColor(false, true), false, true);
            nightOutside.SetDirectionValue(WeddingManager.Instance.GetLightColor(false, false), false, false);
        }
        content = transform.parent.GetComponent<RectTransform>();
        cookieLightObj = transform.Find("CookieLightNode").gameObject;
        cookieName = transform.Find("CookieLightNode/Cookie/Button/Text").GetComponent<Text>();
        showRawImage = transform.Find("CookieLightNode/Cookie/Button/Image").GetComponent<RawImage>();
        topAnimToggle = cookieLightObj.transform.Find("ShowHide").GetComponent<UIToggle>();
        // InitData has to run before ShowOpenState on each toggle.
        topAnimToggle.InitData();
        topAnimToggle.ShowOpenState(null);
        effectRect = transform.Find("EffectNode").GetComponent<RectTransform>();
        camerHaloToggle = effectRect.Find("ShowHide").GetComponent<UIToggle>();
        camerHaloToggle.InitData();
        camerHaloToggle.ShowOpenState(null);

        GameObject cookieObjTmp = GameObject.FindWithTag("cooklight");
        if (cookieObjTmp)
        {
            var lightTmp = cookieObjTmp.GetComponent<Light>();
            if (lightTmp != null)
            {
                // The cookie node is shown only when the tagged object exists and carries a Light.
                cookieLightObj.SetActive(true);
                showRawImage.texture = lightTmp.cookie;
                cookieName.text = lightTmp.cookie.name;
            }
            else
            {
                cookieLightObj.SetActive(false);
            }
        }
        else
        {
            cookieLightObj.SetActive(false);
        }
        RectTransform rect = cookieLightObj.transform.GetComponent<RectTransform>();
        if (cookieLightObj.activeSelf)
        {
            // Places the effect node directly below the visible cookie node; for example, a cookie
            // node at y -10 with height 50 puts the effect node at y -60.
            effectRect.anchoredPosition = new Vector2(0f, -rect.rect.height + rect.anchoredPosition.y);
        }
        else
        {
            // With the cookie node hidden, the effect node keeps its x and takes the cookie node's
            // y, filling its slot.
            effectRect.anchoredPosition = new Vector2(effectRect.anchoredPosition.x, rect.anchoredPosition.y);
        }
        // The content height reaches the bottom of the effect node; for example, y -60 and height
        // 40 give |-40 - 60| = 100.
        float valueTmp = Mathf.Abs(-effectRect.rect.height + effectRect.anchoredPosition.y);
        content.sizeDelta = new Vector2(0f, valueTmp);
    }

    public void OnShowCookiePanle()
    {
        // The preview image comes from cookieShowManage; only the displayed name comes from this
        // panel.
        FindUIObject.cookieShowManage.ShowCookiePanle(FindUIObject.cookieShowManage.GetCookieImage(), cookieName.text, TextureType.CookieTexture, null);
    }

    /// <summary>
    /// Changes nothing when no tagged Light exists, so the light and the preview stay in step.
    /// </summary>
    public static void SetCookieLight(Texture texture)
    {
        GameObject cookieObjTmp = GameObject.FindWithTag("cooklight");
        if (cookieObjTmp)
        {
            var lightTmp = cookieObjTmp.GetComponent<Light>();
            if (lightTmp != null)
            {
                lightTmp.cookie = texture;
                showRawImage.texture = texture;
                cookieName.text = texture.name;
            }
        }
    }
}
