/*
 * A panel that lists textures as toggle cells in a scrolling grid and applies the chosen texture
 * as a light cookie or as a material texture. `Awake` runs `InitData`, which caches the grid
 * metrics used for content sizing and loads every texture under "CookieTex" for `GetCookieImage`.
 * `ShowCookiePanle` either rebuilds the cells or reuses the existing ones and selects the named
 * one. Each cell's toggle routes to `OnCookieToggleChange`, which applies the texture and shows
 * the cell's selection image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CookieShowManage : MonoBehaviour
{
    private Button closeButton;

    private List<Texture2D> cookieList = new List<Texture2D>();
    private List<RectTransform> showItemList = new List<RectTransform>();

    private RectTransform contentRect;
    /// <summary>
    /// Compared with the requested type in `ShowCookiePanle` to choose between rebuilding and
    /// reusing the cells; `InitData` and `OnDestroy` set it to `None`.
    /// </summary>
    private TextureType type;

    private GridLayoutGroup gridLayout;
    private float imageWidth;
    private float imageHeight;
    private float spaceWidth;
    private float spaceHeight;
    private float lefteSpace;
    private float topSpace;

    void Awake()
    {
        InitData();
    }

    void Start()
    {
    }

    public void InitData()
    {
        closeButton = transform.Find("BakcGround/ShowArea/TopTip/CloseButton").GetComponent<Button>();
        closeButton.onClick.AddListener(OnHidePanleClick);

        contentRect = transform.Find("BakcGround/ShowArea/ShowCookie/Viewport/Content").GetComponent<RectTransform>();
        gridLayout = contentRect.GetComponent<GridLayoutGroup>();
        // Cached so `OnChangeShowImagePanleSize` can compute the content height without reading
        // the layout again.
        imageWidth = gridLayout.cellSize.x;
        imageHeight = gridLayout.cellSize.y;
        spaceWidth = gridLayout.spacing.x;
        spaceHeight = gridLayout.spacing.y;
        lefteSpace = gridLayout.padding.left;
        topSpace = gridLayout.padding.top;

        type = TextureType.None;

        LoadCookieTexture2D();
    }

    void OnDestroy()
    {
        cookieList.Clear();
        type = TextureType.None;
        closeButton.onClick.RemoveListener(OnHidePanleClick);
    }

    /// <summary>
    /// 清空物体列表
    /// </summary>
    private void ClearThingList()
    {
        // Children are collected first, because `DestroyImmediate` removes each one at once and
        // would shift indices during a direct loop.
        ArrayList list = new ArrayList();
        for (int i = 0; i < contentRect.childCount; i++)
        {
            list.Add(contentRect.GetChild(i).gameObject);
        }
        foreach (GameObject item in list)
        {
            DestroyImmediate(item);
        }
    }

    void Update()
    {

    }

    public void ShowCookiePanle(List<Texture2D> cookieList, string textureName, TextureType textureType = TextureType.CookieTexture, UITexture uITexture = null)
    {
        // A type different from the stored `type` field rebuilds every cell; otherwise, the
        // existing cells are reused.
        if (type != textureType)
        {
            showItemList.Clear();

            ClearThingList();

            gameObject.SetActive(true);
            ToggleGroup toggleGroup = contentRect.GetComponent<ToggleGroup>();

            for (int i = 0; i < cookieList.Count; i++)
            {
                GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("UIPrefabs/CookieItem")) as GameObject;
                Text showText = go.transform.Find("Label").GetComponent<Text>();
                showText.text = cookieList[i].name;
                go.name = cookieList[i].name;

                go.transform.SetParent(contentRect);

                RawImage backIma = go.transform.Find("Background").GetComponent<RawImage>();
                backIma.texture = cookieList[i];

                Toggle toggle = go.GetComponent<Toggle>();
                toggle.group = toggleGroup;
                // The toggle is set off before the listener is added, so that setting does not
                // fire the handler. The later `isOn = true` for the matching name does fire it,
                // which applies the texture and shows the selection right away.
                toggle.isOn = false;
                // The lambda captures this iteration's `go`, along with `textureType` and
                // `uITexture`, so each cell reports its own object.
                toggle.onValueChanged.AddListener((bool value) =>
                {
                    OnCookieToggleChange(go, value, textureType, uITexture);
                });

                if (textureName == cookieList[i].name)
                {
                    toggle.isOn = true;
                }

                showItemList.Add(go.GetComponent<RectTransform>());
            }

            OnChangeShowImagePanleSize();
        }
        else
        {
            gameObject.SetActive(true);
            // The matching child is turned on, and the `ToggleGroup` switches the others off; if
            // no name matches, the selection is left as it was.
            for (int i = 0; i < contentRect.childCount; i++)
            {
                Transform tempTrans = contentRect.GetChild(i);

                if (textureName == tempTrans.name)
                {
                    Toggle toggle = tempTrans.GetComponent<Toggle>();
                    toggle.isOn = true;
                }
            }
        }
    }

    public void OnCookieToggleChange(GameObject go, bool value, TextureType textureType, UITexture uITexture)
    {
        GameObject selectImage = go.transform.Find("SelectImage").gameObject;
        if (value)
        {
            Texture tempTex = go.transform.Find("Background").GetComponent<RawImage>().texture;
            // Cookie textures go to `EnvironmentalLightManage`, and material textures need a
            // non-null `uITexture`; any other type only shows the selection image.
            if (textureType == TextureType.CookieTexture)
            {
                EnvironmentalLightManage.SetCookieLight(go.transform.Find("Background").GetComponent<RawImage>().texture);
            }
            else if (textureType == TextureType.MatTexture && uITexture != null)
            {
                uITexture.ChangeMatTexture(tempTex);
            }
            selectImage.SetActive(true);
        }
        else
        {
            selectImage.SetActive(false);
        }
    }

    /// <summary>
    /// 根据每一行显示个数，设置内容区域高度
    /// </summary>
    private void OnChangeShowImagePanleSize()
    {
        if (showItemList.Count > 0 && (imageWidth + spaceWidth) > 0)
        {
            // This gives the cells per row; for example, content width 500, left padding 10, cell
            // width 100 and spacing 10 give (500 - 10 + 10) / 110 = 4.5, truncated to 4.
            int lineCount = (int)((contentRect.rect.width - lefteSpace + spaceWidth) / (imageWidth + spaceWidth));
            if (lineCount <= 0)
            {
                lineCount = 1;
            }
            // Rows are rounded up; for example, 9 items at 4 per row give 8 / 4 + 1 = 3 rows, and
            // a height of 3 × (cell height + spacing) + top padding.
            int rowCount = (showItemList.Count - 1) / lineCount + 1;
            float height = (imageHeight + spaceHeight) * rowCount + topSpace;
            contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, height);
        }
    }

    private void LoadCookieTexture2D()
    {
        cookieList.Clear();
        // Every `Texture2D` under the "CookieTex" resources folder is loaded.
        Texture2D[] cookieTex2D = Resources.LoadAll<Texture2D>("CookieTex");
        cookieList.AddRange(cookieTex2D);
    }

    public List<Texture2D> GetCookieImage()
    {
        // Returns the internal list itself, so callers that modify it change this panel's data.
        return cookieList;
    }

    public void OnHidePanleClick()
    {
        gameObject.SetActive(false);
    }

}
