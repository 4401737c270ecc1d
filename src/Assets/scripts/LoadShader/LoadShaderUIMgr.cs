/*
 * Builds and lays out a scrolling panel of shader property widgets for the material that
 * ShowMaterialPreview currently previews, and switches the panel between a single view and a
 * per-color-channel (r/g/b/a) view. InitData caches the panel's child transforms into static
 * fields, then InitState resets the generated rows and channel toggles, and LoadPropertyAndShow
 * creates one row per shader group. The last step is RefreshPropertyShow, which hides or shows
 * entries and stacks the visible ones. Two static dictionaries hold the widgets that change with
 * the channel: the main color block and the per-channel mask textures. A static list holds the
 * vector widgets, which are retargeted whenever the selected channel changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A concrete, non-generic subclass of UnityEvent&lt;Transform&gt;, so the event can be declared
/// and created without naming the generic type.
/// </summary>
public class ChangeTranformEvent:UnityEvent<Transform>
{
}

/// <summary>
/// All layout state is static, so static helpers such as RefreshPropertyShow can reach it. This
/// means every instance shares one set of panel references, and the last instance to call InitData
/// owns them.
/// </summary>
public class LoadShaderPropertyItem : MonoBehaviour
{
    /// <summary>
    /// The hidden template row under PropertyNode. Each shader group is cloned from it, and
    /// ClearChilidOfContent keeps it when clearing.
    /// </summary>
    GameObject prefab;
    static Transform singleTrans;
    /// <summary>
    /// The per-channel toggles (children named r, g, b, a). They are shown only when the current
    /// channel is not SINGLE.
    /// </summary>
    static Transform multilTrans;
    static RectTransform colorChananelRect;
    static RectTransform content;
    static RectTransform propertyNode;
    static RectTransform viewRect;
    static RectTransform selfRect;
    /// <summary>
    /// Holds one toggle per mask channel (Open_r .. Open_a), used only in Major mode. InitState
    /// pairs its children with multilTrans children by index, so both must list their channels in
    /// the same order.
    /// </summary>
    static Transform openMulti;
    /// <summary>
    /// Reset to false by InitState and again at the end of RefreshPropertyShow.
    /// </summary>
    public static bool isRefreshing = false;
   
    /// <summary>
    /// Every UIVector widget created by LoadShaderUIItem. OnColorChananelChange pushes the newly
    /// selected channel into each one.
    /// </summary>
    static List<UIVector> allUIVectorList = new List<UIVector>();
    /// <summary>
    /// While false, OnShowHideChananelChange ignores toggle events. InitState clears it while it
    /// sets toggle states in code, so that those assignments are not written back to the material.
    /// </summary>
    private bool isListen;
    /// <summary>
    /// Keys used are "propetyBack" (the base group's property container), "color", and the
    /// maskTex_* widgets. ShowMainColor and ShowChananelColor toggle their visibility.
    /// </summary>
    public static Dictionary<string, GameObject> dicMainAndChananel = new Dictionary<string,GameObject>();
    /// <summary>
    /// Widgets whose names start with "mask". RefreshPropertyShow hides them in SINGLE mode and
    /// shows them otherwise, adjusting the row heights to match.
    /// </summary>
    public static Dictionary<string, GameObject> dicContainMaskObj = new Dictionary<string, GameObject>();




    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 初始化面板
    /// </summary>
    public void InitData()
    {
        // These lookups must run before InitState and LoadPropertyAndShow, which both read the
        // static references set here. Each path must exist in the panel hierarchy or the chained
        // GetComponent call fails.
        selfRect = transform.GetComponent<RectTransform>();
        viewRect = transform.Find("Viewport").GetComponent<RectTransform>();
        content = transform.Find("Viewport/Content").GetComponent<RectTransform>();
        colorChananelRect = transform.Find("ShowColorChannel").GetComponent<RectTransform>();
        singleTrans = colorChananelRect.Find("Single");
        multilTrans = colorChananelRect.Find("Multi");
        propertyNode = content.Find("PropertyNode").GetComponent<RectTransform>();
        prefab=propertyNode.Find("item").gameObject;
        openMulti = colorChananelRect.Find("MultiOpen");
        InitState();

        //初始化Shader属性
        LoadPropertyAndShow();
    }

    /// <summary>
    /// Clears the old state, then decides the channel mode and sets up the toggles. If the use list
    /// contains use_Mask, that flag decides the mode: true starts on channel R and false forces
    /// SINGLE.
    /// </summary>
    public void InitState()
    {
        // This needs propertyNode and prefab, so it only removes rows once InitData has assigned
        // them.
        ClearChilidOfContent();
        dicMainAndChananel.Clear();
        dicContainMaskObj.Clear();
        allUIVectorList.Clear();
        isRefreshing = false;
        //初始化颜色通道UI和记录
        if (ShowMaterialPreview.Instance)
        {
            if (LoadShaderUseProperty.GetUseList().ContainsKey("use_Mask"))
            {
                bool open=LoadShaderUseProperty.GetUseList()["use_Mask"];
                ShowMaterialPreview.Instance.currentChananel = open?ColorChananelTyle.R:ColorChananelTyle.SINGLE;
            }

            if (ShowMaterialPreview.Instance.currentChananel == ColorChananelTyle.SINGLE)
            {
                multilTrans.gameObject.SetActive(false);
                openMulti.gameObject.SetActive(false);
                singleTrans.gameObject.SetActive(true);
            }
            else
            {
                singleTrans.gameObject.SetActive(false);
                multilTrans.gameObject.SetActive(true);

                //处理宽度
                float item_Width = ShowMaterialPreview.Instance.GetUsePanelWidth();
                // In Major mode the panel's left edge is offset by the width returned from
                // GetUsePanelWidth. The viewport top is pushed down 45 units to make room for the
                // extra Open_* toggle row. Ordinary mode uses a 10-unit left inset and a 25-unit
                // top.
                if (ShowMaterialPreview.Instance.useType == UseType.Major)
                {
                    selfRect.offsetMin = new Vector2(item_Width, 0);

                    openMulti.gameObject.SetActive(true);
                    viewRect.offsetMax=new Vector2(0,-45);

                    isListen = false;
                    //初始颜色通道的开关监听
                    for (int i = 0; i < openMulti.childCount; i++)
                    {
                        GameObject go = openMulti.GetChild(i).gameObject;
                        Toggle toggle = go.GetComponent<Toggle>();
                        toggle.onValueChanged.AddListener((value) =>
                        {
                            OnShowHideChananelChange(value,go);
                        });
                    }
                    isListen = true;
                }
                else if (ShowMaterialPreview.Instance.useType == UseType.Ordinary)
                {
                    selfRect.offsetMin = new Vector2(10, 0);

                    openMulti.gameObject.SetActive(false);
                    viewRect.offsetMax = new Vector2(0, -25);
                }
            }

        }
        // Turned off again because the toggle loop below sets isOn values that should not be
        // treated as user edits.
        isListen = false;
        // Counts only the channel toggles that end up active, so the first visible channel becomes
        // the default selection.
        int index = 0;
        //初始化颜色通道的开关
        if (ShowMaterialPreview.Instance&&ShowMaterialPreview.Instance.currentThing!=null)
        {
            // The lookup relies on GetPropertyItem returning an item for mask_r through mask_a.
            // The switch below reads IsOpen on each one without a null check.
            var currentMat= ShowMaterialPreview.Instance.currentThing.GetMaterial(ShowMaterialPreview.Instance.currMatIndex);
            if (currentMat != null)
            {

                for (int i = 0; i < multilTrans.childCount; i++)
                {
                    GameObject go = multilTrans.GetChild(i).gameObject;

                    //初始显示隐藏开关
                    if (ShowMaterialPreview.Instance.useType == UseType.Ordinary)
                    {
                        switch (go.name)
                        {
                            case "r":
                                bool r_isOpen=currentMat.GetPropertyItem("mask_r").IsOpen;
                                go.SetActive(r_isOpen);
                                break;
                            case "g":
                                bool g_isOpen = currentMat.GetPropertyItem("mask_g").IsOpen;
                                go.SetActive(g_isOpen);
                                break;
                            case "b":
                                bool b_isOpen = currentMat.GetPropertyItem("mask_b").IsOpen;
                                go.SetActive(b_isOpen);
                                break;
                            case "a":
                                bool a_isOpen = currentMat.GetPropertyItem("mask_a").IsOpen;
                                go.SetActive(a_isOpen);
                                break;
                        }
                    }
                    else if(ShowMaterialPreview.Instance.useType == UseType.Major)
                    {                        
                        go.SetActive(true);

                        //需要读取显示
                        GameObject goOpen=openMulti.GetChild(i).gameObject;
                        Toggle toggleOpen = goOpen.GetComponent<Toggle>();
                        switch (goOpen.name)
                        {
                            case "Open_r":
                                toggleOpen.isOn= currentMat.GetPropertyItem("mask_r").IsOpen;
                                break;
                            case "Open_g":
                                toggleOpen.isOn = currentMat.GetPropertyItem("mask_g").IsOpen;
                                break;
                            case "Open_b":
                                toggleOpen.isOn = currentMat.GetPropertyItem("mask_b").IsOpen;
                                break;
                            case "Open_a":
                                toggleOpen.isOn = currentMat.GetPropertyItem("mask_a").IsOpen;
                                break;
                        }
                    }

                    //初始颜色通道开关读取及监听
                    if (go.activeSelf)
                    {
                        Toggle toggle = go.GetComponent<Toggle>();
                        // Only the first active toggle receives the use_Mask value and sets
                        // currentChananel and its preview. Every later active toggle is switched
                        // off, so at most one channel starts selected.
                        if (index == 0)
                        {
                            if (multilTrans.gameObject.activeSelf && LoadShaderUseProperty.GetUseList().ContainsKey("use_Mask"))
                            {
                                toggle.isOn = LoadShaderUseProperty.GetUseList()["use_Mask"];
                                switch (go.name)
                                {
                                    case "r":
                                        ShowMaterialPreview.Instance.currentChananel = ColorChananelTyle.R;
                                        ShowMaterialPreview.Instance.SetPreviewRChananel(true);
                                        break;
                                    case "g":
                                        ShowMaterialPreview.Instance.currentChananel = ColorChananelTyle.G;
                                        ShowMaterialPreview.Instance.SetPreviewGChananel(true);
                                        break;
                                    case "b":
                                        ShowMaterialPreview.Instance.currentChananel = ColorChananelTyle.B;
                                        ShowMaterialPreview.Instance.SetPreviewBChananel(true);
                                        break;
                                    case "a":
                                        ShowMaterialPreview.Instance.currentChananel = ColorChananelTyle.A;
                                        ShowMaterialPreview.Instance.SetPreviewAChananel(true);
                                        break;
                                }
                            }
                        }
                        else
                        {
                            toggle.isOn = false;
                        }                        
                        
                        // A listener is added only to active toggles. A channel hidden in Ordinary
                        // mode therefore never reacts to clicks until InitState runs again.
                        toggle.onValueChanged.AddListener((value) =>
                        {
                            OnColorChananelChange(value,go);
                        });
                        index++;
                    }
                }

            }
        }
        // Re-enabled only after every toggle state above has been assigned.
        isListen = true;   
    }

    /// <summary>
    /// Maps an Open_* toggle name to its mask_* property and stores the open flag on the current
    /// material slot. Names outside the four cases are ignored.
    /// </summary>
    private void OnShowHideChananelChange(bool value,GameObject go)
    {
        if (isListen)
        {
            if (ShowMaterialPreview.Instance && ShowMaterialPreview.Instance.currentThing != null)
            {
                var currentThing = ShowMaterialPreview.Instance.currentThing;
                var currMatIndex = ShowMaterialPreview.Instance.currMatIndex;

                switch (go.name)
                {
                    case "Open_r":
                        currentThing.SetMateiralPropertyOpen(currMatIndex,"mask_r", value);
                        break;
                    case "Open_g":
                        currentThing.SetMateiralPropertyOpen(currMatIndex, "mask_g", value);
                        break;
                    case "Open_b":
                        currentThing.SetMateiralPropertyOpen(currMatIndex, "mask_b", value);
                        break;
                    case "Open_a":
                        currentThing.SetMateiralPropertyOpen(currMatIndex, "mask_a", value);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 颜色通道发生改变
    /// </summary>
    /// <param name="value"></param>
    /// <param name="go"></param>
    void OnColorChananelChange(bool value, GameObject go)
    {
        if (value)
        {
            if (go && ShowMaterialPreview.Instance)
            {
                //重置预览及材质球UV
                ShowMaterialPreview.Instance.ClosePreviewAllChnananel();

                switch(go.name)
                {
                    case "r":
                        ShowMaterialPreview.Instance.currentChananel=ColorChananelTyle.R;
                        ShowMaterialPreview.Instance.SetPreviewRChananel(true);
                        break;
                    case "g":
                        ShowMaterialPreview.Instance.currentChananel = ColorChananelTyle.G;
                        ShowMaterialPreview.Instance.SetPreviewGChananel(true);
                        break;
                    case "b":
                        ShowMaterialPreview.Instance.currentChananel = ColorChananelTyle.B;
                        ShowMaterialPreview.Instance.SetPreviewBChananel(true);
                        break;
                    case "a":
                        ShowMaterialPreview.Instance.currentChananel = ColorChananelTyle.A;
                        ShowMaterialPreview.Instance.SetPreviewAChananel(true);
                        break;
                }

                // This must follow the currentChananel assignment, because ShowChananelColor picks
                // the maskTex_* widget from that value.
                ShowChananelColor();//隐藏不需要显示的通道属性item

                // Vector widgets show per-channel values, so each one is retargeted before the
                // preview texture is refreshed.
                for (int i=0;i<allUIVectorList.Count;i++)
                {
                    allUIVectorList[i].SetTypeValue(ShowMaterialPreview.Instance.currentChananel);
                }
                ShowMaterialPreview.Instance.RefershPreviewTexture();//刷新显示预览界面及材质球UV
            }
        }
    }



    /// <summary>
    /// Removes the generated rows and empties the static registries, so that a later panel does not
    /// see widgets from a destroyed one.
    /// </summary>
    private void OnDestroy()
    {
        ClearChilidOfContent();
        dicMainAndChananel.Clear();
        dicContainMaskObj.Clear();
        allUIVectorList.Clear();
        if (multilTrans)
        {
            for (int i = 0; i < multilTrans.childCount; i++)
            {
                GameObject go = multilTrans.GetChild(i).gameObject;
                Toggle toggle = go.GetComponent<Toggle>();
                toggle.onValueChanged.RemoveListener((value) =>
                {
                    OnColorChananelChange(value,go);
                });
            }
        }
    }
    /// <summary>
    /// 加载属性
    /// </summary>
    void LoadPropertyAndShow()
    {
        if (ShowMaterialPreview.Instance && ShowMaterialPreview.Instance.currentThing != null)
        {
            //加载属性UI
            var currentMat = ShowMaterialPreview.Instance.currentThing.GetMaterial(ShowMaterialPreview.Instance.currMatIndex);
            if (currentMat != null)
            {
                // The use_Mask branch reads dicMainAndChananel["propetyBack"], which exists only
                // after a group named "base" has been processed. So "base" must come before
                // "use_Mask" in ShaderGroupList, or the dictionary indexer throws
                // KeyNotFoundException.
                for (int i = 0; i < currentMat.ShaderGroupList.Count; i++)
                {
                    var item = currentMat.ShaderGroupList[i];

                    //过滤将mask属性
                    if (item.Property.BaseProperty.ByName != "mask")
                    {
                        //过滤use_Mask属性
                        if (item.Property.BaseProperty.ByName != "use_Mask")
                        {
                                // The clone is anchored across the top of PropertyNode with zero
                                // size delta. Its real height is set once its property widgets
                                // have been measured.
                                GameObject go = Instantiate(prefab);
                                go.SetActive(true);
                                go.name = item.Property.BaseProperty.ByName;
                                go.transform.SetParent(propertyNode);
                                RectTransform goRect = go.GetComponent<RectTransform>();
                                goRect.anchorMin = new Vector2(0, 1);
                                goRect.anchorMax = new Vector2(1, 1);
                                goRect.sizeDelta = Vector2.zero;


                                //处理属性类型标题部分
                                RectTransform textBack = go.transform.Find("textBack").GetComponent<RectTransform>();
                                var tipTxt = textBack.Find("Text").GetComponent<Text>();
                                tipTxt.text = item.Property.BaseProperty.ChinaName;

                                //处理属性显示UI部分
                                RectTransform propertyBack = go.transform.Find("propetyBack").GetComponent<RectTransform>();
                                propertyBack.sizeDelta = Vector2.zero;
                                float allHeight = 0;

                                //处理“base”属性开关相关
                                if (go.name == "base" && !dicMainAndChananel.ContainsKey(propertyBack.name))
                                {
                                    dicMainAndChananel.Add(propertyBack.name, propertyBack.gameObject);
                                }

                                //构建show显示
                                for (int j = 0; j < item.childs.Count; j++)
                                {
                                    //数量控制
                                    if (ShowMaterialPreview.Instance.useType == UseType.Ordinary)
                                    {
                                        if (!item.childs[j].IsOpen)
                                        {
                                            continue;
                                        }
                                    }
                                    // LoadShaderUIItem returns null for value types it does not
                                    // handle, and those properties are skipped.
                                    GameObject newProperty = LoadShaderUIItem(currentMat, item.childs[j]);
                                    if (newProperty)
                                    {
                                        newProperty.name = item.childs[j].BaseProperty.ByName;

                                        //处理“颜色”属性开关相关
                                        if (newProperty.name == "color" && !dicMainAndChananel.ContainsKey(newProperty.name))
                                        {
                                            dicMainAndChananel.Add(newProperty.name, newProperty);
                                        }

                                        //处理颜色通道的蒙板
                                        if (newProperty.name.StartsWith("mask") && !dicContainMaskObj.ContainsKey(newProperty.name))
                                        {
                                            dicContainMaskObj.Add(newProperty.name, newProperty);
                                        }

                                        //挂接显示父节点
                                        newProperty.transform.SetParent(propertyBack);
                                        RectTransform newPropertyRect = newProperty.GetComponent<RectTransform>();
                                        newPropertyRect.anchorMin = new Vector2(0, 1);
                                        newPropertyRect.anchorMax = new Vector2(1, 1);

                                        // The step is the widget's height plus a 10-unit gap,
                                        // multiplied by j. Because j also counts skipped
                                        // properties, gaps can appear; RefreshPropertyShow
                                        // restacks the children later. For example, a 30-unit
                                        // widget gives a step of 40, so j = 2 sits at -80.
                                        float height = newPropertyRect.rect.height + 10;
                                        newPropertyRect.anchoredPosition = new Vector2(0, -height * j);
                                        newPropertyRect.offsetMin = new Vector2(0, newPropertyRect.offsetMin.y);
                                        newPropertyRect.offsetMax = new Vector2(0, newPropertyRect.offsetMax.y);

                                        allHeight += height;
                                    }
                                }

                                //处理背景大小
                                propertyBack.sizeDelta = new Vector2(0, allHeight);
                                goRect.sizeDelta = new Vector2(0, textBack.rect.height + propertyBack.sizeDelta.y);                               
                        }
                        else
                        {
                                //use_Mask属性预处理                           
                                for (int j = 0; j < item.childs.Count; j++)
                                {
                                    //数量控制
                                    if (ShowMaterialPreview.Instance.useType == UseType.Ordinary)
                                    {
                                        if (!item.childs[j].IsOpen)
                                        {
                                            continue;
                                        }

                                        switch(item.childs[j].BaseProperty.ByName)
                                        {
                                            case "maskTex_r":
                                                if(currentMat.GetPropertyItem("mask_r").IsOpen==false)
                                                {
                                                    continue;
                                                }
                                                break;
                                            case "maskTex_g":
                                                if (currentMat.GetPropertyItem("mask_g").IsOpen == false)
                                                {
                                                    continue;
                                                }
                                                break;
                                            case "maskTex_b":
                                                if (currentMat.GetPropertyItem("mask_b").IsOpen == false)
                                                {
                                                    continue;
                                                }
                                                break;
                                            case "maskTex_a":
                                                if (currentMat.GetPropertyItem("mask_a").IsOpen == false)
                                                {
                                                    continue;
                                                }
                                                break;
                                        }
                                    }

                                    // Each mask texture widget goes into the base container. It is
                                    // moved to the top of that container and starts hidden;
                                    // ShowChananelColor later shows the one matching the current
                                    // channel.
                                    GameObject newProperty = LoadShaderUIItem(currentMat, item.childs[j]);
                                    if (newProperty)
                                    {
                                        newProperty.name = item.childs[j].BaseProperty.ByName;
                                        //挂接显示父节点 并隐藏                         
                                        newProperty.transform.SetParent(dicMainAndChananel["propetyBack"].transform);

                                        if (!dicMainAndChananel.ContainsKey(newProperty.name))
                                        {
                                            dicMainAndChananel.Add(newProperty.name, newProperty);
                                        }
                                        ///默认位置设置
                                        RectTransform newPropertyRect = newProperty.GetComponent<RectTransform>();
                                        newPropertyRect.anchorMin = new Vector2(0, 1);
                                        newPropertyRect.anchorMax = new Vector2(1, 1);
                                        newPropertyRect.anchoredPosition = new Vector2(0, 0);                                        
                                        newPropertyRect.offsetMin = new Vector2(0, newPropertyRect.offsetMin.y);
                                        newPropertyRect.offsetMax = new Vector2(0, newPropertyRect.offsetMax.y);
                                        newProperty.transform.SetAsFirstSibling();
                                        newProperty.SetActive(false);
                                    }
                                }                       

                        }
                    }
                }

                //初始显示隐藏颜色通道相关
                RefreshPropertyShow();
            }
        }
    }

    /// <summary>
    /// Gathers the rows first and destroys them afterwards, because destroying while iterating
    /// would shift child indices. DestroyImmediate removes them at once, so the loops that follow
    /// see only the template and the new rows.
    /// </summary>
    void ClearChilidOfContent()
    {
        if (propertyNode)
        {
            ArrayList destroyGo = new ArrayList();

            for (int i = 0; i < propertyNode.childCount; i++)
            {
                if (propertyNode.GetChild(i) != prefab.transform)
                {
                    destroyGo.Add(propertyNode.GetChild(i).gameObject);
                }
            }

            foreach (GameObject go in destroyGo)
            {
                DestroyImmediate(go);
            }
        }
    }

    /// <summary>
    /// Single-view visibility: shows the base container and the "color" widget, and hides every
    /// other registered entry, including all maskTex_* widgets.
    /// </summary>
    public static void ShowMainColor()
    { 
        foreach(var item in dicMainAndChananel)
        {
            if(item.Key=="color")
            {
                item.Value.SetActive(true);
            }
            else if(item.Key =="propetyBack")
            {
                item.Value.SetActive(true);
            }
            else
            {
                item.Value.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Channel-view visibility: hides every registered entry except "propetyBack", then re-shows
    /// only the maskTex_* entry for the current channel. The "color" widget therefore stays hidden
    /// in this mode.
    /// </summary>
    public static void ShowChananelColor()
    {
        foreach (var item in dicMainAndChananel)
        {
            //显示背景部分一定要显示
            if (item.Key != "propetyBack")
            {
                item.Value.SetActive(false);
            }
            else
            {
                item.Value.SetActive(true);
            }

            // The SetActive(false) above runs first for each entry, so an entry ends up visible
            // only if this switch turns it back on.
            switch (ShowMaterialPreview.Instance.currentChananel)
            {
                case ColorChananelTyle.R:
                    if(item.Key=="maskTex_r")
                    {
                        item.Value.SetActive(true);
                    }
                    break;
                case ColorChananelTyle.G:
                    if (item.Key == "maskTex_g")
                    {
                        item.Value.SetActive(true);
                    }
                    break;
                case ColorChananelTyle.B:
                    if (item.Key == "maskTex_b")
                    {
                        item.Value.SetActive(true);
                    }
                    break;
                case ColorChananelTyle.A:
                    if (item.Key == "maskTex_a")
                    {
                        item.Value.SetActive(true);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    public static void RefreshPropertyShow()
    {
        if (ShowMaterialPreview.Instance)
        {
            if (ShowMaterialPreview.Instance.currentChananel == ColorChananelTyle.SINGLE)
            {
                multilTrans.gameObject.SetActive(false);
                singleTrans.gameObject.SetActive(true);
                viewRect.offsetMax = new Vector2(0, -25);
                openMulti.gameObject.SetActive(false);
                ShowMainColor();
            }
            else
            {
                singleTrans.gameObject.SetActive(false);
                multilTrans.gameObject.SetActive(true);
                
                if (ShowMaterialPreview.Instance.useType == UseType.Major)
                {
                    openMulti.gameObject.SetActive(true);
                    viewRect.offsetMax = new Vector2(0, -45);
                }
                else if (ShowMaterialPreview.Instance.useType == UseType.Ordinary)
                {
                    // In Ordinary channel mode the single-view group is shown again alongside the
                    // channel toggles, and the viewport keeps the 25-unit top offset.
                    singleTrans.gameObject.SetActive(true);
                    viewRect.offsetMax = new Vector2(0, -25);
                }

                switch(ShowMaterialPreview.Instance.currentChananel)
                {
                    case ColorChananelTyle.R:
                        // Setting isOn raises the toggle's onValueChanged event, so any listener
                        // InitState attached runs OnColorChananelChange for this channel.
                        multilTrans.Find("r").GetComponent<Toggle>().isOn = true;
                        break;
                    case ColorChananelTyle.G:
                        multilTrans.Find("g").GetComponent<Toggle>().isOn = true;
                        break;
                    case ColorChananelTyle.B:
                        multilTrans.Find("b").GetComponent<Toggle>().isOn = true;
                        break;
                    case ColorChananelTyle.A:
                        multilTrans.Find("a").GetComponent<Toggle>().isOn = true;
                        break;
                }

                ShowChananelColor();//隐藏不需要显示的通道属性item
            }
        }
             

        float height = 10f;
        float allHeight = 0;
        int showNum = 0;
        bool isShowProList = false;
        propertyNode.sizeDelta = new Vector2(propertyNode.sizeDelta.x, 0);

        // Starts at child 1 and treats child 0 as the template row. Each other child is expected
        // to be a generated row with a propetyBack container.
        for (int i=1;i< propertyNode.childCount;i++)
        {
            RectTransform goRect = propertyNode.GetChild(i).GetComponent<RectTransform>();
            RectTransform propertyBack = propertyNode.GetChild(i).Find("propetyBack").GetComponent<RectTransform>();
            if (propertyBack.childCount > 0)
            {
                int num = 0;
                float tempHeight = 0;
                for (int j = 0; j < propertyBack.childCount; j++)
                {
                    Transform child = propertyBack.GetChild(j);
                    if (dicContainMaskObj.ContainsKey(child.name))
                    {
                        RectTransform childRect = dicContainMaskObj[child.name].GetComponent<RectTransform>();

                        if (ShowMaterialPreview.Instance)
                        {
                            if (ShowMaterialPreview.Instance.currentChananel == ColorChananelTyle.SINGLE)
                            {
                                //隐藏
                                if (childRect.gameObject.activeSelf)
                                {
                                    childRect.gameObject.SetActive(false);
                                    // The row and its container shrink or grow by the mask
                                    // widget's height when it is hidden or shown. The active check
                                    // beforehand keeps repeated refreshes from adjusting the
                                    // height twice.
                                    propertyBack.sizeDelta = new Vector2(0, propertyBack.sizeDelta.y - childRect.rect.height);
                                    goRect.sizeDelta = new Vector2(0, goRect.sizeDelta.y - childRect.rect.height);
                                }
                            }
                            else
                            {
                                //显示
                                if (!childRect.gameObject.activeSelf)
                                {
                                    childRect.gameObject.SetActive(true);
                                    propertyBack.sizeDelta = new Vector2(0, propertyBack.sizeDelta.y + childRect.rect.height);
                                    goRect.sizeDelta = new Vector2(0, goRect.sizeDelta.y + childRect.rect.height);
                                }                                
                            }
                        }
                    }

                    // Active children are restacked from the top, each one placed below the
                    // previous one plus a 10-unit gap. For example, widgets 30 and 50 high land at
                    // 0 and -40.
                    if (child.gameObject.gameObject.activeSelf)
                    {
                        if (num == 0)
                        {
                            child.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                        }
                        else
                        {
                            child.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,  - tempHeight);
                        }
                        tempHeight += child.GetComponent<RectTransform>().rect.height + height;
                        num++;
                    }
                }
            }
           
          
            //处理root属性开关
            RectTransform rootRect=propertyNode.GetChild(i).GetComponent<RectTransform>();
           // A base row with no property widgets is hidden.
           if (rootRect.name == "base")
            {
                if (propertyBack.childCount > 0)
                {
                    rootRect.gameObject.SetActive(true);
                }
                else
                {
                    rootRect.gameObject.SetActive(false);
                }
            }       
            
            //控制Shader属性显示
            if (LoadShaderUseProperty.GetUseList().ContainsKey(rootRect.name))
            {
                if(propertyBack.childCount > 0)
                {
                    rootRect.gameObject.SetActive(LoadShaderUseProperty.GetUseList()[rootRect.name]);
                }
                else
                {
                    rootRect.gameObject.SetActive(false);
                }
            }


             //排列显示项
             if (rootRect.gameObject.activeSelf)
             {
                if (showNum == 0)
                {
                    rootRect.anchoredPosition = new Vector2(0, 0);
                    propertyNode.sizeDelta = new Vector2(propertyNode.sizeDelta.x, rootRect.rect.height);
                }
                else
                {
                    rootRect.anchoredPosition = new Vector2(0, - allHeight);
                    propertyNode.sizeDelta = new Vector2(propertyNode.sizeDelta.x, rootRect.rect.height + propertyNode.sizeDelta.y);
                }
                allHeight += rootRect.rect.height + height;
                showNum++;
                isShowProList = true;
             }
         }

        // The gaps are added back here, one per shown row. With the two rows above, the content
        // height is 160 + 10 × 2 = 180.
        content.sizeDelta = new Vector2(0, propertyNode.rect.height + height * showNum);

        // If no row is visible, the ShowMaterialPreview object itself is deactivated.
        if(!isShowProList)
        {
            ShowMaterialPreview.Instance.gameObject.SetActive(false);
        }

        isRefreshing = false;
    }

    /// <summary>
    /// Creates a widget for one property from a prefab under Resources/UIPrefabs, chosen by value
    /// type. Float, Color and Vector4 widgets are filled with the property's display name and
    /// value; a Float widget also gets its min and max. Texture widgets are returned without setup,
    /// and any other type returns null.
    /// </summary>
    GameObject LoadShaderUIItem(HaloMaterial haloMaterial, ShaderPropertyItem shaderPropertyItem)
    {
        switch (shaderPropertyItem.BaseProperty.ValueType)
        {
            case ShaderPropertyValueType.Float:
                GameObject rangleGo = Instantiate(Resources.Load<GameObject>("UIPrefabs/UIRangle"));
                UIRange uiRangle = rangleGo.GetComponent<UIRange>();
                // Value is cast to the type the value type declares, here float. A stored value of
                // a different type would throw InvalidCastException.
                uiRangle.SetShowValue(haloMaterial, shaderPropertyItem.BaseProperty.ChinaName, (float)shaderPropertyItem.Value, shaderPropertyItem.BaseProperty.FloatMin, shaderPropertyItem.BaseProperty.FloatMax);
                
                // Major mode shows a per-property open toggle, using the property's IsOpen state
                // and its ShaderOpen setting. Ordinary mode hides it.
                if (ShowMaterialPreview.Instance.useType == UseType.Major)
                {
                    uiRangle.ShowOpenToggle(shaderPropertyItem.IsOpen,shaderPropertyItem.BaseProperty.ShaderOpen);
                }
                else if(ShowMaterialPreview.Instance.useType == UseType.Ordinary)
                {
                    uiRangle.HideOpenToggle();                    
                }
                return rangleGo;
            case ShaderPropertyValueType.Color:
                GameObject colorGo = Instantiate(Resources.Load<GameObject>("UIPrefabs/UIColor"));
                UIColor uiColor = colorGo.GetComponent<UIColor>();
                uiColor.SetShowValue(haloMaterial, shaderPropertyItem.BaseProperty.ChinaName, (Color)shaderPropertyItem.Value);
                if (ShowMaterialPreview.Instance.useType == UseType.Major)
                {
                    uiColor.ShowOpenToggle(shaderPropertyItem.IsOpen, shaderPropertyItem.BaseProperty.ShaderOpen);
                }
                else if (ShowMaterialPreview.Instance.useType == UseType.Ordinary)
                {
                    uiColor.HideOpenToggle();
                }
                return colorGo;
            case ShaderPropertyValueType.Vector4:

                GameObject vectorGo = Instantiate(Resources.Load<GameObject>("UIPrefabs/UIVector"));
                UIVector uiVector = vectorGo.GetComponent<UIVector>();
                uiVector.SetShowValue(haloMaterial, shaderPropertyItem.BaseProperty.ChinaName, (Vector4)shaderPropertyItem.Value, ShowMaterialPreview.Instance.currentChananel);
                // Registered so a later channel change can call SetTypeValue on this widget.
                allUIVectorList.Add(vectorGo.GetComponent<UIVector>());

                if (ShowMaterialPreview.Instance.useType == UseType.Major)
                {
                    uiVector.ShowOpenToggle(shaderPropertyItem.IsOpen,shaderPropertyItem.BaseProperty.ShaderOpen);
                }
                else if (ShowMaterialPreview.Instance.useType == UseType.Ordinary)
                {
                    uiVector.HideOpenToggle();
                }
                return vectorGo;
            case ShaderPropertyValueType.Texture:
                GameObject textureGo = Instantiate(Resources.Load<GameObject>("UIPrefabs/UITexture"));
                return textureGo;
        }
        return null;
    }
}
