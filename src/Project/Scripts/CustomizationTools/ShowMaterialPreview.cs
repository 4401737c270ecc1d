/*
 * Holds the state of a material preview panel: the selected scene object, its model's materials,
 * and the index of the material being edited. GetCurrentSelectObjMaterial is the entry point. It
 * resolves the child panels, collects the model's renderer materials, resets their shader flags,
 * then rebuilds the material list and property panels and refreshes the display. The Set and Close
 * methods write 1 or 0 into integer shader properties on the material at currMatIndex, an index
 * that SelectCurrMaterialWithUIShow also changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowMaterialPreview : MonoBehaviour
{
    private static ShowMaterialPreview _instance;
    private static object syncRoot = new object();
    [HideInInspector]
    public ThingObject currentThing;
    [HideInInspector]
    public ColorChananelTyle currentChananel;
    [HideInInspector]
    public List<Material> previewMatList = new List<Material>();
    [HideInInspector]
    public int currMatIndex = 0;
    private Transform prieviewTrans;
    private SelectCurrMaterialWithUIShow selectMaterialID;
    private LoadShaderUseProperty useProperty;
    private LoadShaderPropertyItem shaderPropertyItem;
    private RectTransform showMatPropertyRect;
    private RectTransform previewRect;
    private RectTransform selectMatRect;
    private RectTransform parentContent;
    private PreviewThingObject previewThing;

    public UseType useType;

    #region 静态属性
    /// <summary>
    /// On first use the scene is searched and the result cached. If no panel exists, null is
    /// returned and the search repeats on the next access.
    /// </summary>
    public static ShowMaterialPreview Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syncRoot)
                {
                    if (_instance == null)
                    {
                        _instance = FindObjectOfType<ShowMaterialPreview>();
                    }
                }

            }
            return _instance;
        }
    }
    #endregion

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Child panels are found by fixed names and paths, and the layout and panel methods below rely
    /// on the fields set here.
    /// </summary>
    private void InitData()
    {
        currentThing = null;
        previewMatList.Clear();
        currMatIndex = 0;
        prieviewTrans = null;
        parentContent = transform.parent.GetComponent<RectTransform>();
        previewThing = transform.GetComponent<PreviewThingObject>();
        previewRect = transform.Find("PreviewRect").GetComponent<RectTransform>();
        selectMatRect = transform.Find("SelectMaterialID").GetComponent<RectTransform>();
        selectMaterialID = selectMatRect.GetComponent<SelectCurrMaterialWithUIShow>();
        useProperty = transform.Find("ShowMatProperty/UseShow").GetComponent<LoadShaderUseProperty>();
        shaderPropertyItem = transform.Find("ShowMatProperty/ShowChananel").GetComponent<LoadShaderPropertyItem>();
        showMatPropertyRect = transform.Find("ShowMatProperty").GetComponent<RectTransform>();
    }
    public void GetCurrentSelectObjMaterial(Transform trans)
    {
        gameObject.SetActive(true);
        InitData();
        // Only a transform carrying a SceneObjectRecordUIItem starts a preview, and any other
        // leaves the panel active but emptied.
        if (trans.GetComponent<SceneObjectRecordUIItem>())
        {
            currentThing = trans.GetComponent<SceneObjectRecordUIItem>().objectListItem.GetThingObject();
            if (currentThing.viewObject != null)
            {
                prieviewTrans = currentThing.viewObject.transform;
            }
            if (prieviewTrans && prieviewTrans.GetComponent<MeshRenderer>())
            {
                // Each index i is made current in turn because the flag setters act only on
                // currMatIndex. This turns anim on and select, mask and all channels off for each
                // material. With three materials, indices 0, 1 and 2 are reset and the index then
                // returns to 0.
                Material[] mats = prieviewTrans.GetComponent<MeshRenderer>().materials;
                for (int i = 0; i < mats.Length; i++)
                {
                    previewMatList.Add(mats[i]);
                    currMatIndex = i;
                    //先将材质设置回来
                    SetPreviewAnimat(true);
                    SetPreviewSelectMat(false);
                    SetPreviewUseMask(false);
                    ClosePreviewAllChnananel();
                }
            }
            currMatIndex = 0;
            // The list is rebuilt after currMatIndex is back at 0, since its InitData checks that
            // index against the material count.
            InitChildData();
            RefershPreviewTexture();
        }
    }

    public void RefershPreviewTexture()
    {
        if (prieviewTrans)
        {
            // The model is placed at a fixed far-off position with no rotation and activated
            // before display. With no model, null is passed instead.
            prieviewTrans.position = new Vector3(-1000,-1000,-1000);
            prieviewTrans.rotation = Quaternion.Euler(Vector3.zero);
            prieviewTrans.gameObject.SetActive(true);
            previewThing.ToDisplay(prieviewTrans.gameObject);
        }
        else
        {
            previewThing.ToDisplay(null);
        }
    }
    private void InitChildData()
    {
        if (selectMaterialID)
        {
            selectMaterialID.InitData();
        }
        LoadShowUIData();
    }
    public void LoadShowUIData()
    {
        if (useProperty)
        {
            useProperty.InitData();
        }
        if (shaderPropertyItem)
        {
            shaderPropertyItem.InitData();
        }
    }

    public float GetUsePanelWidth()
    {
        // Depends on InitData having found the UseShow panel.
        return useProperty.GetWidth();
    }

    public void ClearMaterialUIItem()
    {
        currentThing = null;
        previewMatList.Clear();
        currMatIndex = 0;
        gameObject.SetActive(false);
    }

    public void SetPreviewAnimat(bool value)
    {
        // Each setter does nothing when the list is empty or the index is outside it, for example
        // index 0 with no materials.
        if (previewMatList != null && previewMatList.Count > currMatIndex && currMatIndex >= 0)
        {
            previewMatList[currMatIndex].SetInt("_Anim", value ? 1 : 0);
        }
    }
    public void SetPreviewSelectMat(bool value)
    {
        if (previewMatList != null && previewMatList.Count > currMatIndex && currMatIndex >= 0)
        {
            previewMatList[currMatIndex].SetInt("_Mat_Select", value ? 1 : 0);
        }
    }
    public void SetPreviewUseMask(bool value)
    {
        if (previewMatList != null && previewMatList.Count > currMatIndex && currMatIndex >= 0)
        {
            previewMatList[currMatIndex].SetInt("_Use_Mask", value ? 1 : 0);
        }
    }
    public void SetPreviewRChananel(bool value)
    {
        if (previewMatList != null && previewMatList.Count > currMatIndex && currMatIndex >= 0)
        {
            previewMatList[currMatIndex].SetInt("_R", value ? 1 : 0);
        }
    }
    public void SetPreviewGChananel(bool value)
    {
        if (previewMatList != null && previewMatList.Count > currMatIndex && currMatIndex >= 0)
        {
            previewMatList[currMatIndex].SetInt("_G", value ? 1 : 0);
        }
    }
    public void SetPreviewBChananel(bool value)
    {
        if (previewMatList != null && previewMatList.Count > currMatIndex && currMatIndex >= 0)
        {
            previewMatList[currMatIndex].SetInt("_B", value ? 1 : 0);
        }
    }
    public void SetPreviewAChananel(bool value)
    {
        if (previewMatList != null && previewMatList.Count > currMatIndex && currMatIndex >= 0)
        {
            previewMatList[currMatIndex].SetInt("_A", value ? 1 : 0);
        }
    }

    public void ClosePreviewAllChnananel()
    {
        if (previewMatList != null && previewMatList.Count > currMatIndex && currMatIndex >= 0)
        {
            previewMatList[currMatIndex].SetInt("_R", 0);
            previewMatList[currMatIndex].SetInt("_G", 0);
            previewMatList[currMatIndex].SetInt("_B", 0);
            previewMatList[currMatIndex].SetInt("_A", 0);
        }
    }

    public void SetParentContentHeight(float height)
    {
        // Only parentContent is checked, so the other rects must already be set by InitData.
        if (parentContent)
        {
            showMatPropertyRect.sizeDelta = new Vector2(showMatPropertyRect.sizeDelta.x, height);
            // The total height is the sum of the three panels, so 200 + 120 + 300 gives 620, and
            // it is set on the parent with a zero width delta.
            float scrHeight = previewRect.rect.height + selectMatRect.rect.height + showMatPropertyRect.rect.height;

            parentContent.sizeDelta = new Vector2(0, scrHeight);

        }
    }
}
