/*
 * Shows one texture slot of a HaloMaterial: a label, a button with a preview image and the texture
 * name, and an optional on/off toggle. SetShowTexture resolves the children, rebinds listeners and
 * fills the view with isListen held false, so this setup doesn't write back to the material. The
 * toggle is the only widget that writes to the material, using this GameObject's name as the
 * property key.
 */
using HaloAssetBundle;
using UnityEngine;
using UnityEngine.UI;

// 显示贴图类型
public class UITexture : MonoBehaviour
{
    private Text textName;
    private Button textureBut;
    private HaloMaterial currMaterialStruct;
    private Toggle openToggle;
    private RectTransform node;
    private Text showTextureText;
    private RawImage showRawImage;
    /// <summary>
    /// Stored from SetShowTexture's detail argument and read only by OnSelectTextureClick.
    /// </summary>
    private bool isDetail; // 是否详情
    private bool isListen;
    private void InitData()
    {
        node = transform.Find("Node").GetComponent<RectTransform>();
        textName = transform.Find("Node/Name").GetComponent<Text>();
        openToggle = transform.Find("Open").GetComponent<Toggle>();
        // Clearing before adding keeps exactly one listener when SetShowTexture runs more than
        // once on the same row.
        openToggle.onValueChanged.RemoveAllListeners();
        openToggle.onValueChanged.AddListener(OnOpenToggleChange);
        // Set while isListen is false during SetShowTexture, so this change is not sent to the
        // material.
        openToggle.isOn = true;
        textureBut = transform.Find("Node/Button").GetComponent<Button>();
        showTextureText = textureBut.transform.Find("Text").GetComponent<Text>();
        showRawImage = textureBut.transform.Find("Image").GetComponent<RawImage>();
        textureBut.onClick.RemoveAllListeners();
        textureBut.onClick.AddListener(OnSelectTextureClick);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnDestroy()
    {
        if (textureBut != null)
        {
            textureBut.onClick.RemoveListener(OnSelectTextureClick);
        }
    }
    public void OnSelectTextureClick()
    {
        if (isListen && showTextureText != null && isDetail)
        {


        }
    }
    /// <summary>
    /// 改变物体的贴图
    /// </summary>
    /// <param name="texture"></param>
    public void ChangeMatTexture(Texture texture)
    {
        // Changes only the preview and its label, not the material. texture must not be null,
        // because its name is read.
        showRawImage.texture = texture;
        showTextureText.text = texture.name;
    }
    public void SetShowTexture(HaloMaterial materialStruct, string name, Texture texture = null, bool detail = false)
    {
        isListen = false;
        InitData();
        currMaterialStruct = materialStruct;
        textName.text = name;
        showRawImage.texture = texture;
        // A null texture clears the preview and shows an empty label.
        showTextureText.text = texture != null ? texture.name : string.Empty;
        isDetail = detail;
        isListen = true;
    }
    public void OnOpenToggleChange(bool value)
    {
        if (isListen)
        {
            currMaterialStruct.SetPropertyOpen(this.gameObject.name, value);
        }
    }
    public void HideOpenToggle()
    {
        openToggle.gameObject.SetActive(false);
        node.offsetMin = new Vector2(0, 0);
    }
    public void ShowOpenToggle(bool isOpen, ShaderPropertyOpen type)
    {
        isListen = false;
        openToggle.gameObject.SetActive(true);
        openToggle.isOn = isOpen;
        if (type != ShaderPropertyOpen.Normal)
        {
            openToggle.interactable = false;
        }
        float width = openToggle.GetComponent<RectTransform>().rect.width;
        // Insets the node by the toggle's width, so the toggle sits in the space freed on its
        // left.
        node.offsetMin = new Vector2(width, 0);
        isListen = true;
    }
}
